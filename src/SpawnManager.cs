using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pools the obstacles, pickups and props that road layouts place. Obstacles are keyed by ObstacleComponent.obstacleID,
/// pickups (收集物) and props (道具) by their spawnID, and any other prefab by its name as a SpawnType. Objects are
/// handed out inactive and already awake, and come back inactive under the pool.
/// </summary>
public class SpawnManager : MonoBehaviour
{
    public static SpawnManager Instance;

    public GameObject[] spawnPrefabs;
    public int poolSize = 2;

    Dictionary<int, GameObject> prefabs = new Dictionary<int, GameObject>();
    Dictionary<int, List<GameObject>> pools = new Dictionary<int, List<GameObject>>();
    Dictionary<GameObject, int> keys = new Dictionary<GameObject, int>();

    void Awake()
    {
        Instance = this;
        foreach (GameObject prefab in spawnPrefabs)
            prefabs[KeyOf(prefab)] = prefab;
    }

    static int Key(SpawnType group, int id)
    {
        return (int)group * 1000 + id;
    }

    static int KeyOf(GameObject prefab)
    {
        ObstacleComponent obstacle = prefab.GetComponent<ObstacleComponent>();
        if (obstacle != null)
            return Key(SpawnType.障碍物, obstacle.obstacleID);
        SpawnBase spawn = prefab.GetComponent<SpawnBase>();
        if (spawn != null)
            return Key(spawn is PropSpawn ? SpawnType.道具 : SpawnType.收集物, spawn.spawnID);
        return Key((SpawnType)Enum.Parse(typeof(SpawnType), prefab.name), 0);
    }

    /// <summary>
    /// Builds poolSize copies of every prefab over the next frames, takes the loading progress from AssetManager's 0.9
    /// to 1, then calls back.
    /// </summary>
    public void Init(OnAssetLoaded callBack)
    {
        StartCoroutine(FillPools(callBack, true));
    }

    /// <summary>
    /// After a theme swap: brings every pool back to poolSize for the new roads, then calls back on a later frame.
    /// </summary>
    public void LoadSceneObject(int themeId, OnAssetLoaded callBack)
    {
        StartCoroutine(FillPools(callBack, false));
    }

    IEnumerator FillPools(OnAssetLoaded callBack, bool progress)
    {
        yield return null;
        foreach (int key in prefabs.Keys)
        {
            List<GameObject> pool = Pool(key);
            while (pool.Count < poolSize)
                pool.Add(Create(key));
            if (progress)
                AssetManager.instance.loadedAssetPercent += 0.1f / prefabs.Count;
            yield return null;
        }
        if (progress)
            AssetManager.instance.loadedAssetPercent = 1;
        callBack();
    }

    List<GameObject> Pool(int key)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(key, out pool))
            pools[key] = pool = new List<GameObject>();
        return pool;
    }

    GameObject Create(int key)
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(key, out prefab))
            return null;
        GameObject obj = (GameObject)Instantiate(prefab);
        obj.SetActive(false);
        obj.transform.parent = transform;
        keys[obj] = key;
        return obj;
    }

    GameObject Take(int key)
    {
        List<GameObject> pool = Pool(key);
        GameObject obj = null;
        while (obj == null && pool.Count > 0)
        {
            obj = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        if (obj == null)
            obj = Create(key);
        if (obj != null)
            obj.transform.parent = null;
        return obj;
    }

    public GameObject GetSpawnObject(int obstacleID)
    {
        return Take(Key(SpawnType.障碍物, obstacleID));
    }

    public GameObject GetSpawnObject(SpawnType group, int spawnID)
    {
        return Take(Key(group, spawnID));
    }

    public GameObject GetSpawnObject(SpawnType kind)
    {
        return Take(Key(kind, 0));
    }

    public void PutbackSpawnObject(GameObject obj)
    {
        if (obj == null)
            return;
        obj.SetActive(false);
        obj.transform.parent = transform;
        int key;
        if (keys.TryGetValue(obj, out key) && !Pool(key).Contains(obj))
            Pool(key).Add(obj);
    }

    // Editor placement: a plain live copy, outside the pools.
    GameObject Copy(int key)
    {
        GameObject prefab;
        return prefabs.TryGetValue(key, out prefab) ? (GameObject)Instantiate(prefab) : null;
    }

    public GameObject GetSpawnObjectInEdit(int obstacleID)
    {
        return Copy(Key(SpawnType.障碍物, obstacleID));
    }

    public GameObject GetSpawnObjectInEdit(SpawnType group, int spawnID)
    {
        return Copy(Key(group, spawnID));
    }

    public GameObject GetSpawnObjectInEdit(SpawnType kind)
    {
        return Copy(Key(kind, 0));
    }
}
