using UnityEngine;

/// <summary>
/// Panel "LockRoleAlertView": the role is locked; its unlock button goes to payment and the role opens only when paid
/// (RolesUI then closes this view).
/// </summary>
public class LockRoleViewUI : MonoBehaviour
{
    public const string Name = "LockRoleAlertView";
    public static LockRoleViewUI instance;

    public UILabel nameLabel;
    public UILabel tipLabel;
    public UILabel priceLabel;

    private int roleId;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// next is the mode the player wanted to enter with the role.
    /// </summary>
    public static void Show(int roleItemId, int depth, GameModel next)
    {
        UIManager.instance.ShowPanel(Name, depth);
        Item role = ItemManager.instance.GetItem(roleItemId);
        PayConfigItem cfg = PayConfigManager.getPayConfig(RoleManager.instance.getRoleAttr(roleItemId).unlockPayConfigId);
        instance.roleId = roleItemId;
        instance.nameLabel.text = role.name;
        instance.tipLabel.text = role.name + "还未解锁，解锁后才能" + (next == GameModel.BossModel ? "去冒险" : "开始游戏");
        instance.priceLabel.text = cfg == null ? "" : cfg.priceInCoin > 0 ? cfg.priceInCoin + "金币" : cfg.priceInDiamond > 0 ? cfg.priceInDiamond + "钻石" : cfg.priceInMoney > 0 ? cfg.priceInMoney + " 元" : "免费购买";
    }

    public void OnClickUnlock()
    {
        LogSender.SaveIntentPayInfo(PayReason.PR_RoleOpen, roleId, 1, 2);
        LTUIInterface.instance.PayUnlockRole(roleId);
    }

    void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
