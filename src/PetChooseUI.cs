/*
 * Lets the player page through the pets and open the chosen one. Show picks the starting pet, and
 * Refresh redraws the labels, sprite and marks from that pet's item. Refresh runs on Show, on
 * paging, on RefreshPet and, while the panel is enabled, on every item count change. Checking an
 * owned pet saves it as selected and opens CheckPetUI, while a pet not owned goes to the egg
 * screen.
 */
using UnityEngine;

/// <summary>
/// Panel "PetChoosePanel": browses the pets; an owned pet opens its detail screen (CheckPetPanel), one not owned its
/// egg screen (OpenEggPanel), where its fragments are drawn. The pet screens call back here by message.
/// </summary>
public class PetChooseUI : MonoBehaviour
{
    public const string Name = "PetChoosePanel";
    public static PetChooseUI instance;

    public UILabel nameLabel;
    public UILabel levelLabel;
    public UISprite petSprite;
    public GameObject lockMark;
    public GameObject onBoatMark;
    public AudioClip levelupSound;
    public AudioClip evolvedSound;

    private int curPetId;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // The listener lives only while the panel is enabled, so a hidden panel never refreshes.
        GameEventDispatcher.addListener(ItemCountChangeEvent.Name, OnItemCountChange);
    }

    void OnDisable()
    {
        GameEventDispatcher.removeListener(ItemCountChangeEvent.Name, OnItemCountChange);
    }

    private void OnItemCountChange(object sender, GameEvent evt)
    {
        Refresh();
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(Name);
        int onBoat = PetManager.SharedPetManager().m_OnBoatPetId;
        // No pet on the boat (-1) starts from the selected pet, an on-boat id of 103 starts at 3
        // and one of 2 stays 2; Mathf.Max lifts any negative result to 0.
        instance.curPetId = Mathf.Max(0, onBoat < 0 ? PetManager.SharedPetManager().GetSelectedPetId() : onBoat > 100 ? onBoat - 100 : onBoat);
        instance.Refresh();
    }

    void Refresh()
    {
        Item pet = PetManager.SharedPetManager().GetPetItem(curPetId);
        bool owned = pet.Count > 0;
        nameLabel.text = pet.name;
        levelLabel.text = owned ? "Lv." + pet.Level : "";
        petSprite.spriteName = pet.spriteName;
        lockMark.SetActive(!owned);
        // The mark shows only for an owned pet whose id equals the saved on-boat id.
        onBoatMark.SetActive(owned && PetManager.SharedPetManager().m_OnBoatPetId == curPetId);
    }

    void RefreshPet()
    {
        Refresh();
    }

    void PlayPetLevelupSound()
    {
        MusicManager.instance.Play(levelupSound);
    }

    void PlayPetEvolvedSound()
    {
        MusicManager.instance.Play(evolvedSound);
    }

    /// <summary>
    /// The reward CheckPetUI gives when a pet reaches the top level.
    /// </summary>
    void ShowTipGetReward()
    {
        TipTextUI.Show("宠物满级奖励：普通鱼味零食x5，特制鱼味零食x5", 1.5f, 1f, 0f);
    }

    public void OnClickPrevPet()
    {
        int n = PetManager.SharedPetManager().m_PetAttributeArr.Length;
        // Adding n before subtracting keeps the index non-negative, so with 5 pets 0 wraps to 4.
        curPetId = (curPetId + n - 1) % n;
        Refresh();
    }

    public void OnClickNextPet()
    {
        curPetId = (curPetId + 1) % PetManager.SharedPetManager().m_PetAttributeArr.Length;
        Refresh();
    }

    public void OnClickCheckPet()
    {
        if (PetManager.SharedPetManager().GetPetItem(curPetId).Count > 0)
        {
            // This must be saved before CheckPetUI opens, because PetManager's feeding acts on the
            // selected pet.
            GameDataManager.setVal(G_DataType.selectedPetId, curPetId);
            UIManager.instance.ShowPanel(CheckPetUI.Name);
        }
        else
        {
            OnClickEgg();
        }
    }

    public void OnClickEgg()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.PetChooseUI_PetLottery);
        if (PetManager.SharedPetManager().GetPetItem(curPetId).Count > 0)
        {
            // An owned pet gets the evolve draw for its item id and upgrade fragment; for example,
            // pet 2 uses item 33.
            OpenEggUI.Show(OpenEggFrom.Evolue_Pet, curPetId + 31, PetManager.SharedPetManager().GetPetAttribute(curPetId).m_Config.upgradeFragmentId, -1);
        }
        else
        {
            OpenEggUI.Show(curPetId + 31);
        }
    }

    public void OnClickAtlas()
    {
        UIManager.instance.ShowPanel(PetAtlasUI.Name);
    }

    public void OnClickReturn()
    {
        UIManager.instance.HidePanel(Name);
        RolesUI.instance.BackFromPet();
        RolesUI.Show();
    }

    void OnClose()
    {
        OnClickReturn();
    }
}
