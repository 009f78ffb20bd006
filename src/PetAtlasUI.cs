using UnityEngine;

/// <summary>
/// The pet atlas panel: every pet, lit when owned, and how many are owned.
/// </summary>
public class PetAtlasUI : MonoBehaviour
{
    public const string Name = "PetAtlasPanel";

    public UISprite[] petSprites;
    public UILabel[] petNames;
    public UILabel ownLabel;
    public string lockedSprite = "cw_weihuode";

    void OnEnable()
    {
        for (int i = 0; i < petSprites.Length; i++)
        {
            Item pet = PetManager.SharedPetManager().GetPetItem(i);
            petSprites[i].spriteName = pet.Count > 0 ? pet.spriteName : lockedSprite;
            petNames[i].text = pet.name;
        }
        ownLabel.text = LTUIInterface.instance.GetOwnPetNum(false) + "/" + petSprites.Length;
    }

    void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
