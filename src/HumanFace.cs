/*
 * Updates the eye and mouth decal textures on a face material every frame, picking texture sets by
 * EyeID and MouthID and stepping through their frames over time. HumanFaceAnim on the same object
 * writes those IDs, and EyeMotor reads its PlayID every frame to allow blinking.
 */
using UnityEngine;

public class HumanFace : MonoBehaviour {
	public  Material   Mat; 
	public  int        EyeID          = 0;
	public  faceTex[]  Eye;
	public  Texture2D  Eye_Close ;

	public  int        MouthID        = 0;
	public  faceTex[]  Mouth;
	   
    public  Animations Anim;
	private HumanFaceAnim faceAnim;
    
	public int         TexID;
    public float       CloseTimes=3; 
    public float       CloseTime = 0.15f;
    
	
	void Start () {
        faceAnim = GetComponent<HumanFaceAnim>();
	}	
	/// <summary>
	/// Blink example: with CloseTimes 3 and CloseTime 0.15 and PlayID 1, the eyes close at 6.1s
	/// (remainder 0.1) but open at 6.2s.
	/// </summary>
	void Update () {
		EyeMotor();
		MouthMotor();
	}
    //眼睛
	void EyeMotor(){
        //-----闭眼特效
        if (faceAnim.PlayID == 1 && Time.time % CloseTimes <= CloseTime) CloseEye();
        else OpenEye();
				
	}

	void OpenEye(){
        //----------眼睛播放
        TexID =  Eye[EyeID].ID;
        // Shows the frame index stored on the previous update before advancing it, so the
        // displayed frame trails the clock by one update.
        Mat.SetTexture("_DecalTex1",  Eye[EyeID].texs2D[TexID]);
			
        //-------当图片大于1时，循环播放	
        if(Eye[EyeID].texs2D.Length >1 )
            Eye[EyeID].ID = PlayTex(  Eye[EyeID].ID ,   Eye[EyeID].PingPong , Eye[EyeID].texs2D.Length );
				
	}
	void CloseEye(){
		Mat.SetTexture("_DecalTex1",  Eye_Close);
	}
	void MouthMotor(){
		//-------嘴巴播放
        if (MouthID < Mouth.Length)
        Mat.SetTexture("_DecalTex2",  Mouth[MouthID].texs2D[ Mouth[MouthID].ID]);
			
        //-------当图片大于1时，循环播放	
        if(MouthID < Mouth.Length && Mouth[MouthID].texs2D.Length >1 )
            Mouth[MouthID].ID = PlayTex(  Mouth[MouthID].ID ,   Mouth[MouthID].PingPong , Mouth[MouthID].texs2D.Length );
        
        //如果是使用动画控制器的时候，动画不为空时
        if (Anim)
        {
        
            // Only AnimID 1 and 2 change the mouth set; other values keep the current MouthID.
            if(Anim.AnimID == 1)MouthID = 1;
            if(Anim.AnimID == 2)MouthID = 0;
        
        }

	}
	
	/// <summary>
	/// Ignores the incoming i. Example: time 3.2 with 0.5 seconds per frame and 4 frames gives 6 %
	/// 4 = 2.
	/// </summary>
	int PlayTex(int i=0,float time=0,int len=1){
		i = (int)(Time.time / time);//--计算当前帧.
		i %= len;                   //--当前帧对图片长度求余			
		return i;
		
	}
	
	
	[System.Serializable]
	public class faceTex {
		public  Texture2D [] texs2D;
		public  int     ID;
		/// <summary>
		/// Seconds each frame stays on screen; PlayTex divides by it.
		/// </summary>
		public  float   PingPong = 0.5f;
		
		
	}
	
	
}
