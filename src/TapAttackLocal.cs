/*
 * When a tap raycasts onto this object, plays DeadFly and throws its child along an arc for two
 * seconds, reporting a tap to the tutorial when active.
 */
using UnityEngine;

public class TapAttackLocal : MonoBehaviour {
	
	public float upSpeed = 0.4f;
	public float gravity = 1;
	public float flySpeed = 40;

	private Camera Cam;
	public Animation ani;
	public Transform child;
	private float flyTime;
	private bool fly;

	void Awake ()
	{
	

	}


	// Use this for initialization
	void Start () {

		Cam = Camera.main;

		ani.Play("AwaitJump");
		ani.wrapMode = WrapMode.Loop;

	}

	void OnEnable()
	{

		// Reset on enable so a reused object can be tapped and flown again.
		fly = false;
		flyTime=0;
	}

	void OnDisable()
	{

		child.localPosition = Vector3.zero;

	}
	
	// Update is called once per frame
	void Update () {
	
		// A mouse press or two or more touches starts a check, but not during flight.
		if ((Input.GetMouseButtonDown(0) || Input.touchCount>1) && !fly)
		{

			Ray ray = Cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit, 1000f))
			{

				if (hit.transform == transform)
				{
					ani.Play ("DeadFly");
					fly = true;

					Debug.LogWarning("Be Attack!!!");

					if(TutorialManager.instance.isTutorial)
					{
						
						TutorialManager.instance.inputGesture = Gesture.GestureTap;
						
					}	
					
				}

			}
			else
			{
				Debug.LogWarning("Miss!!!");
			}

		}

		if(fly)
		{
			flyTime+=Time.deltaTime;
			// Velocity is backward plus upSpeed up minus flyTime*gravity down, so with defaults
			// the upward term cancels at 0.4s and then falls.
			child.Translate((child.InverseTransformDirection(-transform.forward).normalized + Vector3.up*upSpeed+ Vector3.down*flyTime*gravity)* Time.deltaTime*flySpeed);
			child.RotateAroundLocal(Vector3.zero,20*Time.deltaTime);
			
			if (flyTime>2)
			{
				fly = false;
			}
		}
	
	}
	
	void OnBecameVisible()
	{

		this.enabled = true;
	}
	
	void OnBecameInvisible()
	{
		
		this.enabled = false;
	}
}
