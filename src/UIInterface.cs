/*
 * Contract between the UI panels and the running game. It covers pausing and resuming the game and
 * the boss and player animations, and queries about the run such as distance, score, coins,
 * power-ups, and prop and skill counts. It also covers asset loading progress and actions the UI
 * starts, such as resurrection, riding, using props or skills, and role and pet animations.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the game side offers the UI; RowingUIGameInterface implements it.
/// </summary>
public interface UIInterface
{
    bool PauseGame();
    void ResumeGame();
    void PauseBossAnimation();
    void ResumeBossAnimation();
    void PausePlayerAnimation();
    void ResumePlayerAnimation();
    void PlayTurnBackHeadAni();
    int getPlayerItemDropAdd();
    bool getIsRowing();
    void setXiaobaiDistance(int distance);
    string getStartTime();
    bool isTutorial();
    void addPet();
    int getDistance();
    bool isDoubleCoin();
    bool isPowerUpShark();
    bool isPowerUpDophin();
    /// <summary>
    /// UseProp and UseSkill take their float by ref, so an implementation can write a value back
    /// into the caller's variable besides returning the bool.
    /// </summary>
    bool UseProp(PropType propType, ref float duration);
    int getPowerUpItemNum();
    int getRideSharkPropNum();
    int getRideDolphinPropNum();
    void overCg();
    string getObstacleName();
    string getPlayerRunTime();
    int getPlayerScore();
    void createRoadAndRole(bool bl);
    void Resurrection();
    float getLoadAssetPercent();
    bool isAssetLoading();
    void PlayHumanAnima(GameObject player);
    void playHumanHello(GameObject player);
    int getSingleRoundCoin();
    int getPlayerSingleRoundCurrencyWithoutEncode();
    void addCoin(int num);
    void setDoubleCoin(bool bl);
    int acquiredToyCardDistance { get; set; }
    Dictionary<int, Item> costItem();
    Item acquiredToyCard { get; set; }
    int disCheck { get; set; }
    bool isPre1000 { get; set; }
    void OnRide();
    void ReverseGameState();
    void SaveGameStateAndPause();
    bool IsGameRunState();
    void PlayChoiceAnima(int petId);
    void PlayRoleChoiceAnima(int aniId);
    void PlayNeedPetAni();
    bool UseSkill(int skillID, int skillLevel, ref float cdTime);
    int getSkillItemId(int skillID);
    float GetSkillCDTime(int skillID, int skillLevel);
    void PlayRoleFailAnim();
}
