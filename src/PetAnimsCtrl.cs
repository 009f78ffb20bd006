/*
 * Drives a pet's legacy Animation component every frame according to petState: a CG sequence,
 * in-game animations, or UI animations. Init must run before Update, because it finds the
 * Animation and copies speed and wrap mode from the UI settings into its clip states. Public Play
 * methods set animState, and Update cross-fades to the matching clip. Once that clip's normalized
 * time reaches 1, Update moves animState back to an idle state. Most Play methods and the random
 * idle picker announce the new state through DispatchEvent.
 */
using UnityEngine;
using System.Reflection;
public class PetAnimsCtrl : MonoBehaviour {
	
	public Animation Self;
	//寵物所處狀態
	public PetState petState;
	/// <summary>
	/// 播放動畫的流水號
	/// </summary>
	public int PlayID;
	
	public PetAnimState animState;
	
	public PetAnimations petUIAnim;
	
	[HideInInspector]
	public PetGameAnims GameAnim;
	[HideInInspector]
	public PetCGAnims CGAnim;
	
	public float Idle_01Time = 2.0f;
	/// <summary>
	/// Set once the die clip has started or finished; while true, GameMode stops driving the game
	/// animations.
	/// </summary>
	public bool HasDie = false;
	
	public void Init(){
		// Expects the Animation on a child named "pet" under this object's first child; AnimSet
		// reads Self, so this lookup must come first.
		Self 	= transform.GetChild(0).FindChild("pet").GetComponent<Animation>();
		AnimSet();
	}
	/// <summary>
	/// Stays 0 while the CG clip plays; PlayCG sets it to 1 once that clip has passed its end, and
	/// from then on only the CG idle clip is cross-faded.
	/// </summary>
	int CGID;
	public void StartCGAnim(){
		petState = PetState.CG;
	}
	public void StartGameAnim(){
		petState = PetState.Game;
		animState = PetAnimState.Idle1;
	}
	[System.Serializable]
	public class animValue{
		/// <summary>
		/// ClampForever holds the last frame instead of looping, which the end-of-clip checks in
		/// this class rely on for clips left at this default.
		/// </summary>
		public WrapMode wrapMode = WrapMode.ClampForever;
		public float speed = 1.0f;
	}
	#region UIAnims
	[System.Serializable]
	public class PetAnimations{
		public string UI_Idle_Name;
		public animValue UI_IdleValue;
		
		public string Idle_01_Name;
		public animValue Idle_01Value;
		
		public string Idle_02_Name;
		public animValue Idle_02Value;
		
		public string Tap_01_Name;
		public animValue Tap_01Value;
		
		public string Tap_02_Name;
		public animValue Tap_02Value;
		
		public string Feed_01_Name;
		public animValue Feed_01Value;
		
		public string Feed_02_Name;
		public animValue Feed_02Value;
		
		public string Hungry_Name;
		public animValue HungryValue;
		
		public string Upgrade_Name;
		public animValue UpgradeValue;
		
		public string born_Name;
		public animValue bornValue;
		
		public string InBoat_Name;
		public animValue InBoatValue;
		
		public string OutBoat_Name;
		public animValue OutBoatValue;
		
	}
	#endregion
	#region GameAnims
	[System.Serializable]
	public class PetGameAnims{
		public AnimationClip Idle01;
		public animValue Idle01Value;
		public AnimationClip Idle02;
		public animValue Idle02Value;
		public AnimationClip Jump;
		public animValue JumpValue;
		public AnimationClip Down;
		public animValue DownValue;
		public AnimationClip Die;
		public animValue DieValue;
	}
	#endregion
	#region CGAnims
	[System.Serializable]
	public class PetCGAnims{
		public AnimationClip CG;
		public animValue CGValue;
		public AnimationClip CGIdle;
		public animValue CGIdleValue;
	}
	#endregion
	/// <summary>
	/// A petState other than CG, Game or UI leaves the animation untouched; in UI mode the clip is
	/// cross-faded before the end-of-clip transitions are checked, so a new state is played from
	/// the next frame.
	/// </summary>
	void Update () {
		if(petState == PetState.CG) CGMode();
		if(petState == PetState.Game) GameMode();
		if(petState == PetState.UI){
			UIMode();
			UpdateUIAnims();
		}
	}
	
	void CGMode(){
		PlayCG();
	}
	
	void GameMode(){
		// A die clip time above 0 means the die cross-fade has begun; from then on PlayGameAnims
		// is skipped so no other state can take over, and Dies watches for its end.
		if(GameAnim.Die&&Self[GameAnim.Die.name].normalizedTime>0.0f){
   			HasDie = true;
		}
		if(!HasDie)
		{
			PlayGameAnims();	
		}
		
		Dies();
	}
	
	void UIMode(){
		if(animState == PetAnimState.UIIdle){
			Self.CrossFade(petUIAnim.UI_Idle_Name);
		}else if(animState == PetAnimState.UIIdle1){
			Self.CrossFade(petUIAnim.Idle_01_Name);
		}else if(animState == PetAnimState.UIIdle2){
			Self.CrossFade(petUIAnim.Idle_02_Name);
		}else if(animState == PetAnimState.BeTap1){
			Self.CrossFade(petUIAnim.Tap_01_Name,0.2f);
		}else if(animState == PetAnimState.BeTap2){
			Self.CrossFade(petUIAnim.Tap_02_Name,0.2f);
		}else if(animState == PetAnimState.Feed1){
			Self.CrossFade(petUIAnim.Feed_01_Name,0.1f);
		}else if(animState == PetAnimState.Feed2){
			Self.CrossFade(petUIAnim.Feed_02_Name,0.1f);
		}else if(animState == PetAnimState.Born){
			Self.CrossFade(petUIAnim.born_Name,0.2f);
		}else if(animState == PetAnimState.OnBoat){
			Self.CrossFade(petUIAnim.InBoat_Name,0.1f);
		}else if(animState == PetAnimState.OutBoat){
			Self.CrossFade(petUIAnim.OutBoat_Name,0.1f);
		}else if(animState == PetAnimState.LevelUp){
			Self.CrossFade(petUIAnim.Upgrade_Name,0.1f);
		}else if(animState == PetAnimState.Hungry){
			Self.CrossFade(petUIAnim.Hungry_Name,0.1f);
		}
	}
	
	/// <summary>
	/// Each branch waits for the current clip's normalized time to reach 1. Idle1, Idle2 and Hungry
	/// return to UIIdle with its time rewound to 0 so the idle clip restarts; taps, feeds, boat,
	/// level-up and born return without a rewind.
	/// </summary>
	void UpdateUIAnims(){
		if(animState == PetAnimState.UIIdle1 && Self[petUIAnim.Idle_01_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;
			Self[petUIAnim.UI_Idle_Name].normalizedTime = 0.0f;
		}else if(animState == PetAnimState.UIIdle2&&Self[petUIAnim.Idle_02_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;
			Self[petUIAnim.UI_Idle_Name].normalizedTime = 0.0f;
		}else if(animState == PetAnimState.Hungry&&Self[petUIAnim.Hungry_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;
			Self[petUIAnim.UI_Idle_Name].normalizedTime = 0.0f;
		}else if(animState == PetAnimState.UIIdle&&Self[petUIAnim.UI_Idle_Name].normalizedTime>=1.0f){
			// When the base idle ends a new variant is drawn; if UIIdle comes up again its time is
			// rewound so this check does not fire again next frame, then the choice is broadcast.
			animState = GetNextIdleState();
			
			if(animState == PetAnimState.UIIdle)
				Self[petUIAnim.UI_Idle_Name].normalizedTime = 0.0f;
				
			DispatchEvent();//启动下个动画片段
		}else if(animState == PetAnimState.BeTap1&&Self[petUIAnim.Tap_01_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;			
		}else if(animState == PetAnimState.BeTap2&&Self[petUIAnim.Tap_02_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;			
		}else if(animState == PetAnimState.Feed1&&Self[petUIAnim.Feed_01_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;
		}else if(animState == PetAnimState.Feed2&&Self[petUIAnim.Feed_02_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;
		}else if(animState == PetAnimState.OnBoat&&Self[petUIAnim.InBoat_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;
		}else if(animState == PetAnimState.OutBoat&&Self[petUIAnim.OutBoat_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;
		}else if(animState == PetAnimState.LevelUp&&Self[petUIAnim.Upgrade_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;
		}else if(animState == PetAnimState.Born&&Self[petUIAnim.born_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;
		}else if(animState == PetAnimState.Hungry&&Self[petUIAnim.Hungry_Name].normalizedTime>=1.0f){
			animState = PetAnimState.UIIdle;
		}
	}
	
	public void DispatchEvent(){
		GameEventDispatcher.dispatcherEvent(gameObject, new PetUIAnimChangeEvent(animState));
	}
	
	PetAnimState GetNextIdleState(){
		// Integer Random.Range excludes its upper bound, so the roll is 1 to 4, each with a 1-in-4
		// chance; a roll of 4, for example, plays Hungry.
		switch(Random.Range(1,5)){
			case 1:
				return PetAnimState.UIIdle;
			case 2:
				return PetAnimState.UIIdle1;
			case 3:
				return PetAnimState.UIIdle2;
			case 4:
				return PetAnimState.Hungry;		
			default:
				return PetAnimState.UIIdle;
		}
	}
	
	/// <summary>
	/// 檢查狀態
	/// </summary>
	public void CheckState(){
		// Acts only while the die state is current and a die clip is assigned: it hides the
		// object, rewinds the die clip and resets to Idle1 so the pet starts over when shown
		// again.
		if(GameAnim.Die&&animState == PetAnimState.Die){
			gameObject.SetActiveRecursively(false);
			Self[GameAnim.Die.name].normalizedTime = 0.0f;
			animState = PetAnimState.Idle1;
		}
	}
	
	void AnimSet(){
		// Walks the fields two at a time, pairing index i (clip name) with i+1 (its settings), and
		// copies speed and wrap mode onto the clip state of that name; a name with no clip state
		// in Self is logged and skipped.
		FieldInfo[] infos = petUIAnim.GetType().GetFields();
		for(int i = 0 ; i< infos.Length;i+=2){
			string name = infos[i].GetValue(petUIAnim) as string;
			animValue v = infos[i+1].GetValue(petUIAnim) as animValue;
			if(Self[name]!=null){
				Self[name].speed = v.speed;
				Self[name].wrapMode = v.wrapMode;
			}else{
				Debug.LogError(gameObject.name +"  : "+name + "  不存在！");
			}
		}
	}
	
	/// <summary>
	/// 播放遊戲中的動畫
	/// </summary>
	void PlayGameAnims(){		
		
		if(this.animState == PetAnimState.Idle1&&GameAnim.Idle01){
			Self.CrossFade(GameAnim.Idle01.name,0.2f);
			if(Self[GameAnim.Idle01.name].normalizedTime>=1.0f){
				// Random.Range(0,2) is 0 or 1, so this picks enum value 3 or 4; if the pick is the
				// idle that just ended, its time is rewound so it replays instead of ending again
				// at once.
				animState = (PetAnimState)(Random.Range(0,2)+3);
				if(animState == PetAnimState.Idle1) Self[GameAnim.Idle01.name].normalizedTime = 0.0f;
			}
		}else if(this.animState == PetAnimState.Idle2&&GameAnim.Idle02){
			Self.CrossFade(GameAnim.Idle02.name,0.2f);
			if(Self[GameAnim.Idle02.name].normalizedTime>=1.0f){
				animState = (PetAnimState)(Random.Range(0,2)+3);
				if(animState == PetAnimState.Idle2)Self[GameAnim.Idle02.name].normalizedTime = 0.0f;
			}
		}else if(this.animState == PetAnimState.Jump&&GameAnim.Jump){
			Self.CrossFade(GameAnim.Jump.name,0.1f);
			// Jump and Down are one-shot: once finished, the pet returns to Idle1.
			if(Self[GameAnim.Jump.name].normalizedTime>=1.0f)
				animState = PetAnimState.Idle1;
		}else if(this.animState == PetAnimState.Down&&GameAnim.Down){
			Self.CrossFade(GameAnim.Down.name,0.1f);
			if(Self[GameAnim.Down.name].normalizedTime>=1.0f)
				animState = PetAnimState.Idle1;
		}else if(this.animState == PetAnimState.Die&&GameAnim.Die){			
			// The die clip is only started here; hiding the object at its end is left to Dies.
			Self.CrossFade(GameAnim.Die.name,0.01f);
			
		}
	}
	
	/// <summary>
	/// 播放CG動畫
	/// </summary>
	void PlayCG(){
		//播放寵物CG
		if(CGAnim.CG&&CGID ==0)Self.CrossFade(CGAnim.CG.name,0.01f);
		if(CGAnim.CGIdle){
			// Uses > 1 rather than >= 1, so the switch to the CG idle happens only after the CG
			// clip has run past its end.
			if(Self[CGAnim.CG.name].normalizedTime>1.0f){
				CGID = 1;
			}
			if(CGID == 1)Self.CrossFade(CGAnim.CGIdle.name,0.01f);
		}
	}


	public void PlayTap(){
		// Ignored while a tap animation is already playing, so repeated taps do not restart it;
		// otherwise enum value 5 or 6 is picked at random.
		if(animState!= PetAnimState.BeTap1&&animState!= PetAnimState.BeTap2){
			animState = (PetAnimState)(Random.Range(0,2)+5);//5-6
			DispatchEvent();
		}		
	}
	
	public void PlayFeed(){
		// Same guard as PlayTap: repeated feeds are ignored while a feed plays, otherwise enum
		// value 7 or 8 is picked.
		if(animState!= PetAnimState.Feed1&&animState!= PetAnimState.Feed2){
			animState = (PetAnimState)(Random.Range(0,2)+7);//7-8
			DispatchEvent();
		}		
	}
	
	public void PlayOnBoat(){
		animState = PetAnimState.OnBoat;
		DispatchEvent();
	}
	
	public void PlayOutBoat(){
		animState = PetAnimState.OutBoat;
		DispatchEvent();
	}
	
	public void PlayLevelUp(){
		animState = PetAnimState.LevelUp;
		DispatchEvent();
	}
	
	/// <summary>
	/// Unlike the other UI Play methods, this does not dispatch a PetUIAnimChangeEvent.
	/// </summary>
	public void PlayBorn(){
		animState = PetAnimState.Born;
	}
	
	void OnDisable(){
		
	}
	
	/// <summary>
	/// 检查死亡
	/// </summary>
	void Dies(){
		// Fires once the die clip has run past its end: the object is deactivated, the clip
		// rewound so a later activation starts fresh, PlayID set to 1 and HasDie kept true.
		if(GameAnim.Die&&Self[GameAnim.Die.name].normalizedTime>1.0f){
			gameObject.SetActiveRecursively(false);
			Self[GameAnim.Die.name].normalizedTime = 0.0f;
			PlayID = 1;
			HasDie = true;
		}
	}
}
