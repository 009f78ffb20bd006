/*
 * An enemy that waits until the boat comes within gap, then jumps from the water and loops an idle
 * animation. A click or touch ray that hits it knocks it away along an arc for 2 s and adds 50 to
 * the run score. It updates only while visible.
 */
using UnityEngine;
using System.Collections;

public class TapAttack : MonoBehaviour {
	private Camera Cam;
	public Animation ani;
	bool isJump;
	Transform boat;
	public float upSpeed = 0.4f;
	public float gravity = 1.0f;
    public float flySpeed = 40;
    public Transform child;
    public float gap = 0;
    float flyTime = 0;
    bool fly = false;
    public AnimationClip JumpFromWater;
    public bool showCross = false;
    float dis;

	void Start () {
		Cam = CameraFollowSc.self.gameObject.GetComponent<Camera> ();
		if (GameControl.instance != null)
			boat = GameControl.instance.rowingBoatControl.transform;
	}

    /// <summary>
    /// Resets the state for reuse. It samples frame 0 of the jump animation and stops, so the enemy
    /// holds its starting pose.
    /// </summary>
    private void OnEnable() {
        isJump = false;
        fly = false;
        flyTime = 0;
        showCross = false;
        ani[JumpFromWater.name].time = 0.0f;
        ani.Play(JumpFromWater.name);
        ani.Sample();
        ani.Stop();
    }

    private void OnDisable() {
        // Returns the child to its resting offset after a knock-away.
        child.localPosition = new Vector3(1.831609f, -1.529627f, -1.661295f);
    }

    IEnumerator playAnim() {
        ani.Play("JumpFromWater");
        yield return new WaitForSeconds(ani["JumpFromWater"].length);
        showCross = true;
        ani.Play("AwaitLocal");
        ani.wrapMode = WrapMode.Loop;
    }
	void Update () {
        if (!isJump) {
            // Squared distances avoid a square root. For example, gap 5 is compared as 25.
            dis = (transform.position - boat.position).sqrMagnitude;
            if (dis < gap * gap) {
                isJump = true;
                StartCoroutine("playAnim");
                
            }
        }
		Ray ray;
		RaycastHit hitInfo;
		// Only one hit is allowed, after the jump has started. Either a mouse press or two or more
		// touches triggers it, but the ray always uses the mouse position.
		if (isJump && !fly && flyTime == 0 && (Input.GetMouseButtonDown (0) ||Input.touchCount > 1)) {
			ray = Cam.ScreenPointToRay (Input.mousePosition);
			if(Physics.Raycast(ray, out hitInfo, 100f))
			{
				if(hitInfo.transform == transform)
				{
                    ani.Play("DeadFly");
					fly = true;
                    DynamicData.RunScore += 50.0f;
				}
			}
		}
		if (fly) {
            flyTime += Time.deltaTime;
            // The direction combines the enemy's backward direction in the child's space, a fixed
            // upward upSpeed, and a downward pull that grows with flyTime. With upSpeed 0.4 and
            // gravity 1, the child starts to fall after 0.4 s.
            child.Translate ((child.InverseTransformDirection (-transform.forward).normalized + Vector3.up*upSpeed + Vector3.down * flyTime *gravity) * Time.deltaTime * flySpeed);
			child.RotateAroundLocal(Vector3.zero,20 * Time.deltaTime);

			// Knock-away motion stops after 2 s; flyTime stays above 0, so the same enemy cannot
			// score twice.
			if (flyTime > 2)
				fly = false;
		}
	}

	/// <summary>
	/// Visibility toggles this component, so Update runs only while a camera renders the object.
	/// </summary>
	void OnBecameVisible(){ 
			this.enabled = true;
			}
	void OnBecameInvisible(){ 
		this.enabled = false;
	}
}
