using UnityEngine;

/// <summary>
/// The revive offer of an endless run (panel "ResurrectPanel"). Reviving costs diamonds; without
/// enough of them the diamond pack is bought through PaymentManager (as CheckPetUI does) and the
/// revive happens only when that payment succeeds. The close button (shown when the server says so) gives up: the
/// game-over panel follows.
/// </summary>
public class ResurrectUI : MonoBehaviour
{
    public int price = 10;
    public int diamondPack = 70;
    public UILabel priceLabel;
    public GameObject closeButton;

    private bool paying;

    void OnEnable()
    {
        paying = false;
        priceLabel.text = price.ToString();
        closeButton.SetActive(ServerData.isShowResurrectCloseBtn);
    }

    void OnClickResurrect()
    {
        if (paying)
        {
            return;
        }
        if (ItemManager.instance.UseItem(ItemID.Diamond, price))
        {
            UIManager.instance.HidePanel("ResurrectPanel");
            LTUIInterface.instance.mInf.Resurrection();
            LTUIInterface.instance.ResumeBossAnimation();
        }
        else
        {
            paying = true;
            PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Diamond, diamondPack, OnPayResult);
        }
    }

    void OnPayResult(bool ok, int chargeId, int num)
    {
        paying = false;
        if (ok)
        {
            OnClickResurrect();
        }
    }

    void OnClose()
    {
        UIManager.instance.HidePanel("ResurrectPanel");
        UIManager.instance.HidePanel("GameRunPanel");
        UIManager.instance.ShowPanel("GameOverPanel");
    }
}
