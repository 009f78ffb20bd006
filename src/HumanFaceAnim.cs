/*
 * Runs the face's Hello and idle animation states and writes the matching eye and mouth set IDs
 * into HumanFace. PlayID selects the state: 1 crossfades to idle_01 with the idle IDs, 2
 * crossfades to idle_02 and looks up IDs per frame in configs, and 3 plays Hello. Enabling the
 * component starts state 2, and finishing Hello or idle_02 falls back to 1.
 */
using UnityEngine;

public class HumanFaceAnim : MonoBehaviour {
    public  AnimationClip Hello;
    public  animValue     Hello_value;
    public  AnimationClip idle_01;
    public  animValue     idle_01_value;
    public  AnimationClip idle_02;
    public  animValue     idle_02_value;
    public  int           PlayID;
    private Animation     Self;
    private HumanFace     humanFace;
    public int IdleEyeID=0;
    public int IdleMouthID=1;

    private int frame;
    public int totalFrame;
    public FaceAnimConfig[] configs;

    
	void Start () {
        Self = animation ;
        humanFace = base.gameObject.GetComponent<HumanFace>();
        
        Self[Hello.name].speed      = Hello_value.speed;
        Self[idle_01.name].speed    = idle_01_value.speed;
        Self[idle_01.name].wrapMode = idle_01_value.wrapMode;
        Self[idle_02.name].speed    = idle_02_value.speed;
        Self[idle_02.name].wrapMode = idle_02_value.wrapMode;
        
	}

    /// <summary>
    /// Fetches HumanFace again so this works even before Start has run. It then restores the idle
    /// IDs and disables the component so Update stops, while PlayID keeps its value for HumanFace's
    /// blink check.
    /// </summary>
    public void DeActive() {
        humanFace = base.gameObject.GetComponent<HumanFace>();
        humanFace.EyeID = IdleEyeID;
        humanFace.MouthID = IdleMouthID;
        enabled = false;
    }
    public void PlayHello()
    {
        PlayID = 3;
    }
    void OnEnable()
    {
        PlayID = 2;
    }
    
	void Update () {
        
        if(Self[Hello.name].normalizedTime >= 1 ){
            //Hello出现之后   播放idle_01
            PlayID = 1;
        }
       
        
		if(PlayID == 1){
			Self.CrossFade(idle_01.name , 0.3f );
	
            // Switches only when a frame lands in the first 0.01 seconds of an 8-second window, so
            // at low frame rates the switch can be skipped.
            if (Time.time % 8 <= 0.01f) PlayID = 2;
            
            humanFace.EyeID     = IdleEyeID;
            humanFace.MouthID   = IdleMouthID;
            frame = 0;

        }
        else if (PlayID == 2 )
        {
            Self.CrossFade(idle_02.name, 0.3f);
            // Example: normalizedTime 0.5, totalFrame 100 and configs[0].startFrame 10 give frame
            // 60; configs needs at least one entry.
            frame = Mathf.FloorToInt(animation[idle_02.name].normalizedTime * totalFrame) + configs[0].startFrame;
            int configId = GetConfigID(frame);
            humanFace.EyeID = configs[configId].eyeID;
            humanFace.MouthID = configs[configId].mouseID;
            
        }
        else if(PlayID == 3){
            Self.Play(Hello.name);
            humanFace.EyeID     = IdleEyeID;
            humanFace.MouthID   = IdleMouthID;
            
        }

		if(Self[idle_02.name].normalizedTime >= 1 )PlayID = 1;

	}

    int GetConfigID(int frame)
    {
        // When ranges overlap, the first config whose inclusive range holds the frame wins.
        for (int i = 0; i < configs.Length; ++i)
        {
            if (frame >= configs[i].startFrame && frame <= configs[i].endFrame)//则返回当前嘴形
            {
                return i;
            }
        }
        return 0;//表示未找到相应的嘴形，返回静音时嘴形（否则的话就会嘴一直张着）
    }

    [System.Serializable]
    public class FaceAnimConfig
    {
        public int startFrame;
        public int endFrame;
        public int eyeID;
        public int mouseID;
    }


    
    
}
