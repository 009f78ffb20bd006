/*
 * Runs the rainbow road. Entering or leaving starts a one-second white flash. During the flash,
 * Update raises alpha by five per second, switches the ground scene at full white, then fades
 * alpha back out. While the player is in the rainbow, Update accumulates time and sets canExit
 * once rainbowDuration has passed. GetGoldLevelMapConfig picks a random map unit from the
 * GoldLevels string for a scene.
 */
using UnityEngine;
using System.Collections;

public class RainbowManger : MonoBehaviour
{
    public static RainbowManger instance;
    public int RainbowRoadID = 0;

    public Material white;
    //  航道轮换页面对对应的，金色航道场景ID

    public string[] GoldLevels;

    [SerializeField]
    private float showTime = 0;

    private float alpha = 0;
    private bool sceneSwitched = false;
    private bool showFlash = false;
    private bool openSpc = false;

    public bool isInRainbow = false;

    public CameraEffectPlane camPlane;

    public float rainbowDuration = 25f;
    private bool canExit;

    public bool Enabled = false;

    void Awake()
    {
        instance = this;
        canExit = false;
        isInRainbow = false;
        Enabled = false;
    }

    /// <summary>
    /// 通过rainbowId进入彩虹航道
    /// </summary>
    /// <param name="rainbowId"></param>
    public void EnterRainbowRoad(int rainbowId)
    {
        isInRainbow = true;
        RainbowRoadID = rainbowId;
        alpha = 0;
        // openSpc is passed to SceneSpc at the flash peak: true here to switch into the special
        // scene, false on exit.
        openSpc = true;
        sceneSwitched = false;
        StartCoroutine("ShowWhiteFlash");
    }
    public void ExitRainbowRoad()
    {
        if (isInRainbow == true)
        {
            isInRainbow = false;
            alpha = 0;
            openSpc = false;
            showTime = 0;
            sceneSwitched = false;
            // The player gets 5 s of invincibility after leaving the rainbow.
            PlayerControl.Instance.character.healthy.SetInvincible(5);
            GroundManager.instance.groundType = GroundType.Normal;
            StartCoroutine("ShowWhiteFlash");
        }
    }

    IEnumerator ShowWhiteFlash()
    {
        if (LTUIInterface.instance != null)
            LTUIInterface.instance.ShowBlankView(3f);
        showFlash = true;
        Enabled = true;
        // Skills stay blocked for the one second of the flash. Alpha reaches 1 after about 0.2 s
        // of that time.
        SkillManager.Instance.canUseSkill = false;
        yield return new WaitForSeconds(1f);
        showFlash = false;
        SkillManager.Instance.canUseSkill = true;
    }

    void Update()
    {
        if (Master.GameState != GameState.Running)
            return;
        if (Enabled)
        {
            if (showFlash)
            {
                if (alpha < 1f)
                    alpha += Time.deltaTime * 5;
                else
                {
                    alpha = 1;
                    // sceneSwitched makes the scene change happen once per flash, even though
                    // alpha stays at 1 for several frames.
                    if (!sceneSwitched)
                    {
                        GameControl.instance.groundManger.SceneSpc(openSpc);
                        sceneSwitched = true;
                    }
                }
            }
            else
            {
                if (alpha > 0)
                    alpha -= Time.deltaTime * 5;
                else
                {
                    alpha = 0;
                    // Clearing Enabled ends the fade until the next flash.
                    Enabled = false;
                }
            }
        }

        if (isInRainbow)
        {
            if (!canExit)
            {
                showTime += Time.deltaTime;
                if (showTime > rainbowDuration)
                {
                    //这段时间缓冲，因为有可能吃的金色长航道并非普通关卡的配置，需要有些特殊处理
                    canExit = true;
                }
            }
        }
    }


    //传入sceneID，根据本地配置格式随机取一个关卡配置
    //返回一个协议地图配置

    public MapConfig GetGoldLevelMapConfig(int sceneID)
    {
        //某个场景编号对应的字符串信息
        string str = GoldLevels[sceneID - 1];

        //用逗号分割出子串装入父数组
        string[] strArray = str.Split(',');

        //取出挑选过的子串
        string curStr = strArray[Random.Range(0,strArray.Length)];


        // sceneID is 1-based in GoldLevels. Each comma-separated entry has the form unitId_index,
        // so "12_3" gives unitId 12 and index 3. The integer Random.Range excludes its upper
        // bound, so each entry can be chosen.
        string[] itemString = curStr.Split('_');
        int unitId = int.Parse(itemString[0]);
        int index = int.Parse(itemString[1]);

        return new MapConfig(MapType.Normal, sceneID, unitId, index, 0);
    }
}
