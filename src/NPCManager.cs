/*
 * Spawns the chasing NPC once per level and, before it exists, keeps the UI enemy marker showing
 * how far away it is. Init must run at level start to copy the level's distances and prefab, clear
 * the shown flag and destroy the previous NPC. Logic is called repeatedly: below the spawn
 * threshold it moves the marker, and once past it, it places one NPC 80 units ahead of the player,
 * dropped onto the Ground layer. After the spawn, Logic does nothing more until the next Init.
 */
using UnityEngine;

public class NPCManager : MonoBehaviour
{
    public GameObject NPCPrefab;
    public float NPCshowDistance = 200;
    public float NPCstartRideDisance = 0;
    public GameObject npcObj;
    /// <summary>
    /// Once set by the spawn, Logic skips all its work.
    /// </summary>
    bool isShow = false;
    public NPCControl npcControl;
    int layerMask = 0;
    Vector3 pos;
    RaycastHit hitInfo;

    public void Init(LevelInfo levelInfo)
    {
        isShow = false;
        NPCshowDistance = levelInfo.npcShowDistance;
        NPCstartRideDisance = levelInfo.npcRideDistance;
        if(levelInfo.prefab!=null)
            NPCPrefab = levelInfo.prefab;
        if (npcObj) Destroy(npcObj);
        // Restricts the placement raycasts to the Ground layer.
        layerMask = 1 << LayerMask.NameToLayer("Ground");
    }

    public void Logic()
    {
        if (!isShow)
        {
            // The spawn comes 80 units before the show distance: with 200 it happens once
            // RunDistance passes 120.
            if (DynamicData.RunDistance > NPCshowDistance - 80)
            {
                if (GroundManager.instance.curGround != null && GroundManager.instance.GetLastTrackInfo() != null)
                {
                    isShow = true;

                    // The point is 80 units ahead of the player along the current ground's start
                    // direction.
                    pos = PlayerControl.Instance.trans.position + GroundManager.instance.curGround.StartPoint.forward.normalized * 80;
                    // The ray starts 100 units above and reaches 1000 down; on a miss the
                    // unprojected point is kept.
                    if (Physics.Raycast(pos + Vector3.up * 100, - Vector3.up, out hitInfo, 1000, layerMask))
                    {
                        pos = hitInfo.point;
                    }
                    // Raised one unit above the ground hit.
                    npcObj = Instantiate(NPCPrefab, pos+Vector3.up, Quaternion.identity) as GameObject;
                    npcControl = npcObj.GetComponent<NPCControl>();
                    npcControl.rideDistance = NPCstartRideDisance;
                }
            }
            else
            {
                try
                {
                    if (GroundManager.instance.curGround != null && GroundManager.instance.GetLastTrackInfo() != null)
                    {

                        pos = PlayerControl.Instance.trans.position + GroundManager.instance.curGround.StartPoint.forward.normalized * 80;
                        if (Physics.Raycast(pos + Vector3.up * 100, -Vector3.up, out hitInfo, 1000, layerMask))
                        {
                            pos = hitInfo.point;
                        }
                        // The marker takes its x from the last track's start, sits one unit above
                        // the ground and keeps the projected z.
                        pos = new Vector3(GroundManager.instance.GetLastTrackInfo().start.x, pos.y + 1, pos.z);
                        // This shows a countdown before the NPC exists. For example, with a show
                        // distance of 200 and a run of 50, it shows 150.
                        LTUIInterface.instance.SetEnemyPosition(pos, (int)(NPCshowDistance - DynamicData.RunDistance));
                    }
                }
                catch (System.Exception ex)
                {
                    // Only the stack trace is logged, and the next Logic call tries again.
                    Debug.LogError(ex.StackTrace);
                }
            }
        }

    }

}
