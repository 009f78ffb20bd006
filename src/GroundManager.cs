/*
 * Builds an endless run of road pieces by keeping three consecutive grounds (previous, current,
 * next) and attaching each new piece's start point to the end of the one before. Update watches
 * the player's distance to the next piece's end. When the player is close, it shifts next into
 * current and current into previous, and AddGroundByConfig then picks and places a new next piece
 * according to the active GroundType. GetMoveDirection asks those grounds for the track direction,
 * starting with the one the player stands on, and switches the player's ground when another one
 * answers. Initialize must run after Awake, which finds the player and the first ground.
 */
using UnityEngine;

/// <summary>
/// Result of a track query; GroundManager keeps one instance and hands that same object to every
/// caller, so all three vectors stay at zero until a ground fills them.
/// </summary>
public class TrackInfo
{
    public Vector3 start = Vector3.zero;
    public Vector3 end = Vector3.zero;
    public Vector3 direct = Vector3.zero;
}

public class GroundManager : MonoBehaviour
{
    // Singleton
    public static GroundManager instance;

    public GameObject FirstPlace;

    [HideInInspector]
    public GameObject curMap;
    [HideInInspector]
    public GameObject nextMap;

    /// <summary>
    /// The piece that was current before the last shift, kept so that a player still standing on it
    /// can be found by GetMoveDirection.
    /// </summary>
    public Ground preMapGround;

    /// <summary>
    /// Ground of curMap; AddGroundByConfig anchors each new next piece to its EndPoint.
    /// </summary>
    public Ground curMapGround;

    // 下一地形块的配置
    public Ground nextMapGround;

    // 当前角色所属的地形块
    public Ground curGround;

    /// <summary>
    /// Scene of the last applied map config; when a new config names a different scene,
    /// AddGroundByConfig updates the camera.
    /// </summary>
    [HideInInspector]
    public int SceneID;
    // 地形块随机生成器
    [HideInInspector]
    public MapRandom mapRandom;

    public bool isLevelMode;

    public int levelID;
    public MapRandom mapRandomLevelMode;

    [HideInInspector]
    public RowingBoatControl rowingBoatControl;

    // 地形生成方式
    [HideInInspector]
    public GroundType groundType;

    // 玩家位置信息
    [HideInInspector]
    public Transform player;
    MapConfig mapConfig;
    Obstacles obstacles;  
    GameObject oldNextMap;
    scenes PreSceneID;
    CharacterControl characterCtrl;

    [HideInInspector]
    public SplineController splineCtrl;
    [HideInInspector]
    public bool IsSpline;

    private TrackInfo trackInfo = new TrackInfo();

    void Awake()
    {
        instance = this;
        player = GameObject.Find("Player").transform;
        mapRandom = GetComponent<MapRandom>();
        // Awake runs before Initialize, which reads FirstPlace; the first Ground component under
        // the object named Grounds becomes the starting piece.
        FirstPlace = GameObject.Find("Grounds").GetComponentInChildren<Ground>().gameObject;
    }
     
    public void InitLevelModel(int levelID)
    {
        this.levelID = levelID;
        // With levelID 3, the child named Level3 supplies the generator; without that child, the
        // generator taken in Awake stays in use.
        if (transform.FindChild("Level" + levelID) != null)
        {
            mapRandomLevelMode = transform.FindChild("Level" + levelID).GetComponent<MapRandom>();
            mapRandom = mapRandomLevelMode;
        }
    }

    /// <summary>
    /// 初始化地形生成器，首次创建地形
    /// </summary>
    public void Initialize(bool isTutorial)
    {
        if (isTutorial)
        {
            groundType = GroundType.Tutorial;
        }
        else
        {
            groundType = GroundType.Normal;
        }
        // The starting piece acts as the current map so that the first generated piece attaches to
        // its end point.
        curMap = FirstPlace;
        curMapGround = curMap.GetComponent<Ground>();
        AddGroundByConfig();
    }

    #region 按照前一块地形计算生成结尾坐标

    /// <summary>
    /// 更新下一个地形的坐标
    /// 当切换到下一个地形时，生成再下一个地形
    /// </summary>
    void Update()
    {
        if (CanLoadNextRoad())
        {
            AddNextRoad();
        }
    }

    /// <summary>
    /// 当将要跑到当前地块的较规块时，预加载下一块地块
    /// </summary>
    /// <returns></returns>
    bool CanLoadNextRoad()
    {
        // Squared distance avoids a square root; 12000 means the player is within about 109.5
        // units of the next piece's end.
        if (nextMapGround != null && Vector3.SqrMagnitude(player.position - nextMapGround.EndPoint.position) < 12000)
            return true;
        return false;
    }

    /// <summary>
    /// 加载Road的资源，并设置坐标 朝向，随机障碍物的生成
    /// 更换地形的配置
    /// 转接当前结尾与下一地形的开始地形块
    /// 整合当前地形块和下一地形块
    /// </summary>
    void AddNextRoad()
    {
        // 配置当前的地形块
        curMap = nextMap;
        // Order matters: current must move to previous before AddGroundByConfig runs, because it
        // reads curMapGround as the anchor for the new piece.
        preMapGround = curMapGround;
        curMapGround = nextMapGround;
        AddGroundByConfig();
    }
    [ContextMenu("Add")]
    void AddGroundByConfig()
    {
        switch (groundType)
        {
            case GroundType.Tutorial:
                // Tutorial pieces keep their own moveSpeed and use obstacle set 1; once the
                // tutorial ends, later calls take the Normal branch.
                nextMap = AssetManager.instance.GetTutorialRoad();
                InitMapData(nextMap, 1, nextMap.GetComponent<Ground>().moveSpeed);
                if (AssetManager.instance.IsTutorialEnd())
                {
                    groundType = GroundType.Normal;
                }
                break;
            case GroundType.Normal:
                // While loading, the last drawn mapConfig is reused with obstacle set 0 instead of
                // a new entry being drawn from the generator.
                if (AssetManager.instance.isLoading)
                {
                    nextMap = AssetManager.instance.GetRoad(mapConfig.sceneID, mapConfig.mapID);
                    InitMapData(nextMap, 0, mapConfig.speed);
                }
                else
                {
                    mapConfig = mapRandom.GetNextMapContent();
                    //正常游戏情况下的地形值
                    if (mapConfig.type == MapType.process)
                    {
                        Debug.Log("mapConfig.obstacleID:" + mapConfig.obstacleID);
                        // Process entries place no road themselves; they change the generator
                        // state and recurse so that the same call still yields a road. mapID 1
                        // switches to boss mode, and mapID 2 sets SceneMapId to speed minus one,
                        // so speed 3 gives 2. mapID 3 restarts SceneMapId at 0 and takes speed as
                        // the new SceneID.
                        if (mapConfig.mapID == 1)
                        {
                            groundType = GroundType.Boss;
                            AddGroundByConfig();
                        }
                        else if (mapConfig.mapID == 2)
                        {
                            mapRandom.SceneMapId = (int) mapConfig.speed - 1;
                            AddGroundByConfig();
                        }
                        else if (mapConfig.mapID == 3)
                        {
                            mapRandom.SceneMapId = 0;
                            mapRandom.SceneID = (int)mapConfig.speed;
                            AddGroundByConfig();
                        }
                    }
                    else
                    {
                        nextMap = AssetManager.instance.GetRoad(mapConfig.sceneID, mapConfig.mapID);
                        InitMapData(nextMap, mapConfig.obstacleID, mapConfig.speed);
                    }
                }
                break;
            case GroundType.Boss:
                //新手引导结束，则开始地形 boss 区域配置地形BOSS地图
                nextMap = AssetManager.instance.GetBossRoad();
                // The boss road uses obstacle set 1 and the speed of the last drawn config.
                InitMapData(nextMap, 1, mapConfig.speed);
                break;
            case GroundType.Rainbow: //赛车模式
                // Rainbow pieces come from RainbowManger for the current config's scene but keep
                // the speed of the last normal config.
                MapConfig config = RainbowManger.instance.GetGoldLevelMapConfig(mapConfig.sceneID);
                nextMap = AssetManager.instance.GetRoad(config.sceneID, config.mapID);
                InitMapData(nextMap, config.obstacleID, mapConfig.speed);
                break;
        }
		if (mapConfig!=null)
		{
			// The camera is updated only when the scene changes; it gets 5 outside the Running
			// state and 0 while running.
			if(SceneID != mapConfig.sceneID)
			{
				SceneID = mapConfig.sceneID;
				if(Master.GameState != GameState.Running)
					CameraFollow.Instance.SetCameraState(SceneID, 5 );
				else
					CameraFollow.Instance.SetCameraState(SceneID, 0);
			}
		}

        nextMapGround = nextMap.GetComponent<Ground>();
        // Turns the new piece so its StartPoint faces the way the current EndPoint faces, then
        // shifts it so the StartPoint lands on the EndPoint. Both steps use StartPoint's local
        // pose, so the fit holds when that pose is relative to the piece root.
        nextMap.transform.rotation = curMapGround.EndPoint.rotation * Quaternion.Inverse(nextMapGround.StartPoint.localRotation);
        nextMap.transform.position = curMapGround.EndPoint.position - nextMap.transform.rotation * nextMapGround.StartPoint.localPosition;
        nextMapGround.Reset();
    }

    void InitMapData(GameObject map, int obstacleID, float speed)
    {
        Obstacles obstacles = map.GetComponent<Obstacles>();
        // Speed is always written; the obstacle ID is set only when the piece has an Obstacles
        // component.
        map.GetComponent<Ground>().moveSpeed = speed;
        if (obstacles != null)
        {
            obstacles.SetObstacleID(obstacleID);
        }
    }
    #endregion

    #region 彩虹赛车场景 Test
    /// <summary>
    /// 彩虹赛车模式是否加载转换
    /// </summary>
    /// <param name="ifSp"></param>
    public void SceneSpc(bool ifSp)
    {
        if (ifSp)
        {
            // The old next piece is kept aside and flagged old, then moved far above the track
            // unless it is the current map. After that, the player jumps to the rainbow road
            // start.
            groundType = GroundType.Rainbow;
            oldNextMap = nextMap;
            AddRainbowRoad();
            oldNextMap.GetComponent<Ground>().SetOldFlag(true);
            if (curMap != oldNextMap)
            {
                oldNextMap.transform.position = new Vector3(0, 1000, 0);
            }
            MoveToRoadStart();
        }
        else
        {
            // Leaving rainbow mode restores the scene ID from AssetManager, then shifts the pieces
            // and builds a new next piece through AddNextRoad.
            SceneID = AssetManager.instance.SceneId;

            oldNextMap = nextMap;
            AddNextRoad();
            oldNextMap.GetComponent<Ground>().SetOldFlag(true);
            MoveToRoadStart();
        }
    }
    void MoveToRoadStart()
    {
        // Only x and z come from the start point; the player's height is kept.
        PlayerControl.Instance.ResetPosition(new Vector3(nextMapGround.StartPoint.position.x, PlayerControl.Instance.trans.position.y, nextMapGround.StartPoint.position.z));
    }
    void AddRainbowRoad()
    {
        MapConfig config = RainbowManger.instance.GetGoldLevelMapConfig(mapConfig.sceneID);
        nextMap = AssetManager.instance.GetRoad(config.sceneID, config.mapID);
        InitMapData(nextMap, config.obstacleID, mapConfig.speed);

        nextMapGround = nextMap.GetComponent<Ground>();
        // Unlike AddGroundByConfig, this anchors on curGround, the piece the player is on, so the
        // rainbow road follows on directly from the player. It then becomes both the player's
        // ground and the current map ground.
        nextMap.transform.rotation = curGround.EndPoint.rotation * Quaternion.Inverse(nextMapGround.StartPoint.localRotation);
        nextMap.transform.position = curGround.EndPoint.position - nextMap.transform.rotation * nextMapGround.StartPoint.localPosition;
        nextMapGround.Reset();

        curGround.SetOldFlag(true);
        curGround = nextMapGround;
        curMapGround = nextMapGround;
    }
    #endregion

    public TrackInfo GetMoveDirection(Vector3 position, bool changeCurGround = true, CharacterControl characterCtrl = null)
    {
        this.characterCtrl = characterCtrl;

        // The search runs in order: the player's ground first, then the previous, current and next
        // pieces, stopping at the first ground that answers. The same trackInfo object is returned
        // even when none answers.
        Ground.serchNum = 0;
        if (curGround != null && curGround.MoveDirection(position, ref trackInfo, changeCurGround))
            return trackInfo;

        if (GetMoveDirectionByGround(position, preMapGround, changeCurGround))
            return trackInfo;

        if (GetMoveDirectionByGround(position, curMapGround, changeCurGround))
            return trackInfo;

        if (GetMoveDirectionByGround(position, nextMapGround, changeCurGround))
            return trackInfo;
        return trackInfo;
    }

    public TrackInfo GetLastTrackInfo()
    {
        return trackInfo;
    }

    public bool GetMoveDirectionByGround(Vector3 position, Ground ground, bool changeCurGround = true)
    {
        // curGround is skipped here because GetMoveDirection already tried it; a ground must also
        // be in the scene and pass the InGround ray test.
        if (ground != null && ground.isInScene && ground != curGround && InGround(ground, position))
        {
            if (ground.MoveDirection(position, ref trackInfo, changeCurGround))
            {
                ChangeCurGround(ground,changeCurGround);
                return true;
            }
        }
        return false;
    }
    void ChangeCurGround(Ground ground, bool changeCurGround)
    {
        // With changeCurGround false, the query only reads direction and leaves the player's
        // ground, speed and state untouched.
        if (changeCurGround)
        {
            if (curGround != null)
                curGround.SetOldFlag(true);
            curGround = ground;
            Debug.Log("进入新路段：" + curGround.name);
            // Speed is only ever raised: a ground at 12 lifts a player at 10 to 12, while a ground
            // at 8 leaves the player at 10.
            if (ground.moveSpeed > PlayerControl.Instance.currentSpeed)
            {
                PlayerControl.Instance.currentSpeed = ground.moveSpeed;
            }
            // Spline grounds set up their SplineController and send SplineRun; other grounds send
            // Running.
            if (ground.isSpline)
            {
                splineCtrl = ground.GetComponent<SplineController>();
                splineCtrl.Setup(true);
                Debug.Log("dispatcherEvent SplineRun");
                GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.SplineRun, PlayerControl.Instance));
            }
            else
            {
                GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.Running, PlayerControl.Instance));
            }
            IsSpline = ground.isSpline;
        }
    }

    public void HideObstacles()
    {

    }
    /// <summary>
    /// 判断障碍物位置在这条路的范围之内
    /// </summary>
    /// <param name="ground"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    bool InGround(Ground ground, Vector3 pos)
    {
        // Casts down from 10 units above the position over a length of 100 against the Ground
        // layer only, so a hit from 10 units above to 90 below counts.
        int mask = 1 << LayerMask.NameToLayer("Ground");
        if (Physics.Raycast(pos + Vector3.up * 10, -Vector3.up, 100, mask))
        {
            return true;
        }
        return false;
    }
}
