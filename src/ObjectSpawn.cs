/*
 * Follows the same spawn-and-return flow as MoveObjectSpawn, but keeps the per-object data in
 * three parallel arrays and copies no motor settings. CreateObject and its coroutine fill
 * `objects` with one pooled object per frame, and DestroySpawn returns them. The two editor
 * methods convert between preview children and the arrays.
 */
using UnityEngine;
using System.Collections;

public class ObjectSpawn : MonoBehaviour {
	
	public SpawnType type;
	
	/// <summary>
	/// objPosition sets the loop count, so objRotation, and objScale when it is non-empty, must
	/// have at least as many entries.
	/// </summary>
	public Vector3[] objPosition;
	
	public Quaternion[] objRotation;
	
	public Vector3[] objScale;
	
	public GameObject[] objects;
	
	public void CreateObject(){
		objects = null;
		if(objPosition.Length > 0){
			objects = new GameObject[objPosition.Length];
			StartCoroutine("InitObject");
		}
	}
	
	IEnumerator InitObject(){
		for(int i=0;i<objPosition.Length;i++){
	        GameObject go = SpawnManager.Instance.GetSpawnObject(type);
			// When the pool returns null, that slot in `objects` stays null, but the loop still
			// waits a frame before moving to the next index.
			if(go != null)
			{
	            go.transform.parent = transform;
				go.transform.localPosition = objPosition[i];
				go.transform.localRotation = objRotation[i];
				// A null or empty objScale gives every object unit scale.
				if(objScale != null && objScale.Length > 0 && objScale[i] != null){
					go.transform.localScale = objScale[i];
				}else
					go.transform.localScale = Vector3.one;
				objects[i] = go;
				go.SetActive(true);
			}
			yield return 1;
		}
	}
	
	public void DestroySpawn(){
		if(SpawnManager.Instance != null && objects != null)
			StartCoroutine("DestroySpawnCoroutine");
	}
	
	IEnumerator DestroySpawnCoroutine(){
		for(int i=0;i<objects.Length;i++){
			SpawnManager.Instance.PutbackSpawnObject(objects[i]);
			yield return 1;
		}
	}
	
	[ContextMenu("GetObjectTransform")]
	public void GetObjectTransform(){
		int count = transform.childCount;
		if(count == 0)
			return;
		// The captured arrays always share one length, with one entry per child, and replace the
		// previous data.
		objPosition = new Vector3[count];
		objRotation = new Quaternion[count];
		objScale = new Vector3[count];
		for(int i=0;i<count;i++){
			objPosition[i] = transform.GetChild(i).localPosition;
			objRotation[i] = transform.GetChild(i).localRotation;
			objScale[i] = transform.GetChild(i).localScale;
		}
		while(transform.childCount > 0){
			Object.DestroyImmediate(transform.GetChild(0).gameObject);
		}
	}
	
	public void CreateObjectInEdit(){
		if(transform.childCount > 0)
			return;
		if(objPosition.Length > 0){
			for(int i=0;i<objPosition.Length;i++){
				GameObject go = SpawnManager.Instance.GetSpawnObjectInEdit(type);
				go.transform.parent = transform;
				go.transform.localPosition = objPosition[i];
				go.transform.localRotation = objRotation[i];
				if(objScale != null && objScale.Length > 0 && objScale[i] != null){
					go.transform.localScale = objScale[i];
				}else
					go.transform.localScale = Vector3.one;
					go.SetActive(true);
				
			}
		}
	}
}
