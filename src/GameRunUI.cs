using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The run HUD (panel "GameRunPanel"). Each frame it shows distance, coins, crystals and score,
/// drives the random missions and ends the tutorial once the boat has left the tutorial roads.
/// It also plays the pickup animations, keeps the toy cards picked up this run, shows the boss
/// tutorial arrows and the rival marker, and holds the pet skill button.
/// </summary>
public class GameRunUI : MonoBehaviour
{
    private static GameRunUI current;

    /// <summary>
    /// The run HUD. The road asks it for the run's toy cards before the run shows it, so it is made
    /// (hidden) on the first ask.
    /// </summary>
    public static GameRunUI instance
    {
        get
        {
            if (current == null && UIManager.instance != null)
            {
                UIManager.instance.ShowPanel("GameRunPanel");
                UIManager.instance.HidePanel("GameRunPanel");
            }
            return current;
        }
    }

    public UILabel distanceLabel;
    public UILabel coinLabel;
    public UILabel crystalLabel;
    public UILabel scoreLabel;
    public UILabel hpLabel;

    // Boss tutorial: ChildRobotCtrl sets the flags, the tips show them.
    public bool firstArrow;
    public bool secondArrow;
    public GameObject firstArrowTip;
    public GameObject secondArrowTip;

    // Rival marker of the chase and the NPC levels; LTUIInterface keeps the distance.
    public GameObject enemy;
    public UILabel enemyLabel;

    // Current random mission: its sprite and the metres left; the award pops when it completes.
    public GameObject target;
    public UISprite targetSprite;
    public UILabel targetLabel;
    public GameObject missionAward;
    public UISprite missionAwardSprite;

    public UISprite sharkBar;
    public GameObject riderTip;
    public GameObject boxAni;
    public GameObject bingGanAni;
    public UISprite bingGanSprite;
    public GameObject gold50;
    public GameObject starParticle;
    public GameObject toycardAni;
    public UISprite toycardSprite;
    public UILabel[] cardLabels;
    public GameObject brokenSmoke;

    public UISprite skillCD;
    public string tutorialEndTip = "";
    // Ice pops without pickup data (BingGanHe, HanBao, XueGao) bring the 50 coins ShowGold50 shows.
    public int bingGanCoin = 50;

    private Dictionary<int, int> cards = new Dictionary<int, int>();
    private bool onTutorialRoad;
    private float skillTime;
    private float skillCDTime;

    void Awake()
    {
        current = this;
        NormalTask.initTaskVOList();
    }

    /// <summary>
    /// Shown again at the start of every run: the run's own state starts over.
    /// </summary>
    void OnEnable()
    {
        cards.Clear();
        firstArrow = secondArrow = false;
        onTutorialRoad = false;
        skillTime = 0;
        skillCD.fillAmount = 0;
        SetEnemyShow(false);
        riderTip.SetActive(false);
        if (NormalTask.instance != null)
        {
            NormalTask.instance.Start();
        }
        for (int i = 0; i < cardLabels.Length; i++)
        {
            updateCardNumByID(ItemID.ToyMemberCard + i);
        }
        Flush();
        UpdateSharkPanel();
    }

    void Update()
    {
        distanceLabel.text = (int)DynamicData.RunDistance + "m";
        coinLabel.text = GameDataManager.getVali(G_DataType.DT_coin).ToString();
        crystalLabel.text = GameDataManager.getVali(G_DataType.CRYSTAL_NUM).ToString();
        scoreLabel.text = ((int)DynamicData.RunScore).ToString();
        firstArrowTip.SetActive(firstArrow && !isHideTutorial);
        secondArrowTip.SetActive(secondArrow && !isHideTutorial);
        if (enemy.activeSelf && LTUIInterface.instance != null)
        {
            enemyLabel.text = LTUIInterface.instance.enemyDistance + "m";
        }
        if (skillTime > 0)
        {
            skillTime -= Time.deltaTime;
            skillCD.fillAmount = skillTime / skillCDTime;
        }
        if (NormalTask.instance != null)
        {
            NormalTask.instance.FinishTask();
        }
        if (Master.GameState != GameState.Running)
        {
            return;
        }
        TutorialManager tutorial = TutorialManager.instance;
        if (tutorial != null && tutorial.isTutorial)
        {
            CheckTutorialEnd(tutorial);
        }
        else if (RandomMissionManager.instance != null)
        {
            RandomMissionManager.instance.UpdateDistance(DynamicData.RunDistance);
            RandomMissionManager.instance.GetRandomMission();
            UpdateTargetPet();
        }
    }

    /// <summary>
    /// The tutorial is over once the boat has been on the tutorial roads, all of them were laid,
    /// and it has reached a road that is not one of them (their names start with "Tutorial").
    /// </summary>
    void CheckTutorialEnd(TutorialManager tutorial)
    {
        Ground ground = GroundManager.instance.curGround;
        if (ground == null)
        {
            return;
        }
        if (ground.name.StartsWith("Tutorial"))
        {
            onTutorialRoad = true;
        }
        else if (onTutorialRoad && AssetManager.instance.IsTutorialEnd())
        {
            tutorial.EndTutorial();
            tutorial.ShowTutorialTip(tutorialEndTip);
        }
    }

    /// <summary>
    /// True once the boss tutorial has been seen (ChildRobotCtrl saves TUTORIAL_2).
    /// </summary>
    public bool isHideTutorial
    {
        get { return MsgSaveManager.getInt(MsgSaveTag.TUTORIAL_2) == 1; }
    }

    public void SetEnemyShow(bool show)
    {
        enemy.SetActive(show);
    }

    /// <summary>
    /// The current mission (the pet Xiaobai first) and the metres left to it; also sent when the
    /// tutorial ends.
    /// </summary>
    public void UpdateTargetPet()
    {
        RandomMissionManager mission = RandomMissionManager.instance;
        bool show = mission != null && mission.curMissionType != RandomMissionType.none;
        target.SetActive(show);
        if (show)
        {
            targetSprite.spriteName = "mission_" + (int)mission.curMissionType;
            targetLabel.text = Mathf.Max(0, mission.targetDistance - (int)DynamicData.RunDistance) + "m";
        }
    }

    public void ShowRandomMissionAward(RandomMissionType type)
    {
        missionAwardSprite.spriteName = "mission_" + (int)type;
        StartCoroutine(Pop(missionAward));
    }

    /// <summary>
    /// Health left, after a hit or a revive.
    /// </summary>
    public void Flush()
    {
        if (Healthy.instance != null)
        {
            hpLabel.text = Healthy.instance.HealthyValue.ToString();
        }
    }

    /// <summary>
    /// How many of the three ride items in a row are held.
    /// </summary>
    public void UpdateSharkPanel()
    {
        if (PowerupManager.instance != null)
        {
            sharkBar.spriteName = "ride_" + PowerupManager.instance.curPowerUpType;
            sharkBar.fillAmount = PowerupManager.instance.powerUpItemNum / (float)PowerupManager.RideSharkNeedPropNum;
        }
    }

    public void UseRiderBeg()
    {
        riderTip.SetActive(true);
    }

    public void UseRiderEnd()
    {
        riderTip.SetActive(false);
    }

    public void ShowBrokenSmoke(Vector3 position)
    {
        Destroy(Instantiate(brokenSmoke, position, Quaternion.identity), 2f);
    }

    public void ShowGold50(GameObject pickup)
    {
        PopAt(gold50, pickup);
    }

    public void ShowOnlyStarParticle(GameObject pickup)
    {
        PopAt(starParticle, pickup);
    }

    public void PlayBoxAni()
    {
        StartCoroutine(Pop(boxAni));
    }

    public void playToycardAni(int card)
    {
        toycardSprite.spriteName = "card_" + (200 + card);
        StartCoroutine(Pop(toycardAni));
    }

    /// <summary>
    /// An int is the colour (1..3) of an ice pop that brings bingGanCoin coins; a string
    /// "colour_type_num" brings num of the PickUpType. Either is added once the animation is over.
    /// </summary>
    public void PlayBingGanAni(object arg)
    {
        string[] parts = arg.ToString().Split('_');
        PickUpType type = PickUpType.DT_coin;
        int num = bingGanCoin;
        if (parts.Length == 3)
        {
            type = (PickUpType)int.Parse(parts[1]);
            num = int.Parse(parts[2]);
        }
        bingGanSprite.spriteName = "binggan_" + parts[0];
        StartCoroutine(AddAfterPop(type, num));
    }

    IEnumerator AddAfterPop(PickUpType type, int num)
    {
        yield return StartCoroutine(Pop(bingGanAni));
        GameDataManager.addVal(type, num);
        if (type == PickUpType.memberScore)
        {
            DynamicData.RunScore += num;
        }
    }

    /// <summary>
    /// Toy cards picked up this run, by item id (201..204); they join the owned ones at the end of
    /// the run (SaveRunCards).
    /// </summary>
    public int getCardNumByID(int id)
    {
        int num;
        cards.TryGetValue(id, out num);
        return num;
    }

    public void addCardNumByID(int id, int num)
    {
        cards[id] = getCardNumByID(id) + num;
    }

    public void updateCardNumByID(ItemID id)
    {
        int i = id - ItemID.ToyMemberCard;
        if (i >= 0 && i < cardLabels.Length)
        {
            cardLabels[i].text = (ItemManager.instance.GetItem(id).Count + getCardNumByID((int)id)).ToString();
        }
    }

    public void SaveRunCards()
    {
        foreach (KeyValuePair<int, int> card in cards)
        {
            ItemManager.instance.AddItem(card.Key, card.Value);
        }
        cards.Clear();
    }

    /// <summary>
    /// The pet's skill (skill id = pet id + 1) at the level of its skill item, then its cooldown.
    /// </summary>
    void OnClickSkill()
    {
        int skillID = ShipsControl.instance.petId + 1;
        Item skillItem = ItemManager.instance.GetItem(LTUIInterface.instance.mInf.getSkillItemId(skillID));
        float cd = 0;
        if (skillTime <= 0 && skillItem != null && LTUIInterface.instance.mInf.UseSkill(skillID, skillItem.Level, ref cd))
        {
            skillTime = skillCDTime = cd;
        }
    }

    void PopAt(GameObject pop, GameObject pickup)
    {
        pop.transform.localPosition = Camera.main.WorldToScreenPoint(pickup.transform.position);
        StartCoroutine(Pop(pop));
    }

    /// <summary>
    /// Shows the object, plays its tween from the start and hides it when the tween is over.
    /// </summary>
    IEnumerator Pop(GameObject pop)
    {
        pop.SetActive(true);
        UITweener tween = pop.GetComponent<UITweener>();
        if (tween != null)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
            yield return new WaitForSeconds(tween.delay + tween.duration);
        }
        pop.SetActive(false);
    }
}
