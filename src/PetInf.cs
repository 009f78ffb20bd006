/// <summary>
/// What the pet screens ask of the game: currency top-ups, payments, skill info and notices.
/// </summary>
public interface PetInf
{
    void AddCoin();
    void AddDiamond();
    void StartPay(PetPayReason reason, int itemId, int num, CallBack_Void callBack);
    string GetSkillName(int petId);
    float GetSkillCDTime(int petid, int evoLevel);
    void ShowNoticeUI(string message, int itemId, int depth);
}
