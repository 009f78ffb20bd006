using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rides of data/riderConfig (item ids of items tagged "rider"; a ride's price is the pay config of the same id)
/// and the one used on the board, saved in PlayerPrefs.
/// </summary>
public class RiderManager
{
    private const string UsedRiderKey = "UsedRiderID";

    private static RiderManager sInstance;

    public List<int> riderIds = new List<int>();

    public static RiderManager getInstance()
    {
        if (sInstance == null)
        {
            sInstance = new RiderManager();
            FileUtil.loadConfig("riderConfig", ref sInstance.riderIds, null, false);
        }
        return sInstance;
    }

    /// <summary>
    /// The saved choice, else the first ride.
    /// </summary>
    public int getUsedRiderID()
    {
        return PlayerPrefs.GetInt(UsedRiderKey, riderIds[0]);
    }

    /// <summary>
    /// Puts an owned ride on the board; false, and nothing changed, for one not owned.
    /// </summary>
    public bool useRider(int riderId)
    {
        Item rider = ItemManager.instance.GetItem(riderId);
        if (rider == null || rider.Count <= 0)
        {
            return false;
        }
        PlayerPrefs.SetInt(UsedRiderKey, riderId);
        return true;
    }
}
