/*
 * Moves an obstacle along the point chain of the nearest RoadLine above it once the boat is within
 * ActiveDistance, and throws it into a flying arc when something enters its trigger. OnEnable
 * resets all state and picks the nearest point ahead. LateUpdate then either walks from point to
 * point or runs the arc, calling OnEnable again to restart.
 */
using UnityEngine;

public class MoveObstaclesCtrl : MonoBehaviour
{
	public float speed = 5;
	public float flySpeed = 40;
	public GameObject waterSplash;
	public bool direct = true;
	public float ActiveDistance = 50;
	public float ActiveDumplinJumpDistance = 30;
	Transform[] scenePoints;

	Transform target;
	int targetId;

	float shift;
	public Transform child;
	private float speedAcc = 2;
	/// <summary>
	/// Set by the visibility callbacks, so LateUpdate does nothing while the object is off screen.
	/// </summary>
	private bool Enabled = true;

	#region FlyData
	public float upSpeed = 0.4f;
	public float gravity = 1f;
	#endregion

	void Awake(){
		if (GameControl.instance != null)
			boat = GameControl.instance.rowingBoatControl.transform;
		child = transform.GetChild (0);
		orignalPos = child.localPosition;
	}

	void OnEnable ()
	{
		Self = transform;

		transform.localPosition = Vector3.zero;
		fly = false;
		flyTime = 0;
		jump = false;
		speedAcc = 1;
		child.localPosition = orignalPos;
		scenePoints = GetScenePointsInParent ();
		// With no ancestor RoadLine, the method stops here and no target is chosen.
		if (scenePoints == null)
			return;

		splash = null;
		targetId = GetNearestPoint (scenePoints);
		target = scenePoints [targetId];
		// Poses the child at the fly clip's first frame before idle, so a restarted object drops
		// its last flight pose.
		if (child.animation ["fly"] != null) {
			child.animation ["fly"].time = 0;
			child.animation.Play ("fly");
			child.animation.Sample (); //update pose to first key-frame
			child.animation.Stop ();
		}
		child.animation.Play("idle");
	}

	Transform[] GetScenePointsInParent ()
	{
		int count = 0;
		Transform node = transform.parent;

		if (node == null)
			return null;
		
		// Searches at most ten ancestors, starting at the parent.
		while (count < 10 && node != null) {
			if (node.GetComponent<RoadLine> () != null)
				return node.GetComponent<RoadLine> ().ScenesPoint.Points;
			node = node.parent;
			count++;
		}
		return null;
	}

	int GetNearestPoint (Transform[] points)
	{
		// Points behind the object (negative dot with forward) are skipped. If no point is ahead,
		// index 0 is returned.
		float nearestDistance = 2.8633117e+08f;
		float distance;
		Transform nearestObject = null;
		int index = 0;
		
		for (int i = 0; i < points.Length; i++) {
			distance = Vector3.Distance (transform.position, points [i].position);
			if (nearestDistance > distance) {
				if (Vector3.Dot (points [i].position - transform.position, transform.forward) > 0) {
					nearestDistance = distance;
					nearestObject = points [i];
					index = i;
				}
			}
		}
		return index;
	}

	#region FlyFish
	bool fly = false;
	bool jump = false;
	float flyTime;
	Transform boat;
	float dis;
	GameObject splash;
	Transform Self;
	Vector3 orignalPos;
	public float sqrDistance;
	#endregion

	void LateUpdate ()
	{
		if (!Enabled || boat == null || target == null)
			return;
		sqrDistance = (boat.position - Self.position).sqrMagnitude;
		if (sqrDistance > ActiveDistance * ActiveDistance)
			return;

		// jump is cleared only in OnEnable, so once set the object keeps jumping.
		if (sqrDistance < ActiveDumplinJumpDistance * ActiveDumplinJumpDistance && !jump) {
			jump = true;
		}
		Vector3 dir = target.position - transform.position;
		if (fly) {
			child.animation.Play ("fly");
			flyTime += Time.deltaTime;
			// Moves backward with a vertical factor of upSpeed minus flyTime*gravity. With 0.4 and
			// 1, it rises for 0.4 s and then falls.
			Self.Translate ((Self.InverseTransformDirection (-transform.forward).normalized + Vector3.up * upSpeed + Vector3.down * flyTime * gravity) * Time.deltaTime * flySpeed);
			if (child.position.y - target.position.y < 0 && flyTime > 0.2f) {
				if (splash == null && waterSplash != null) {
					splash = (GameObject)Instantiate (waterSplash, child.position, Quaternion.identity);
				}
			}
			// After one second of flight, the object restarts from its parent origin.
			if (flyTime > 1)
				OnEnable ();
		} else {
			dis = dir.magnitude;
			if (dis < 1) {
				// When direct is true the object walks toward lower indices, otherwise toward
				// higher ones. At either end of the chain the target stays put.
				if (targetId > 0 && direct) {
					targetId--;
					target = scenePoints [targetId];
				} else if (targetId < scenePoints.Length - 1 && !direct) {
					targetId++;
					target = scenePoints [targetId];
				}
			}else if (speed > 0)
				Self.rotation = Quaternion.LookRotation (dir.normalized);
			if(jump)
			{
				if(child.animation["jump"] != null){
					speedAcc = 2;
					child.animation.Play("jump");
				}
			}
			// The world direction is converted to local space because Translate moves in local
			// space by default.
			Self.Translate (Self.InverseTransformDirection (dir.normalized) * Time.deltaTime * speed * speedAcc);
		}
	}
	
	void OnTriggerEnter (Collider hit)
	{
		// Objects on the Obstacle layer never fly or score.
		if (gameObject.layer != LayerMask.NameToLayer ("Obstacle")) {
			fly = true;
			DynamicData.RunScore += 50;
			if(MusicManager.instance != null)
				MusicManager.instance.PlayDuck();
		}

	}

	void OnBecameVisible ()
	{
		Enabled = true;
	}

	void OnBecameInvisible ()
	{
		Enabled = false;
	}
}
