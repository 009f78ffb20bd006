using UnityEngine;

/// <summary>
/// The pet foods (items 71..73): what each is, how many are owned and the exp one gives.
/// </summary>
public class PetFoodUI : MonoBehaviour
{
    public static string Name = "PetFoodPanel";

    public UISprite[] foodSprites;
    public UILabel[] foodLabels;

    void OnEnable()
    {
        for (int i = 0; i < foodLabels.Length; i++)
        {
            Item item = ItemManager.instance.GetItem(71 + i);
            foodSprites[i].spriteName = item.spriteName;
            foodLabels[i].text = item.name + " x" + item.Count + "  经验+" + PetManager.SharedPetManager().GetPetFoodByItemId(item.itemId).m_Exp;
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
