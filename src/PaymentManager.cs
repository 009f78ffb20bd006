using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Real-money purchases. A charge (data/itemChargeCfg, or the server's table chargesForItemFileName) is
/// asked of the payment SDK after the pay confirm (SHOW_PAY_CONFIRM > 0) and the charge detail page
/// (SHOW_CONFIG_DIALOG > 0); the game's callback gets ok only when the SDK answers "paid". Paid charges
/// are counted in PlayerPrefs. Lives on the persistent "PaymentManager" object, which gets the SDK's answers.
/// </summary>
public class PaymentManager : MonoBehaviour
{
    public static PaymentManager instance;

    public string chargesForItemFileName = "itemChargeCfg";
    public PaymentSdk paymentSdk = new PaymentSdk();
    public OnShowChargeDetailPageListener chargeDetailListener = new OnShowChargeDetailPageCallbackImpl();

    private List<chargeConfig> charges = new List<chargeConfig>();
    private Dictionary<int, CallBack_Void_B> pending = new Dictionary<int, CallBack_Void_B>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        ChargesForItemsConfigLoadResult();
    }

    /// <summary>
    /// (Re)loads the charge table named by chargesForItemFileName.
    /// </summary>
    public void ChargesForItemsConfigLoadResult()
    {
        FileUtil.loadConfig(chargesForItemFileName, ref charges, null, false);
    }

    public chargeConfig getChargeItem(int chargeId)
    {
        return charges.Find(c => c.id == chargeId);
    }

    /// <summary>
    /// The buy charges of the item, in table order.
    /// </summary>
    public List<chargeConfig> GetBuyCharges(int itemId)
    {
        return charges.FindAll(c => c.type == ChargeType.ChargeType_BUY && c.itemId == itemId);
    }

    public int GetPaySuccessTimes(int chargeId)
    {
        return PlayerPrefs.GetInt("Pay_Times_" + chargeId, 0);
    }

    /// <summary>
    /// Money paid today.
    /// </summary>
    public float getChargePriceCountForToday()
    {
        return PlayerPrefs.GetString("Pay_Day", "") == Today() ? PlayerPrefs.GetFloat("Pay_Today", 0f) : 0f;
    }

    /// <summary>
    /// Money paid in all.
    /// </summary>
    public float getChargeCount()
    {
        return PlayerPrefs.GetFloat("Pay_Total", 0f);
    }

    /// <summary>
    /// Buys count of the item; once paid the item is added, then the callback runs.
    /// </summary>
    public void StartBuyItem(int chargeId, int itemId, int count, CallBack_Void_BII callback)
    {
        StartPayment(chargeId, count, ChargeType.ChargeType_BUY, itemId, delegate (bool ok, int id, int num)
        {
            if (ok)
            {
                ItemManager.instance.AddItem(itemId, count);
            }
            if (callback != null)
            {
                callback(ok, id, num);
            }
        });
    }

    /// <summary>
    /// Pays for the evolve tip's upgrade of the pet to targetLevel; once paid the tip applies it.
    /// </summary>
    public void StartUpgrade(int chargeId, int targetLevel, int petId)
    {
        StartPayment(chargeId, targetLevel, ChargeType.ChargeType_Action, PetManager.SharedPetManager().GetPetItem(petId).itemId, delegate (bool ok, int id, int num)
        {
            if (ok)
            {
                EvolveTipUI.GetInstance().OnBuyPayResult(true, id, num);
            }
        });
    }

    /// <summary>
    /// Pays for taking the item to its top at once; the callback applies it when ok.
    /// </summary>
    public void StartOneUpgrade(int chargeId, int itemId, CallBack_Void_BII callback)
    {
        StartPayment(chargeId, 1, ChargeType.ChargeType_ActionEx, itemId, callback);
    }

    /// <summary>
    /// A charge by id, or (chargeId -1) the charge of that type for the item (and count, for a buy).
    /// callback(ok, chargeId, count).
    /// </summary>
    public void StartPayment(int chargeId, int count, ChargeType type, int itemId, CallBack_Void_BII callback)
    {
        chargeConfig cfg = chargeId >= 0 ? getChargeItem(chargeId)
            : charges.Find(c => c.type == type && c.itemId == itemId && (type != ChargeType.ChargeType_BUY || c.count == count));
        CallBack_Void_B answer = delegate (bool ok)
        {
            if (ok)
            {
                Pay(cfg, count, callback);
            }
            else if (callback != null)
            {
                callback(false, chargeId, count);
            }
        };
        if (cfg == null)
        {
            Debug.LogWarning("[PaymentManager] no charge for item " + itemId + " x" + count + " (" + type + ")");
            answer(false);
            return;
        }
        chargeId = cfg.id;
        // The detail page names the item bought, so a charge for no item of the item table has none.
        int item = itemId >= 0 ? itemId : cfg.itemId;
        CallBack_Void_B detail = delegate (bool ok)
        {
            if (!ok)
            {
                answer(false);
            }
            else if (GameDataManager.getVali(G_DataType.SHOW_CONFIG_DIALOG) <= 0 || ItemManager.instance.GetItem(item) == null
                || !chargeDetailListener.Show(item, cfg, cfg.id.ToString(), type, b => answer(b)))
            {
                answer(true);
            }
        };
        if (GameDataManager.getVali(G_DataType.SHOW_PAY_CONFIRM) > 0)
        {
            PayConfirmUI.Show("是否花费" + cfg.money + "元购买" + cfg.desc + "?", detail);
        }
        else
        {
            detail(true);
        }
    }

    private void Pay(chargeConfig cfg, int count, CallBack_Void_BII callback)
    {
        pending[cfg.id] = delegate (bool ok)
        {
            if (ok)
            {
                PlayerPrefs.SetInt("Pay_Times_" + cfg.id, GetPaySuccessTimes(cfg.id) + 1);
                PlayerPrefs.SetFloat("Pay_Total", getChargeCount() + cfg.money);
                PlayerPrefs.SetFloat("Pay_Today", getChargePriceCountForToday() + cfg.money);
                PlayerPrefs.SetString("Pay_Day", Today());
            }
            if (callback != null)
            {
                callback(ok, cfg.id, count);
            }
        };
        paymentSdk.pay(gameObject.name, "OnPayResult", cfg.id, cfg.money.ToString(), cfg.desc);
    }

    /// <summary>
    /// The SDK's answer: "chargeId_result", result "1" = paid.
    /// </summary>
    void OnPayResult(string result)
    {
        string[] parts = result.Split('_');
        int chargeId = int.Parse(parts[0]);
        CallBack_Void_B done;
        if (pending.TryGetValue(chargeId, out done))
        {
            pending.Remove(chargeId);
            done(parts[1] == "1");
        }
    }

    private static string Today()
    {
        return System.DateTime.Now.ToString("yyyyMMdd");
    }
}
