/*
 * Displays a VIP tier from the message the caller set. Its upgrade button switches to the purchase
 * panel: it hides this panel, reads the next tier from VipManager, opens UI_VIPPurchasePanel, and
 * hands it that tier's name and sprites before calling Flush.
 */
using UnityEngine;

/// <summary>
/// Shows a VIP tier; callers set message, then Flush with the tier. The upgrade button offers
/// the next tier while there is one.
/// </summary>
public class UI_VIPShowPanel : MonoBehaviour
{
    public const string Name = "VIPShowPanel";
    public static UI_VIPShowPanel instance;

    public UILabel nameLabel;
    public UISprite nameSprite;
    public UISprite icon;
    public GameObject upgradeButton;

    public VIPShowMessage message;

    void Awake()
    {
        instance = this;
    }

    public void Flush(int level)
    {
        // The number comes from the argument, not from message: Flush(2) with levelName "Gold"
        // shows "VIP2 Gold".
        nameLabel.text = "VIP" + level + " " + message.levelName;
        nameSprite.spriteName = message.vipNameSpriteName;
        icon.spriteName = message.iconName;
        upgradeButton.SetActive(VipManager.instance.hasNextLevel());
    }

    public void OnClickUpgrade()
    {
        // Checked again on click, because the button's visibility was only set at Flush time.
        if (!VipManager.instance.hasNextLevel()) return;
        UIManager.instance.HidePanel(Name, false);
        VIPShowMessage next = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1);
        // The panel is shown before its fields are set, since its instance only exists once
        // ShowPanel has created it.
        UIManager.instance.ShowPanel(UI_VIPPurchasePanel.Name, 0);
        UI_VIPPurchasePanel.instance.vipName = next.levelName;
        UI_VIPPurchasePanel.instance.nameSpriteName = next.vipNameSpriteName;
        UI_VIPPurchasePanel.instance.iconName = next.iconName;
        UI_VIPPurchasePanel.instance.Flush();
    }

    void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
