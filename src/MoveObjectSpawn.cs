/*
 * Places pooled obstacles under this object from stored per-object records and later returns them
 * to the pool. CreateObject sizes `objects`, and a coroutine fills it with one pooled object per
 * frame, copying each record's local transform and motor settings onto that object's
 * ObstacleMotorCS. DestroySpawn hands the same array back to SpawnManager, also one object per
 * frame. In the editor, CreateObjectInEdit builds preview children from the records, and
 * GetObjectTransform reads edited children back into the records and then deletes them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One record per spawned obstacle. The motor defaults survive GetObjectTransform only when a child
/// has no ObstacleMotorCS; otherwise every motor field is overwritten from that component.
/// </summary>
[System.Serializable]
public class ObstacleMotorAttribute
{
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;
	public Vector3 PointA = new Vector3(0,0,2);
	public Vector3 pointA;
	public Vector3 PointB = new Vector3(0,0,-2);
	public Vector3 pointB;
	public float Speed = 3;
	public float MinDis = 0.2f;
	public float RoationSmooth = 5f;
}

public class MoveObjectSpawn : MonoBehaviour {
	
	public SpawnType type;
	
	public ObstacleMotorAttribute[] objAttribute;
	
	public GameObject[] objects;
	
	/// <summary>
	/// Clearing `objects` first makes DestroySpawn skip when there are no records. The array is
	/// sized before the coroutine starts because the coroutine writes into it by index.
	/// </summary>
	public void CreateObject(){
		objects = null;
		if(objAttribute.Length > 0){
			objects = new GameObject[objAttribute.Length];
			StartCoroutine("InitObject");
		}
	}
	
	IEnumerator InitObject(){
		for(int i=0;i<objAttribute.Length;i++){
	        GameObject go = SpawnManager.Instance.GetSpawnObject(type);
            // Parenting before the local assignments makes position, rotation and scale relative
            // to this spawner. The object is activated only after it is fully configured, and
            // `yield return 1` spreads the work to one object per frame.
            go.transform.parent = transform;
			go.transform.localPosition = objAttribute[i].localPosition;
			go.transform.localRotation = objAttribute[i].localRotation;
			go.transform.localScale = objAttribute[i].localScale;
			
			objects[i] = go;
			ObstacleMotorCS obs = go.GetComponent<ObstacleMotorCS>();
			if(obs != null)
			{
				
				obs.PointA = objAttribute[i].PointA;
				obs.pointA = objAttribute[i].pointA;
				
				obs.PointB = objAttribute[i].PointB;
				obs.pointB = objAttribute[i].pointB;
				
				obs.Speed = objAttribute[i].Speed;
				obs.MinDis = objAttribute[i].MinDis;
				obs.RoationSmooth = objAttribute[i].RoationSmooth;
			}
			
			go.SetActive(true);
			yield return 1;
		}
	}
	
	public void DestroySpawn(){
		// Does nothing when there is no SpawnManager or CreateObject has not filled `objects`.
		if(SpawnManager.Instance != null && objects != null)
			StartCoroutine("DestroySpawnCoroutine");
	}
	
	IEnumerator DestroySpawnCoroutine(){
		for(int i=0;i<objects.Length;i++){
			SpawnManager.Instance.PutbackSpawnObject(objects[i]);
			yield return 1;
		}
	}
	
	/// <summary>
	/// Returns early when children already exist, so repeated calls do not stack previews. These
	/// objects are created in a single call and are not stored in `objects`.
	/// </summary>
	public void CreateObjectInEdit(){
		if(transform.childCount > 0)
			return;
		for(int i=0;i<objAttribute.Length;i++){
	        GameObject go = SpawnManager.Instance.GetSpawnObjectInEdit(type);
            go.transform.parent = transform;
			go.transform.localPosition = objAttribute[i].localPosition;
			go.transform.localRotation = objAttribute[i].localRotation;
			go.transform.localScale = objAttribute[i].localScale;
			ObstacleMotorCS obs = go.GetComponent<ObstacleMotorCS>();
			if(obs != null)
			{
				obs.PointA = objAttribute[i].PointA;
				obs.pointA = objAttribute[i].pointA;
				
				obs.PointB = objAttribute[i].PointB;
				obs.pointB = objAttribute[i].pointB;
				
				obs.Speed = objAttribute[i].Speed;
				obs.MinDis = objAttribute[i].MinDis;
	            obs.RoationSmooth = objAttribute[i].RoationSmooth;
				
				
			}
		}
	}
	
	[ContextMenu("GetObjectTransform")]
	public void GetObjectTransform(){
		// An empty hierarchy leaves objAttribute untouched; otherwise the array is replaced
		// outright. Children are deleted by always taking index 0, because the remaining indices
		// shift after each DestroyImmediate.
		int count = transform.childCount;
		if(count == 0)
			return;
		objAttribute = new ObstacleMotorAttribute[count];
		Transform tr;
		for(int i=0;i<count;i++){
			tr = transform.GetChild(i);
			objAttribute[i] = new ObstacleMotorAttribute();
			objAttribute[i].localPosition = tr.localPosition;
			objAttribute[i].localRotation = tr.localRotation;
			objAttribute[i].localScale = tr.localScale;
			
			ObstacleMotorCS obs = tr.gameObject.GetComponent<ObstacleMotorCS>();
			if(obs != null)
			{
				objAttribute[i].PointA = obs.PointA;
				objAttribute[i].pointA = obs.pointA;
				
				objAttribute[i].PointB = obs.PointB;
				objAttribute[i].pointB = obs.pointB;
				
				Debug.Log(obs.Speed);
				objAttribute[i].Speed = obs.Speed;
				objAttribute[i].MinDis = obs.MinDis;
				objAttribute[i].RoationSmooth = obs.RoationSmooth;
				
				
			}
		}
		while(transform.childCount > 0){
			Object.DestroyImmediate(transform.GetChild(0).gameObject);
		}
	}
}
