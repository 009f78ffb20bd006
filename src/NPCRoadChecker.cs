/*
 * Lets the NPC dodge obstacles and steer toward pickups across three lanes with ids -1, 0 and 1.
 * Each check casts one forward ray per lane from the NPC and records what each lane holds in
 * roadObsInfo. A 普通 obstacle in the NPC's own lane may trigger the swipe that obstacle gives;
 * otherwise a recorded 道具 may move the NPC one lane toward it. Each chance is an independent roll.
 * Any swipe pauses checking for 0.1 s through the startAction coroutine. Init must run, and
 * npcCtrl must be set, before checkRoadObstacle is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CheckObstacleInfo
{
    public ObstacleComponent roadObjInfo = null;
    public bool isHaveObstacle = false;
    public SwipeDir dir = SwipeDir.None;
    public int trackId = 0;
}

public class NPCRoadChecker : MonoBehaviour {

    [HideInInspector] public NPCControl npcCtrl = null;
    /// <summary>
    /// Ray length is currentSpeed * AIWatchDistance, e.g. speed 20 gives 14 units.
    /// </summary>
    public float AIWatchDistance = 0.7f;


    public int AIHideObsProbably = 80;

    public bool autoFindProp = true;

    public int AIFindPropProbably = 80;

    public bool showRayLine = false;

    /// <summary>
    /// Index 0 to 2 stands for lanes -1 to 1.
    /// </summary>
    private CheckObstacleInfo[] roadObsInfo = null;

    private CheckObstacleInfo curRoadObsInfo;

    private int targetPath;
    private int nextPath;

    /// <summary>
    /// True while startAction runs; checkRoadObstacle returns at once during that time.
    /// </summary>
    private bool isMoving = false;

    private Transform mTrans;

    private int obstacleLayerMask;



	void initRoadInfos()
	{
		roadObsInfo = new CheckObstacleInfo[3];
		
		CheckObstacleInfo obsInfo = null;

		for(int i=0;i<3;i++)
		{
			obsInfo = new CheckObstacleInfo();
			obsInfo.trackId = i-1;
			roadObsInfo[i] = obsInfo;
		}
	}

    public void Init()
    {
        mTrans = transform;
        obstacleLayerMask = 1 << LayerMask.NameToLayer("Obstacle");
		initRoadInfos();
    }

    //检测障碍物
    public void checkRoadObstacle()
    {
        if (isMoving) return;

        bool isObstacleShift = false;

        bool isPropShift = false;

        for (int i = 0; i < roadObsInfo.Length; i++)
        {
            // Subtracting the NPC's lane offset finds the centre lane, then (i - 1) widths pick
            // lane i. With the NPC in lane 1, width 2 and i = 0, the origin is 4 units to the
            // left, on lane -1, raised 0.5.
            Ray roadObsRay = new Ray(mTrans.position - mTrans.right * npcCtrl.character.trackId * npcCtrl.roadWidth + (i - 1) * npcCtrl.roadWidth * mTrans.right + mTrans.up * 0.5f, mTrans.forward);
            RaycastHit hitInfo;
            float fDis = npcCtrl.currentSpeed * AIWatchDistance;
            if (showRayLine)
                Debug.DrawRay(mTrans.position - mTrans.right * npcCtrl.character.trackId * npcCtrl.roadWidth + (i - 1) * npcCtrl.roadWidth * mTrans.right + mTrans.up * 0.5f, mTrans.forward * fDis, Color.yellow);
            if (Physics.Raycast(roadObsRay, out hitInfo, fDis, obstacleLayerMask))
            {
                // The component is looked for on the collider and its direct parent only.
                if (hitInfo.collider.gameObject.GetComponent<ObstacleComponent>() != null || hitInfo.collider.gameObject.transform.parent.GetComponent<ObstacleComponent>() != null)
                {
                    ObstacleComponent obstacle = null;
                    if (hitInfo.collider.gameObject.GetComponent<ObstacleComponent>() != null)
                        obstacle = hitInfo.collider.gameObject.GetComponent<ObstacleComponent>();
                    else
                        if (hitInfo.collider.gameObject.transform.parent.GetComponent<ObstacleComponent>() != null)
                            obstacle = hitInfo.collider.gameObject.transform.parent.GetComponent<ObstacleComponent>();

                    if (obstacle == null)
                        continue; 

                    // If the obstacle is already recorded for this lane, the lane keeps its state
                    // and the check goes on with the next lane.
                    if (roadObsInfo[i].roadObjInfo != null && roadObsInfo[i].roadObjInfo == obstacle)
                    {
                        continue;
                    }

                    // Because a lane already holding this obstacle skips to the next lane, one
                    // obstacle hit over many frames yields at most one dodge roll.
                    roadObsInfo[i].roadObjInfo = obstacle;
                    if (roadObsInfo[i].roadObjInfo.GetAIType() == AIType.普通)
                    {
                        roadObsInfo[i].dir = (SwipeDir)roadObsInfo[i].roadObjInfo.GetMoveDir();
                        roadObsInfo[i].isHaveObstacle = true;
                        // Only the NPC's own lane can trigger a dodge; 普通 obstacles in other lanes
                        // fall through and are cleared below.
                        if (i - 1 == npcCtrl.character.trackId)
                        {
                            isObstacleShift = true;
                            curRoadObsInfo = roadObsInfo[i];
                            curRoadObsInfo.trackId = i - 1;
                            curRoadObsInfo.isHaveObstacle = true;
                            continue;
                        }
                    }
                    else if (autoFindProp && roadObsInfo[i].roadObjInfo.GetAIType() == AIType.道具)
                    {
                        // With autoFindProp off, pickups fall through and are cleared below.
                        isPropShift = true;
                        continue;
                    }
                }
            }
            //当前路径上没有障碍，回退状态
            roadObsInfo[i].dir = SwipeDir.None;
            // This also clears lanes whose hit had no ObstacleComponent, so such lanes are
            // recorded afresh on the next check.
            roadObsInfo[i].isHaveObstacle = false;
            roadObsInfo[i].roadObjInfo = null;
        }

        // A dodge in the own lane takes priority over a pickup.
        if (isObstacleShift)
        {
            if (isPassThisObs())
            {
                handleControl(curRoadObsInfo.dir);
            }
        }
        else if(isPropShift)
        {
            if (isFindThisProp())
            {
                CheckObstacleInfo propLane=null;

                // Takes the first pickup lane in index order, i.e. the lowest lane id.
                for(int i =0; i<roadObsInfo.Length;i++)
                {
                    if (roadObsInfo[i].roadObjInfo != null && roadObsInfo[i].roadObjInfo.GetAIType() == AIType.道具)
                    {
                        propLane = roadObsInfo[i];
                        break;
                    }
                }

                if (propLane != null)
                {
                    targetPath = propLane.trackId;
                    getNextPath();
                }
            }
        }
    }

    private void handleControl(SwipeDir swipeType)
    {
        // Stopping by name before starting restarts the 0.1 s pause instead of running two.
        StopCoroutine("startAction");
        StartCoroutine("startAction");
        Debug.Log("npcCtrl.HandleControl:"+swipeType);
        npcCtrl.HandleControl(swipeType);
    }

    void getNextPath()
    {
        if (Mathf.FloorToInt(npcCtrl.character.trackId) == targetPath)
        {
            return;
        }
        // Moves one lane at a time: floor 1 toward target -1 gives next path 0, which is a Left
        // swipe.
        nextPath = targetPath > Mathf.FloorToInt(npcCtrl.character.trackId) ? Mathf.FloorToInt(npcCtrl.character.trackId) + 1 : Mathf.FloorToInt(npcCtrl.character.trackId) - 1;
        // Compared with the unfloored id: trackId 0.5 toward -1 gives next path -1, below 0.5, so
        // Left.
        if (nextPath > npcCtrl.character.trackId)
        {
            handleControl(SwipeDir.Right);
        }
        else
        {
            handleControl(SwipeDir.Left);
        }
    }


    IEnumerator startAction()
    {
        isMoving = true;
        yield return new WaitForSeconds(0.1f);
        isMoving = false;
    }

    bool isFindThisProp()
    {
        // Range(0, 100) returns 0 to 99. With `<`, a setting of 80 succeeds for 80 of 100 values,
        // 0 never and 100 always.
        int percent = UnityEngine.Random.Range(0, 100);
        if (percent < AIFindPropProbably)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    bool isPassThisObs()
    {
        // This uses the same 0 to 99 roll as the pickup check. A setting of 80 gives an 80% chance
        // to dodge.
        int percent = UnityEngine.Random.Range(0, 100);
        if (percent < AIHideObsProbably)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
