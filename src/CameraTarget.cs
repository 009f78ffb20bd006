using UnityEngine;

public class CameraTarget : MonoBehaviour {
    public Transform player ;
    private float curY ;
    public static float height = 11;
    public float damp = 5 ;
    float heightMulti = 1.0f ;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	    // Eases the local height toward the shared static height at damp per second; z is fixed at
	    // 15 in front of the parent.
	    curY = Mathf.Lerp(curY, height * heightMulti , Time.deltaTime * damp) ;
	    transform.localPosition = new Vector3(0, curY, 15) ;
	}
	

}
