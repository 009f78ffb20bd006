using System.Collections;
using UnityEngine;

/// <summary>
/// Panel "GifPanel": a gift pack for sale (mum, pet, dad or reward pack). Buying goes through PaymentManager, which
/// gives the pack's item when paid; a paid pack is then marked bought.
/// </summary>
public class GifUI : MonoBehaviour
{
    public const string Name = "GifPanel";
    public static GifUI instance;

    private static readonly SuperVisor[] buyBtnIds = { SuperVisor.GifUI_BuyMum, SuperVisor.GifUI_BuyPet, SuperVisor.GifUI_BuyDad, SuperVisor.GifUI_BuyRwd };

    public GameObject content;
    public UISprite titleSprite;
    public UILabel itemLabel;
    public UILabel priceLabel;
    // Per LibaoType (mum, pet, dad, reward): title sprite, the item the pack gives, how many, price in yuan.
    public string[] titleSprites;
    public int[] itemIds;
    public int[] itemCounts;
    public int[] prices;

    private LibaoType type;
    private CallBack_Void onClose;
    private int srcUIType;
    private int count;
    private int payPos;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the pack after delaySec. price and num, when above 0, replace the pack's price and the number of packs
    /// (1); srcUIType and payPos go into the pay intent log; onClose runs when the panel closes.
    /// </summary>
    public void showByType(LibaoType type, CallBack_Void onClose, int srcUIType, int price, int num, float delaySec, int payPos = 0)
    {
        int i = (int)type;
        this.type = type;
        this.onClose = onClose;
        this.srcUIType = srcUIType;
        this.payPos = payPos;
        count = itemCounts[i] * (num > 0 ? num : 1);
        titleSprite.spriteName = titleSprites[i];
        itemLabel.text = ItemManager.instance.GetItem(itemIds[i]).name + " x" + count;
        priceLabel.text = (price > 0 ? price : prices[i]) + " 元";
        StopAllCoroutines();
        StartCoroutine(Open(delaySec));
    }

    private IEnumerator Open(float delaySec)
    {
        content.SetActive(false);
        yield return new WaitForSeconds(delaySec);
        content.SetActive(true);
    }

    public void OnClickBuy()
    {
        LibaoType bought = type;
        int itemId = itemIds[(int)bought];
        GameSrvCtl.DoSuperViseBtn(buyBtnIds[(int)bought]);
        LogSender.SaveIntentPayInfo(PayReason.Buy, itemId, count, 1, (PayPos)payPos, "GifUI_" + bought + "_" + srcUIType);
        PaymentManager.instance.StartBuyItem(-1, itemId, count, delegate (bool ok, int chargeId, int num)
        {
            if (ok)
            {
                OnBought(bought);
            }
        });
    }

    private void OnBought(LibaoType bought)
    {
        if (bought == LibaoType.mumLibao)
        {
            MsgSaveManager.save(MsgSaveTag.bHasBoughtMumLibao, 1);
        }
        else if (bought == LibaoType.dadLibao)
        {
            MsgSaveManager.save(MsgSaveTag.bHasRole3, 1);
        }
        else if (bought == LibaoType.rwdLibao)
        {
            MsgSaveManager.save(MsgSaveTag.bHasBoughtRwdLibao, 1);
            if (RolesUI.instance != null)
            {
                RolesUI.instance.ClearGifBtnAndCDTime();
            }
        }
        OnClose();
    }

    void OnClose()
    {
        UIManager.instance.HidePanel(Name);
        if (onClose != null)
        {
            onClose();
        }
    }
}
