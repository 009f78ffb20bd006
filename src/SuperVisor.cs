/// <summary>
/// Each member is a tracked step a player passes through on a screen; the name prefix gives the
/// screen. Values run in order from Begin, so inserting or reordering members renumbers everything
/// after them.
/// </summary>
public enum SuperVisor
{
    //─────────────────────────────────────
    Begin = 1,
    //
    RoleUI_StartGame,       //通关1关
    RoleUI_Adventure,       //通关3关
    RoleUI_TaskReward,      //挑战结束，领取任务奖励
    RoleUI_UpGrade,         //升级一个骑士
    RoleUI_UpGradeMax,      //满级
    RoleUI_PetChoose,       //打开骑士选择
    RoleUI_Rider,			//显示骏马按钮
    RoleUI_VIP,             //打开VIP
    RoleUI_RwdLibao,        //关闭奖励礼包
    PetChooseUI_PetLottery, //打开抽奖系统
    PetChooseUI_Buy,        //购买骑士
    PetChooseUI_Feed,       //喂食
    PetChooseUI_UpGrade,    //升级
    PetChooseUI_Evolve,     //进化
    LotteryUI_BuyOne,       //抽奖
    LotteryUI_BuyTen,       //十连抽奖
    GifUI_BuyMum,     //月卡
    GifUI_BuyPet,     //英雄帝卡
    GifUI_BuyDad,     //永久至尊
    GifUI_BuyMum_Auto,     //月卡
    GifUI_BuyPet_Auto,     //英雄帝卡
    GifUI_BuyDad_Auto,     //永久至尊
    GifUI_BuyRwd,     	   //打开礼包
    UpGradeUI_UpGrade,      //升级升级
    UpGradeUI_UpGradeMax,   //满级升级
    RewardUI_LibaoMum,      //月卡礼包
    RewardUI_LibaoPet,      //英雄帝卡礼包
    RewardUI_LibaoDad,      //永久至尊礼包
    RewardUI_LingQu,        //领取奖励
    AdventureUI_PKJack,     //杰克
    AdventureUI_ChaseRun,   //追击
    ResurrectUI_ContinueForCommon,  //普通复活
    ResurrectUI_ContinueForPKJack,  //杰克复活
    ResurrectUI_ContinueForChaseRun,//追击复活
    ResurrectUI_BuyHongweiba,
    ResurrectUI_BuyXiaokala,
    TurnCardUI_20DiamondBuy,
    GameOverUI_Resurrect,   //复活
    GameOverUI_Libao,       //礼包
    RiderUI_Buy,			//马UI - 购买
	RiderUI_UpGrade,		//马UI - 升级
	RiderUI_Evolve,			//马UI - 进化

    /// <summary>
    /// Ended follows the last real step and marks the end of the range.
    /// </summary>
    Ended,

    // RolesUI's names for the role-screen buttons: the same values as the RoleUI_* members above.
    StartGameBtnId = RoleUI_StartGame,
    AdventureBtnId = RoleUI_Adventure,
    RewardsBtnId = RoleUI_TaskReward,
    UpgradeBtnId = RoleUI_UpGrade,
    UpgradeMaxBtnId = RoleUI_UpGradeMax,
    ChoosePetBtnId = RoleUI_PetChoose,
    ChangeRideBtnId = RoleUI_Rider,
    VIPBtnId = RoleUI_VIP,
    RwdLibaoBtnId = RoleUI_RwdLibao
}
