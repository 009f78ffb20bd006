/// <summary>
/// Keys of GameDataManager. Names for the same value share one number: GAMEMODEL = GameType,
/// Role_Id = Hp_member = GameRoleID, Pet_Id = GamePetID.
/// </summary>
public enum G_DataType
{
    // Channel SDK and server switches
    APP_ID = 0,
    CHANNEL_ID = 1,
    SERVER_DATA = 2,
    MAIN_CONFIG = 3,
    SHOW_CONFIG_DIALOG = 4,
    SHOW_MAIL_NOTICE = 5,
    SHOW_PAY_CONFIRM = 6,
    CLOSE_GIFT_CONFIRM = 7,
    OPEN_ACTIVITY_ICON = 8,
    OPEN_GIFT_REWARD = 9,
    CURRENT_CHANNEL_STYLE = 10,
    PUSH_TYPE = 11,
    PUSH_POSSITION = 12,
    VIP_SHOW_COLLECTION = 13,
    CARD_MIN_DIS = 14,
    CARD_MAX_DIS = 15,
    CARD_SHOW_MAX_COUNT = 16,
    CARD_PET_NEED_DISTANCE = 17,
    GIVE_CARD_REWARD = 18,
    COMPETITION_COIN = 19,
    GAME_STATE = 20,
    START_TIME = 21,

    // Run setup, written by the menu
    GameType = 30,
    GAMEMODEL = GameType,
    GameRoleID = 31,
    Role_Id = GameRoleID,
    Hp_member = GameRoleID,
    GamePetID = 32,
    Pet_Id = GamePetID,
    GameBeginLevel = 33,
    GameRunNum = 34,
    GameToolID = 35,
    Guide = 36,
    toolPetDebrisNum = 37,
    BOSS_TEST_TRAINING_2 = 38,

    // Counters of one run, cleared by GameDataManager.ResetInGame
    CRYSTAL_NUM = 50,
    NPCCOLLETION = 51,
    NPC_DISTANCE = 52,
    NPC_FIGHT_RESULT = 53,
    ENEMY_CATCH = 54,
    BOSS_FREE_RESURRECTION = 55,
    Pet_State = 56,
    selectedPetId = 57,
    DT_coin = 58,
    memberScore = 59
}
