/*
 * Drives the evolution panel for the currently selected pet. Enabling or refreshing it runs
 * InitData, InitModel and InitUI in that order: data is reloaded from PetManager, the two preview
 * models are rebuilt, then stars, names, skill text and fragment progress are drawn. The evolve
 * button tries a normal evolution and, on a fragment or level shortfall, opens EvolveTipUI, which
 * calls Refresh back after a successful payment. The one-key button pays first and evolves to max
 * in its callback. An item-count listener redraws only the progress part when fragments change.
 */
using UnityEngine;

/// <summary>
/// 基础形态、发展形态、完全体三形态之间的转化。客户端界面展示。
/// </summary>
public class EvolveUI : MonoBehaviour
{
    //资源路径
    public static string  Name = "EvolvePanel";

    private int petId; //宠物Id
    private EvoResult evoResult; //宠物进化结果枚举类型
    private PetAttribute petAttribute; //宠物属性
    private PetEvolutionData petEvolutionData; //宠物进化数据
    private Item petItem; //宠物物品
    public GameObject nowModel; //当前宠物模型
    public GameObject nextModel; //下一个形态宠物模型
    public GameObject nextLevelObject; //下一级宠物进化Label
    public GameObject maxLevelSprite; //满级Label

    public UISprite petNum;//宠物数量
    public UISprite[] nowQuality; //宠物当前品质
    public UISprite[] nextQuality; //宠物下一个进化形态品质
    public Transform nowPetPosition;//宠物现有形态显示位置
    public Transform nextPetPosition;//宠物完全形态显示位置
    public UILabel evolveProcess;//宠物进化显示进度
    public UILabel crurSkillInfo;//宠物当前技能祥光描述
    public UILabel nextSkillInfo;//宠物进化状态技能详情描述
    public UISprite petAvatar;//宠物头像
    public UISprite petNameSpriteNow;//当前宠物名称
    public UISprite petNameSpriteNext;//即将进化宠物名称

    public UILabel nameLabel1;
    public UILabel nameLabel2;
    /// <summary>
    /// The current name uses index m_EvoLevel - 1 and the next-form name uses m_EvoLevel, so level
    /// 2 shows entries 1 and 2.
    /// </summary>
    string[] petSpriteName = { "cw_jinhuabaidi", "cw_jinhualandi", "cw_jinhualvdi", "cw_jinhuazidi", "cw_jinhuachengdi" }; //宠物名称


    /// <summary>
    /// Set in OnEnable, so it points at the most recently enabled panel; EvolveTipUI uses it to
    /// refresh after a paid evolution.
    /// </summary>
    public static EvolveUI instance;

    /// <summary>
    /// The listener is added in Awake and removed in OnDestroy, so it stays subscribed for the
    /// component's whole lifetime, not only while enabled.
    /// </summary>
    private void Awake()
    {
        //进化宠物碎片添加事件
        GameEventDispatcher.addListener(GameEventDispatcher.EventType.ItemCountChangeEvent, OnFragmentAddEvent);
    }

    private void OnEnable()
    {
        instance = this;
        InitData();
        InitModel();
        InitUI();
    }

    private void OnDestroy() {
        //待进化宠物碎片add事件
        GameEventDispatcher.removeListener(GameEventDispatcher.EventType.ItemCountChangeEvent, OnFragmentAddEvent);
    }

    /// <summary>
    /// 关闭按钮。
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(EvolveUI.Name);
        // Re-sends OnEnable to the CheckPetUI panel when it exists so it can redraw;
        // DontRequireReceiver avoids an error if it has no such method.
        if (UIManager.instance.GetPanel(CheckPetUI.Name) != null)
            UIManager.instance.GetPanel(CheckPetUI.Name).SendMessage("OnEnable", SendMessageOptions.DontRequireReceiver); ;
    }

    /// <summary>
    /// 进化按钮按钮。
    /// </summary>
    public void OnEvolve()
    {
        InitData();
        dealEvole();
    }

    private void dealEvole() {
        
        Item petItem = PetManager.SharedPetManager().GetPetItem(petId);
        // Logs the evolve intent with code 1; the shortfall branches log codes 2 and 3 before the
        // tip panel opens at depth 1500.
        LogSender.SaveIntentPayInfo(PayReason.PAY_REASON_EVOLVE_ADVANCED, petItem.itemId, petItem.Level, 1, PayPos.PAY_POS_EVOLVE_PET_FRIGMENT, "evolve pet");

        // A normal evolution either succeeds, after which the panel is refreshed, or reports which
        // requirement is missing. The tip then shows the required fragment count or required level
        // from petEvolutionData.
        evoResult = PetManager.SharedPetManager().PetEvolve(petId, EvoMode.Normal);
        if (evoResult == EvoResult.InsufficientPet)
        {
            LogSender.SaveIntentPayInfo(PayReason.PAY_REASON_EVOLVE_ADVANCED, petItem.itemId, petItem.Level, 2, PayPos.PAY_POS_EVOLVE_PET_FRIGMENT, "evolve fragment lack");
            EvolveTipUI.Show(EvoleType.Evolue_Suipian, petEvolutionData.m_RequiredCount, petId, 1500);
        }
        else if (evoResult == EvoResult.NonQualified)
        {
            LogSender.SaveIntentPayInfo(PayReason.PAY_REASON_EVOLVE_ADVANCED, petItem.itemId, petEvolutionData.m_RequiredLevel, 3, PayPos.PAY_POS_EVOLVE_PET_FRIGMENT, "evolve level lack");
            EvolveTipUI.Show(EvoleType.Evolue_Level, petEvolutionData.m_RequiredLevel, petId, 1500);
        }
        else
        {
            Refresh();
        }
        
    }

    /// <summary>
    /// 一键进化
    /// </summary>
    public void OnSuperEvolve()
    {
        Item item = PetManager.SharedPetManager().GetPetItem(petId);
        LogSender.SaveIntentPayInfo(PayReason.PAY_REASON_EVOLVE_ADVANCED, item.itemId, item.Level, 1, PayPos.PAY_POS_EVOLVE_PET_FRIGMENT, "super evolve");
        // Payment comes first; DealSuperEvolve evolves the pet to its max form only when the
        // callback reports success.
        PaymentManager.instance.StartOneUpgrade(-1, item.itemId, new CallBack_Void_BII(DealSuperEvolve));
    }

    public void DealSuperEvolve(bool result, int param1, int param2) {
        if (result)
        {
            evoResult = PetManager.SharedPetManager().PetEvolveToMax(petId);
            Refresh();
        }
    }

    /// <summary>
    /// 刷新數據。
    /// </summary>
    public void Refresh()
    {
        InitData();
        InitModel();
        InitUI();
    }

    /// <summary>
    /// 初始化当前进化模模式。
    /// </summary>
    private void InitModel()
    {
        // The previous preview models are destroyed before new ones are fetched, so repeated
        // refreshes do not pile up models.
        Destroy(nowModel);
        Destroy(nextModel);
        petId = PetManager.SharedPetManager().GetSelectedPetId();
        petAttribute = PetManager.SharedPetManager().GetPetAttribute(petId);
        nowModel = PetModelManager.SharedPetModelManager().GetUIPetModel(petId);
        // Both previews start as the same pet's model, and the second is switched to the next form
        // by ShowNextModel. Only if the first model exists are both attached and reset to their
        // anchors.
        nextModel = PetModelManager.SharedPetModelManager().GetUIPetModel(petId);

        if (nowModel)
        {
            nowModel.transform.parent = nowPetPosition;
            nowModel.transform.localPosition = Vector3.zero;
            nowModel.transform.localRotation = Quaternion.identity;
            nowModel.transform.localScale = new Vector3(1, 1, 1);

            nextModel.GetComponent<PetModelCtrl>().ShowNextModel();
            nextModel.transform.parent = nextPetPosition;
            nextModel.transform.localPosition = Vector3.zero;
            nextModel.transform.localRotation = Quaternion.identity;
            nextModel.transform.localScale = new Vector3(1, 1, 1);

        }
    }

    /// <summary>
    /// 初始化数据。
    /// </summary>
    private void InitData()
    {
        petId = PetManager.SharedPetManager().GetSelectedPetId();
        petAttribute = PetManager.SharedPetManager().GetPetAttribute(petId);
        petEvolutionData = PetManager.SharedPetManager().GetNextPetEvoData(petId, petAttribute.m_EvoLevel);
        // The pet's item is read at id petId + 31; for pet 2 that is item 33.
        petItem = PetManager.SharedPetManager().GetItemById(petId + 31);
    }

    /// <summary>
    /// 初始化界面。
    /// </summary>
    private void InitUI()
    {
        Debug.Log("NOW LEVEL " + petAttribute.m_EvoLevel + " petAttribute.m_Config.m_MaxEvoLevel "+ petAttribute.m_Config.m_MaxEvoLevel);
        InitLevelNormalUI();
        InitLevelMaxUI();
    }

    /// <summary>
    /// 喂养碎片进化宠物界面初始化。
    /// </summary>
    public void AddPetNum() {
        PetAttribute attribute = PetManager.SharedPetManager().GetPetAttribute(petId);
        // Opens the egg panel in evolution mode for this pet's fragment item at depth 1500, then
        // redraws at once; later fragment changes arrive through OnFragmentAddEvent.
        OpenEggUI.Show(OpenEggFrom.Evolue_Pet, petId, attribute.m_Config.upgradeFragmentId,-1, 1500);
        Refresh();
     }

    /// <summary>
    /// 通常界面显示，包括宠物头像、当期技能、名称等。
    /// </summary>
    private void InitLevelNormalUI()
    {
        for (int i = 0; i < nowQuality.Length; i++) {
            // Stars below the current level are filled in both rows. The star at the current level
            // is empty now and filled in the next-form row when it is within m_MaxLevel, and the
            // rest are empty. For level 2: now shows 2 filled and next shows 3.
            if (i < petAttribute.m_EvoLevel)
            {
                nowQuality[i].spriteName = "sj_shixing";
                nextQuality[i].spriteName = "sj_shixing";
            }
            else if (i < petAttribute.m_EvoLevel + 1 && i <= petAttribute.m_Config.m_MaxLevel) {
                nowQuality[i].spriteName = "sj_kongxing";
                nextQuality[i].spriteName = "sj_shixing";
            }
            else {
                nowQuality[i].spriteName = "sj_kongxing";
                nextQuality[i].spriteName = "sj_kongxing";
            }
        }

        petAvatar.spriteName = ItemManager.instance.GetItem((ItemID)petAttribute.m_Config.upgradeFragmentId).spriteName;
        petNameSpriteNow.spriteName = petSpriteName[petAttribute.m_EvoLevel - 1];
        // The bonus is shown as a percentage, so a bonus of 0.5 appears as 50%.
        crurSkillInfo.text = petAttribute.GetBuffDescription()
                          + petAttribute.GetBuffBonus(petAttribute.m_EvoLevel) * 100 + "%\n"
                          + petAttribute.GetSkillDescription() + "\n冷却时间" + petAttribute.GetSkillCD(petAttribute.m_EvoLevel) + "秒";

        nameLabel1.text = nameLabel2.text = petItem.name;
    }

    /// <summary>
    /// 满级界面显示。
    /// </summary>
    private void InitLevelMaxUI()
    {
        // At or above the max evolution level only the max marker is shown; otherwise progress and
        // next-form info are drawn.
        if (petAttribute.m_EvoLevel >= petAttribute.m_Config.m_MaxEvoLevel)
        {
            nextLevelObject.SetActive(false);
            maxLevelSprite.SetActive(true);
        }
        else
        {
            nextLevelObject.SetActive(true);
            maxLevelSprite.SetActive(false);
            /*切换形态*/
            evolveProcess.text = ItemManager.instance.GetItem((ItemID)(petAttribute.m_Config.upgradeFragmentId)).Count + "/"
                                 + petEvolutionData.m_RequiredCount;
            petNum.gameObject.SetActive(true);
            // Adding 0.0f forces float division, so 3 of 4 required fragments fill the bar to 0.75
            // instead of 0.
            petNum.fillAmount = ItemManager.instance.GetItem((ItemID)(petAttribute.m_Config.upgradeFragmentId)).Count / (petEvolutionData.m_RequiredCount + 0.0f);

            petNameSpriteNext.spriteName = petSpriteName[petAttribute.m_EvoLevel];
            nextSkillInfo.text = petAttribute.GetBuffDescription()
                             + petAttribute.GetBuffBonus(petAttribute.m_EvoLevel + 1) * 100 + "%\n"
                             + petAttribute.GetSkillDescription() + "\n冷却时间" + petAttribute.GetSkillCD(petAttribute.m_EvoLevel + 1) + "秒";
        }

    }

    /// <summary>
    /// 宠物碎片添加事件。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="evt"></param>
    public void OnFragmentAddEvent(System.Object sender, GameEvent evt){
        ItemCountChangeEvent e = evt as ItemCountChangeEvent;
        ItemID itemId = e.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        // Only items tagged fragment redraw the progress section; the item is read fresh from
        // ItemManager using the event's id.
        if (item.tag == "fragment")
        {
            InitLevelMaxUI();
        }
    }
}
