/*
 * While Enabled, spins and bobs a rainbow pickup around its base height; on contact it hides and
 * enters the rainbow road.
 */
using UnityEngine;

public class Getrainbow_Scene_Spc : MonoBehaviour {

     public int rainbowID=0;
	
	Transform Self;
	
	public bool Enabled;
	
	
	public AnimationCurve WaterClip;
	public float pingpongSpeed=0.1f;
	public float pingpongheight=0.1f;
	public float heigth;
	
	float bobOffset;
	public float NowH;
	
	void Start () {
		Self=transform;
		NowH=Self.position.y;
	}
	
	bool ifOpenSpc;

	
	void Update () {
		
		if(Enabled){
			
				Self.Rotate(Vector3.up*50*Time.deltaTime, Space.World);
				// Offset is the curve sampled at Time.time*pingpongSpeed, times pingpongheight,
				// plus heigth; a curve value of 1 gives 0.1+heigth.
				bobOffset=WaterClip.Evaluate(Time.time*pingpongSpeed)*pingpongheight+heigth; 
				Self.position=new Vector3( Self.position.x,NowH+bobOffset,Self.position.z);
		}
	
        }
      void OnTriggerEnter (Collider other) {
         gameObject.SetActive(false);
          RainbowManger.instance.EnterRainbowRoad( rainbowID );
      }
       
	
}
