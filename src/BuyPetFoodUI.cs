/*
 * Fills the panel for one pet food, looked up by item id 71 + foodIndex, and turns each of the
 * food's two offers into a label and a purchase. Init is private and sets food, which OfferText,
 * Buy and the buttons all read, so it has to run before any buy button is pressed.
 */
using UnityEngine;

/// <summary>
/// Buys pet food for money: the food's two offers m_priceLess and m_priceMore, each "count_chargeId".
/// </summary>
public class BuyPetFoodUI : MonoBehaviour
{
    public static string Name = "BuyPetFoodPanel";

    public UISprite spFood;
    public UILabel labName;
    public UILabel labLess;
    public UILabel labMore;

    private PetFood food;

    /// <summary>
    /// foodIndex: the food's item id - 71.
    /// </summary>
    void Init(int foodIndex)
    {
        food = PetManager.SharedPetManager().GetPetFoodByItemId(71 + foodIndex);
        Item item = ItemManager.instance.GetItem(food.m_ItemId);
        spFood.spriteName = item.spriteName;
        labName.text = item.name;
        labLess.text = OfferText(food.m_priceLess);
        labMore.text = OfferText(food.m_priceMore);
    }

    private string OfferText(string offer)
    {
        string[] parts = offer.Split('_');
        // For an offer "5_12" this shows "x5 ", then the money of charge item 12, then "元".
        return "x" + parts[0] + " " + PaymentManager.instance.getChargeItem(int.Parse(parts[1])).money + "元";
    }

    public void OnBuyLess()
    {
        Buy(food.m_priceLess);
    }

    public void OnBuyMore()
    {
        Buy(food.m_priceMore);
    }

    private void Buy(string offer)
    {
        string[] parts = offer.Split('_');
        // The charge id comes from the part after the underscore and the count from the part
        // before it.
        PaymentManager.instance.StartBuyItem(int.Parse(parts[1]), food.m_ItemId, int.Parse(parts[0]), OnBuyResult);
    }

    private void OnBuyResult(bool ok, int chargeId, int count)
    {
        // After a failed purchase the panel stays open so the player can try again.
        if (ok)
        {
            OnClose();
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
