/*
 * Holds one distance-based mission at a time and keeps it across scenes through a static instance.
 * Initialize and GetRandomMission set a target a fixed or random distance ahead of the current run
 * distance. UpdateDistance completes the mission once the reported distance reaches that target.
 * Until a Transpond item is owned, the mission is Xiaobai, and completing it grants the item and
 * creates the pet.
 */
using UnityEngine;

public class RandomMissionManager : MonoBehaviour
{
    public static RandomMissionManager instance;

    public RandomMissionType curMissionType = RandomMissionType.none;
    public int targetDistance;
    public int xiaobaiDistance = 3000;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void UpdateDistance(float distance)
    {

        if (curMissionType == RandomMissionType.Xiaobai)
        {
            if (distance >= targetDistance)
            {
                ItemManager.instance.AddItem(ItemID.Transpond, 1);
                GameControl.instance.rowingBoatControl.shipControl.createPet();

                UIManager.instance.showAlertTip("获得小白");


                CompleteMission();
            }
        }
        else if(curMissionType != RandomMissionType.none)
        {
            if (distance >= targetDistance)
            {
                CompleteMission();
            }
        }
    }

    public void Initialize()
    {
        if (!IsCompletedXiaobai())
        {
            curMissionType = RandomMissionType.Xiaobai;
            targetDistance = (int)DynamicData.RunDistance + xiaobaiDistance;
        }
        else
        {
            curMissionType = RandomMissionType.none;
        }
    }

    public void GetRandomMission()
    {
        


        // A new mission is picked only when none is active or the current one is Awards.
        if (curMissionType == RandomMissionType.none|| curMissionType == RandomMissionType.Awards)
        {
            if (!IsCompletedXiaobai())
            {
                curMissionType = RandomMissionType.Xiaobai;
                targetDistance = (int)DynamicData.RunDistance + xiaobaiDistance;
            }
            else
            {

                // Integer Random.Range excludes its upper bound, so types 2–5 can be chosen and
                // the target lies 200–499 units ahead.
                curMissionType = (RandomMissionType)Random.Range(2, 6);
                targetDistance = (int)DynamicData.RunDistance + Random.Range(200, 500);
            }
        }
    }

    public void CompleteMission()
    {
        GameObject GameRunPanel = UIManager.instance.GetPanel("GameRunPanel");
        if (GameRunPanel != null)
        {
            GameRunPanel.GetComponent<GameRunUI>().ShowRandomMissionAward(curMissionType);
        }
        // Resetting to none lets GetRandomMission pick the next mission.
        curMissionType = RandomMissionType.none;
    }

    public bool IsCompletedXiaobai()
    {
        return ItemManager.instance.GetItem(ItemID.Transpond).Count > 0;
    }
}
