/*
 * Shows a yes/no evolution prompt for a pet. Show opens the panel, and ShowPage picks a message by
 * EvoleType, loading the pay config for a fragment or level shortfall. OKButtonClick either opens
 * EvolveUI or calls OnEvolve. OnEvolve pays in coins or diamonds when the config has such a price
 * and then evolves or levels the pet; otherwise it starts a money payment, or a currency purchase
 * whose success callback retries OnEvolve. The panel is hidden after the click whichever branch
 * runs.
 */
using UnityEngine;

/// <summary>
/// 宠物升级提示界面，包括宠物碎片不足提示、宠物进化进度不足提示和宠物满级提示。
/// </summary>
public class EvolveTipUI : MonoBehaviour
{
    //界面资源路径
    public static string Name = "EvolveTipPanel";

    /// <summary>
    /// Set in Awake, so Show relies on ShowPanel having created the panel before ShowPage is
    /// called.
    /// </summary>
    protected static EvolveTipUI instance;

    /// <summary>
    /// 提示信息框text。
    /// </summary>
    public UILabel info;

    /// <summary>
    /// 提示文本内容。
    /// </summary>
    string tipInfo = "";

    int targetLevel;
    int petId;

    EvoleType mType;
    PayConfigItem payConfig;

    /// <summary>
    /// 显示进化提示界面。
    /// </summary>
    /// <param name="type">进化界面类型。</param>
    /// <param name="targetLevel">目标等级。</param>
    /// <param name="petId">宠物ID。</param>
    public static void Show(EvoleType type, int targetLevel, int petId, int depth = 0) {
        UIManager.instance.ShowPanel(EvolveTipUI.Name, depth);
        instance.ShowPage(type, targetLevel, petId);
    }

    /// <summary>
    /// 根据界面类型显示对应界面，并提示提示信息。
    /// </summary>
    /// <param name="type"></param>
    public void ShowPage(EvoleType type, int targetLevel, int petId) {
        mType = type;
        this.petId = petId;
        this.targetLevel = targetLevel;
        // The current evolution level selects which price entry applies; the Normal case neither
        // uses it nor loads a pay config.
        int level = PetManager.SharedPetManager().GetPetAttribute(petId).m_EvoLevel;
        
        switch (mType) {
            case EvoleType.Evolue_Normal:
                OnFeedMaxLevel();
                return;
            case EvoleType.Evolue_Suipian:
                int pid = PetManager.SharedPetManager().GetPetAttribute(petId).GetEvoPrice(level);
                payConfig = PayConfigManager.getPayConfig(pid);
                OnInsufficientPet();
                return;
            case EvoleType.Evolue_Level:
                int lid = PetManager.SharedPetManager().GetPetAttribute(petId).GetEvoLevelPrice(level);
                payConfig = PayConfigManager.getPayConfig(lid);
                OnNonQualified();
                return;
        }
    }

    private void Awake(){
        instance = this;
    }

    /// <summary>
    /// 获取进化界面。
    /// </summary>
    /// <returns></returns>
    public static EvolveTipUI GetInstance() {
        return instance;
    }

    /// <summary>
    /// 关闭进化提示界面。
    /// </summary>
    public void OnClose() { 
        UIManager.instance.HidePanel(Name);
    }

    /// <summary>
    /// 碎片数量不足。
    /// </summary>
    public void OnInsufficientPet() {
        Debug.Log("label change  over");
        // Coins take priority over diamonds, and money is the last resort, which is the same order
        // in which OnEvolve tries them.
        if (payConfig.priceInCoin > 0)
        {
            tipInfo = "进化石需要达到" + targetLevel + "个，是否花费" + payConfig.priceInCoin + "金币一键进化";
        }
        else if (payConfig.priceInDiamond > 0)
        {
            tipInfo = "进化石需要达到" + targetLevel + "个，是否花费" + payConfig.priceInDiamond + "钻石一键进化";

        }
        else {
            tipInfo = "进化石需要达到" + targetLevel + "个，是否花费" + payConfig.priceInMoney + "元一键进化";
        }

        info.text = tipInfo;
    }

    /// <summary>
    /// 宠物等级不满足。
    /// </summary>
    public void OnNonQualified()
    {
        if (payConfig.priceInCoin > 0)
        {
            tipInfo = "宠物需要达到" + targetLevel + "级，是否花费" + payConfig.priceInCoin + "金币一键升级到" + targetLevel + "级";
        }
        else if (payConfig.priceInDiamond > 0)
        {
            tipInfo = "宠物需要达到" + targetLevel + "级，是否花费" + payConfig.priceInDiamond + "钻石一键升级到" + targetLevel + "级";

        }
        else
        {
            tipInfo = "宠物需要达到" + targetLevel + "级，是否花费" + payConfig.priceInMoney + "元一键升级到" + targetLevel + "级";
        }
        info.text = tipInfo;
    }

    /// <summary>
    /// 进化等级达到上限。
    /// </summary>
    public void OnFeedMaxLevel()
    {
        info.text = "宠物尚未进化，不能继续喂养，是否进化？";
    }

    /// <summary>
    /// 处理碎片足量不足够后的花费。
    /// </summary>
    /// <param name="force">强制当次使用哪个货币来进化</param>
    public void OnEvolve(bool force = false)
    {
        // itemId stays 0 when the config has neither a coin nor a diamond price.
        ItemID itemId = (ItemID)0;
        int itemCount = 0;

        if (payConfig.priceInCoin > 0)
        {
            itemId = ItemID.IT_Gold;
            itemCount = payConfig.priceInCoin;
        }
        else if (payConfig.priceInDiamond > 0)
        {
            itemId = ItemID.IT_Diamond;
            itemCount = payConfig.priceInDiamond;
        }

        if ((int)itemId > 0 || force)
        {
            // With force set and no currency price, the evolution runs without spending; otherwise
            // UseItem must succeed. A successful evolution refreshes EvolveUI if it is open and
            // returns.
            if (itemId == 0 && force || ItemManager.instance.UseItem(itemId, itemCount))
            {
                if (mType == EvoleType.Evolue_Level) {
                    PetManager.SharedPetManager().CurPetLevelUpTo(this.targetLevel);
                }
                else if (mType == EvoleType.Evolue_Suipian) {
                    PetManager.SharedPetManager().PetEvolve(this.petId, EvoMode.Advanced);
                }
                if (EvolveUI.instance != null)
                {
                    EvolveUI.instance.Refresh();
                }
                return;
            }
        }

        // Reached when no currency price applies or spending failed. A money price starts an
        // upgrade payment targeting targetLevel for level-ups and targetLevel + 1 for fragment
        // evolution; otherwise a currency purchase starts, and OnBuyCurrencyResult retries
        // OnEvolve on success.
        if (payConfig.priceInMoney > 0)
        {
            if (mType == EvoleType.Evolue_Level)
            {
                PaymentManager.instance.StartUpgrade(-1, targetLevel, petId);
            }
            else if (mType == EvoleType.Evolue_Suipian)
            {
                PaymentManager.instance.StartUpgrade(-1, targetLevel + 1, petId);
            }
        }
        else {
            PaymentManager.instance.StartBuyItem(-1, (int)itemId, payConfig.priceInLess
                    , new CallBack_Void_BII(OnBuyCurrencyResult));
        }
    }

    public void OnBuyCurrencyResult(bool flag, int param1, int param2) {
        if (flag) {
            OnEvolve(false);
        }
    }

    /// <summary>
    /// Retries with force set, so a config with no coin or diamond price evolves without spending.
    /// </summary>
    public void OnBuyPayResult(bool flag, int param1, int param2) {
        if (flag) {
            OnEvolve(true);
        }
    }

    public void OKButtonClick() {
        int id = PetManager.SharedPetManager().GetSelectedPetId();

        // Both upgrade types go through OnEvolve without force; the Normal type only opens
        // EvolveUI at depth 500.
        switch (mType) {
            case EvoleType.Evolue_Suipian:
                OnEvolve(false);
                break;
            case EvoleType.Evolue_Level:
                OnEvolve(false);
                break;
            case EvoleType.Evolue_Normal:
                UIManager.instance.ShowPanel(EvolveUI.Name, 500);
                break;
        }
        OnClose();
    }
}
