/*
 * Pools road segment GameObjects per theme and loads, hands out and swaps them as the game moves
 * between scenes. Instances are parked at initLocation under a per-map child transform and stored
 * in dicArrys by name, and getObject takes from that pool before falling back to the inspector
 * prefab lists or Resources. LoadAsset runs a coroutine that fills the pools from the map IDs
 * GroundManager reports, tracks progress in loadedAssetPercent and then invokes a callback.
 * LoadNewGround or RemoveAndLoadSceneMap destroy the old theme's pools and fill the next theme's,
 * and only after SpawnManager reports back does OnSceneMapLoaded update SceneId and clear
 * isLoading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AssetManager : MonoBehaviour
{
    //资源管理器
    private byte countThemes = 4;

    private byte tutorialRoadsNum = 3;             //教程路面总数

    /// <summary>
    /// Every instance added to a pool, and every one created from LoadingRoadList or BossRoadList,
    /// is moved to this position.
    /// </summary>
    private Vector3 initLocation = new Vector3(0, 1000, 0);

    public static AssetManager instance;

    public GameObject[] LoadingRoadList;          //开始场景路径 
    public GameObject[] BossRoadList;              //boss场景路径 
    public GameObject[] TutorialRoads;       // 教程场景路面

    public int[] SceneLoopTime;            //场景状态计数

    public static int createIndex;
    public static int destroyIndex;
    public int tutorialId;                  //教程场景计数器
    public bool isLoading;
    public int[] sceneMapNum;               //各场景路面数量
    /// <summary>
    /// 路径数组示例：
    /// 0:
    /// Scene1:{Road_1_1:[..],Road_1_2:[..],...}
    /// 1：
    /// Scene2:
    /// 2：
    /// Scene3:
    /// 
    /// </summary>
    public Dictionary<string, List<GameObject>>[] dicArrys;    //存储各个场景路面的字典[Road_1_1,Road_1_2]


    /// <summary>
    /// Scratch reference that TryGetValue overwrites in several methods; it carries no state
    /// between calls.
    /// </summary>
    private List<GameObject> roadPool;
    private Transform trans;

    public GroundsConfig groundsConfig;        //地面配置文件

    public OnAssetLoaded assetLoadedCallBack;
    public OnAssetLoaded removeAndLoadCallback;

    bool assetLoaded = false;
    public int curMapId = 0;                      //当前Map的ID

    public int startThemeId = 1;            // 场景种类

    void Awake()
    {
        AssetManager.instance = this;
        // Each index holds theme key + 1, so "Road_2_3" is stored in dicArrys[1].
        dicArrys = new Dictionary<string, List<GameObject>>[countThemes];
        for (int i = 0; i < countThemes; i++)
        {
            dicArrys[i] = new Dictionary<string, List<GameObject>>();
        }
        trans = transform;
    }

    public void LoadAsset(OnAssetLoaded callBack)
    {
        SceneLoopTime = new int[countThemes];
        assetLoadedCallBack = callBack;
        loadedAssetPercent = 0;
        // The coroutine is started by name with startThemeId as its single argument.
        StartCoroutine("LoadSceneAsset", startThemeId);
    }

    IEnumerator LoadPartofSceneAsset()
    {
        //加载开始场景
        int startRoadCount = sceneMapNum[0];
        for (int i = 1; i <= startRoadCount; i++)
        {
            // Only tops up pools whose key already exists in dicArrys[0]; absent keys are skipped
            // but still count toward progress.
            if (dicArrys[0].TryGetValue(string.Concat("Road_1_", i), out roadPool))
            {
                // Keeps two instances per road and only one for road 5: an empty pool gets two
                // (one when i is 5), and a pool holding one gets a second unless i is 5.
                if (roadPool.Count == 0)
                {
                    GameObject roadPrefab = (GameObject)Resources.Load(string.Concat("Scene1/Road_1_", i), typeof(GameObject));
                    addObject((GameObject)Instantiate(roadPrefab));

                    if (i != 5) addObject((GameObject)Instantiate(roadPrefab));
                }
                else if (roadPool.Count == 1 && i != 5)
                {
                    GameObject roadPrefab = (GameObject)Resources.Load(string.Concat("Scene1/Road_1_", i), typeof(GameObject));
                    addObject((GameObject)Instantiate(roadPrefab));
                }
            }
            // The start roads share 90% of the bar; with 5 roads each step adds 0.18.
            loadedAssetPercent += 0.9f / startRoadCount;
            yield return new WaitForSeconds(0.1f);
        }

        if (GameControl.instance.tutorialManager.IsTutorial)
        {
            TutorialRoads = new GameObject[tutorialRoadsNum];
            //加载教程场景          
            for (int i = 1; i <= tutorialRoadsNum; i++)
            {
                GameObject meshObject = (GameObject)Resources.Load("Tutorial/Tutorial_" + i, typeof(GameObject));
                GameObject Obj = (GameObject)Instantiate(meshObject);
                TutorialRoads[i - 1] = Obj;
                Obj.SetActive(false);
                yield return 1;
                loadedAssetPercent += 0.1f / tutorialRoadsNum;
            }
        }

        // Progress is forced to 1 here whatever the per-step increments added up to.
        loadedAssetPercent = 1;

        assetLoadedCallBack();

    }

    private IEnumerator LoadSceneAsset(int sceneId)
    {
        //加载开始场景
        Debug.Log("StartCoroutine LoadSceneAsset");
        // SceneId starts at 1, so the argument is used only if SceneId has been set to 0.
        SceneId = (SceneId == 0) ? sceneId : SceneId;

        Dictionary<int, Dictionary<int, LoadMapInfo>> ids = GroundManager.instance.mapRandom.GetAllMapID();
        int mapCount = 0;
        foreach (int theme in ids.Keys)
        {
            // Counts every map across all themes so each loaded map adds an equal share of 0.9.
            mapCount += ids[theme].Keys.Count;
        }

        foreach (int thisTheme in ids.Keys)
        {
            Dictionary<int, LoadMapInfo> dicId = ids[thisTheme];
            foreach (int mapId in dicId.Keys)
            {
                GameObject roadPrefab = (GameObject)Resources.Load("Scene" + thisTheme + "/Road_" + thisTheme + "_" + mapId, typeof(GameObject));
                if (roadPrefab != null)
                {
                    // Instantiates as many copies as the LoadMapInfo entry's num, each placed
                    // straight into its pool.
                    for (int i = 1; i <= dicId[mapId].num; i++)
                    {
                        addObject((GameObject)Instantiate(roadPrefab));
                        Debug.Log("Instantiate road:" + roadPrefab.name);
                    }
                    loadedAssetPercent += 0.9f / mapCount;
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    // A missing prefab is only logged, so it adds no progress and causes no wait.
                    Debug.LogError("Scene" + thisTheme + "/Road_" + thisTheme + "_" + mapId + " 不存在！");
                }
            }
        }

        loadedAssetPercent = 0.9f;

        if (GameControl.instance.tutorialManager.IsTutorial)
        {
            TutorialRoads = new GameObject[tutorialRoadsNum];
            //加载教程场景          
            for (int i = 1; i <= tutorialRoadsNum; i++)
            {
                GameObject meshObject = (GameObject)Resources.Load("Tutorial/Tutorial_" + i, typeof(GameObject));
                GameObject Obj = (GameObject)Instantiate(meshObject);
                TutorialRoads[i - 1] = Obj;
                Obj.SetActive(false);
                yield return 1;
                loadedAssetPercent += 0.1f / tutorialRoadsNum;
            }
        }

        // Progress is left at 0.9 after loading, even when the tutorial steps have pushed it
        // higher.
        loadedAssetPercent = 0.9f;

        assetLoadedCallBack();
        assetLoaded = true;
        // Runs after the callback has been invoked and assetLoaded is set.
        Resources.UnloadUnusedAssets();

        Debug.Log("LoadSceneAsset End!");
    }

    public void LoadNewGround(int sceneId)
    {
        Debug.Log("LoadNewGround:" + SceneId + "->" + sceneId);
        // Ignored while a swap is running or when the requested scene is already current.
        if (!isLoading && SceneId != sceneId)
        {
            RemoveAndLoadSceneMap(SceneId, sceneId);
        }
    }
    /// <summary>
    /// 向资源管理器添加对象方法：关闭对象，将该对象按照Map添加到各个场景的字典里
    /// 回收资源时使用
    /// </summary>
    /// <param name="_obj">路面对象</param>
    public void addObject(GameObject _obj)
    {
        _obj.transform.position = initLocation;
        // Tutorial instances are destroyed rather than pooled; GetTutorialRoad hands them out from
        // TutorialRoads instead.
        if (_obj.name.IndexOf("Tutorial") == 0)
        {
            Destroy(_obj);
            return;
        }
        else
        {
            // Strips Unity's clone suffix, e.g. "Road_2_3(Clone)" becomes "Road_2_3", so the name
            // matches the pool key and prefab path.
            if (_obj.name.IndexOf("(") > 0)

                _obj.name = _obj.name.Substring(0, _obj.name.IndexOf("("));
            string _tag = _obj.name;
            string[] idArray = _tag.Split('_');
            // A name without an underscore is returned after being moved, so it is neither
            // parented nor pooled.
            if (idArray.Length == 1) return;
            // The second name part is the theme key: "Road_2_3" gives 2, so the object goes under
            // child "Map2" and into dicArrys[1].
            int key = int.Parse(idArray[1]);
            Transform parentObj = trans.FindChild("Map" + key);
            if (parentObj == null)
            {
                parentObj = new GameObject("Map" + key).transform;
                parentObj.parent = trans;
            }
            _obj.transform.parent = parentObj;
            if (dicArrys[key - 1].TryGetValue(_tag, out roadPool))
            {
                // Guards against adding the same instance twice to its pool.
                if (roadPool.Contains(_obj))
                {
                    print(_obj + "already exist");
                    return;
                }
                roadPool.Add(_obj);
            }
            else
            {
                roadPool = new List<GameObject>();
                roadPool.Add(_obj);
                dicArrys[key - 1].Add(_tag, roadPool);
            }
        }
    }

    public GameObject getObject(string _tag)
    {
        // The tag must have an integer after the first underscore, or the index or int.Parse
        // throws.
        string[] mapKeyArray = _tag.Split('_');
        int mapKey = int.Parse(mapKeyArray[1]);
        if (dicArrys[mapKey - 1].TryGetValue(_tag, out roadPool))
        {
            if (roadPool.Count > 0)
            {
                // Takes the oldest pooled instance and detaches it from its Map parent; the caller
                // owns it until it is passed back to addObject.
                GameObject obj = roadPool[0];
                roadPool.RemoveAt(0);
                obj.transform.parent = null;
                return obj;
            }
        }


        // On an empty pool, inspector prefabs whose name equals the tag are cloned at
        // initLocation; these clones keep Unity's "(Clone)" suffix.
        int Len = LoadingRoadList.Length;
        for (int i = 0; i < Len; i++)
        {
            if (LoadingRoadList[i] != null && LoadingRoadList[i].name == _tag)
            {
                return (GameObject)Instantiate(LoadingRoadList[i], initLocation, Quaternion.identity);
            }
        }
        Len = BossRoadList.Length;
        for (int i = 0; i < Len; i++)
        {
            if (BossRoadList[i] != null && BossRoadList[i].name == _tag)
            {
                return (GameObject)Instantiate(BossRoadList[i], initLocation, Quaternion.identity);
            }
        }
        // Last resort: for "Road_3_2" this loads "Scene3/Road_3_2" and renames the clone to the
        // exact tag so addObject can pool it later.
        GameObject roadPrefab = (GameObject)Resources.Load("Scene" + mapKey + "/" + _tag, typeof(GameObject));
        if (roadPrefab != null)
        {
            GameObject obj = (GameObject)Instantiate(roadPrefab);
            obj.name = _tag;
            Resources.UnloadUnusedAssets();
            if (obj != null)
                return obj;
        }
        else
        {
            Debug.Log("Scene" + mapKey + "/" + _tag + " 不存在!");
        }
        return null;
    }

    public int GetNextMapId(int theme)
    {
        print("GetNextMapId:" + theme);
        int mapId = 0;

        // Integer Random.Range excludes the upper bound, so with GetMaxSubID returning 5 this
        // yields 1 to 5.
        mapId = UnityEngine.Random.Range(0 + 1, GetMaxSubID(theme) + 1);

        return mapId;
    }

    private int GetMaxSubID(int themeId)
    {

        return 5;

    }

    public GameObject GetRoad(int themeId, int id = 1)
    {
        return getObject("Road_" + themeId + "_" + id);
    }

    public GameObject GetLoadingRoad()
    {
        Debug.Log("GetLoadingRoad:" + SceneId);
        // LoadingRoadList and BossRoadList are indexed by SceneId - 1, so they need one entry per
        // scene in order.
        return getObject(LoadingRoadList[SceneId - 1].name);
    }
    public GameObject GetRainbowRoad(int sceneID = 1)
    {
        int r = UnityEngine.Random.Range(0, 2);
        return getObject("Road_" + sceneID + "_" + 1);
    }
    public GameObject GetBossRoad()
    {
        return getObject(BossRoadList[SceneId - 1].name);
    }
    public GameObject GetTutorialRoad()
    {
        GameObject road = TutorialRoads[0];
        // Hands out TutorialRoads in order; once tutorialId reaches the array length, the first
        // road is returned again.
        if (tutorialId < TutorialRoads.Length)
        {
            road = TutorialRoads[tutorialId++];
        }
        road.SetActive(true);
        return road;
    }

    public bool IsTutorialEnd()
    {
        // True once all tutorialRoadsNum roads have been handed out.
        return tutorialId >= tutorialRoadsNum;
    }

    public int SceneId = 1;             //当前场景ID，初始值为1

    /// <summary>
    /// 跨场景处理地面对象的替换和赋值
    /// </summary>
    /// <param name="_pre">上一个场景（回收资源场景）</param>
    /// <param name="_next">下一个场景（获取资源场景）</param>
    public void RemoveAndLoadSceneMap(int _pre, int _next, OnAssetLoaded callBack = null)
    {
        removeAndLoadCallback = callBack;
        loadedAssetPercent = 0;
        // The coroutine takes no arguments, so the theme pair is passed through these fields.
        preThemeId = _pre;
        nextThemeId = _next;
        StartCoroutine("RemoveAndLoadMapAsset");

    }
    int preThemeId = 1;
    int nextThemeId = 2;
    public float loadedAssetPercent = 0;

    IEnumerator RemoveAndLoadMapAsset()
    {
        // Stays true until OnSceneMapLoaded, which blocks LoadNewGround from starting a second
        // swap.
        isLoading = true;
        Dictionary<string, List<GameObject>> dic = dicArrys[preThemeId - 1];
        //删除适合场景的所有地面对象
        for (int i = 1; i <= sceneMapNum[preThemeId - 1]; i++)
        {
            if (dic.TryGetValue("Road_" + preThemeId + "_" + i, out roadPool))
            {
                while (roadPool.Count > 0)
                {
                    GameObject road = roadPool[0];
                    roadPool.RemoveAt(0);

                    Destroy(road);
                    road = null;
                    // Destroys one pooled road per step with a 0.1 s pause between them.
                    yield return new WaitForSeconds(0.1f);
                }
                roadPool = null;

            }


        }
        System.GC.Collect();

        //删除Boss的所有地面对象
        dic = dicArrys[0];
        for (int i = 0; i < BossRoadList.Length; i++)
        {
            if (dic.TryGetValue(BossRoadList[i].name, out roadPool))
            {
                while (roadPool.Count > 0)
                {
                    GameObject road = roadPool[0];
                    roadPool.RemoveAt(0);

                    Destroy(road);
                    road = null;
                    yield return 1;
                }
                roadPool = null;

            }


        }

        //删除环境场景的所有地面对象
        for (int i = 0; i < 3; i++)
        {
            dic = dicArrys[i];
            // SceneId has not yet changed to nextThemeId here, so the index skipped is the scene
            // being left.
            if (i == SceneId - 1)  //场景相同就不删除
            {
                continue;
            }
            if (dic.TryGetValue(LoadingRoadList[i].name, out roadPool))
            {
                while (roadPool.Count > 0)
                {
                    GameObject road = roadPool[0];
                    roadPool.RemoveAt(0);

                    Destroy(road);
                    road = null;
                    yield return 1;
                }
                roadPool = null;

            }

            // Empties the whole theme dictionary, not just its loading-road entry.
            dic.Clear();
        }

        System.GC.Collect();

        //加载场景新资源
        for (int i = 1; i <= sceneMapNum[nextThemeId - 1]; i++)
        {
            GameObject roadPrefab =
                (GameObject)Resources.Load("scene" + nextThemeId + "/Road_" + nextThemeId + "_" + i,
                    typeof(GameObject));
            // Two instances are pooled for each road of the new theme, with a 0.2 s pause after
            // each.
            this.addObject((GameObject)Instantiate(roadPrefab));
            yield return new WaitForSeconds(0.2f);
            this.addObject((GameObject)Instantiate(roadPrefab));
            yield return new WaitForSeconds(0.2f);
            loadedAssetPercent += 0.9f / sceneMapNum[nextThemeId - 1];
        }

        // OnSceneMapLoaded runs only when SpawnManager calls it back, so the swap finishes there.
        SpawnManager.Instance.LoadSceneObject(nextThemeId, OnSceneMapLoaded);

    }

    void OnSceneMapLoaded()
    {
        Resources.UnloadUnusedAssets(); //释放资源
        // SceneId becomes the new theme only at this point, after roads and scene objects are
        // loaded.
        SceneId = nextThemeId;           //更新场景ID
        Debug.Log("OnSceneMapLoaded SceneId:" + SceneId);
        isLoading = false;
        if (removeAndLoadCallback != null)
            removeAndLoadCallback();
    }

    public GameObject FlyerPrefab;
    public GameObject ElephantPrefab;

    public GameObject GetFlyer()
    {
        return (GameObject)Instantiate(FlyerPrefab);
    }

    public GameObject GetElephant()
    {
        return (GameObject)Instantiate(ElephantPrefab);
    }

    private static int MaxCoinNum = 200;

    private int id = -1;
}
