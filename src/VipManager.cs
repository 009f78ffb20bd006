using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// VIP tiers from data/vip; the player's tier is saved (0 = none). A tier is bought through
/// PaymentManager and saved only when the payment answers paid.
/// </summary>
public class VipManager : MonoBehaviour
{
    public static VipManager instance;

    const string VipKey = "VipLevel";

    List<VIPShowMessage> tiers = new List<VIPShowMessage>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        FileUtil.loadConfig("vip", ref tiers, null, false);
    }

    public int getVipLevel()
    {
        return PlayerPrefs.GetInt(VipKey, 0);
    }

    public bool hasNextLevel()
    {
        return getVipLevel() < tiers.Count - 1;
    }

    public string getVIPNameByLevel(int level)
    {
        return getVIPShowMessage(level).levelName;
    }

    public VIPShowMessage getVIPShowMessage(int level)
    {
        return tiers[level];
    }

    /// <summary>
    /// Asks PaymentManager for the tier's charge; the tier is saved when it answers paid, and
    /// onResult gets the answer.
    /// </summary>
    public void buyVipLevel(int level, CallBack_Void_B onResult)
    {
        PaymentManager.instance.StartPayment(tiers[level].chargeId, 1, ChargeType.ChargeType_BUY, -1, delegate (bool paid, int chargeId, int num)
        {
            if (paid)
            {
                PlayerPrefs.SetInt(VipKey, level);
            }
            onResult(paid);
        });
    }
}
