/*
 * Preset-driven follow camera: attributes holds views and curAttribute picks one, through
 * SetCameraAttri (eased), SetCameraAttriDirect (snapped) or the enemy close-up coroutine. Each
 * LateUpdate eases height, sideways shift, distance and look-at height toward the preset, places
 * positionTransform behind and beside the target and points it at a spot above it. Update adds a
 * short vertical bob from the PingPong curve and slides Cam sideways by the player's track.
 * attributes needs an entry at index 0 for Init, and positionTransform must be set before
 * LateUpdate runs.
 */
using UnityEngine;
using System.Collections;

public class CameraFollowSc : MonoBehaviour {
    private float distance = 10.0f;
    private float height = 5.0f;
    private float lookAtHeight = 0.0f;
    private float shiftAngle = 0.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    public float shiftDamping = 3.0f;
    public float distanceDamping = 10.0f;
    private Vector3 lookPosition = Vector3.zero;
    public CamareAttribute curAttribute;
    public CamareAttribute[] attributes;
    public Transform target;
    public Transform SkyBox;

    public static CameraFollowSc self;
	void Awake()
	{
		self = this;
	}
    private Transform Self;
    public Transform Pos;
	void Start () {
		Init();
    }
	public void Init()
	{
		Self = transform;
		
		isSmoothLook = false;
		curAttribute = attributes[0];
		
		currentDistance = curAttribute.distance;
		currentHeight= curAttribute.height;
		shiftAngle = curAttribute.shiftAngle;
        lookAtHeight = curAttribute.lookAtHeight;
		
		currentRotationAngle = 0.0f;
	}
	
	void Update () {
		if(Master.GameState == GameState.Pause || Master.GameState == GameState.Die) return;
		
		// The bob adds to Self.position each frame rather than setting it, and after 0.5 s of
		// bobbing it switches itself off.
		if (EnabledPingPong)
		{
			bobOffset =  PingPong.Evaluate(Time.time*50.0f)* 0.2f;
			Self.position += new Vector3(0,bobOffset,0);
			
			time+=Time.deltaTime;
		}
		if(time>0.5)
		{
			time=0;
			EnabledPingPong = false;
		}
		// Cam's local x follows the player's track: trackId 1 with maxShift 1.5 settles at -1.5,
		// closing a 5·deltaTime share of the gap each frame.
		Cam.transform.localPosition = Vector3.Lerp(Cam.transform.localPosition,
			new Vector3(PlayerControl.Instance.character.trackId * -maxShift,0,0),
			Time.deltaTime*5);
	}
	
	IEnumerator SpeedEffect(float duration){
		openEffect = true;
		AccParticle.SetActive(true);
		
		yield return new WaitForSeconds(duration);
		
		openEffect = false;
		AccParticle.SetActive(false);
	}
	public void StartSpeedEffect(float duration = 1.0f){
		// Stopping by name first restarts the timer, so a second call extends the effect instead
		// of the earlier run switching the particles off early.
		StopCoroutine("SpeedEffect");
		StartCoroutine("SpeedEffect",duration);
	}
	public void StopSpeedEffect(){
		if (openEffect)
		{
			StopCoroutine("SpeedEffect");
			openEffect = false;
			AccParticle.SetActive(false);
		}
	}
	IEnumerator EnemyClose()
	{
		curAttribute = attributes[1];
		openEnemy = true;
		Enemy.SetActiveRecursively(true);
        // When enemyAnim is set, it plays id 1 while health is above zero and id 2 otherwise.
        if (enemyAnim)
            if (healthy.HealthyValue>0)
                enemyAnim.PlayID = 1;
            else
                enemyAnim.PlayID = 2;
		// The close-up holds preset 1 for six seconds, returns to preset 0, and hides the enemy
		// one second after that.
		yield return new WaitForSeconds(6);
		openEnemy = false;
		curAttribute = attributes[0];
        yield return new WaitForSeconds(1);
		Enemy.SetActiveRecursively(false);
		
	}
	/// <summary>
	/// Stops the close-up coroutine and, if the close-up still holds the view, returns to view 0
	/// as the coroutine's own end does.
	/// </summary>
	public void HideEnemy()
	{
		StopCoroutine("EnemyClose");
		if(openEnemy)
			curAttribute = attributes[0];
		openEnemy = false;
		Enemy.SetActiveRecursively(false);
	}
	void LateUpdate () {
		if(Master.GameState == GameState.Pause || Master.GameState == GameState.Die) return;
		
		if (!target)
			return;
		// Each value moves a damping·deltaTime share toward the preset; height aims at the
		// target's y plus the preset height, so it is a world height.
		currentHeight = Mathf.Lerp(currentHeight, target.position.y + curAttribute.height, heightDamping * Time.deltaTime);
		currentShift = Mathf.Lerp(currentShift, curAttribute.shiftAngle, shiftDamping * Time.deltaTime );
		currentDistance = Mathf.Lerp(currentDistance, curAttribute.distance, distanceDamping * Time.deltaTime);
		currentLookatHeight = Mathf.Lerp(currentLookatHeight, curAttribute.lookAtHeight, heightDamping * Time.deltaTime);
		Vector3 nextpos = target.position;
		nextpos -= target.forward * currentDistance;
		nextpos += target.right * currentShift;
		
		nextpos = new Vector3(nextpos.x, currentHeight, nextpos.z);
		camPos.x = Mathf.Lerp(nextpos.x,nextpos.x,Time.deltaTime*3);
		camPos.y = nextpos.y;
		// y takes the eased height directly while z is eased a further 3·deltaTime toward the new
		// point.
		camPos.z = Mathf.Lerp(camPos.z,nextpos.z,Time.deltaTime*3);
		positionTransform.position = camPos;
		
		// In smooth mode the aim point itself trails by 10·deltaTime; otherwise the camera looks
		// straight at the point currentLookatHeight along target.up.
		if(isSmoothLook){
			lookPosition = Vector3.Lerp(lookPosition,target.position + target.up * currentLookatHeight,Time.deltaTime*10);
			positionTransform.LookAt(lookPosition);
		}else{
			positionTransform.LookAt(target.position + target.up* currentLookatHeight);
		}
		
		if(SkyBox)
			SkyBox.position= transform.position;
	}
	public void SetCameraAttri(int id)
	{
		// During the close-up only id 3 changes the view; heightDamping becomes 2 for id 2 and 4
		// for other ids, and for id 3 the later block sets it to 1 either way.
		if(!openEnemy){
			curAttribute = attributes[id];
			
			//enemy something or special action will change the heightdamping
			if(id == 3)
				heightDamping = 1.0f;
			if(id == 2)
				heightDamping = 2.0f;
			else
				heightDamping = 4.0f;
			
		}
		
		if(id == 3)
		{
			curAttribute = attributes[id];
			heightDamping = 1.0f;
			
		}
    }
    public float maxShift = 1.5f;
	public void SetCameraAttriDirect(int id)
	{
		// Snaps every eased value to the preset and moves the camera at once; camPos is set too,
		// so the z easing in LateUpdate starts from this point.
		curAttribute = attributes[id];
		
		currentDistance = curAttribute.distance;
		currentHeight= target.position.y + curAttribute.height;
		currentShift = curAttribute.shiftAngle;
		currentLookatHeight = curAttribute.lookAtHeight;
		
		Vector3 nextpos = target.position;
		nextpos -= target.forward * currentDistance;
		nextpos += target.right * currentShift;

		nextpos = new Vector3(nextpos.x, currentHeight, nextpos.z);
		camPos = nextpos;
		positionTransform.position = nextpos;
	}
    public bool isSmoothLook = false ;
    public void SetSmoothLook(int sceneId)
    {
        // Only scene 2 turns smooth look on; seeding lookPosition at the current aim point keeps
        // the first frames from swinging in from an old position.
        isSmoothLook = (sceneId == 2);
        if(isSmoothLook)
            lookPosition= target.position + target.up * currentLookatHeight;
            
    }
    
    [HideInInspector]
    public Transform positionTransform;
    public enum CameraState
    {
    	normal,
    	enemy,
    	special
    }
    public CameraState cameraStates = CameraState.normal;
    
    public bool openEnemy = false;
    public GameObject Enemy;
    
    public GameObject AccParticle;
    public Transform EnemyTarget;
    public Healthy healthy;
    

    public Camera Cam;

    
    
    private float currentHeight;
    private float currentDistance;
    private float currentShift;
    private float currentLookatHeight;
    
    private float disMulti;
    private float heightMulti;
    
    private float currentRotationAngle;
    
    private float uptime = 0.0f;
    
    public AnimationCurve PingPong;
	public bool EnabledPingPong = false;
	private float bobOffset;
    private float time = 0;
    [ContextMenu("GetCurve")]
	void GetCurve()
	{		
		// Builds keys at t 0, 0.25, 0.5, 0.75, 1 with values of about 0, 0.5, 0, -0.5, 0,
		// ping-pongs both ends and removes the middle key; Update samples at Time.time·50 and
		// scales by 0.2, so the bob peaks near 0.1.
		ks = new Keyframe[5];
        for (int i = 0; i < ks.Length; i++)
        {
            ks[i] = new Keyframe(i * 0.25f, Mathf.Sin((Mathf.PI * 0.5f) * i) * 0.5f);
        }
        PingPong = new AnimationCurve(ks);
		PingPong.preWrapMode = WrapMode.PingPong;
        PingPong.postWrapMode = WrapMode.PingPong;
        PingPong.RemoveKey(2);
	}
	
	private float enemyLocalZ;
    public GameObject Effect;
    public Transform EffectPos;
    public bool openEffect = false;
    private Vector3 TempPos;
    public EnemyAnimSc enemyAnim;

    private Vector3 camDirect;
    private float x = 0;
    private float y = 0;
    private float z = 0;
    private Vector3 camPos;
    private Keyframe[] ks;
}
