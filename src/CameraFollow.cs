/*
 * Third-person follow camera: each LateUpdate places the camera behind the target at an eased
 * distance and height, swung around the vertical axis by shiftAngle, adds shift and shake offsets,
 * then turns toward the target raised by lookHeight. Distance and height multipliers and look
 * height are targets carried by ChangeCameraAttriEvent, which Init subscribes to, and are
 * approached a little each frame. The same pass starts and stops CameraDollyZoomFx from the
 * player's boost and warp timers, and coroutines move fog and the skybox in and out. Tweening,
 * PlayAnimation and Disable stop following until the next attribute event.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour {
    public static CameraFollow Instance;
    public int MaxFOV = 70 ;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float shiftAngle = 0.0f;
    public float lookHeight = 0.0f;
    
    public float heightDamping = 2.0f ;
    public float rotationDamping = 3.0f;
	public float shiftDamping = 3.0f;
	public float distanceDamping = 10.0f;
    public Transform target ;
    [HideInInspector]
    public Transform tr ;
    
    private Vector3 lookPosition = Vector3.zero;

    private Animation _animation;
    private bool Enable = true;
	public static CameraFollow self;
	public CameraShakeEffects cameraShake;
    
    public float WarpAcceleratorDollyZoomSmoothTime = 0.5f;
    public float WarpAcceleratorDollyZoomDistanceMultiplier = 0.35f;
    Vector3 targetFollowDelta = new Vector3(0, 5, -2);
    
    public float accCameraHeight = 2;
	
	private Camera cam;
    public Color fogColor;
	void Start () {
		// Instance must be set before CameraDollyZoomFx computes a field of view, since its cap
		// reads MaxFOV through it.
		Instance = this;
		cam = Camera.mainCamera;
        _animation = GetComponent<Animation>();
        if (_animation == null)
            _animation = gameObject.AddComponent<Animation>();
		cameraShake = GetComponent<CameraShakeEffects>();
        Init();
    }
    public void Init()
    {
        tr = transform;
		self = this;
        if (target == null)
            target = GameObject.Find("Player/cameraTarget").transform;
        
        currentDistance = distance;
        currentHeight= height;
        currentRotationAngle = 0.0f;
        shiftAngle = 0.0f;
        disMulti = 1;
        heightMulti = 1;
        targetDisMulti = targetHeightMulti = 1;
		targetLookHeight = lookHeight = 0;
        // Initial placement ignores the target's facing: it goes currentDistance along world back
        // and sits currentHeight above the target.
        Vector3 nextpos = target.position;
                nextpos-= Vector3.forward * currentDistance;
                 nextpos = new Vector3(nextpos.x, target.position.y + currentHeight, nextpos.z);
        tr.position = nextpos;
    	GameEventDispatcher.addListener("CHANGE_CAMERA_ATTRI_EVT", new OnGameEvent(OnCameraAttriChange));
        
	}
	
	
	[ContextMenu("OnMissionComplete")]
	public void OnMissionComplete()
	{
        _animation.Play();
	}
	public void OnCameraAttriChange(object obj, GameEvent evt) {
        ChangeCameraAttriEvent e = evt as ChangeCameraAttriEvent;
        // The event sets targets only and LateUpdate approaches them; setting Enable also resumes
        // following after TweenToPosition, PlayAnimation or Disable.
        shiftAngle = e.shiftAngle;
        targetDisMulti = e.distanceMulti;
        targetHeightMulti = e.heightMulti;
        targetLookHeight = e.lookHeight;
        Enable = true;
    }	
	
	
	private float targetDisMulti = 1;
	private float targetHeightMulti = 1;
	public float targetLookHeight = 0;

    private float currentHeight;
    private float currentDistance;
    private float disMulti;
    private float heightMulti;
    private float currentRotationAngle;
    private Vector3 shiftOffset;
    public Vector3 shakeOffset;

	void LateUpdate () {
		if(!Enable)
			return ;
		if(Master.GameState == GameState.Die)
			return;
		
        if (!target)
            return;
		// Runs before the lerps, so in Fly or Acc mode the forced multipliers are the start point
		// each frame and only a 3·deltaTime fraction of the gap to the event targets shows.
		UpdateMultiper();
		heightMulti = Mathf.Lerp(heightMulti, targetHeightMulti, Time.deltaTime*3f);
		disMulti = Mathf.Lerp(disMulti, targetDisMulti, Time.deltaTime*3f);
		lookHeight = Mathf.Lerp(lookHeight, targetLookHeight, Time.deltaTime*3f);
        float wanted = target.eulerAngles.y + shiftAngle;
        // The orbit angle eases toward shiftAngle alone and is then applied to the target's
        // forward vector, so the camera keeps to the target's facing plus the shift.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, shiftAngle, rotationDamping * Time.deltaTime);
        float wantHeight = target.position.y + height * heightMulti;
        // wantHeight already includes the target's y, so currentHeight is a world height; the
        // smooth time is 0.2·heightDamping, which is 0.4 s at the default.
        currentHeight = Mathf.SmoothDamp(currentHeight, wantHeight, ref heightVelocity, 0.2f * heightDamping) ;
        currentDistance = Mathf.Lerp(currentDistance, distance *disMulti, distanceDamping * Time.deltaTime);
        Vector3 nextpos = target.position;
                nextpos -= Quaternion.AngleAxis(currentRotationAngle, Vector3.up) * target.forward * currentDistance;
        nextpos = new Vector3(nextpos.x, currentHeight, nextpos.z);
        tr.position = nextpos;
		tr.position += shiftOffset;
		tr.position += shakeOffset;
		
		// Aims at the target raised by lookHeight, turning faster in SplineRun (14·deltaTime) than
		// in other modes (6·deltaTime).
		Quaternion wantLook = Quaternion.LookRotation(target.position - tr.position + new Vector3(0,lookHeight,0));
		if(Master.gameMode == GameMode.SplineRun)
			tr.rotation = Quaternion.Lerp(tr.rotation, wantLook, Time.deltaTime*14);
		else
        	tr.rotation = Quaternion.Lerp(tr.rotation, wantLook, Time.deltaTime * 6);
		
        UpdateDollyZoom();
        
    }
	
    private float uptime = 0.0f ;
    //下落抬头动画
    private void UpdateMultiper()
    {
        
        if(Master.gameMode == GameMode.Fly)
        {
            // In Fly mode uptime grows by 0.1 per second and stops at 0.5, so disMulti rises from
            // 0.7 to 0.7 + sin(π/2)·0.4 = 1.1 over five seconds while height stays at 0.7.
            uptime += Time.deltaTime * 0.1f;
            uptime = Mathf.Min(uptime, 0.5f);
            disMulti = 0.7f + Mathf.Sin(uptime * Mathf.PI) * 0.4f;
            heightMulti = 0.7f;
		}
        else if(Master.gameMode == GameMode.Acc)
        {
            disMulti = 1.0f;
            heightMulti = 1f ;
            
        }
    }

    float heightVelocity ;
	
    public void TweenToPosition(Vector3 pos, Quaternion rot)
    {
        // Turns the camera at most one degree per frame toward rot for three seconds while the
        // three-second tweens run; following is off so LateUpdate does not overwrite them.
        StartCoroutine("SmoothToPosition",rot);
        Enable = false;
        TweenRotation.Begin(gameObject, 3.0f, rot);
        TweenPosition.Begin(gameObject, 3.0f, pos);

    }

    IEnumerator SmoothToPosition(Quaternion rot)
    {
        var startTime = Time.time;
        while (Time.time < startTime + 3)
        {
            tr.rotation = Quaternion.RotateTowards(tr.rotation, rot, 1);
            yield return 1;
        }
    }
    
    public void PlayAnimation(AnimationClip anim)
    {
        
        Enable = false;
    }
    
     public CameraDollyZoomFx dollyZoomFx;
    private void UpdateDollyZoom()
    {
        if (!dollyZoomFx.FxActive)
        {
            // Boost counts as soon as acceleratorTime is positive, warp only once warpTime passes
            // the smooth time; with the defaults the zoom eases from -2 to -2·0.35 = -0.7.
            if ( PlayerControl.Instance.character.acceleratorTime > 0 || PlayerControl.Instance.character.warpTime > WarpAcceleratorDollyZoomSmoothTime)
            {
                dollyZoomFx.StartFx(targetFollowDelta.z, targetFollowDelta.z * WarpAcceleratorDollyZoomDistanceMultiplier, WarpAcceleratorDollyZoomSmoothTime);
                
            }
        }
        if (dollyZoomFx.FxActive)
        {
            // It stops once neither the boost nor the warp holds.
            if (PlayerControl.Instance.character.acceleratorTime <= 0 && PlayerControl.Instance.character.warpTime <= WarpAcceleratorDollyZoomSmoothTime)
            {
                dollyZoomFx.StopFx();
                
            }
        }
    }
    
    public void SetCameraState(int sceneID, float delay = 0)
    {
        Debug.LogWarning("SetCameraState:"+delay);
        // Scene 1 brings the skybox back and scene 2 rolls the fog in after delay; any other id
        // does nothing.
        switch (sceneID)
        {
        case 1:
            ShowSkyBox();
            break;
        case 2:
            ShowFog(delay);
            break;
        }
    }
    
    public GameObject skyBox;
    public void ShowFog(float delay = 0)
    {
        // Stopping the other tween first keeps the two coroutines from pushing fogStartDistance in
        // opposite directions.
        StopCoroutine("TweenSkyBox");
        StartCoroutine("TweenFog", delay);
    }
    IEnumerator TweenFog(float delay)
    {	
        yield return new WaitForSeconds(delay);
        
        cam.backgroundColor = fogColor;
        RenderSettings.fog = true;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogStartDistance = 120;
        // The fog start drops 20 units per second from 120 to 50, about 3.5 s, and the skybox is
        // hidden once it passes below 80, after about 2 s.
        while (RenderSettings.fogStartDistance > 50)
        {
            RenderSettings.fogStartDistance -= Time.deltaTime * 20;
            if (RenderSettings.fogStartDistance < 80)
            {
                if (skyBox != null)
                {
                    if (skyBox.activeSelf)
                    {
                        skyBox.SetActive(false);
                    }
                }
            }
            
            yield return 1;
            
        }
    }
    public void ShowSkyBox()
    {
        StopCoroutine("TweenFog");
        StartCoroutine("TweenSkyBox");
    }
    IEnumerator TweenSkyBox()
    {
        // Raises the fog start back to 120 at 20 units per second and shows the skybox above 80;
        // fog is turned off only after the loop, and at once if the start is already 120 or more.
        while (RenderSettings.fogStartDistance < 120)
        {
            RenderSettings.fogStartDistance += Time.deltaTime * 20;
            if (RenderSettings.fogStartDistance > 80)
            {
                if (skyBox != null)
                {
                    if (!skyBox.activeSelf)
                    {
                        skyBox.SetActive(true);
                    }
                }
            }
            
            yield return 1;
            
        }
        RenderSettings.fog = false;
        
    }
    
    public void Disable(){
    	Enable = false ;
    }
    
    public void ShakeCamera()
    {
        if (cameraShake != null)
        {
            cameraShake.LightCameraShake(0.8f);
        }
    }
}
