/*
 * Models a stretch of ground as an ordered chain of node transforms, used both to outline it in
 * the editor and to find where a world position lies on it. CreateSplineNode samples a
 * SplineController into those nodes. MoveDirection and CheckTrackNode then test segments from
 * startNodeId onward and fill a TrackInfo with the matching segment's start, end and direction,
 * optionally moving startNodeId forward. GetPlayerFaceDirect reads that same index to look one
 * segment ahead. SetOldFlag starts a once-a-second check that hides the ground when the player is
 * more than 10 units from EndPoint, and Reset clears the search index and marks it in scene again.
 */
using UnityEngine;
using System.Collections;

public class Ground : MonoBehaviour
{
	public float moveSpeed;
	/// <summary>
	/// Ordered path nodes: index 0 is StartPoint and the last is EndPoint, and both searching and
	/// gizmo drawing walk consecutive pairs.
	/// </summary>
	public Transform [] trackNode;
	public float shiftAngle;

	[HideInInspector]
	public bool isSpline = false;

	public bool isOld = false;
	public bool isInScene = false;
	public bool changeCamera;
	private string thisName;

	public Vector3 followDelta;

	[HideInInspector]
	public Collider boxCollider;

	private Mesh mesh;
	private Vector3[] vertices;
	/// <summary>
	/// Segment index where MoveDirection starts searching; earlier segments are skipped until Reset
	/// sets it back to 0.
	/// </summary>
	private int startNodeId = 0;

	void OnEnable(){
		Debug.Log("Ground OnEnable!");
	}

	public Transform StartPoint{
		set{
			trackNode[0] = value;
		}
		get{
			if (trackNode != null && trackNode.Length > 0) {
				return trackNode[0];
			}
			else
				return null;
		}
	}

	public Transform EndPoint{
		set{
			trackNode[trackNode.Length-1] = value;
		}
		get{
			if (trackNode != null && trackNode.Length > 0) {
				return trackNode[trackNode.Length-1];
			}
			else
				return null;
		}
	}

	public void Reset()
	{
		startNodeId = 0;
		isInScene = true;
	}

	/// <summary>
	/// Shared by every instance; counts the segment checks made by MoveDirection.
	/// </summary>
	public static int serchNum;

	public bool IsSpline()
	{
		return isSpline;
	}

	public Vector3 MiddlePosition{
		get{
			return (StartPoint.position + EndPoint.position) * 0.5f;
		}
	}

	[ContextMenu("CreateSplineNode")]
	public void CreateSplineNode()
	{
		SplineController spController = GetComponent<SplineController>();
		spController.Setup (false);//避免脚本被删除后仍使用原先断点

		//为后续拓展检测正确方向做准备
		Transform splinePointsTra = transform.FindChild("SplinePoints");
		if(splinePointsTra == null)
		{
			GameObject obj = new GameObject();
			obj.transform.parent = transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.name = "SplinePoints";
			splinePointsTra = obj.transform;
		}

		//清理旧的Node
		while(splinePointsTra.childCount>0)
		{
			DestroyImmediate(splinePointsTra.GetChild(0).gameObject);
		}

		// The spline duration, truncated, gives the node count, and sample times are spaced evenly
		// from 0 to Duration; for Duration 5.0 the nodes sit at times 0, 1.25, 2.5, 3.75 and 5.
		int cutNum = (int)spController.Duration;
		trackNode = new Transform[cutNum];
		for(int i=0;i<cutNum;i++)
		{
			float pos = i*1.0f/(cutNum-1);

			Vector3 vectorPos = spController.getPointAtTime(pos*spController.Duration);

			Quaternion quat = spController.GetQuaternionAtTime(pos*spController.Duration);

			GameObject obj = new GameObject();
			obj.transform.position = vectorPos;
			obj.transform.rotation = quat;
			obj.transform.parent = splinePointsTra;
			obj.name = "point" + (i+1);
			trackNode[i] = obj.transform;
		}
	}

	void OnDrawGizmos()
	{

		if (trackNode.Length == 0) {

			if(StartPoint && EndPoint){
				Debug.DrawLine(StartPoint.position, EndPoint.position, Color.magenta);
				GroundUtil.DrawQuad(StartPoint, EndPoint, 5f);
			}
		}
		else {
			for(int i = 0; i < trackNode.Length -1; i++)
			{
				Debug.DrawLine(trackNode[i].position, trackNode[i+1].position, Color.magenta);
				// Cross product of the segment direction with the node's right axis, drawn 4 units
				// long in yellow.
				Vector3 normal = Vector3.Cross(trackNode[i+1].position - trackNode[i].position, trackNode[i].right).normalized;
				Debug.DrawLine(trackNode[i].position, trackNode[i].position+normal*4.0f, Color.yellow);
				if(i == 0){
					// Picks the DrawQuad overloads in the same way CheckTrackNode picks
					// IsPointInQuad overloads, so the drawn area matches the tested area.
					GroundUtil.DrawQuad(trackNode[i], trackNode[i+1].position, 5f);
					Gizmos.DrawIcon(trackNode[i].position, "TargetPosition_A.png");
				}
				else if(i == (trackNode.Length-2)){
					GroundUtil.DrawQuad(trackNode[i].position, trackNode[i+1], 5f);
				}
				else{
					GroundUtil.DrawQuad(trackNode[i].position, trackNode[i+1].position, trackNode[i+2].position, 5f);
				}
				if(i == trackNode.Length-2)
					Gizmos.DrawIcon(trackNode[i+1].position, "TargetPosition_B.png");

			}
		}
	}



	void OnBecameInvisible()
	{
		if (isOld) {
		}
	}

	public void SetOldFlag(bool isOld)
	{
		// Scheduling happens only while the ground is not already old.
		if (!this.isOld) {
			this.isOld = isOld;
		
			InvokeRepeating("CheckOutScene", 1.0f, 1.0f);
		}
	}

	private void CheckOutScene()
	{
		// 100 is a squared distance, so the player must be more than 10 units from EndPoint.
		if (Vector3.SqrMagnitude(PlayerControl.Instance.trans.position - EndPoint.position) > 100.0f) {
			CancelInvoke("CheckOutScene");
			HideGround();
		}
	}
	

	private void HideGround()
	{
		// Only the object with this exact name is destroyed; any other is kept, marked out of
		// scene, and has its obstacles disabled.
		if(gameObject.name == "Crayon_mod_rivers_FirstPlace")
		{
			Destroy(gameObject);
		}
		else
        {
			isInScene = false;

			// disable obstacle
			if (GetComponent<Obstacles>() != null)
				GetComponent<Obstacles>().OnDisableObstacle();
		}
		isOld = false;
	}

	private IEnumerator DelayHide()
	{
		yield return new WaitForSeconds(15);
		HideGround();
	}
	
	public Vector3 GetGroundDirection()
	{
		return EndPoint.position - StartPoint.position;
	}

	public bool MoveDirection(Vector3 pos, ref TrackInfo trackInfo, bool changeStartNode)
	{
		if (trackNode.Length == 0) {
			if(GroundUtil.IsPointInQuad(pos, StartPoint, EndPoint, 5f))
			{
				serchNum ++;
				trackInfo.direct = EndPoint.position - StartPoint.position; 
				trackInfo.start = StartPoint.position;
				trackInfo.end = EndPoint.position; 
				return true;
			}
		}
		else {

			for(int i = startNodeId; i < trackNode.Length-1; i++)
			{
				serchNum  ++;

				if(CheckTrackNode(i, pos, trackNode, ref trackInfo, changeStartNode))
				{
					return true;
				}
			}
		}

		return false;
	}

	bool CheckTrackNode(int id, Vector3 pos, Transform [] trackNode, ref TrackInfo trackInfo, bool changeStartNode)
	{
		// The first segment, the last segment and the middle ones each use a different
		// IsPointInQuad overload; a middle segment also receives the node after it.
		if((id == 0 && GroundUtil.IsPointInQuad(pos, trackNode[id], trackNode[id+1], 5f))
		   ||(id == trackNode.Length-2 && GroundUtil.IsPointInQuad(pos, trackNode[id].position, trackNode[id+1], 5f))
		   ||(id<trackNode.Length-2 && GroundUtil.IsPointInQuad(pos, trackNode[id].position, trackNode[id+1].position, trackNode[id+2].position, 5f)))
		{
			trackInfo.direct = trackNode[id+1].position-trackNode[id].position;
			trackInfo.start = trackNode[id].position;
			trackInfo.end = trackNode[id+1].position;
			if(changeStartNode)
				startNodeId = id;//记录索引值，加速下一次检测

			return true;
		}
		return false;
	}

	public Vector3 GetPlayerFaceDirect()
	{
		if (trackNode.Length == 0) {
			return EndPoint.position - StartPoint.position;
		}
		else {
			// Returns the segment after the current one; with 5 nodes, startNodeId 1 gives node3
			// minus node2, and startNodeId 3 falls back to the last segment.
			if(startNodeId < trackNode.Length-2)
				return trackNode[startNodeId+2].position - trackNode[startNodeId+1].position;
			else{
				return trackNode[trackNode.Length-1].position - trackNode[trackNode.Length-2].position;
			}
		}
	}

	public Vector3 TrackStartPosition(Vector3 pos)
	{
		//统一操作
		if (trackNode.Length == 0) {
			return StartPoint.position; 
		}
		else {
			// Scans from node 0 rather than startNodeId and returns the start of the first segment
			// that BetweenNodes accepts.
			for(int i = 0; i < trackNode.Length-1; i++)
			{
				if( BetweenNodes(trackNode[i].position, trackNode[i+1].position, pos))
				{
					return trackNode[i].position;
				}
			}
			return StartPoint.position; 
		}
	}

	bool BetweenNodes (Vector3 A, Vector3 B, Vector3 P){
		// Projects P onto line AB; for A (0,0,0), B (10,0,0) and P (4,3,0), along is 4, C is
		// (4,0,0), and the dot product 24 is not negative, so the result is true. For P (12,1,0),
		// the dot product is -24, so the result is false.
		Vector3 AP = P - A;       //Vector from A to P   
		Vector3 AB = (B - A).normalized;       //Vector from A to B   
		
		float along = Vector3.Dot(AP, AB);
		Vector3 C = A + AB * along;

		if (Vector3.Dot(C - A, B - C) >= 0)   
			return true;
		else
			return false;
	}

}
