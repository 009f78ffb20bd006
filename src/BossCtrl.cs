using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boss rig: the root of the boss prefab, with the boss itself on the child "RobotBoss"
/// (RobotBossCtrl) and the robots it holds. It gives RobotBossCtrl its attack table and phase
/// values, keeps the rig on the road centre a fixed distance ahead of the player while the run
/// goes on (the robots are thrown from it into the lanes), and ends the encounter when the boss
/// dies.
/// </summary>
public class BossCtrl : MonoBehaviour
{
    /// <summary>
    /// Attack table rows from data/robotInstruction.
    /// </summary>
    public static List<RobotInstruction> robotInstruction;

    public float Phase2MaxCD = 2;
    public float Phase2MinCD = 0.8f;
    public float Phase2RecoverSpeed = 0.05f;
    public int Phase2health = 3;
    public int Phase3Health = 6;
    public float Phase2Duration = 20;
    public float aheadDistance = 30;

    void Awake()
    {
        FileUtil.loadConfig("robotInstruction", ref robotInstruction, null, false);
        GetComponentInChildren<RobotBossCtrl>().Init(this);
    }

    void Update()
    {
        if (Master.GameState != GameState.Running)
        {
            return;
        }
        Vector3 player = PlayerControl.Instance.trans.position;
        TrackInfo track = GroundManager.instance.GetLastTrackInfo();
        Vector3 dir = track.direct.normalized;
        transform.position = track.start + dir * (Vector3.Dot(player - track.start, dir) + aheadDistance);
        transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
    }

    /// <summary>
    /// The boss is beaten: the road goes back to normal; a boss-only run ends with GameControl's
    /// finish (the mode the player came from comes back, as after a won chase).
    /// </summary>
    public void Die()
    {
        GroundManager.instance.groundType = GroundType.Normal;
        if (LTUIInterface.instance.gameModel == GameModel.BossModel)
        {
            LTUIInterface.instance.gameModel = LTUIInterface.instance.gamePrevModel;
            GameDataManager.setVal(G_DataType.GAMEMODEL, (int)LTUIInterface.instance.gameModel);
            MusicManager.instance.PlayCheer();
            GameControl.instance.StartCoroutine("ShowGameFinishDelay");
        }
        Destroy(gameObject);
    }
}
