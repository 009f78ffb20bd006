/*
 * Poses the net at its animation's first frame each time the object is enabled, then plays the
 * clip once when the boat comes within gap, and stops these checks while the net is off-screen.
 */
using UnityEngine;
using System.Collections;

public class FishNetCtrl : MonoBehaviour {
	/*自己 **/
	public	Transform	Self;
	/*船   **/
	private Transform boat;
	private string AnimName="Take 001";
	public Animation ani;
	public float gap;//确定间距
	private float dis;//鱼到船的距离

	private bool isPlay=true;

	void Start () {
		if(GameControl.instance!=null)
		boat=GameControl.instance.rowingBoatControl.transform;
	}
	void OnEnable(){
		// Sampling at time zero and then stopping freezes the first frame; clearing isPlay rearms
		// the single trigger.
		ani[AnimName].time=0;
		ani.Play(AnimName);
		ani.Sample();
		ani.Stop();
		isPlay=false;
	}

	void Update () {
		// Squared distance is compared with gap*gap, so no square root is needed; with gap 5, the
		// trigger fires below 25.
		dis=(boat.position-transform.position).sqrMagnitude;
		if(dis<gap*gap&&!isPlay){
			isPlay=true;
			ani.Play(AnimName);
		}
	}
	//	播放动画
	IEnumerator playAnim(){
		ani.Play(AnimName);
		yield return new WaitForSeconds(ani[AnimName].length);
	}
	void OnBecameVisible(){
		
		enabled=true;
	}
	void OnBecameInvisible(){
		enabled=false;
	}
}
