/*
 * A pooled power-up. When GetProp is called, it raises a CharacterGetPropEvent with its type and
 * duration and goes back to the pool; the Flyer type also enters the rainbow road. Serialize and
 * DeSerialize copy its transform, sphere radius, duration and showRate to and from a
 * PropSpawnInfo.
 */
using UnityEngine;
public class PropSpawn : SpawnBase
{
    public PropSpawnType propType;

    bool isTriggered;

    public void OnEnable()
    {
        
        if(propType==PropSpawnType.PetItem)
        {

            // A PetItem deactivates itself on enable whenever the stored pet-debris count is zero
            // or more.
            if (GameDataManager.getVali(G_DataType.toolPetDebrisNum) >= 0)
            {
                gameObject.SetActive(false);
            }
                


        }
    }
    public void GetProp(CharacterControl playerControl)
    {
        // isTriggered makes the prop fire only once; only DeSerialize clears it again.
        if (!isTriggered)
        {
            Debug.LogWarning("GetProp:" + gameObject);
            isTriggered = true;
            GameEventDispatcher.dispatcherEvent(this, new CharacterGetPropEvent(playerControl, propType, duration));
            SpawnManager.Instance.PutbackSpawnObject(gameObject);

            if (propType == PropSpawnType.Flyer)
            {
                RainbowManger.instance.EnterRainbowRoad(1);
            }
        }
    }

    public PropSpawnInfo Serialize()
    {
        PropSpawnInfo propSpawnInfo = new PropSpawnInfo();
        propSpawnInfo.localPosition = transform.localPosition;
        propSpawnInfo.localRotation = transform.localRotation;
        propSpawnInfo.localScale = transform.localScale;
        propSpawnInfo.spawnID = spawnID;
        if (GetComponent<SphereCollider>() != null)
        {
            propSpawnInfo.colliderRadius = GetComponent<SphereCollider>().radius;
        }
        propSpawnInfo.duration = duration;
        propSpawnInfo.showRate = showRate;
        return propSpawnInfo;
    }

    public void DeSerialize(PropSpawnInfo propSpawnInfo)
    {
        Transform mTransform = transform;
        mTransform.localPosition = propSpawnInfo.localPosition;
        mTransform.localRotation = propSpawnInfo.localRotation;
        mTransform.localScale = propSpawnInfo.localScale;
        if (GetComponent<SphereCollider>() != null)
        {
            GetComponent<SphereCollider>().radius = propSpawnInfo.colliderRadius;
        }
        duration = propSpawnInfo.duration;
        showRate = propSpawnInfo.showRate;
        // Clearing the flag here lets a reused object be collected again.
        isTriggered = false;
    }
}
