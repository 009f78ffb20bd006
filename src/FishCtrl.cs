using UnityEngine;
using System.Collections;

public class FishCtrl : MonoBehaviour {
	//	鱼对象
	public GameObject[] fishes;
	//	自己对象
	public Transform Self;
	//	船的对象
	private Transform boat;
	//	每一次选择其中三条需要播放动画的
	[HideInInspector]
	public int oneId;
	[HideInInspector]
	public int twoId;
	[HideInInspector]
	public int threeId;
	//	播放动画的名字
	private string AnimName="Take 001";
	//	将字符串分割成int 
	private string[] strs;
	//	需要播放动画的配置
	private string[] Config=new string[9]{"0_1_2","0_1_3","0_1_4","0_2_3","0_3_4","1_2_3","1_2_4","1_2_4","1_3_4"};
	//	（由船和鱼本身位置确定）判断满足条件的间距
	public float gap;
	//	上一帧执行随机的数字
	public int preId;
	private float waitTime=0;//等待时间
	public float needTime=1;//需要等待的时间
	
	void Awake () {
		gap=40;
		ItemManager.instance.GetItem(ItemID.Item_2);
	}

	void Start () {
		if(GameControl.instance!=null)
			boat=GameControl.instance.rowingBoatControl.transform;
	}

	void Update () {
		waitTime+=Time.deltaTime;
		// Strictly greater, so with needTime 1 a new set starts just after each full second.
		if(waitTime>needTime){
			SetJumpFishes();
			waitTime=0;
		}
	}

	//	协同所有条件，每次播放五条鱼里面的三条。
	void SetJumpFishes(){
		//	获取一个随机数
		int configId=GetNum();
		//	当前随机数是上一次的话，再次随机-值返回
		if(configId==preId){
			// Recursion retries until the pick differs from preId; each retry has an 8 in 9 chance
			// to end, so depth stays small.
			SetJumpFishes();
			return;
		}
		//	将本次赋值到上一次随机
		preId=configId;
		//	配置解析为三个ID
		strs=Config[configId].Split('_');
		oneId=int.Parse(strs[0]);
		twoId=int.Parse(strs[1]);
		threeId=int.Parse(strs[2]);
		//	播放随机选中的三条鱼
		StartCoroutine("PlayAnim",fishes[oneId]);
		StartCoroutine("PlayAnim",fishes[twoId]);
		StartCoroutine("PlayAnim",fishes[threeId]);
	}
	//	播放选定线路的之中三条鱼
	IEnumerator PlayAnim(GameObject fish)
	{
		fish.SetActive(true);
		fish.animation.Play(AnimName);
		// Waits exactly one clip length; fishes must have an Animation holding AnimName or this
		// throws.
		yield return new WaitForSeconds (fish.animation[AnimName].length);
		fish.SetActive(false);
	}

	//	获取随机数
	int GetNum(){
		// Random.Range with int bounds excludes the upper bound, so every index of Config can be picked.
		return Random.Range(0,Config.Length);
	}
	void OnBecameVisible(){
		enabled=true;
	}
	void OnBecameInvisible(){
		enabled=false;
	}
}
