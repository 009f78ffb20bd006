/*
 * Shows one ride at a time from RiderManager's list, chosen by index, and lets the player use an
 * owned ride or buy a locked one. Show must run first: it opens the panel, sets index to the ride
 * in use and draws it. After that, Refresh redraws after every browse, use or completed payment,
 * and on item count change events, which are heard only while the panel is enabled. Use appears
 * for an owned ride that is not in use, and Buy for an unowned ride with a pay config.
 */
using UnityEngine;

/// <summary>
/// Panel "RideChoosePanel": browses the rides, puts an owned one on the board and buys a locked one (coins or
/// diamonds from the owned stock, a money price through payment).
/// </summary>
public class RideChooseUI : MonoBehaviour
{
    public const string Name = "RideChoosePanel";
    public static RideChooseUI instance;

    public UILabel roleLabel;
    public UILabel nameLabel;
    public UISprite riderSprite;
    public UILabel priceLabel;
    public GameObject usedMark;
    public GameObject btnUse;
    public GameObject btnBuy;

    private int index;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GameEventDispatcher.addListener(ItemCountChangeEvent.Name, OnItemCountChange);
    }

    void OnDisable()
    {
        GameEventDispatcher.removeListener(ItemCountChangeEvent.Name, OnItemCountChange);
    }

    /// <summary>
    /// Opens on the ride in use, for the role roleId.
    /// </summary>
    public static void Show(int roleId)
    {
        UIManager.instance.ShowPanel(Name);
        RiderManager riders = RiderManager.getInstance();
        instance.roleLabel.text = ItemManager.instance.GetItem(roleId).name;
        // IndexOf gives -1 when the used ride is not in the list, so in that case the panel opens
        // on the first ride.
        instance.index = Mathf.Max(0, riders.riderIds.IndexOf(riders.getUsedRiderID()));
        instance.Refresh();
    }

    private int RiderId
    {
        get { return RiderManager.getInstance().riderIds[index]; }
    }

    private void OnItemCountChange(object sender, GameEvent evt)
    {
        Refresh();
    }

    private void Refresh()
    {
        Item rider = ItemManager.instance.GetItem(RiderId);
        bool owned = rider.Count > 0;
        PayConfigItem cfg = PayConfigManager.getPayConfig(RiderId);
        nameLabel.text = rider.name;
        riderSprite.spriteName = rider.spriteName;
        usedMark.SetActive(RiderId == RiderManager.getInstance().getUsedRiderID());
        btnUse.SetActive(owned && !usedMark.activeSelf);
        btnBuy.SetActive(!owned && cfg != null);
        // The price text takes the first positive price among coin, diamond and money: a config
        // with 0 coins and 50 diamonds shows "50钻石". An owned or unconfigured ride shows no price.
        priceLabel.text = owned || cfg == null ? "" : cfg.priceInCoin > 0 ? cfg.priceInCoin + "金币" : cfg.priceInDiamond > 0 ? cfg.priceInDiamond + "钻石" : cfg.priceInMoney + " 元";
    }

    public void OnClickPrevRide()
    {
        int n = RiderManager.getInstance().riderIds.Count;
        // Adding n before the modulo keeps the result non-negative: with 4 rides, index 0 steps
        // back to 3.
        index = (index + n - 1) % n;
        Refresh();
    }

    public void OnClickNextRide()
    {
        index = (index + 1) % RiderManager.getInstance().riderIds.Count;
        Refresh();
    }

    public void OnClickUse()
    {
        RiderManager.getInstance().useRider(RiderId);
        Refresh();
    }

    /// <summary>
    /// Coins or diamonds are taken only when enough are owned; a money price goes to payment, which gives the ride
    /// when paid.
    /// </summary>
    public void OnClickBuy()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.RiderUI_Buy);
        int riderId = RiderId;
        PayConfigItem cfg = PayConfigManager.getPayConfig(riderId);
        // A positive coin price wins; otherwise the diamond price is used, and when both are 0 the
        // money branch runs.
        ItemID currency = cfg.priceInCoin > 0 ? ItemID.Coin : ItemID.Diamond;
        int price = cfg.priceInCoin > 0 ? cfg.priceInCoin : cfg.priceInDiamond;
        if (price > 0)
        {
            if (ItemManager.instance.UseItem(currency, price))
            {
                ItemManager.instance.AddItem(riderId, 1);
            }
            else
            {
                UIManager.instance.showAlertTip(currency == ItemID.Coin ? "金币不足" : "钻石不足");
            }
        }
        else if (cfg.priceInMoney > 0)
        {
            LogSender.SaveIntentPayInfo(PayReason.Buy, riderId, 1, 1);
            PaymentManager.instance.StartBuyItem(-1, riderId, 1, delegate (bool ok, int chargeId, int num)
            {
                if (ok)
                {
                    Refresh();
                }
            });
        }
    }

    public void OnClickReturn()
    {
        RolesUI.instance.BackFromeRide();
    }

    void OnClose()
    {
        // Closing the panel goes back the same way as the Return button.
        OnClickReturn();
    }
}
