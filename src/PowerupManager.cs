/*
 * Times and coordinates the run's powerups: the magnet, the shield, and the shark and dolphin
 * rides. Each active powerup has a remaining-time field that Update counts down only while the
 * game is Running. When a field reaches zero, Update calls the matching end method. GetPowerUpItem
 * counts mount items: three of the same type in a row start that ride, and a change of type
 * restarts the count. Visual work goes to the registered PlayerPowerup, which asks back here for
 * the shield and mount objects. Mounts are instantiated once and then reactivated. The UI methods
 * give remaining time as fractions of the boosted maxima worked out in Init.
 */
using UnityEngine;

public class PowerupManager : MonoBehaviour
{
    /// <summary>
    /// Number of same-type items in a row needed to start a ride.
    /// </summary>
    public const int RideSharkNeedPropNum = 3;
    public const int RideDolphinNeedPropNum = 3;
    public static PowerupManager instance;
	public GameObject BubbleShield;
    public GameObject SharkPrefab = null;
    public GameObject DolphinPrefab = null;
	public GameObject SmokePrefab;
    public PlayerPowerup powerUp = null;

    /// <summary>
    /// Despite the names, these hold the seconds remaining rather than timestamps. A value of 0
    /// means the powerup is inactive.
    /// </summary>
    public float rideDolphinEndTime = 0;
    public float rideSharkEndTime = 0;
    public float magnetEndTime = 0;
    public float shieldEndTime = 0;

    public float RideSharkMaxTime = 10;
    public float RideDolphinMaxTime = 10;
    public float MagnetMaxTime = 20.0f;
    public float ShieldMaxTime = 20.0f;

    PlayerFlags playerFlags = null;

    public int rideSharkPropNum = 0;
    public int rideDolphinPropNum = 0;

    /// <summary>
    /// 用于五个道具自动获得条件(随机出现)
    /// </summary>
    public int passedRoadCount = 0;
    //将骑宠前置条件统一为获得三个道具后成功组成骑宠道具能量条
    public PowerUpItemType curPowerUpType;
    /// <summary>
    /// Count of items of curPowerUpType collected in a row.
    /// </summary>
    public int powerUpItemNum = 0;

	void Awake()
	{
		instance = this;
	}

    void Start()
    {
        playerFlags = GameControl.instance.playerFlags;
    }


	public void Init()
	{
		rideSharkEndTime = 0;
		rideDolphinEndTime = 0;
		magnetEndTime = 0;
		shieldEndTime = 0;

		rideSharkPropNum = 0;
		rideDolphinPropNum = 0;

        passedRoadCount = 0;

        curPowerUpType = PowerUpItemType.None;
        powerUpItemNum = 0;

        // With MagnetMaxTime 20 and a bonus of 0.25, this is 25 s. Only the percent methods use
        // these values, and before Init they are 0, so float division yields Infinity or NaN.
        MagnetMaxTimeWithAdd = MagnetMaxTime * (1.0f + RoleManager.instance.PlayerUserPropTimeAdd());
        ShieldMaxTimeWithAdd = ShieldMaxTime * (1.0f + RoleManager.instance.PlayerUserPropTimeAdd());
        RideSharkMaxTimeWithAdd = RideSharkMaxTime * (1.0f + RoleManager.instance.PlayerRideSharkTimeAdd()+ RoleManager.instance.PlayerUserPropTimeAdd());

        // Creates the shark up front and hides it, so the first ride reuses it.
        if (sharkObject == null)
            sharkObject = Instantiate(SharkPrefab) as GameObject;
        sharkObject.SetActive(false);
	}

    public void Update()
    {
        // While paused, every countdown stays frozen.
        if (Master.GameState != GameState.Running)
            return;
        if(rideSharkEndTime > 0)
        {
            // A 10 s timer at 0.02 s per frame takes 500 frames. Clamping to 0 keeps the timer
            // inactive and makes the percent read 0.
            rideSharkEndTime -= Time.deltaTime;
            if (rideSharkEndTime <= 0)
            {
                rideSharkEndTime = 0;
                DestroyRideShark();
            }
        }
        if(rideDolphinEndTime > 0)
        {
            rideDolphinEndTime -= Time.deltaTime;
            if (rideDolphinEndTime <= 0)
            {
                rideDolphinEndTime = 0;
                DestroyRideDolphin();
            }
        }
        if(magnetEndTime > 0)
        {
            magnetEndTime -= Time.deltaTime;
            if(magnetEndTime <= 0)
            {
                magnetEndTime = 0;
                DestroyMagnet();
            }
        }
        if(shieldEndTime > 0)
        {
            shieldEndTime -= Time.deltaTime;
            if (shieldEndTime <= 0)
            {
                shieldEndTime = 0;
                DestroyShield();
            }
        }
    }
    #region Magnet
    //磁铁
    public void EquipMagnet()
    {
        // Uses the same bonus formula as the Init maxima, so the magnet percent starts at 1.
        magnetEndTime = MagnetMaxTime * (1.0f + RoleManager.instance.PlayerUserPropTimeAdd());
        playerFlags.isMagnet = true;
    }
    private void DestroyMagnet()
    {
        playerFlags.isMagnet = false;
    }
	#endregion

	#region Shield
    //盾
    public void DestroyShield()
    {
        powerUp.DestroyShield();
        shieldEndTime = 0;
        // The player gets 3 s of invincibility whenever the shield ends, whether by expiry or by
        // this direct call.
        PlayerControl.Instance.character.healthy.SetInvincible(3f);
        playerFlags.isShield = false;
    }
    public void EquipShield()
    {
        playerFlags.isShield = true;
        powerUp.EquipShield();
        shieldEndTime = ShieldMaxTime * (1.0f + RoleManager.instance.PlayerUserPropTimeAdd());

    }
    public GameObject CreateBubbleShield()
    {
        return Instantiate(BubbleShield) as GameObject;
    }
	#endregion


    //骑宠重新计算获得道具的条件
    public void GetPowerUpItem(PowerUpItemType getType)
    {
        // Collecting Shark, Shark, Dolphin gives counts 1, 2, then 1 for Dolphin. A third
        // consecutive Shark starts the ride and resets the count to 0. Other item types only
        // change the count.
        if (curPowerUpType != getType)
            powerUpItemNum = 0;

        curPowerUpType = getType;
        powerUpItemNum++;

        switch(curPowerUpType)
        { 
            case PowerUpItemType.Dolphin:
                if(powerUpItemNum == RideDolphinNeedPropNum)
                {
                    RideDolphin();
                    powerUpItemNum = 0;
                }
                break;
            case PowerUpItemType.Shark:
                if (powerUpItemNum == RideSharkNeedPropNum)
                {
                    RideShark();
                    powerUpItemNum = 0;
                }
                break;

        }

        // The run panel is refreshed after every item, whether or not a ride started.
        if (UIManager.instance != null && UIManager.instance.GetPanel("GameRunPanel"))
            UIManager.instance.GetPanel("GameRunPanel").SendMessage("UpdateSharkPanel");

    }

    public void GetRideSharkProp()
    {
        GetPowerUpItem(PowerUpItemType.Shark);
    }

    public void GetRideDolphinProp()
    {
        GetPowerUpItem(PowerUpItemType.Dolphin);
    }

    public void RideShark()
    {

        GameControl.instance.playerFlags.isRideShark = true;
        // With bonuses of 0.2 and 0.1, the time is 10 × 1.3 = 13 s.
        rideSharkEndTime = RideSharkMaxTime * (1.0f + RoleManager.instance.PlayerRideSharkTimeAdd() + RoleManager.instance.PlayerUserPropTimeAdd());
        // Zeroing the dolphin timer keeps Update from later ending the dolphin ride over the
        // shark. PlayerPowerup removes the dolphin object.
        rideDolphinEndTime = 0;
        // The smoke appears 3 units ahead of the player and 1 unit up.
        Instantiate(SmokePrefab, powerUp.transform.position + powerUp.transform.forward * 3 + powerUp.transform.up, powerUp.transform.rotation);
        powerUp.RideShark();

        if (MusicManager.instance != null)
            MusicManager.instance.PlayRideShark();
    }
    public void DestroyRideShark()
    {
        GameControl.instance.playerFlags.isRideShark = false;
        Instantiate(SmokePrefab, powerUp.transform.position + powerUp.transform.forward * 3 + powerUp.transform.up, powerUp.transform.rotation);
        powerUp.DestroyRideShark();
        // The player gets 3 s of invincibility after dismounting.
        GameControl.instance.rowingBoatControl.healthy.SetInvincible(3f);
    }
    public void RideDolphin()
    {
        // The dolphin gets no role or prop time bonus, unlike the shark.
        rideDolphinEndTime = RideDolphinMaxTime;
        rideSharkEndTime = 0;
        // The dolphin sets the same isRideShark flag, which PlayerPowerup.Update reads for the
        // splash effect.
        GameControl.instance.playerFlags.isRideShark = true;
        Instantiate(SmokePrefab, powerUp.transform.position + powerUp.transform.forward * 3 + powerUp.transform.up, powerUp.transform.rotation);
        powerUp.RideDolphin();

        if (MusicManager.instance != null)
            MusicManager.instance.PlayRideShark();
    }
    public void DestroyRideDolphin()
    {
        GameControl.instance.playerFlags.isRideShark = false;
        Instantiate(SmokePrefab, powerUp.transform.position + powerUp.transform.forward * 3 + powerUp.transform.up, powerUp.transform.rotation);
        powerUp.DestroyRideDolphin();
        GameControl.instance.rowingBoatControl.healthy.SetInvincible(3f);
    }

    public GameObject sharkObject;
    public GameObject dolphinObject;

	/// <summary>
	/// Instantiated lazily once, then reactivated on later rides.
	/// </summary>
	public GameObject CreateSharkRide()
    {
        if (sharkObject != null)
        {
            sharkObject.SetActive(true);
            return sharkObject;
        }
        sharkObject = Instantiate(SharkPrefab) as GameObject;
	    return sharkObject;
	}
    public void DestroySharkRide()
    {
        // Unparenting stops the hidden mount from following the ship.
        sharkObject.SetActive(false);
        sharkObject.transform.parent = null;
    }
	public GameObject CreateDolphinRide()
    {
        if (dolphinObject != null)
        {
            dolphinObject.SetActive(true);
            return dolphinObject;
        }
        dolphinObject = Instantiate(DolphinPrefab) as GameObject;
	    return dolphinObject;
    }

    public void DestroyDolphinRide()
    {
        if (dolphinObject != null)
        {
            dolphinObject.SetActive(false);
            dolphinObject.transform.parent = null;
        }
    }
    #region UI
    private float MagnetMaxTimeWithAdd;
    private float ShieldMaxTimeWithAdd;
    private float RideSharkMaxTimeWithAdd;
    public float MagnetDurationPercent()
    {
        return (magnetEndTime / MagnetMaxTimeWithAdd);
    }
    public float ShieldDurationPercent()
    {
        return (shieldEndTime / ShieldMaxTimeWithAdd);
    }
    public float RideSharkDurationPercent()
    {
        // With 6.5 s left of 13, this returns 0.5. Only the shark timer is read here.
        return (rideSharkEndTime / RideSharkMaxTimeWithAdd);
    }
    #endregion
}
