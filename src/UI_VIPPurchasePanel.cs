/*
 * Purchase panel for a VIP tier. The caller sets the three string fields, and Flush copies them
 * into the label and sprites. Buy asks VipManager for the level one above the current one, and
 * OnBuyResult shows a tip with the outcome.
 */
using UnityEngine;

/// <summary>
/// Offers the next VIP tier; callers set its name and sprites, then Flush. Buying goes through
/// PaymentManager.
/// </summary>
public class UI_VIPPurchasePanel : MonoBehaviour
{
    public const string Name = "VIPPurchasePanel";
    public static UI_VIPPurchasePanel instance;

    public UILabel nameLabel;
    public UISprite nameSprite;
    public UISprite icon;

    public string vipName;
    public string nameSpriteName;
    public string iconName;

    void Awake()
    {
        instance = this;
    }

    public void Flush()
    {
        nameLabel.text = vipName;
        nameSprite.spriteName = nameSpriteName;
        icon.spriteName = iconName;
    }

    public void OnClickBuy()
    {
        VipManager.instance.buyVipLevel(VipManager.instance.getVipLevel() + 1, OnBuyResult);
    }

    void OnBuyResult(bool paid)
    {
        UIManager.instance.showAlertTip(paid ? "恭喜成为" + vipName + "！" : "购买失败");
        // After a failed payment the panel stays open and only the tip shows.
        if (paid)
        {
            OnClose();
        }
    }

    void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
