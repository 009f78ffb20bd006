/*
 * Shows a model level's details before play and lets the player start it. Flush, called after
 * message is set, fills star targets, lit or dark stars, star reward text, IsGet marks, the target
 * text, the VIP label, and the probable and VIP reward grids. clickEnterGameButton asks
 * ModelLevelManager.enterGame and, on success, hides this panel and the level list and calls
 * EnterModelLevel; for the known failure results it shows an alert tip instead.
 * canClickEnterGameButton is set by Flush and cleared on success, so a double tap enters only once
 * per Flush.
 */
using UnityEngine;

/// <summary>
/// 展示选择界面,点击开始游戏开始构建
/// </summary>
public class UI_ModelLevelShowPanel:MonoBehaviour
{
    public const string Name = "ModelLevelShowPanel";

    public Transform[] starTargets;
    public UILabel targetLabel;

    public Transform probablyRewardGrid;

    public Transform[] starRewards;

    public UILabel vipLabel;


    public Transform vipRewardGrid;

    public TweenScale tweenScale;

    public TweenAlpha usePhysicalAlphaTween;

    public TweenPosition usePhysicalPositionTween;

    public UILabel usePhysicalPointLabel;

    /// <summary>
    /// Reward cell prefab loaded in Awake from the same Resources path the result panel uses.
    /// </summary>
    GameObject Reward_Item_Prefab;

    bool canClickEnterGameButton;

    public ModelLevelShowMessage message;

   private static UI_ModelLevelShowPanel _instance;


   void OnClose()
   {
       ClosePanel();
   }

    public void Flush()
    {
        canClickEnterGameButton = true;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;
        // Loops over starTargets, so message.starTargets and message.Star_Reward need at least
        // that many entries. Stars below starNumber use the lit sprite and show IsGet; starNumber
        // 2 lights and marks the first two of three.
        for (int i = 0; i < starTargets.Length; i++)
        {
            starTargets[i].Find("Target").GetComponent<UILabel>().text = message.starTargets[i];
     
            //星星显示
            starTargets[i].GetComponent<UISprite>().spriteName = i < message.starNumber ? ConstType.LIANG_STAR : ConstType.AN_STAR;
            
            
            string rewardString = string.Empty;
            // Same text format as the result panel: count, name and a space for each item.
            foreach (Item item in message.Star_Reward[i])
            {
                rewardString = rewardString + item.Count + item.name + " ";
            }
            starRewards[i].Find("RewardList").GetComponent<UILabel>().text = rewardString;

            if (i < message.starNumber)
            {
                starRewards[i].Find("IsGet").gameObject.SetActive(true);
            }
            else {
                starRewards[i].Find("IsGet").gameObject.SetActive(false);
            }
        }

        targetLabel.text = "当前目标：" + message.target;


        vipLabel.text = message.showVIPLevel;


        // Both grids are cleared before refilling, so repeated Flush calls do not stack cells; the
        // VIP grid uses the three-argument AddItemToGrid with false.
        probablyRewardGrid.DeleteAllChild();
        probablyRewardGrid.AddItemToGrid(Reward_Item_Prefab,message.probablyRewardSpriteName);
        probablyRewardGrid.RefreshUIGrid();

        vipRewardGrid.DeleteAllChild();
        vipRewardGrid.AddItemToGrid(Reward_Item_Prefab, message.vipReward,false);
        vipRewardGrid.RefreshUIGrid();

    }

    public void clickEnterGameButton()
    { 
        // After a successful entry, taps are ignored until the next Flush.
        if(!canClickEnterGameButton)
            return;

        EnterGameResult result = ModelLevelManager.instance.enterGame();
        if (result == EnterGameResult.Success)
        {
            canClickEnterGameButton = false;

            UIManager.instance.HidePanel(Name,false);
            UIManager.instance.HidePanel("ModelLevelListPanel",true);
            showGamePanel();
        }
        else
        {
            // Any other failure result shows no tip.
            if (result == EnterGameResult.Last_Level_Not_Complete)
            {
                UIManager.instance.showAlertTip("上一关尚未通过，无法进入游戏！");
            }
            else if (result == EnterGameResult.Lock_Star)
            {
                UIManager.instance.showAlertTip("已获得星星数不足，无法开启本关卡！");
            }
            else if (result == EnterGameResult.Lock_Physical)
            {
                UIManager.instance.showAlertTip("体力不足，无法进入关卡！");
            }
        }
    }

    /// <summary>
    /// 特效中展示的内容播完，即可打开游戏进程
    /// </summary>
    void resetTween()
    {

        //重置体力值的特效
        usePhysicalAlphaTween.ResetToBeginning();
        usePhysicalPositionTween.ResetToBeginning();
        // The cost label becomes minus the level's physicalPoint (5 gives "-5"). The effect object
        // is hidden, and the same hide-and-enter steps as a successful clickEnterGameButton
        // follow.
        usePhysicalPointLabel.text = "-" + message.physicalPoint;
        usePhysicalAlphaTween.gameObject.SetActive(false);

        UIManager.instance.HidePanel(Name, false);
        UIManager.instance.HidePanel("ModelLevelListPanel", true);
        showGamePanel();
    }


    /// <summary>
    /// 进入关卡游戏
    /// </summary>
    void showGamePanel()
    {

        if (ModelLevelUIController.ModelLevelImpl != null)
        {
            Debug.Log("接口实例是否有值：" + ModelLevelUIController.ModelLevelImpl);
        }
        else {
            Debug.LogError("接口实例为空值：" + ModelLevelUIController.ModelLevelImpl);
        }
        // EnterModelLevel is called whether or not the check above logged an error.
        ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
    }
     

    public void ClosePanel()
    {
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnClickShowVIPButton()
    {

        // Stops the button's attention tween at normal scale.
        tweenScale.enabled = false;
        tweenScale.transform.localScale = Vector3.one;
        // With a next VIP level, opens the purchase panel for level + 1; at the top level it shows
        // VIPShowPanel for the current level instead.
        if (VipManager.instance.hasNextLevel())
        {
            UIManager.instance.ShowPanel("VIPPurchasePanel", 0);
            UI_VIPPurchasePanel.instance.vipName = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).levelName;
            UI_VIPPurchasePanel.instance.nameSpriteName = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).vipNameSpriteName;
            UI_VIPPurchasePanel.instance.iconName = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).iconName;
            UI_VIPPurchasePanel.instance.Flush();
        }
        else {
            UIManager.instance.ShowPanel("VIPShowPanel", 0);

            int level= VipManager.instance.getVipLevel();

            UI_VIPShowPanel.instance.message = VipManager.instance.getVIPShowMessage(level);
            UI_VIPShowPanel.instance.Flush(VipManager.instance.getVipLevel());
        }
    }



    /// <summary>
    /// Loads the cell prefab and registers the static instance used by other panels; Flush relies
    /// on both.
    /// </summary>
    void Awake()
    {
        Reward_Item_Prefab = Resources.Load("UI/ModelLevelUIPrefab/ModelLevelUI_RewardItem") as GameObject;
        _instance = this;
    }

    public static UI_ModelLevelShowPanel instance
    {
        get {
            return _instance;
        }
    }

}
