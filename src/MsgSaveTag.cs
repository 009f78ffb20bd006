/// <summary>
/// Keys of MsgSaveManager (the name is the PlayerPrefs key).
/// </summary>
public enum MsgSaveTag
{
    SHOW_EVERY_DAY_REWARD,
    TUTORIAL_2,
    TODAY_TIMES,
    TODAY_CONTINUE_PLAY_COUNT,
    RECORD_INTDSTANCE,
    RECORD_FASTEST_TIME,
    nRoleUIGuideStep,
    nEnterGameTime,
    nPetOwnNum,
    bHasRole3,
    bHasBoughtMumLibao,
    bHasBoughtRwdLibao,
    sDateOfEnterGameFirst,
    nChaseRunRemain,
    nPKBossJackRemain,
    sCompleteTaskNumers,
    nTotalCollectCoins,
    nTotalDucks,
    nTotalDistance
}
