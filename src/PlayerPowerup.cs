/*
 * Handles the visual side of the player's powerups on the ship: the bubble shield and the shark or
 * dolphin mount. PowerupManager decides when these take effect and calls these methods, and Start
 * registers this component as its powerUp. PowerupManager also supplies the shield and mount
 * objects. Riding reparents the player model onto a head bone of the mount and hides the boat. The
 * Destroy methods put the player back on its seat and show the boat again. Update switches the
 * mount's splash effect off while jumping and on while riding, unless quality is low.
 */
using UnityEngine;

public class PlayerPowerup : MonoBehaviour
{
	public Transform ship;
    public GameObject shield;
    /// <summary>
    /// Each mount reference is set while that mount is in use. Mounting one removes the other.
    /// </summary>
    GameObject shark=null;
    GameObject dolphin = null;
    GameObject rideWaterObj;
    public ShipsControl shipControl = null;

    public Healthy healthy=null;
		
    void Start()
    {
        PowerupManager.instance.powerUp = this;
        shipControl = GetComponent<ShipsControl>();
        Debug.Log("PlayerPowerup");
    }
	
	#region Shield
    //盾
    public void EquipShield()
    {
        // An existing shield is reused. After DestroyShield, Unity's destroyed-object check makes
        // this null again, so a new shield is created.
        if (shield == null)
            shield = PowerupManager.instance.CreateBubbleShield();
		shield.transform.parent = ship;
        shield.transform.localPosition = new Vector3(0, 1.24f, 0);
        shield.transform.localRotation = Quaternion.identity;
        shield.SetActiveRecursively(true);
    }


    void Update()
    {
        // rideWaterObj comes from the most recent mount, and the check uses Unity's null
        // comparison for destroyed objects.
        if (rideWaterObj && !QualityManager.isLow)
        {
            if (GameControl.instance.rowingBoatControl.IfJump)
                rideWaterObj.gameObject.SetActive(false);
            else if (GameControl.instance.playerFlags.isRideShark)
                rideWaterObj.gameObject.SetActive(true);
        }
    }

    //骑鲨鱼
    public void RideShark()
    {
        if (shark == null)
        {
            shark = PowerupManager.instance.CreateSharkRide();
            shark.transform.parent = ship;

            shark.transform.localPosition = new Vector3(0f, -0.5f, 0);
            shark.transform.localRotation = Quaternion.identity;
            shark.SetActiveRecursively(true);
        }
        // Looked up on every ride because PowerupManager may hand back a reused mount object.
        rideWaterObj = shark.transform.FindChild("yushuihua").gameObject;

        rideWaterObj.SetActive(!QualityManager.isLow);
        //游艇隐藏
        shipControl.Boat.SetActive(false);
        // The dolphin uses the same bone path and offsets, so both prefabs need this hierarchy.
        shipControl.Player.transform.parent = shark.transform.FindChild("mod").FindChild("Box001").FindChild("shayu_Head001");
        shipControl.Player.transform.localPosition = new Vector3(-0.578842f, -1.44f, 0f);
        shipControl.Player.transform.localRotation = Quaternion.Euler(new Vector3(-8.873444f, 101.9415f, 178.1065f));
        // The dolphin ride below uses the same RideShark animation state.
        shipControl.Player.GetComponent<HumansAnims>().HumansState = humansState.RideShark;
        if (dolphin != null)
            Destroy(dolphin);
    }
    //骑海豚
    public void RideDolphin()
    {
        if (dolphin == null)
        {
            dolphin = PowerupManager.instance.CreateDolphinRide();
            dolphin.transform.parent = ship;

            dolphin.transform.localPosition = new Vector3(0f, -0.5f, 0);
            dolphin.transform.localRotation = Quaternion.identity;
            dolphin.SetActiveRecursively(true);
        }
        rideWaterObj = dolphin.transform.FindChild("yushuihua").gameObject;
        rideWaterObj.SetActive(!QualityManager.isLow);
        shipControl.Boat.SetActive(false);
        shipControl.Player.transform.parent = dolphin.transform.FindChild("mod").FindChild("Box001").FindChild("shayu_Head001");
        shipControl.Player.transform.localPosition = new Vector3(-0.578842f, -1.44f, 0f);
        shipControl.Player.transform.localRotation = Quaternion.Euler(new Vector3(-8.873444f, 101.9415f, 178.1065f));
        shipControl.Player.GetComponent<HumansAnims>().HumansState = humansState.RideShark;
        if (shark != null)
            Destroy(shark);
    }
    public void DestroyRideShark()
    {
        //重新计算玩家位置
        shipControl.Player.transform.parent = shipControl.PlayersTemp.Pos_Player_I.transform;
        shipControl.Player.transform.localPosition = Vector3.zero;
        shipControl.Player.GetComponent<HumansAnims>().HumansState = humansState.Game;
        shipControl.Boat.SetActive(true);
        // The manager deactivates and unparents the mount for reuse. Clearing shark makes the next
        // RideShark ask for it again.
        PowerupManager.instance.DestroySharkRide();
        shark = null;
    }
    public void DestroyRideDolphin()
    {
        shipControl.Player.transform.parent = shipControl.PlayersTemp.Pos_Player_I.transform;
        shipControl.Player.transform.localPosition = Vector3.zero;
        shipControl.Player.GetComponent<HumansAnims>().HumansState = humansState.Game;
        shipControl.Boat.SetActive(true);
        PowerupManager.instance.DestroyDolphinRide();
        dolphin = null;
    }

    public void DestroyShield()
    {
        Destroy(shield);
    }
	#endregion
}
