using UnityEngine;

/// <summary>
/// The game's PetInf: coins come from the store, diamonds and pet payments from PaymentManager,
/// notices show in NoticeLogoUI.
/// </summary>
public class RowingPetInfImpl : PetInf
{
    // The diamond pack bought when diamonds run short (the one CheckPetUI buys).
    private const int DiamondPack = 70;

    public void AddCoin()
    {
        GameObject top = UIManager.instance.GetTopPanel();
        UIManager.instance.ShowPanel("StorePanel", top == null ? 0 : (int)Mathf.Abs(top.transform.localPosition.z) + 100);
    }

    public void AddDiamond()
    {
        PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Diamond, DiamondPack, null);
    }

    /// <summary>
    /// The callback runs only once the payment is made.
    /// </summary>
    public void StartPay(PetPayReason reason, int itemId, int num, CallBack_Void callBack)
    {
        PaymentManager.instance.StartBuyItem(-1, itemId, num, delegate (bool ok, int chargeId, int count)
        {
            if (ok && callBack != null)
            {
                callBack();
            }
        });
    }

    public string GetSkillName(int petId)
    {
        int skillId = PetManager.SharedPetManager().GetPetAttribute(petId).m_Config.m_SkillId;
        return ItemManager.instance.GetItem(LTUIInterface.instance.mInf.getSkillItemId(skillId)).name;
    }

    public float GetSkillCDTime(int petid, int evoLevel)
    {
        return PetManager.SharedPetManager().GetPetAttribute(petid).GetSkillCD(evoLevel);
    }

    public void ShowNoticeUI(string message, int itemId, int depth)
    {
        NoticeLogoUI.Show(message, itemId, null, depth);
    }
}
