/*
 * Streams a group's obstacles, props and pickups in and out around the player. ShowObstacles must
 * run first: it allocates the per-obstacle arrays, rolls and spawns props at once, and enables
 * Update. Each running frame, Update then spawns obstacles and pickup groups that come within
 * ShowDistance, and returns obstacles that fall behind the player past HideDistance to
 * SpawnManager. PutbackObstacles stops that, clears the spawn flags and returns everything over
 * several frames before notifying the parent. The editor menu methods turn child objects into
 * serialized info arrays and rebuild them, so the layout is stored as data and filled from the
 * pool at run time.
 */
using UnityEngine;
using System.Collections;

public class ObstacleGroup : MonoBehaviour 
{
    /// <summary>
    /// Serialized description of each obstacle; its isSpawned and isHide flags also carry the
    /// runtime state for that index.
    /// </summary>
    public ObstacleComponentFieldInfo[] obstacleInfoList;
    /// <summary>
    /// Parallel to obstacleInfoList by index; holds the live pooled object, or null once it has
    /// been returned.
    /// </summary>
    private GameObject[] obstacleObjs;
    private ObstacleComponent[] obstacleComps;

    public PropSpawnInfo[] propSpawnInfos;
    /// <summary>
    /// Parallel to propSpawnInfos by index; null where the roll failed or no object was available.
    /// </summary>
    private GameObject[] props;

    public PickupSpawnGroup[] pickupGroups;

    public Transform playerTrans;

    public Transform Self;

    /// <summary>
    /// Set by ShowObstacles and cleared by PutbackObstacles; Update does nothing while it is false.
    /// </summary>
    private bool startShow = false;

    /// <summary>
    /// Compared as squared distances, so 120 becomes 14400 and 30 becomes 900; being static, a
    /// change affects every group.
    /// </summary>
    public static float ShowDistance = 120f;
    public static float HideDistance = 30f;

    public void Awake()
    {
        Self = transform;
    }


    public void OnEnable()
    {
        // Cached on each enable, so PlayerControl.Instance must already exist when the group is
        // enabled.
        playerTrans = PlayerControl.Instance.trans;
    }


    public void Update()
    {
        if (Master.GameState != GameState.Running)
        {
            return;
        }

        if (startShow)
        {
            for (var n = 0; n < obstacleInfoList.Length; n++)
            {
                // Computed from the stored local position, so the check can run before any object
                // exists and follows the group if it moves.
                Vector3 pos = Self.TransformPoint(obstacleInfoList[n].localPosition);

                if (!obstacleInfoList[n].isSpawned)
                {
                    if ((pos - playerTrans.position).sqrMagnitude < ShowDistance * ShowDistance)
                    {
                        obstacleInfoList[n].isSpawned = true;
                        obstacleInfoList[n].isHide = false;
                        // Integer Random.Range excludes its upper bound and gives 0..100, so the
                        // roll runs from 0.00 to 1.00. With randomRate 0.3, rolls up to 0.30 spawn
                        // (31 of 101 values), and the rest mark the entry hidden until the next
                        // PutbackObstacles.
                        if (obstacleInfoList[n].random && Random.Range(0, 101) / 100f > obstacleInfoList[n].randomRate)
                        {
                            obstacleInfoList[n].isHide = true;
                            continue;
                        }

                        // A null result leaves the entry marked as spawned with no object, so it
                        // is not retried.
                        GameObject spawnObject = SpawnManager.Instance.GetSpawnObject(obstacleInfoList[n].obstacleID);

                        if (spawnObject != null)
                        {
                            spawnObject.transform.parent = transform;
                            ObstacleComponent obstacleComponent = spawnObject.GetComponent<ObstacleComponent>();
                            obstacleComps[n] = obstacleComponent;
                            // Stored settings are applied before Init and before the object is
                            // activated.
                            obstacleComponent.Deserialize(obstacleInfoList[n]);
                            obstacleComponent.Init();
                            spawnObject.SetActive(true);
                            obstacleObjs[n] = spawnObject;
                        }
                    }
                } 
                else if(!obstacleInfoList[n].isHide)
                {
                    if (obstacleComps[n] != null)
                    {
                        Vector3 obstaclePos = obstacleComps[n].ObstacleTrans.position;
                        // A negative dot product means the obstacle lies behind the player's
                        // facing. Only then can it be returned, so obstacles ahead are never
                        // recycled, however far away they are.
                        if (Vector3.Dot(obstaclePos - playerTrans.position,playerTrans.forward) < 0)
                        {
                            // For example, an obstacle 40 units behind gives 1600 > 900 and is
                            // returned, while one 20 units behind stays.
                            if ((obstaclePos - playerTrans.position).sqrMagnitude > HideDistance * HideDistance)
                            {
                                // isHide stops further checks for this index; obstacleComps keeps
                                // its old reference, but it is not read again while isHide is
                                // true.
                                obstacleInfoList[n].isHide = true;
                                SpawnManager.Instance.PutbackSpawnObject(obstacleObjs[n]);
                                obstacleObjs[n] = null;
                            }
                        }
                    }
                }
            }


            if (pickupGroups != null)
            {
                for (int m = 0; m < pickupGroups.Length; m++)
                {
                    if (!pickupGroups[m].isSpawned)
                    {
                        // Pickup groups are tested only by their start position and shown once;
                        // they are not hidden by distance, only by PutbackObstacles.
                        var pos = pickupGroups[m].StartPickupPosition();
                        if ((pos - playerTrans.position).sqrMagnitude < ShowDistance * ShowDistance)
                        {
                            pickupGroups[m].ShowPickup();
                            pickupGroups[m].isSpawned = true;
                        }
                    }
                }

            }

        }
    }


    public void ShowObstacles()
    {
        if (obstacleInfoList != null && obstacleInfoList.Length > 0)
        {
            // New arrays are made on each show, so references from an earlier cycle are dropped.
            obstacleObjs = new GameObject[obstacleInfoList.Length];
            obstacleComps = new ObstacleComponent[obstacleInfoList.Length];
            startShow = true;
        }

        if (propSpawnInfos != null)
        {
            props = new GameObject[propSpawnInfos.Length];
            for (int n = 0; n < propSpawnInfos.Length; n++)
            {
                // Props are rolled once here rather than by distance. The test is strict, so
                // showRate 0.5 shows on rolls 0..49 (50 of 101 values), and showRate 0 never
                // shows.
                if (Random.Range(0, 101) / 100f < propSpawnInfos[n].showRate)
                {
                    GameObject spawnObject = SpawnManager.Instance.GetSpawnObject(SpawnType.道具,propSpawnInfos[n].spawnID);
                    if(spawnObject != null)
                    {
                        // The coroutine later checks this parenting before it returns the prop.
                        spawnObject.transform.parent = transform;
                        PropSpawn propSpawn = spawnObject.GetComponent<PropSpawn>();
                        propSpawn.DeSerialize(propSpawnInfos[n]);
                        spawnObject.SetActive(true);
                        props[n] = spawnObject;
                    }
                }
            }

        }

        // Pickups alone are enough to enable Update.
        if (pickupGroups != null && pickupGroups.Length > 0)
        {
            startShow = true;
        }
    }

    public void PutbackObstacles()
    {
        // Cleared first so Update stops spawning while the coroutine is returning objects.
        startShow = false;
        for (int i = 0; i < obstacleInfoList.Length; i++)
        {
            // isHide is left as is, because it is rewritten when an entry next spawns.
            obstacleInfoList[i].isSpawned = false;
        }

        StartCoroutine("PutbackObstaclesCoroutine");
    }


    IEnumerator  PutbackObstaclesCoroutine()
    {
        if (obstacleObjs != null && obstacleObjs.Length > 0)
        {
            // Each returned object costs one frame, which spreads the pool work. Entries already
            // returned by the hide check are null and cost no frame.
            for (int n = obstacleObjs.Length - 1; n >= 0; --n)
            {
                if (obstacleObjs[n] != null)
                {
                    SpawnManager.Instance.PutbackSpawnObject(obstacleObjs[n]);
                    yield return 1;
                }
            }
        }

        if (props != null)
        {
            for (int n = 0; n < props.Length; n++)
            {
                if (props[n] != null)
                {
                    // Props that have been moved under another parent since spawning are skipped.
                    if (props[n].transform.parent == Self)
                    {
                        SpawnManager.Instance.PutbackSpawnObject(props[n]);
                        yield return 1;
                    }
                }
            }
        }

        if (pickupGroups != null)
        {
            for (var n = 0; n < pickupGroups.Length; n++)
            {
                if (pickupGroups[n].isSpawned)
                {
                    for (int i = 0; i < pickupGroups[n].pickupArr.Length; i++)
                    {
                        pickupGroups[n].HidePickup(i);
                    }
                }
                // Reset for every group, spawned or not, with one frame yielded per group.
                pickupGroups[n].isSpawned = false;
                yield return 1;
            }
        }
        // Reached only after every yield, so the parent's OnPutbackObstaclesObstacleOver handler,
        // which Obstacles defines, runs once everything is back in the pool.
        transform.parent.SendMessage("OnPutbackObstaclesObstacleOver");
    }

    #region Editor
    [ContextMenu("SerializeObstacles")]
    public void SerializeObstacles()
    {
        System.Collections.Generic.List<ObstacleComponent> list = new System.Collections.Generic.List<ObstacleComponent>();
        ObstacleComponent[] components = GetComponentsInChildren<ObstacleComponent>();
        
        // Only direct children are scanned. The first one with obstacleID 0 aborts the method
        // before any data is changed or any object is destroyed.
        for (int n = 0; n < transform.childCount; n++)
        {
            if (transform.GetChild(n).GetComponent<ObstacleComponent>() != null)
            {
                if (transform.GetChild(n).GetComponent<ObstacleComponent>().obstacleID == 0)
                {
                    UnityEngine.Debug.LogError(transform.GetChild(n).name + " 的 ObstacleID == 0");
                    return;
                }
                list.Add(transform.GetChild(n).GetComponent<ObstacleComponent>());
            }
        }

        if (list != null && list.Count > 0)
        {
            obstacleInfoList = new ObstacleComponentFieldInfo[list.Count];
            // Each child is serialized into its slot and then destroyed, leaving only the data.
            for (int n = list.Count - 1; n >= 0; --n)
            {
                obstacleInfoList[n] = list[n].Serialized();

                DestroyImmediate(list[n].gameObject);
            }
        }

        // The true argument includes inactive descendants, unlike the obstacle scan above.
        PropSpawn[] propSpawnArr = GetComponentsInChildren<PropSpawn>(true);
        if (propSpawnArr != null && propSpawnArr.Length > 0)
        {
            propSpawnInfos = new PropSpawnInfo[propSpawnArr.Length];
            for (int n = propSpawnArr.Length - 1; n >= 0; --n)
            {
                propSpawnInfos[n] = propSpawnArr[n].Serialize();

                DestroyImmediate(propSpawnArr[n].gameObject);
            }
        }

        // Pickup groups stay as components; each one only has its own Serialize called, and the
        // array references them directly.
        pickupGroups = GetComponentsInChildren<PickupSpawnGroup>(true);
        if(pickupGroups != null)
        {
            for (int n = 0; n < pickupGroups.Length; n++)
            {
                pickupGroups[n].Serialize();
            }
        }
    }

    [ContextMenu("DeserializeObstacles")]
    public void DeserializeObstacles()
    {
        if (obstacleInfoList != null && obstacleInfoList.Length > 0)
        {
            // Rebuilding is skipped when any active obstacle component already exists, so running
            // the command twice does not duplicate children.
            if (GetComponentsInChildren<ObstacleComponent>() == null || GetComponentsInChildren<ObstacleComponent>().Length == 0)
            {
                for (int n = 0; n < obstacleInfoList.Length; n++)
                {
                    GameObject obj = SpawnManager.Instance.GetSpawnObjectInEdit(obstacleInfoList[n].obstacleID);

                    if (obj != null)
                    {
                        obj.transform.parent = transform;
                        // The edit-time rebuild sets the transform from the stored values before
                        // calling Deserialize.
                        obj.transform.localPosition = obstacleInfoList[n].localPosition;
                        obj.transform.localRotation = obstacleInfoList[n].localRotation;
                        obj.transform.localScale = obstacleInfoList[n].localScale;
                        ObstacleComponent obstacleComponent = obj.GetComponent<ObstacleComponent>();
                        obstacleComponent.Deserialize(obstacleInfoList[n]);
                    }
                }
            }
        }


        if (propSpawnInfos != null)
        {
            if (GetComponentsInChildren<PropSpawn>() == null || GetComponentsInChildren<PropSpawn>().Length == 0)
            {
                for (int n = 0; n < propSpawnInfos.Length; n++)
                {
                    GameObject obj = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.道具,propSpawnInfos[n].spawnID);

                    if (obj != null)
                    {
                        obj.transform.parent = transform;
                        PropSpawn propSpawn = obj.GetComponent<PropSpawn>();
                        propSpawn.DeSerialize(propSpawnInfos[n]);
                    }
                }
            }
        }

        if (pickupGroups != null)
        {
            // Checks for PickupSpawn rather than PickupSpawnGroup, since the group components
            // remain as children after SerializeObstacles.
            if (GetComponentsInChildren<PickupSpawn>() == null || GetComponentsInChildren<PickupSpawn>().Length == 0)
            {
                for (int n = 0; n < pickupGroups.Length; n++)
                {
                    pickupGroups[n].Deserialize();
                }
            }
        }
    }
    #endregion
}
