/*
 * Drives the result screen shown after a model level ends. Flush must be called after message is
 * set; it fills the win/lose sprite, star targets and rewards, completion rewards and the VIP
 * panel. It then starts showStarTween, which chains star, reward-grid and claimed-mark animations
 * with fixed delays. The VIP reward is claimed through ModelLevelManager, either by
 * OnClickGetVIPReward or, if still unclaimed, by showInitPanel when the panel closes;
 * getNowLevelVIPReward and the vipButton sprite name block a second claim. firstPlay stays true
 * from OnEnable until the first showStarTween finishes, and it selects how UpdateVIPPanel fills
 * its grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_ModelLevelResultPanel:MonoBehaviour
{
    public UISprite winOrLoseLabel;

    /// <summary>
    /// Star transforms whose parents hold a child named Target, whose label shows each star's
    /// condition. They are scaled to zero on enable and grown back by their TweenScale in
    /// showStarTween.
    /// </summary>
    public Transform[] starAndTarget;
    public Transform rewardGrid;
    /// <summary>
    /// Per-star reward rows, each with RewardList and IsGet children; IsGet marks which stars count
    /// as earned.
    /// </summary>
    public Transform[] starReward;

    /// <summary>
    /// Panel key passed to UIManager.HidePanel when this panel closes.
    /// </summary>
    public const string Name= "ModelLevelResultPanel";

    public UILabel vipNameLabel;

    public UILabel vipNameNextLabel;

    public Transform vipRewardGrid;
    public Transform vipRewardNextGrid;

    /// <summary>
    /// Reward cell prefab loaded from Resources in Awake; every grid here is filled with it, so
    /// Flush depends on Awake having run.
    /// </summary>
    GameObject Item_Prefab;

    public UISprite vipButton;

    public UISprite nextVipButton;

    public GameObject Star_Bomb_Prefab;

    public TweenScale vipButtonTweenScale;

    /// <summary>
    /// True from OnEnable until the first showStarTween completes. While it is set, UpdateVIPPanel
    /// calls the two-argument AddItemToGrid; otherwise it passes false as a third argument.
    /// </summary>
    bool firstPlay;

    //是否查看了本关的VIP奖励，如果已经查看了，就不要刷新VIP等级了，只在第一次刷新
    [HideInInspector]
    public bool getNowLevelVIPReward;

    private static UI_ModelLevelResultPanel _instance;

    public static UI_ModelLevelResultPanel instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Runs each time the panel is shown. It plays the result sound, hides every star by zeroing
    /// its scale so showStarTween can grow them, and restarts the VIP button's attention tween.
    /// </summary>
    public void OnEnable()
    {
      
        ModelLevelUIController.ModelLevelImpl.PlayGameResultVoice();
        firstPlay = true;
        for (int i = 0; i < starAndTarget.Length; i++)
        {
            starAndTarget[i].localScale = Vector3.zero;
        }

        vipButtonTweenScale.ResetToBeginning();
        vipButtonTweenScale.enabled = true;
    }

    public GameOverMessage message;



    /// <summary>
    /// Close handler; it delegates to showInitPanel, so closing this way also claims any unclaimed
    /// VIP reward.
    /// </summary>
    void OnClose()
    {
        showInitPanel();
    }

    /// <summary>
    /// 展示初始界面
    /// </summary>
    public void showInitPanel()
    {
        // Stops and rewinds the slide tweens on both VIP grid parents, so the next showing starts
        // from their beginning state.
        vipRewardGrid.parent.GetComponent<TweenPosition>().enabled=false;
        vipRewardNextGrid.parent.GetComponent<TweenPosition>().enabled=false;
             
        vipRewardGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
        vipRewardNextGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();

        //如果此时没有领取奖励，那么就立即领取一次
        if (!getNowLevelVIPReward)
        {
            ModelLevelManager.instance.getVIPModelLevelReward();
        }
        //在所有的协成中断开
        StopAllCoroutines();

        // The panel is hidden only after StopAllCoroutines has cancelled any pending star, item or
        // VIP slide animation; the SDK is told of game over after the hide.
        UIManager.instance.HidePanel(Name, false);

        //同时通信SDK
        ModelLevelUIController.ModelLevelImpl.GameOver();
     
    }

    /// <summary>
    /// Claims the current VIP level's reward only when the player's VIP level is above 0; at level
    /// 0 it goes to the upgrade path instead. The claim happens at most once per result, because
    /// the button sprite switches to the claimed name and showGetVIPItem sets getNowLevelVIPReward
    /// before its first yield, so both guards close within this call.
    /// </summary>
    public void OnClickGetVIPReward()
    {

        // Freezes the pulsing button at normal size once it has been pressed.
        vipButtonTweenScale.enabled = false;
        vipButtonTweenScale.transform.localScale = Vector3.one;

        Debug.Log("玩家的VIP等级是：" + ModelLevelManager.instance.getPlayerVipLevel());
        if (ModelLevelManager.instance.getPlayerVipLevel() > 0)
        {
            Debug.Log("玩家的VIP等级大于0，可以领取");

            if (vipButton.spriteName != ConstType.VIP_YILINGQU_NAME&&getNowLevelVIPReward==false)
            {
                Debug.Log("马上就要领取");
                //领取
                ModelLevelManager.instance.getVIPModelLevelReward();
                Debug.Log("next  change");
                //改变弹出框的显示
                vipButton.spriteName = ConstType.VIP_YILINGQU_NAME;
                nextVipButton.spriteName = ConstType.VIP_LINGQU_NAME;

                //刷新
                StartCoroutine(showGetVIPItem());
            }

        }
        else
        {
            OnClickUpdate();
        }
    }

    /// <summary>
    /// 点击VIP升级按钮
    /// </summary>
    public void OnClickUpdate()
    {
        // Opens the purchase panel for the next VIP level (current level + 1) only when one
        // exists; otherwise the click does nothing. The panel is shown before its static instance
        // gets its fields and Flush.
        if (VipManager.instance.hasNextLevel())
        {
            UIManager.instance.ShowPanel("VIPPurchasePanel", 0);
            UI_VIPPurchasePanel.instance.vipName = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).levelName;
            UI_VIPPurchasePanel.instance.nameSpriteName = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).vipNameSpriteName;
            UI_VIPPurchasePanel.instance.iconName = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).iconName;
            UI_VIPPurchasePanel.instance.Flush();
        }
    }


    /// <summary>
    /// 刷新信息
    /// </summary>
    public void Flush()
    {
        // The sprite, labels and grids are filled before showStarTween starts, so the animations
        // act on current content.
        UpdateWinOrLoseSprite();
        UpdateStarConditionAndReward();
        UpdateCompleteReward();
        UpdateVIPPanel();
           
        // show effect
        StartCoroutine(showStarTween());

        // Any star count above 0 counts as a win for the log: 1 star is a win, 0 is a loss.
        bool isWin = message.starNumber > 0 ? true : false;
        ModelLevelUIController.ModelLevelImpl.SendGameOverLog(isWin);
    }

    /// <summary>
    /// 刷新是否胜利的标志
    /// </summary>
    void UpdateWinOrLoseSprite()
    {
        // A win (starNumber above 0) shows the VIP claim button and sizes the sprite 336x124; a
        // loss hides the button and uses 220x120.
        winOrLoseLabel.spriteName = message.starNumber > 0 ? ConstType.WIN_SPRTENAME : ConstType.LOSE_SPRITENAME;
        if (message.starNumber > 0)
        {
            vipButton.gameObject.SetActive(true);
            winOrLoseLabel.GetComponent<UIWidget>().SetDimensions(336, 124);
        }
        else
        {
            vipButton.gameObject.SetActive(false);
            winOrLoseLabel.GetComponent<UIWidget>().SetDimensions(220, 120);
        }
    }

    /// <summary>
    /// 刷新星星条件和奖励
    /// </summary>
    void UpdateStarConditionAndReward()
    {
        // Fixed to three stars, so starAndTarget, starReward, message.starTarget and
        // message.Star_Reward must each hold at least three entries. Each reward line is built as
        // count, then name, then a space per item: items (5, A) and (2, B) give "5A 2B ".
        for (int i = 0; i < 3; i++)
        {
            starAndTarget[i].parent.Find("Target").GetComponent<UILabel>().text = message.starTarget[i];
            string rewardString = string.Empty;
            foreach (Item item in message.Star_Reward[i])
            {
                rewardString = rewardString + item.Count + item.name + " ";
            }
            starReward[i].Find("RewardList").GetComponent<UILabel>().text = rewardString;
        }
    }

    /// <summary>
    /// 刷新完成奖励
    /// </summary>
    void UpdateCompleteReward()
    {
        // Clears old cells before adding the current message.rewardItems, so a repeated Flush does
        // not stack cells.
        rewardGrid.DeleteAllChild();
        rewardGrid.AddItemToGrid(Item_Prefab, message.rewardItems);
        rewardGrid.RefreshUIGrid();

    }

    /// <summary>
    /// 刷新右侧的VIP面板
    /// </summary>
	public void UpdateVIPPanel()
    {
        // Reopens the claim for this result and replays the button tween from its start.
        getNowLevelVIPReward = false;
        vipButtonTweenScale.ResetToBeginning();
        vipButtonTweenScale.PlayForward();

        // Puts the current-level grid at x 0 and the next-level grid at x 800 before any slide
        // tween runs.
        vipRewardGrid.parent.localPosition = new Vector3(0, -365, 0);
        vipRewardNextGrid.parent.localPosition = new Vector3(800, -365, 0);

        // The next-level grid and name are refreshed only when a next level exists; otherwise they
        // keep their previous content.
        if (VipManager.instance.hasNextLevel())
        {
            vipRewardNextGrid.DeleteAllChild();
            vipRewardNextGrid.AddItemToGrid(Item_Prefab, ModelLevelManager.instance.getModelLevelMessage().getVIPRewardByVIPLevel(VipManager.instance.getVipLevel() + 1), false);
            vipRewardNextGrid.RefreshUIGrid();

            vipNameNextLabel.text = VipManager.instance.getVIPNameByLevel(VipManager.instance.getVipLevel() + 1);
        }

        // Both buttons show the claimable sprite again, which reopens the sprite check in
        // OnClickGetVIPReward.
        vipButton.spriteName = nextVipButton.spriteName = ConstType.VIP_LINGQU_NAME;

        vipRewardGrid.DeleteAllChild();
        // At VIP level 0 the grid uses message.VIP_Reward and the name uses message.showLevelName.
        // From level 1 up, both come from VipManager and the level message for the current level.
        List<Item> rewardItems = VipManager.instance.getVipLevel() == 0 ? message.VIP_Reward : ModelLevelManager.instance.getModelLevelMessage().getVIPRewardByVIPLevel(VipManager.instance.getVipLevel());
        if (firstPlay)
            vipRewardGrid.AddItemToGrid(Item_Prefab, rewardItems);
        else
            vipRewardGrid.AddItemToGrid(Item_Prefab, rewardItems, false);
        vipRewardGrid.RefreshUIGrid();


        vipNameLabel.text = VipManager.instance.getVipLevel() == 0 ? message.showLevelName : VipManager.instance.getVIPNameByLevel(VipManager.instance.getVipLevel());
    }


    /// <summary>
    /// 展示领取VIP面板
    /// </summary>
    /// <returns></returns>
    IEnumerator showGetVIPItem()
    {
        // Set before the first yield, so it already holds when the StartCoroutine call that
        // launched this returns.
        getNowLevelVIPReward = true;

        // Children are copied into an array first because each AddChild below adds another child;
        // looping on childCount directly would also visit the clones.
        Transform[] rewardItems = new Transform[vipRewardGrid.transform.childCount];
        for (int i = 0; i < vipRewardGrid.transform.childCount; i++)
        {
            rewardItems[i] = vipRewardGrid.transform.GetChild(i);
        }


        for (int i = 0; i < rewardItems.Length; i++)
        {
            Transform item = rewardItems[i];
            // Each original cell is duplicated, and the copy's position tween starts from the
            // original's local position while it fades. Copies start 0.1 s apart, so four cells
            // take 0.4 s.
            GameObject go = NGUITools.AddChild(vipRewardGrid.gameObject, item.gameObject);
            go.GetComponent<TweenPosition>().from = item.localPosition;
            go.GetComponent<TweenAlpha>().ResetToBeginning();
            go.GetComponent<TweenPosition>().ResetToBeginning();
            go.GetComponent<TweenAlpha>().PlayForward();
            go.GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(0.1f);
        }

        // With a next level, after a further 0.5 s both grid parents replay their position tweens
        // from the beginning.
        if (VipManager.instance.hasNextLevel())
        {
            yield return new WaitForSeconds(0.5f);
            vipRewardGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
            vipRewardGrid.parent.GetComponent<TweenPosition>().PlayForward();
            vipRewardNextGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
            vipRewardNextGrid.parent.GetComponent<TweenPosition>().PlayForward();
        }


    }

    /// <summary>
    /// Sets the IsGet mark for each star reward. Marks below both starNumber and bestStarNum show
    /// at once. Newly earned marks get LTStarAnima's intro, 0.2 s apart, when showTween is true;
    /// otherwise they show only if below bestStarNum. Example with starNumber 2 and bestStarNum 1:
    /// with false, mark 0 is on and marks 1 and 2 are off; with true, mark 1 then animates in.
    /// </summary>
    IEnumerator PlayIsGetTween(bool showTween)
    {
        for (int i = 0; i < starReward.Length; i++)
        { 
            if (i < message.starNumber && i < message.bestStarNum)
            {
                starReward[i].Find("IsGet").gameObject.SetActive(true);
                continue;
            }

            if (i < message.starNumber && showTween)
            {
                starReward[i].Find("IsGet").gameObject.SetActive(true);
                
                LTStarAnima anima = starReward[i].Find("IsGet").GetComponent<LTStarAnima>();
                anima.startIntro(false);

                yield return new WaitForSeconds(0.2f);
            }
            else {
                if (i < message.bestStarNum)
                {
                    starReward[i].Find("IsGet").gameObject.SetActive(true);
                }
                else
                {
                    starReward[i].Find("IsGet").gameObject.SetActive(false);
                }
            }

           
        }
        
    }


	/// <summary>
	/// show star anim(改成播动画表)
	/// </summary>
	/// <returns></returns>
	IEnumerator showStarTween()
    {
		// This first call hides newly earned marks so they can animate at the end. It is not
		// awaited and runs alongside the star loop.
		StartCoroutine(PlayIsGetTween(false));

        //先把星星变成0
        for (int i = 0; i < message.starNumber; i++)
        {
            Debug.Log("播放前星星的大小是：" + starAndTarget[i].localScale);
            Debug.Log("播放前星星是否显示：" + starAndTarget[i].gameObject.activeSelf);
            Debug.Log("播放前星星的图片名称：" + starAndTarget[i].GetComponent<UISprite>().spriteName);

            // Each earned star restarts from zero scale and grows, taking 0.1 s plus 0.2 s per
            // star, so three stars take 0.9 s before the grids animate.
            starAndTarget[i].localScale = Vector3.zero;
            starAndTarget[i].GetComponent<TweenScale>().ResetToBeginning();
            starAndTarget[i].GetComponent<TweenScale>().PlayForward();

            yield return new WaitForSeconds(0.1f);

            Debug.Log("播放中星星的大小是：" + starAndTarget[i].localScale);
            Debug.Log("播放中星星是否显示：" + starAndTarget[i].gameObject.activeSelf);
            Debug.Log("播放中星星的图片名称：" + starAndTarget[i].GetComponent<UISprite>().spriteName);
            yield return new WaitForSeconds(0.2f);

            Debug.Log("0.3秒之后星星的大小是：" + starAndTarget[i].localScale);
            Debug.Log("0.3秒之后星星是否显示：" + starAndTarget[i].gameObject.activeSelf);
            Debug.Log("0.3秒之后星星的图片名称：" + starAndTarget[i].GetComponent<UISprite>().spriteName);
        }


        StartCoroutine(showItemsTween(rewardGrid));

        // Waits 0.1 s per cell, matching showItemsTween's pace, so the completion grid finishes
        // before the VIP grid starts; five cells wait 0.5 s.
        float pass = 0.1f * rewardGrid.childCount;
        yield return new WaitForSeconds(pass);

        StartCoroutine(showItemsTween(vipRewardGrid));
        pass = 0.1f * vipRewardGrid.childCount;
        yield return new WaitForSeconds(pass);


        //避免在展示完VIP界面之后一直处于领取状态
        StartCoroutine(PlayIsGetTween(true));
        // Cleared only here, so any later UpdateVIPPanel during this showing uses the
        // three-argument AddItemToGrid with false.
        firstPlay = false;
    }


    /// <summary>
    /// Pops each cell of the grid in child order, one every 0.1 s; an empty grid finishes at once.
    /// </summary>
    IEnumerator showItemsTween(Transform grid)
    {
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform item = grid.GetChild(i);
            item.GetComponent<TweenScale>().ResetToBeginning();
            item.GetComponent<TweenScale>().PlayForward();
            yield return new WaitForSeconds(0.1f);

        }
    }


    /// <summary>
    /// Spawns the star effect at the star's world position with no rotation; the instance is not
    /// parented to this panel.
    /// </summary>
    public void ShowStarBomb(Transform starTra) {
        
        Instantiate(Star_Bomb_Prefab, starTra.position, Quaternion.identity);
        Debug.Log("一个星级动画播放成功！");

    }

    /// <summary>
    /// Loads the shared reward cell prefab from Resources and registers this component as the
    /// static instance; Flush needs both in place.
    /// </summary>
    void Awake()
    {
        Item_Prefab = Resources.Load("UI/ModelLevelUIPrefab/ModelLevelUI_RewardItem") as GameObject;
        _instance = this;
    }
}
