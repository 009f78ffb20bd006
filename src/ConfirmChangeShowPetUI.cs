using UnityEngine;

/// <summary>
/// Asks before the pet on the pet screen replaces the pet on the boat.
/// </summary>
public class ConfirmChangeShowPetUI : MonoBehaviour
{
    public static string Name = "ConfirmChangeShowPetPanel";

    public UILabel labMessage;

    void OnEnable()
    {
        PetManager pets = PetManager.SharedPetManager();
        labMessage.text = "让" + pets.GetPetItem(pets.GetSelectedPetId()).name + "代替" + pets.GetPetItem(pets.m_OnBoatPetId).name + "上船吗？";
    }

    public void OnConfirm()
    {
        CheckPetUI.instance.ChangeShowPet();
        OnClose();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
