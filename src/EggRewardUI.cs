/*
 * Shows the egg-opening reward panel. Show opens it above the OpenEggUI panel, and ShowPage binds
 * the rewards, then reveals one EggRewardItem after another through their intro-finished
 * callbacks. After binding, it works out whether the player now holds enough fragments for the
 * exchanged pet, or for another unowned pet found by CheckPetState. If so, once the last reveal
 * ends the panel closes itself after two seconds, and OnEnd spends the fragments and grants the
 * pet. Otherwise the user dismisses it through OnSure or ReTry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EggRewardUI : MonoBehaviour
{
    private const  string Name = "EggRewardUI";
	private static EggRewardUI instance;

    public UILabel labNums;
    public UILabel labName;

    public GameObject AreaUseDiamond;
    public GameObject AreaUseCoins;
    public GameObject rlNote;
    private OpenEggFrom from;

    private Vector3 center;

	public Transform rewardContainer;
	public GameObject EggRewardItemModel;
	public GameObject rlReward ;
    private int size ;
	public int speedAddRate = 400;
	public int accelerateAddRate = 1000;
	public float startSpeed = 100;
	public float startAccelerate = 200;
    private List<EggRewardItem> scripts = new List<EggRewardItem>();
	public int line1Y = 130;
	public int line2Y = -50;
	public int rewardBetweenWidth = 120;
    private int exchangeItemId;
    private int fragmentId;
    private int fragmentNum;
    private bool closeAfterAnima = false;
    private int otherItemId;
    private int OtherFragmentId;
    private int OtherFragmentNum;
    private bool OtherClose = false;
    private List<Item> items;
	void Awake()
	{
		instance = this;
	}
	public static void Show(OpenEggFrom from,List<Item> items,int itemId,int fragmentId,int count,Vector3 center)
	{
        center.z = 0;
        // Depth is 500 above the absolute z of the OpenEggUI panel, so that panel must already
        // exist; ShowPage runs on the instance set in Awake.
        UIManager.instance.ShowPanel(Name, (int)Mathf.Abs(UIManager.instance.GetPanel(OpenEggUI.Name).transform.localPosition.z)+500);
        instance.ShowPage(from,items,itemId,fragmentId,count,center);
    }
    public void ShowPage(OpenEggFrom from, List<Item> items, int itemId, int fragmentId, int count, Vector3 center) {
        this.from = from;
        this.center = center;
        // The diamond and coin areas appear only for pet exchanges: more than one reward selects
        // the diamond area, and a single reward selects the coin area.
        AreaUseDiamond.gameObject.SetActive(items.Count > 1&& OpenEggFrom.Exchange_Pet == from);
        AreaUseCoins.gameObject.SetActive(items.Count <= 1 && OpenEggFrom.Exchange_Pet == from);
        ShowEggReward(items, itemId, fragmentId, count);
    }
	private void ShowEggReward(List<Item> lstRewardVO,int PetID,int FragmentID,int FragmentExcCount)
	{	
		exchangeItemId = PetID;
        fragmentId = FragmentID;
        fragmentNum = FragmentExcCount;
        items = lstRewardVO;
        rlReward.SetActive(true);
        size = lstRewardVO.Count;
        // hasRewards lets onAnimaEvent chain the reveals and, after the last one, start the auto exchange.
        hasRewards = lstRewardVO.Count > 0;
        // Each call creates new item objects, so the last call's ones are destroyed.
        foreach (EggRewardItem old in scripts) Destroy(old.gameObject);
        scripts.Clear();
		// Because scripts was just cleared, each reward gets a freshly instantiated slot, which
		// hooks onAnimaEvent so that its finished intro triggers the next reveal.
		for(int i = 0 ; i < size ; i++){
			Item vo = lstRewardVO[i];
			EggRewardItem script ;
			if(scripts.Count > i){
				script = scripts[i];
			}else{
				GameObject rewardIns = Instantiate(EggRewardItemModel) as GameObject;
				rewardIns.name = "item-" + i ;
				script = rewardIns.GetComponent<EggRewardItem>();
				rewardIns.transform.parent = rewardContainer;
				rewardIns.transform.localScale = Vector3.one;
				scripts.Add(script);
				script.anima.callback += onAnimaEvent;
			}
			script.BindData(vo);
			script.gameObject.SetActive(false);
		}
        Item current = ItemManager.instance.GetItem(FragmentID);
        // The note stays hidden unless fragments are still short, there is more than one reward
        // and the source is not evolution. The auto exchange is armed only when fragments suffice
        // and the source is not evolution. Example: 7 owned of 10 needed with 5 rewards shows the
        // note with 3.
        if (!(current.Count < FragmentExcCount && lstRewardVO.Count != 1 && !(from == OpenEggFrom.Evolue_Pet)))
        {
            closeAfterAnima = current.Count >= FragmentExcCount && !(from == OpenEggFrom.Evolue_Pet);
            rlNote.SetActive(false);
        }
        else
        {
            closeAfterAnima = false;
			Item petItem = ItemManager.instance.GetItem(exchangeItemId);
            rlNote.SetActive(true);
			labName.text = petItem.name;
            labNums.text =  (FragmentExcCount - current.Count)+"" ;
        }

        CheckPetState();
        StartCoroutine(StartAnima());
	}
	IEnumerator StartAnima(){
        if (size == 1)
        {
            nextId = -1;
            // A single reward goes to the centre with no delay, and nextId -1 sends its intro's
            // end straight to the closing check in onAnimaEvent.
            scripts[0].ShowAnima(center, Vector3.zero, startSpeed, startAccelerate, 0);
        }
        else {
            // With several rewards, slot 0 is shown here and nextId points at slot 1, which
            // onAnimaEvent reveals when slot 0's intro ends.
            nextId = 1;
            // Grid of (size+1)/2 columns over two rows. For example, size 6 gives 3 per row, with x =
            // (i % 3 - 1) * 120 and index 3 onward on line2Y; size 3 gives 2 on the first row.
            scripts[0].ShowAnima(center, new Vector3((0 % ((size + 1) / 2) - ((size + 1) / 2 - 1) / 2) * rewardBetweenWidth, (0 / ((size + 1) / 2) == 0 ? line1Y : line2Y), 0), startSpeed, startAccelerate, (nextId-1) * 0.05f);
        }
        yield return null;
	}

	public void OnSure()
	{
        // While an automatic exchange is pending the button does nothing, leaving WaitAndClose to
        // close the panel.
        if (closeAfterAnima || OtherClose) return;
        HideReward();
        if (null != OpenEggUI.instance) {
            OpenEggUI.instance.showHand(true);
        }
		
	}
    public void HideReward() {
        for(int i = 0 , size = scripts.Count ; i < size ; i++){
            scripts[i].gameObject.SetActive(false);
        }
		rlReward.SetActive(false);
        UIManager.instance.HidePanel(Name);
    }
	public void ReTry()
	{
        if (closeAfterAnima)
        {
            return;
        }
        HideReward();
        OpenEggUI.instance.Retry(false);
    }

    private void OnClose() {
        HideReward();

        if (closeAfterAnima || OtherClose)
        {
            OnEnd();
        }
    }

	/// <summary>
	/// Both exchanges can run on one close. Each spends its fragment count and adds one copy of its
	/// pet, and the OpenEggUI panel is hidden afterwards.
	/// </summary>
	private void OnEnd(){
        Item petitem = ItemManager.instance.GetItem(exchangeItemId);
        Item otheritem = ItemManager.instance.GetItem(otherItemId);
        string itemname = "已成功兑换";

        if (closeAfterAnima)
        {
            itemname = itemname + petitem.name + "  ";
            ItemManager.instance.UseItem(fragmentId, fragmentNum);
            ItemManager.instance.AddItem(petitem.itemId, 1);
        }
        if (OtherClose) {
            itemname += otheritem.name;
            ItemManager.instance.UseItem(OtherFragmentId, OtherFragmentNum);
            ItemManager.instance.AddItem(otheritem.itemId, 1);
        }
        UIManager.instance.HidePanel(OpenEggUI.Name);
	}

	private bool hasRewards = false;
    public void onAnimaEvent(LTAnimation target ,bool intro , bool finish){
		if(hasRewards){
			if(intro && finish){
	                // nextId walks the slots in order. Slots on the second row get speedAddRate
	                // and accelerateAddRate added, and each waits nextId * 0.05 seconds. Once
	                // nextId passes the last slot, the next finished intro starts the delayed
	                // close if an exchange is pending.
	                if(nextId > 0 && nextId < scripts.Count){
	                    EggRewardItem script = scripts[nextId];
						script.ShowAnima(center,new Vector3((nextId % ((size+1)/2) - ((size+1)/2-1) / 2) * rewardBetweenWidth,(nextId / ((size+1)/2) == 0 ? line1Y : line2Y),0),startSpeed + speedAddRate * (nextId < (size+1)/2 ? 0 : 1) , startAccelerate + (accelerateAddRate*(nextId < (size+1)/2 ? 0 : 1)) , nextId * 0.05f);
	                    nextId ++;
	                }else{
                        // 可兑换宠物时，稍后自动关闭并兑换
                        if (closeAfterAnima || OtherClose)
                        {
                            // After two seconds WaitAndClose calls OnClose, which hides the panel
                            // and then runs OnEnd because an exchange is pending.
                            StartCoroutine("WaitAndClose");
                        }
                    }

					
			}
		}
	}
    IEnumerator WaitAndClose() {
        yield return new WaitForSeconds(2);
        OnClose();
    }
	private int nextId = -1;
    /// <summary>
    /// 检测宠物状态
    /// </summary>
    private void CheckPetState()
    {

        // Scans pet ids from 31 upward, one per entry in m_PetAttributeArr, skipping the pet being
        // exchanged. It looks for the first unowned pet whose fragments cover its price. A match
        // fills the Other fields and stops the scan, and each checked pet that does not match sets
        // OtherClose to false.
        int[] m_PetAttributeIdArr = new int[PetManager.SharedPetManager().m_PetAttributeArr.Length];
        for (int i = 0; i < m_PetAttributeIdArr.Length; i++)
        {
            int petItemId = 31+i;
            if (petItemId == exchangeItemId) continue;
            PetAttribute curPetAttributeVO = PetManager.SharedPetManager().GetPetAttribute(petItemId);
            PayConfigItem curPetUpgradeVO =  PayConfigManager.getPayConfig(curPetAttributeVO.m_Config.payConfigId);
                
			int fragmentId = curPetUpgradeVO.buyInFragmentId;
            int requiredNum = curPetUpgradeVO.priceInFragment;
            Item curPetItem = ItemManager.instance.GetItem(petItemId);
            Item curfragmentitem = ItemManager.instance.GetItem(fragmentId);
            if (curfragmentitem.Count >= requiredNum && curPetItem.Count <=0 )
            {
                otherItemId = petItemId;
                OtherFragmentId = fragmentId;
                OtherFragmentNum = requiredNum;
                OtherClose = true;
                return;
            }
            OtherClose = false;
        }

    }
}
