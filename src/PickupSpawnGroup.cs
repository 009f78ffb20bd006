/*
 * A group of collectible slots stored as local positions and filled from the pool one slot per
 * frame. ShowPickup resets the drop state and starts InitPickUp. InitPickUp may give one random
 * slot a box, a toy card or an item with spawn ID 2–4, and fills every other slot with spawnID.
 * HidePickup returns a slot's item to the pool. Serialize and Deserialize are editor tools that
 * turn child objects into the position array and back again.
 */
using UnityEngine;
using System.Collections;
using SpaceGame;

public class PickupSpawnGroup : MonoBehaviour
{

    public Vector3[] position;
    public SpawnGroupType spawnGroupType = SpawnGroupType.曲线;
    public SpawnType spawnType;
    public int spawnID;
    public GameObject[] pickupArr;
    public bool isSpawned = false;
    public Transform Self;
	
	bool isDropBinggan = false;
	bool isDropBox = false;
	bool isDropKapian = false;
	
	/// <summary>
	/// Index of the slot that receives this round's special drop, or -1 when there is none.
	/// </summary>
	int boxPosId = -1;

    public void Awake()
    {
        Self = transform;
    }

    public Vector3 StartPickupPosition()
    {
        if (position.Length > 0)
        {
            return Self.TransformPoint(position[0]);
        }
        else
        {
            return Self.position;
        }
    }

    public void ShowPickup()
    {
        pickupArr = null;
        pickupArr = new GameObject[position.Length];

		boxPosId = -1;

		isDropBinggan = isDropBox = false;
		
		StartCoroutine("InitPickUp");
    }
	
	bool hasOneGet30(){
		// True once any card ID in the enum range has reached 30, counting both the inventory and
		// the current run.
		for(int id = (int)ItemID.ToyMemberCard; id <= (int)ItemID.ToyMemberCard4; ++id){
			if(ItemManager.instance.GetItem((ItemID)id).Count + GameRunUI.instance.getCardNumByID(id) >= 30){
				return true;
			}
		}
		
		return false;		
	}
	
	bool IsDropToyCard(int index){
		int nRation = 0;	
		
		int had = ItemManager.instance.GetItem((ItemID)(201 + index)).Count + GameRunUI.instance.getCardNumByID(201 + index);
		
		
		if(null != DataController.VecToycardRateVO){
			for(int k = 0; k < DataController.VecToycardRateVO.Count; ++k){
				// The table is scanned in order, and the first row whose nNumTop is at least the
				// owned count supplies the rate. With no table or no matching row, the rate stays
				// 0.
				if(had <= DataController.VecToycardRateVO[k].nNumTop){
					nRation = DataController.VecToycardRateVO[k].nRation;
					break;
				}
			}	
		}
		
		// At exactly 29 owned, the drop depends on MainUI.bCardLastRateUsable. At any other count,
		// the drop is blocked once any card has reached 30.
		if(29 == had){
			if(!MainUI.bCardLastRateUsable){
				nRation = 0;
			}	
		}else{
			if(hasOneGet30()){
				nRation = 0;
			}	
		}
		
		// The rate is read per 100000, so a rate of 500 gives a 0.5% chance.
		return Random.Range(0, 100000) < nRation;
	}

    IEnumerator InitPickUp()
    {
		int rand = 0;
		
		if(GameModel.Dist != LTUIInterface.instance.gameModel){
			isDropBox = ItemDropMgr.IsDropBox();
        }
		
		isDropKapian = false;
		if(false == isDropBox){
			// A card roll happens only when no box dropped, and then only 60% of the time. rand
			// 0–25 maps to index 0, 26–50 to 1, 51–75 to 2 and the rest to 3, so index 0 has 26
			// values against 25, 25 and 24.
			if(Random.Range(0, 100) < 60){
				rand = Random.Range(0, 100);
				if(rand <= 25) rand = 0;
				else if(rand <= 50) rand = 1;
				else if(rand <= 75) rand = 2;
				else rand = 3;
				
				isDropKapian = IsDropToyCard(rand);
			} 
		}
		
		// Items 2–4 get a 10% roll only when neither a box nor a card dropped, so at most one
		// special kind is chosen.
		if(false == isDropBox && false == isDropKapian) isDropBinggan = (Random.Range(0, 100) < 10);
       
	   if(isDropBox || isDropKapian || isDropBinggan)
			boxPosId = Random.Range(0, position.Length);
		
        GameObject obj = null;
        for (int i = 0; i < position.Length; i++)
        {
            if (i == boxPosId)//降落宝箱
            {
                int errorDropID = 0;
				if(isDropBox) errorDropID = 5;
				else if(isDropKapian) errorDropID = 6 + rand;//rand 0 1 2 3
				else errorDropID = Random.Range(2, 5);//2 red 3 white 4 golden
				
				obj = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, errorDropID);
                if (obj != null)
                {
                    obj.transform.parent = Self;
                    obj.transform.localPosition = position[i];
                    obj.transform.rotation = Quaternion.Euler(90, 0, 0);

                    //cp8瓦片图设为1.2倍大小
                    if (isDropKapian)
                        obj.transform.localScale = Vector3.one * 1.2f;
                    obj.SetActive(true);
                }
                else
                {
                    Debug.Log("Init Pickup == null， errorDropID = "+errorDropID);
                }
                
            }
            else
            {
                obj = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, spawnID);
                if (obj != null)
                {
                    obj.transform.parent = Self;
                    obj.transform.localPosition = position[i];
                    obj.transform.rotation = Quaternion.Euler(90, 0, 0);
                    obj.SetActive(true);
                }
                else
                {
                    Debug.Log("Init Pickup == null 2");
                }
            }

            if (obj != null && obj.GetComponent<PickupSpawn>() != null)
            {
                obj.GetComponent<PickupSpawn>().Init();
            }
            // A null is stored when the pool returned nothing; HidePickup accepts null entries.
            pickupArr[i] = obj;

            // Yielding spreads the spawning over frames, one slot per frame.
            yield return 1;
        }
    }

    public void HidePickup(int id)
    {
        // Only items still parented to this group are returned to the pool; an item that has been
        // reparented elsewhere is just dropped from the array.
        if (pickupArr[id] != null && pickupArr[id].transform.parent == Self)
        {
            SpawnManager.Instance.PutbackSpawnObject(pickupArr[id]);
        }
        pickupArr[id] = null;
    }

    [ContextMenu("Serialize")]
    public void Serialize()
    {
        if (spawnGroupType == SpawnGroupType.曲线)
        {
            SplineSerialize();
        }
        else if (spawnGroupType == SpawnGroupType.手动)
        {
            ManualSerialize();
        }
    }

    void ManualSerialize()
    {
        int count = transform.childCount;
        if (count == 0) return;
        position = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            Transform child = transform.GetChild(i);
            position[i] = child.localPosition;
        }

        // DestroyImmediate removes each child at once, so childCount falls within the loop and the
        // loop ends.
        while (transform.childCount > 0)
            DestroyImmediate(transform.GetChild(0).gameObject);
    }

    void SplineSerialize()
    {
        int count = transform.childCount;
        if (count == 0) return;

        // If the first child is named point..., CreateGolds and HideSplineController are sent to
        // this object. The child count is then read again, so the array covers the children
        // present afterwards.
        if (transform.GetChild(0).name.StartsWith("point"))
        {
            Debug.Log("CreatePickUp");
            gameObject.SendMessage("CreateGolds");
            gameObject.SendMessage("HideSplineController");
            count = transform.childCount;
        }

        position = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            Transform child = transform.GetChild(i);
            position[i] = child.localPosition;
        }

        while (transform.childCount > 0)
            DestroyImmediate(transform.GetChild(0).gameObject);
    }

    public void Deserialize()
    {
        // Skipped when children already exist, so repeated calls do not duplicate the items.
        if (transform.childCount > 0) return;

        GameObject go = null;
        for (int i = 0; i < position.Length; i++)
        {
            go = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.收集物, spawnID);
            go.transform.parent = transform;
            go.transform.localPosition = position[i];
            go.transform.rotation = Quaternion.Euler(90, 0, 0);
            go.SetActive(true);
        }
    }
}
