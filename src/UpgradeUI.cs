/*
 * Role upgrade panel. Show opens it at the given depth, records the role's item id and refreshes.
 * While enabled, it listens for ItemUpgradeEvent and refreshes again when the event names this
 * role, so a coin upgrade or a paid max upgrade shows without reopening the panel. Refresh reads
 * the role's level, its coin cost table and the max-upgrade pay config to fill in the labels and
 * choose which buttons appear.
 */
using UnityEngine;

/// <summary>
/// Panel "UpgradePanel": raises a role one level for the coins its data asks, or to the top level at once through
/// payment.
/// </summary>
public class UpgradeUI : MonoBehaviour
{
    public const string Name = "UpgradePanel";
    public const int MaxLevel = 5;
    public static UpgradeUI instance;

    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel priceLabel;
    public UILabel maxPriceLabel;
    public GameObject btnUpgrade;
    public GameObject btnUpgradeMax;
    public GameObject maxLevelMark;

    private int itemId;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GameEventDispatcher.addListener(ItemUpgradeEvent.Name, OnItemUpgrade);
    }

    void OnDisable()
    {
        GameEventDispatcher.removeListener(ItemUpgradeEvent.Name, OnItemUpgrade);
    }

    public static void Show(int itemId, EnterUpgradeUIReason reason, int depth)
    {
        UIManager.instance.ShowPanel(Name, depth);
        instance.itemId = itemId;
        instance.Refresh();
    }

    private void OnItemUpgrade(object sender, GameEvent evt)
    {
        if ((int)((ItemUpgradeEvent)evt).itemId == itemId)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        Item role = ItemManager.instance.GetItem(itemId);
        RoleAttr attr = RoleManager.instance.getRoleAttr(itemId);
        // At MaxLevel (5) or above, the coin price is blank, both upgrade buttons hide and the max
        // mark shows.
        bool top = role.Level >= MaxLevel;
        PayConfigItem maxCfg = PayConfigManager.getPayConfig(attr.maxUpgradePayConfigId);
        nameLabel.text = role.name;
        levelLabel.text = "LV." + role.Level;
        // upgradeCoins is indexed by level minus one: a level 2 role pays upgradeCoins[1] to reach
        // level 3.
        priceLabel.text = top ? "" : attr.upgradeCoins[role.Level - 1].ToString();
        maxPriceLabel.text = maxCfg == null ? "" : maxCfg.priceInMoney + " 元";
        btnUpgrade.SetActive(!top);
        // The max button also needs a pay config for the role and the server switch read through
        // GetBoolParam.
        btnUpgradeMax.SetActive(!top && maxCfg != null && ServerData.GetBoolParam(GameSrvCtl.strUpGradeUI_MaxLevel, true));
        maxLevelMark.SetActive(top);
    }

    /// <summary>
    /// One level up for coins; refused with a tip when the coins are short.
    /// </summary>
    void OnClickUpgrade()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.UpGradeUI_UpGrade);
        Item role = ItemManager.instance.GetItem(itemId);
        if (role.Level >= MaxLevel)
        {
            return;
        }
        int price = RoleManager.instance.getRoleAttr(itemId).upgradeCoins[role.Level - 1];
        // UseItem both checks and spends the coins. The labels are not refreshed here; the new
        // level shows when an ItemUpgradeEvent for this role arrives.
        if (ItemManager.instance.UseItem(ItemID.Coin, price))
        {
            ItemManager.instance.UpgradeItem(itemId, 1);
        }
        else
        {
            UIManager.instance.showAlertTip("金币不足，升级需要" + price + "金币");
        }
    }

    void OnClickUpgradeMax()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.UpGradeUI_UpGradeMax);
        LogSender.SaveIntentPayInfo(PayReason.PR_Upgrade_Upperlimit, itemId, ItemManager.instance.GetItem(itemId).Level, 2);
        LTUIInterface.instance.PayMaxLevelUpgradeRold(itemId);
    }

    void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
