using System.Collections;
using UnityEngine;

/// <summary>
/// The turn-card reward (panel "TurnCardPanel"): the rewards are dealt face down onto the cards,
/// each pick turns one and gives its item; when the picks are used up every card shows and the
/// panel closes and calls back.
/// </summary>
public class TurnCard : MonoBehaviour
{
    public static TurnCard instance;

    public UISprite[] cards;
    public UILabel[] cardNums;
    public UILabel timesLabel;
    // The rewards to deal: itemId and Count.
    public Item[] rewards;
    public float closeDelay = 1.5f;

    private Item[] dealt;
    private bool[] turned;
    private int times;
    private CallBack_Void callBack;

    void Awake()
    {
        instance = this;
    }

    public void ShowTurnCardPanel(ShowTurnCardType type, CallBack_Void callBack, int times)
    {
        this.callBack = callBack;
        this.times = times;
        dealt = (Item[])rewards.Clone();
        for (int i = dealt.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            Item t = dealt[i];
            dealt[i] = dealt[j];
            dealt[j] = t;
        }
        turned = new bool[cards.Length];
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].spriteName = "card_back";
            cardNums[i].text = "";
        }
        timesLabel.text = times.ToString();
    }

    void OnClickCard1() { Turn(0); }
    void OnClickCard2() { Turn(1); }
    void OnClickCard3() { Turn(2); }

    void Turn(int i)
    {
        if (times <= 0 || turned[i])
        {
            return;
        }
        times--;
        timesLabel.text = times.ToString();
        ShowCard(i);
        ItemManager.instance.AddItem(dealt[i].itemId, dealt[i].Count);
        if (times == 0)
        {
            for (int j = 0; j < cards.Length; j++)
            {
                ShowCard(j);
            }
            StartCoroutine(Close());
        }
    }

    void ShowCard(int i)
    {
        turned[i] = true;
        cards[i].spriteName = ItemManager.instance.GetItem(dealt[i].itemId).spriteName;
        cardNums[i].text = "x" + dealt[i].Count;
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(closeDelay);
        UIManager.instance.HidePanel("TurnCardPanel");
        callBack();
    }
}
