/*
 * Starts the stamina purchase through ModelLevelManager, toasts the answer, and hides this panel
 * only when paid, so after a failed payment the player can try again.
 */
using UnityEngine;

/// <summary>
/// "ModelLeveBuyPhysicalPanel": buys a full refill of stamina through PaymentManager.
/// </summary>
public class UI_ModelLevelBuyPhysicalPanel : MonoBehaviour
{
    public const string Name = "ModelLeveBuyPhysicalPanel";

    public void OnClickBuy()
    {
        ModelLevelManager.instance.buyPhysical(OnBuyResult);
    }

    void OnBuyResult(bool paid)
    {
        UIManager.instance.showAlertTip(paid ? "体力已回满！" : "购买失败");
        if (paid)
        {
            OnClose();
        }
    }

    void OnClose()
    {
        // False keeps the panel cached in UIManager, so the next ShowPanel reuses it instead of
        // loading it again.
        UIManager.instance.HidePanel(Name, false);
    }
}
