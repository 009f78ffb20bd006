/*
 * Runs the egg-draw panel. A static Show overload opens the panel through UIManager and calls
 * ShowPage, which records the source and required id, labels both eggs with the fragment they
 * yield, and loads that source's prices. A button press goes to OnGetEgg. It either spends coins
 * or diamonds, starts a real-money purchase, or starts a currency purchase, and purchase callbacks
 * return through Retry. After payment, PlayOpenAnim starts the OpenEgg coroutine, which animates
 * the egg, builds the reward list, adds each reward to the inventory, logs it and opens
 * EggRewardUI. These steps share the static instance and the fields ShowPage sets, so ShowPage
 * must run before a draw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Inspector-serialized label and logo sprite for each egg; ShowPage writes the fragment's text
/// into the labels and its sprite into the logos.
/// </summary>
[System.Serializable]
public class NoteInfoInOpenGggUI
{
    public UILabel labNormal;
    public UILabel labAdvance;
    public UISprite spNormalLogo;
    public UISprite spAdvanceLogo;
}

public class OpenEggUI : MonoBehaviour
{
    /// <summary>
    /// Panel name used with UIManager to show, hide and look up this panel; ShowPage reads the
    /// panel's z position through it.
    /// </summary>
    public static string Name = "OpenEggPanel";
    /// <summary>
    /// Set in Awake; each static Show calls ShowPanel first and then ShowPage on this instance.
    /// </summary>
    public static OpenEggUI instance;
    #region Fields
    public UILabel diamondNum;
    public UILabel coinNum;
    public UILabel normalEggPriceLabel;
    public UISprite normalEggPriceSprite;
    public UILabel superEggPriceLabel;
    public UISprite superEggPriceSprite;
    public GameObject normalEgg;
    public GameObject superEgg;
    public GameObject openEggParticle;
    public GameObject openEggBacksprite;
    /// <summary>
    /// Model taken per draw by PlayOpenAnim, moved and destroyed by OpenEgg; OnEnable also destroys
    /// any one still held.
    /// </summary>
    private GameObject openEggModel;

    private OpenEggData openEggData;

    /// <summary>
    /// Source set by ShowPage; it selects the label texts, the pay-config group, the statistics egg
    /// id and the reward pack list.
    /// </summary>
    public OpenEggFrom mOpenEggFrom;

    public GameObject handOpenDown;
    
    public NoteInfoInOpenGggUI mUIInfo;

    /// <summary>
    /// Id passed to ShowPage, -1 from the plain Show; it feeds the pay-intent id, the replacement
    /// lookup in OpenEgg, the exchange pack index and EggRewardUI.
    /// </summary>
    private int requireItemId;
    /// <summary>
    /// Set by the four-argument ShowPage or, for Exchange_Pet, from the pet's pay config; used in
    /// the notice, the evolve padding and EggRewardUI.
    /// </summary>
    private int fragmentId;
    private int fragmentCout;

    private PayConfigItem configNormal; // 普通抽蛋的支付配置信息
    private PayConfigItem configSuper;  // 超级抽蛋的支付配置信息
    /// <summary>
    /// Last egg type pressed; Retry repeats it and OpenEgg uses it to choose between single reward
    /// and pack.
    /// </summary>
    private EggType preType = EggType.Normal;

    /// <summary>
    /// Local position the egg model tweens to; it is also passed to EggRewardUI.
    /// </summary>
    public Vector3 openEggCenter = Vector3.zero;

    /// <summary>
    /// Set only by the petId Show overload, cleared by OnClose or clearExchangeMark, and readable
    /// through isExchangeMarkExist.
    /// </summary>
    private static bool bExchangeMarkExist = false;

    /// <summary>
    /// Statistics id of the last draw, stored by OnGetEgg and sent with the rewards in OpenEgg.
    /// </summary>
    private int eggId = 0;
    #endregion

    public static bool isExchangeMarkExist() 
    { 
        return OpenEggUI.bExchangeMarkExist; 
    }

    public static void clearExchangeMark() 
    { 
        OpenEggUI.bExchangeMarkExist = false; 
    }


    #region Life cycle methods
    void Awake()
    {
        OpenEggUI.instance = this;
    }

    /// <summary>
    /// Resets the panel on each show: drops a leftover model, restores both eggs, hides the
    /// backdrop and counts visits in prefs.
    /// </summary>
    void OnEnable()
    {
        if (null != openEggModel) Destroy(openEggModel);

        normalEgg.SetActive(true);
        superEgg.SetActive(true);

        openEggBacksprite.SetActive(false);

        int num = PlayerUtils.GetInt("enterOpenEggUINum", 0);

        // The counter stops at 3. The first visit saves 1, the only value at which showHand shows
        // the hint. The second visit saves 2, and the hint never shows again.
        if (num < 3)
        {
            PlayerUtils.Save("enterOpenEggUINum", num + 1);
        }

        showHand(true);
    }

    public void showHand(bool state)
    {
        int num = PlayerUtils.GetInt("enterOpenEggUINum", 0);

        // The hint shows only when state is true, the stored count is exactly 1, the ten-draw
        // switch is on (true is passed as its default), and isForMi is false.
        handOpenDown.SetActive(state && 1 == num && ServerData.GetBoolParam(GameSrvCtl.strLotteryUI_Buy10, true) && (!PetManager.SharedPetManager().isForMi));
    }

    /// <summary>
    /// Clears the exchange flag and hides the panel, then tells an open pet-choose panel to
    /// Refresh; DontRequireReceiver suppresses the error when no Refresh handler exists.
    /// </summary>
    public void OnClose()
    {
        bExchangeMarkExist = false;
        UIManager.instance.HidePanel(Name, false);
        if (GameObject.Find("PetChoosePanel(Clone)") != null)
        {
            GameObject.Find("PetChoosePanel(Clone)").SendMessage("Refresh", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Rewrites both currency labels every frame so spending and purchases made while open show at
    /// once.
    /// </summary>
    void Update()
    {
        diamondNum.text = PetManager.SharedPetManager().GetItemById((int)ItemID.ITEMID_DIAMOND).Count.ToString();
        coinNum.text = PetManager.SharedPetManager().GetItemById((int)ItemID.ITEMID_COIN).Count.ToString();
    }

    /// <summary>
    /// Opens for a source with no required id, so ShowPage receives -1.
    /// </summary>
    public static void Show(OpenEggFrom from, int depth = 0)
    {
        UIManager.instance.ShowPanel(OpenEggUI.Name, depth);
        OpenEggUI.instance.ShowPage(from, -1);
    }

    /// <summary>
    /// The exchange flag is set before the panel opens; bShowLogo decides whether the
    /// collect-stones notice appears.
    /// </summary>
    public static void Show(int petId, int depth = 0, bool bShowLogo = true)
    {
        OpenEggUI.bExchangeMarkExist = true;

        UIManager.instance.ShowPanel(OpenEggUI.Name, depth);
        OpenEggUI.instance.ShowPage(OpenEggFrom.Exchange_Pet, petId, bShowLogo);
    }

    /// <summary>
    /// For callers that supply the fragment id and count themselves.
    /// </summary>
    public static void Show(OpenEggFrom from, int itemId, int fragmentId, int fragmentNums, int depth = 0)
    {
        UIManager.instance.ShowPanel(OpenEggUI.Name, depth);
        OpenEggUI.instance.ShowPage(from, itemId, fragmentId, fragmentNums);
    }

    /// <summary>
    /// Stores the fragment data first, because the shared ShowPage and later OpenEgg read it from
    /// fields.
    /// </summary>
    private void ShowPage(OpenEggFrom from, int itemId, int fragmentId, int fragmentNums)
    {
        this.fragmentId = fragmentId;
        this.fragmentCout = fragmentNums;

        this.ShowPage(from, itemId);
    }

    /// <summary>
    /// After setting the source and id, fills labels and logos for the known sources; other sources
    /// leave them unchanged. RefreshPrice runs last because it depends on mOpenEggFrom.
    /// </summary>
    private void ShowPage(OpenEggFrom from, int petId = -1, bool bShowLogo = true)
    {
        mOpenEggFrom = from;

        this.requireItemId = petId;

        Item item;

        if (from == OpenEggFrom.Exchange_Pet)
        {
            PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(petId);
            PayConfigItem config = PayConfigManager.getPayConfig(attr.m_Config.payConfigId);
            string petName = attr.m_Config.m_Name;
            // For Exchange_Pet the pet's pay config overrides any earlier fragment id and count.
            this.fragmentId = config.buyInFragmentId;
            this.fragmentCout = config.priceInFragment;

            if (bShowLogo)
            {
                // The notice says the pet needs this many summon stones, which can drop from eggs.
                // Its depth is the panel's absolute z plus 200, so a z of -300 gives 500.
                PetManager.SharedPetManager().mPetInf.ShowNoticeUI(petName + "需要集齐" + this.fragmentCout + "个召唤石，从扭蛋中有几率获得！", this.fragmentId,
                         (int)(Mathf.Abs(UIManager.instance.GetPanel(Name).transform.localPosition.z) + 200));
            }

            item = ItemManager.instance.GetItem(this.fragmentId);

            //设置金蛋的文字与图片
            this.mUIInfo.labNormal.text = "宠物召唤石";
            this.mUIInfo.spNormalLogo.spriteName = item.spriteName;

            //设置银蛋的文字与图片
            this.mUIInfo.labAdvance.text = "宠物召唤石";
            this.mUIInfo.spAdvanceLogo.spriteName = item.spriteName;

        }
        else if (from == OpenEggFrom.Role_Fragment || from == OpenEggFrom.Role_Upgrade_Fragment)
        {
            // Role sources use the fragment id stored by the four-argument ShowPage; petId here is
            // an item id whose name goes into the notice.
            item = ItemManager.instance.GetItem(fragmentId);

            Item it = ItemManager.instance.GetItem(petId);
            PetManager.SharedPetManager().mPetInf.ShowNoticeUI(it.name + "需要集齐" + this.fragmentCout + "个召唤石，从扭蛋中有几率获得！", this.fragmentId,
                     (int)(Mathf.Abs(UIManager.instance.GetPanel(Name).transform.localPosition.z) + 200));

            //设置金蛋的文字与图片
            this.mUIInfo.labNormal.text = "人物召唤石";
            this.mUIInfo.spNormalLogo.spriteName = item.spriteName;

            //设置银蛋的文字与图片
            this.mUIInfo.labAdvance.text = "人物召唤石";
            this.mUIInfo.spAdvanceLogo.spriteName = item.spriteName;
        }
        else if (from == OpenEggFrom.Evolue_Pet)
        {
            // Evolve labels use the fragment item's own name instead of a fixed text, and no
            // notice is shown.
            item = ItemManager.instance.GetItem(fragmentId);
            Item it = ItemManager.instance.GetItem(petId);

            //设置金蛋的文字与图片
            this.mUIInfo.labNormal.text = item.name;
            this.mUIInfo.spNormalLogo.spriteName = item.spriteName;

            //设置银蛋的文字与图片
            this.mUIInfo.labAdvance.text = item.name;
            this.mUIInfo.spAdvanceLogo.spriteName = item.spriteName;
        }

        RefreshPrice();
    }

    /// <summary>
    /// Picks the info block for the source (pet, role, or evolve for anything else) and loads the
    /// normal and super configs that OnGetEgg charges against.
    /// </summary>
    private void RefreshPrice()
    {
        openEggData = PetRewardManager.SharedPetRewardManager().GetOpenEggData();

        OpenEggInfo targetData;

        if (OpenEggFrom.Exchange_Pet == mOpenEggFrom)
        {
            targetData = this.openEggData.mPet;
        }
        else if (OpenEggFrom.Role_Fragment == mOpenEggFrom || OpenEggFrom.Role_Upgrade_Fragment == mOpenEggFrom)
        {
            targetData = this.openEggData.mRole;
        }
        else
        {
            targetData = this.openEggData.mEvolveInfo;
        }

        configNormal = PayConfigManager.getPayConfig(targetData.configNormalId);
        configSuper = PayConfigManager.getPayConfig(targetData.configSuperId);

        // Each egg shows one price, checked as coin, then diamond, then money. With priceInCoin 0
        // and priceInDiamond 50 it shows 50 and the diamond icon. With both 0 it hides the icon
        // and shows priceInMoney followed by 元.
        if (configNormal.priceInCoin > 0)
        {
            this.normalEggPriceSprite.gameObject.SetActive(true);
            this.normalEggPriceLabel.text = configNormal.priceInCoin.ToString();
            this.normalEggPriceSprite.spriteName = ItemManager.instance.GetItem(ItemID.ITEMID_COIN).spriteName;
        }
        else if (configNormal.priceInDiamond > 0)
        {
            this.normalEggPriceSprite.gameObject.SetActive(true);
            this.normalEggPriceLabel.text = configNormal.priceInDiamond.ToString();
            this.normalEggPriceSprite.spriteName = ItemManager.instance.GetItem(ItemID.ITEMID_DIAMOND).spriteName;
        }
        else
        {
            this.normalEggPriceSprite.gameObject.SetActive(false);
            this.normalEggPriceLabel.text = configNormal.priceInMoney + "元";
        }
        
        // Resizes the icon to the sprite just assigned.
        this.normalEggPriceSprite.MakePixelPerfect();

        if (configSuper.priceInCoin > 0)
        {
            this.superEggPriceSprite.gameObject.SetActive(true);
            this.superEggPriceLabel.text = configSuper.priceInCoin.ToString();
            this.superEggPriceSprite.spriteName = ItemManager.instance.GetItem(ItemID.ITEMID_COIN).spriteName;
        }
        else if (configSuper.priceInDiamond > 0)
        {
            this.superEggPriceSprite.gameObject.SetActive(true);
            this.superEggPriceLabel.text = configSuper.priceInDiamond.ToString();
            this.superEggPriceSprite.spriteName = ItemManager.instance.GetItem(ItemID.ITEMID_DIAMOND).spriteName;
        }
        else
        {
            this.superEggPriceSprite.gameObject.SetActive(false);
            this.superEggPriceLabel.text = configSuper.priceInMoney + "元";
        }

        this.superEggPriceSprite.MakePixelPerfect();

    }

    #endregion

    #region event handlers
    public void OnAddDiamond()
    {
        PetManager.SharedPetManager().mPetInf.AddDiamond();
    }
    public void OnAddCoin()
    {
        PetManager.SharedPetManager().mPetInf.AddCoin();
    }
    /// <summary>
    /// Remembers the type before drawing so a later Retry repeats a normal draw.
    /// </summary>
    public void OnNormalEgg()
    {   
        GameSrvCtl.DoSuperViseBtn(SuperVisor.LotteryUI_BuyOne);

        this.preType = EggType.Normal;
        OnGetEgg(EggType.Normal);
    }

    /// <summary>
    /// Also hides the hint hand; PlayOpenAnim hides it again once the egg opens.
    /// </summary>
    public void OnSuperEgg()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.LotteryUI_BuyTen);

        this.handOpenDown.SetActive(false);
        this.preType = EggType.Advanced;
        OnGetEgg(EggType.Advanced);
    }

    /// <summary>
    /// Called by the purchase callbacks. With force true, a money-priced egg opens without starting
    /// another purchase.
    /// </summary>
    public void Retry(bool force = false)
    {
        OnGetEgg(this.preType, force);
    }

    private void OnNormalEggResult()
    {

    }

    /// <summary>
    /// Charges for one draw and starts the animation, or starts a purchase and returns; the draw
    /// then comes from Retry when that purchase succeeds.
    /// </summary>
    private void OnGetEgg(EggType eggType, bool force = false)
    {
        //平台统计
        int eggId = 0;

        // Normal draws get an odd id and advanced draws the next even one, so Evolue_Pet advanced
        // gives 4; an unlisted source keeps 0.
        switch (mOpenEggFrom)
        {
            case OpenEggFrom.Exchange_Pet:
                eggId = (eggType == EggType.Advanced) ? 2 : 1;
                break;

            case OpenEggFrom.Evolue_Pet:
                eggId = (eggType == EggType.Advanced) ? 4 : 3;
                break;

            case OpenEggFrom.Role_Fragment:
                eggId = (eggType == EggType.Advanced) ? 6 : 5;
                break;

            case OpenEggFrom.Role_Upgrade_Fragment:
                eggId = (eggType == EggType.Advanced) ? 8 : 7;
                break;
        }

        this.eggId = eggId;

        // Only the advanced exchange offsets the id by the required pet: requireItemId 33 gives
        // 1160 + 33 - 31 + 1 = 1163. All other draws send 1160.
        if (mOpenEggFrom == OpenEggFrom.Exchange_Pet && eggId == 2)
        {
            LogSender.SaveIntentPayInfo(PayReason.BUY_EGG, 1160 + this.requireItemId - 31 + 1, eggId, 3, PayPos.GAMEUI_OPEN_EGG);
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.BUY_EGG, 1160, eggId, 3, PayPos.GAMEUI_OPEN_EGG);
        }

        OpenEggData openData = PetRewardManager.SharedPetRewardManager().GetOpenEggData();

        Item item = null;
        int price = 0;

        PayConfigItem config = (eggType == EggType.Normal) ? configNormal : configSuper;
        CallBack_Void reTry = (eggType == EggType.Normal) ? OnNormalEgg : new CallBack_Void(OnSuperEgg);
        PetPayReason payReason = (eggType == EggType.Normal) ? PetPayReason.Buy_Egg_Normal : PetPayReason.Buy_Egg_Super;
        ItemID priceType = ItemID.INVALID;  // 抽蛋所用货币类型
        // Coin wins when both prices are set; with neither set, priceType stays INVALID and price
        // 0.
        if (config.priceInCoin > 0)
        {
            priceType = ItemID.ITEMID_COIN;
            price = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            priceType = ItemID.ITEMID_DIAMOND;
            price = config.priceInDiamond;
        }

        // When UseItem succeeds, the reward is drawn before the animation starts and the method
        // returns.
        if (priceType > 0 && ItemManager.instance.UseItem(priceType, price))
        {
            // 使用内购币支付成功
            item = PetRewardManager.SharedPetRewardManager().GetEggReward(mOpenEggFrom);
            PlayOpenAnim(eggType);
            return;
        }
        else if (config.priceInMoney > 0)
        {
            if (force)
            {
                item = PetRewardManager.SharedPetRewardManager().GetEggReward(mOpenEggFrom);
                PlayOpenAnim(eggType);
                return;
            }
            else
            {
                PaymentManager.instance.StartBuyItem(-1, 1160, (eggType == EggType.Normal) ? 1 : 2, OnBuyEggResult);
                return;
            }
        }

        // Reached when the currency payment fails and the egg has no money price: buys priceInLess
        // of the chosen currency, then OnBuyCurrencyResult retries the same draw.
        PaymentManager.instance.StartBuyItem(-1, (int)priceType, config.priceInLess, OnBuyCurrencyResult);
    }

    private void OnBuyEggResult(bool flag, int param1, int param2)
    {
        if (flag)
        {
            this.Retry(true);
        }
    }

    /// <summary>
    /// Retries without force, so the draw goes through the currency check again.
    /// </summary>
    private void OnBuyCurrencyResult(bool flag, int param, int param2)
    {
        if (flag)
        {
            this.Retry();
        }
    }

    /// <summary>
    /// Takes model 0 for the egg type and starts OpenEgg by name with the pressed egg's transform.
    /// </summary>
    public void PlayOpenAnim(EggType type)
    {
        showHand(false);

        if (EggType.Normal == type)
        {
            this.openEggModel = PetModelManager.SharedPetModelManager().GetPetEggModel(0);
            StartCoroutine("OpenEgg", this.normalEgg.transform);
        }
        else
        {
            this.openEggModel = PetModelManager.SharedPetModelManager().GetSuperPetEggModel(0);

            StartCoroutine("OpenEgg", this.superEgg.transform);
        }
    }

    /// <summary>
    /// Hides the pressed egg and gives the model its local pose under the egg's grandparent. Tweens
    /// it to openEggCenter in 0.5 s while the backdrop fades to 0.9, plays Open with particles
    /// after 0.8 s, and removes both 1.3 s later.
    /// </summary>
    private IEnumerator OpenEgg(Transform eggTr)
    {
        eggTr.gameObject.SetActive(false);

        this.openEggModel.transform.parent = eggTr.parent.parent;
        this.openEggModel.transform.localPosition = eggTr.localPosition;
        this.openEggModel.transform.localRotation = eggTr.localRotation;
        this.openEggModel.transform.localScale = eggTr.localScale;
        TweenPosition.Begin(this.openEggModel.gameObject, 0.5f, this.openEggCenter).method = UITweener.Method.EaseInOut;
        this.openEggBacksprite.SetActive(true);
        TweenAlpha.Begin(this.openEggBacksprite, 0.5f, 0.9f);

        yield return new WaitForSeconds(0.8f);

        this.openEggModel.GetComponentInChildren<Animation>().Play("Open");

        GameObject tempPaticle = (GameObject)GameObject.Instantiate(this.openEggParticle);
        tempPaticle.transform.parent = this.openEggModel.transform;
        tempPaticle.transform.localPosition = new Vector3(0.0f, 0.0f, 1.4f);
        tempPaticle.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(1.3f);

        Destroy(this.openEggModel);

        // Alpha is reset to 0 so the next TweenAlpha fades in from transparent.
        Color color = this.openEggBacksprite.GetComponent<UISprite>().color;
        this.openEggBacksprite.GetComponent<UISprite>().color = new Color(color.r, color.g, color.b, 0.0f);

        this.openEggBacksprite.SetActive(false);

        // 计算本次拿到的道具列表
        List<Item> rewards = new List<Item>();

        // A normal egg gives the most recent single reward; an advanced egg gives a whole pack.
        if (this.preType == EggType.Normal)
        {
            Item rewardItem = PetRewardManager.SharedPetRewardManager().GetMostRecentRewardItem();
            // Reward 1048 is swapped by requireItemId: ids 31 to 35 map to 1040 to 1044, so 33
            // gives 1042. If the player holds 3 or more of that item, one of 71 to 73 is chosen at
            // random instead, since the int Range excludes 3.
            if(rewardItem.itemId == 1048)
            {
                Item replacement = null;
                Item rewardCopy = null;
                for(int i = 0; i < 5; i++)
                {
                    if(31 + i == this.requireItemId)
                    {
                        replacement = ItemManager.instance.GetItem(1040 + i);
                        if (replacement.Count >= 3)
                            replacement = ItemManager.instance.GetItem(71 + UnityEngine.Random.Range(0, 3));
                        // A new Item copies the replacement but keeps the original reward's count,
                        // leaving the object from GetItem unmodified.
                        rewardCopy = new Item();
                        rewardCopy.commond = replacement.commond;
                        rewardCopy.description = replacement.description;
                        rewardCopy.itemId = replacement.itemId;
                        rewardCopy.name = replacement.name;
                        rewardCopy.price = replacement.price;
                        rewardCopy.quality = replacement.quality;
                        rewardCopy.spriteName = replacement.spriteName;
                        rewardCopy.tag = replacement.tag;
                        rewardCopy.Level = replacement.Level;
                        rewardCopy.Count = rewardItem.Count;

                        break;
                    }
                }
                // rewardCopy stays null when requireItemId is outside 31 to 35, so a null entry would
                // reach the grant loop.
                rewards.Add(rewardCopy);
            }
            else
            {
                rewards.Add(rewardItem);
            }
        }
        else
        {
            int packIndex = 0;

            if (this.mOpenEggFrom == OpenEggFrom.Role_Fragment || this.mOpenEggFrom == OpenEggFrom.Role_Upgrade_Fragment)
            {
                packIndex = PetRewardManager.CurrentRoleEggRewardPackIndex;
                // The index wraps by the pack count, so index 7 with 5 packs gives pack 2.
                packIndex %= openEggData.m_roleEggRewardPacks.Count;

                rewards = openEggData.m_roleEggRewardPacks[packIndex].getItems();

            }
            else if (this.mOpenEggFrom == OpenEggFrom.Exchange_Pet)
            {
                packIndex = PetRewardManager.CurrentEggRewardPackIndex;
                // GetNowIndex for the required pet picks the pack, wrapped by the pack count.
                packIndex = PetRewardManager.GetNowIndex(requireItemId);
                packIndex %= openEggData.m_eggRewardPacks.Count;

                rewards = openEggData.m_eggRewardPacks[packIndex].getItems();
            }
            else
            {
                packIndex = PetRewardManager.CurrentEvolveEggRewardPackIndex;
                packIndex %= openEggData.m_evolveEggRewardPacks.Count;

                // Copied into a new list, so the fragments inserted below affect only this list.
                rewards = new List<Item>();
                rewards.AddRange(openEggData.m_evolveEggRewardPacks[packIndex].getItems());

                int size = rewards.Count;
                // Pads to 10 entries with single fragments at random positions, so a pack of 7
                // gets 3. Range(0, Count) excludes Count, so a fragment is never appended last.
                for (int i = size; i < 10; i++)
                {
                    Item fragment = ItemManager.instance.CloneItem(fragmentId, 1);
                    fragment.Count = 1;
                    rewards.Insert(UnityEngine.Random.Range(0, rewards.Count), fragment);
                }
            }
        }

        int len = rewards.Count;
        // Every reward, fragments included, goes into the inventory before the statistics call and
        // the result panel.
        for (int i = 0; i < len; i++)
        {
            Item reward = rewards[i];
            Debug.Log("------" + reward.Count);
            ItemManager.instance.AddItem(reward.itemId, reward.Count);
            Debug.Log("------" + reward.Count);
        }

        //平台统计
        
        AldeniaManager.instance.logSender.SendCollectInfo(rewards, eggId);

        Debug.Log("------" + rewards[0].Count);
        // EggRewardUI gets the same list plus source, required id, fragment data and centre, after
        // the inventory is updated.
        EggRewardUI.Show(mOpenEggFrom, rewards, this.requireItemId, this.fragmentId, this.fragmentCout, this.openEggCenter);

        // Waits one frame after opening EggRewardUI before showing the pressed egg again.
        yield return null;

        eggTr.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stores the item in GetPetTipUI's static fields and opens that panel at depth 2000; each
    /// branch of the pet check sets the type to Item.
    /// </summary>
    public void ShowEggReward(Item item)
    {
        int petId  = PetManager.SharedPetManager().TryConvertToPetId(item.itemId);
        if (petId >= 0)
        {
            if (PetManager.SharedPetManager().GetPetAttribute(petId).m_Age > 0)
            {
                GetPetTipUI.type = EggRewardType.Item;
            }
            else
            {
                GetPetTipUI.type = EggRewardType.Item;
            }
        }
        else
        {
            GetPetTipUI.type = EggRewardType.Item;
        }

        GetPetTipUI.reward = item;

        UIManager.instance.ShowPanel(GetPetTipUI.Name, 2000);

    }

    #endregion
    #region event handlers

    public void OnPayDiamondResult(bool isPayOk, int cid, int num)
    {
        if (isPayOk)
        {
        }
    }

    public void OnPayDiamondResult()
    {
    }

    /// <summary>
    /// On success this only logs a line.
    /// </summary>
    public void OnPayCoinResult(bool isPayOk, int cid, int num)
    {
        if (isPayOk)
        {
            Debug.Log(" pay is ok");
        }
    }

    public void OnpayCoinResult()
    {

        Debug.Log(" pay is ok");
    }
    #endregion
}
