/*
 * Keeps the hero's hit points and an invincibility timer. HasHit removes a point only while the
 * timer is zero, then arms the timer. Update counts the timer down, blinks the renderers while it
 * runs, and fires one death event once points reach zero. Resurrection and SetInvincible arm the
 * timer again. Until Init or Resurrection runs, hit points stay at the field's initial 3.
 */
using LTUI;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;

/**
 * 英雄的血量脚本
 */
public class Healthy : MonoBehaviour
{

    private int _HealthyValue = 3;     //血量
    /// <summary>
    /// Remaining invincibility in seconds; zero means the hero can be hit again.
    /// </summary>
    private float time = 0;     //无敌的时间
    private float time2 = 0;

    public SkinnedMeshRenderer[] renders;
    public Material materals;
    public Texture2D redTex;
    Texture normalTex;
    bool ifDie = false;



    [HideInInspector]
    public GameObject Player_01;
    [HideInInspector]
    public GameObject Player_02;
    [HideInInspector]
    public GameObject Player_03;

    public RowingBoatControl rowing_BoatControl;

    public static Healthy instance;
    public int HealthyValue
    {
        get
        {
            return _HealthyValue;
        }

        set
        {
            _HealthyValue = value;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        if (materals)
            normalTex = materals.mainTexture;

        if (LTUIInterface.instance != null)
            HealthyValue = LTUIInterface.instance.GetRoleLevel(GameDataManager.getVali(G_DataType.Hp_member));
        else
            HealthyValue = 5;
    }

    /// <summary>
    /// 被攻击到
    /// </summary>
    public bool HasHit(float t)
    {
        // Example: with time 0 and 3 points, HasHit(1.5) leaves 2 points and 1.5 s of
        // invincibility, and any further hit within that time returns false and costs nothing.
        if (time == 0)
        {
            time = t;
            HealthyValue -= 1;

            if (LTUIInterface.instance != null)
                LTUIInterface.instance.OnPlayerHurt(HealthyValue);

            if (HealthyValue <= 0)
                Master.GameState = GameState.Die;
            return true;
        }
        else
            return false;
    }

    IEnumerator doHitFlash(float t)
    {
        yield return new WaitForSeconds(0.5f);
        time = t - 0.5f;
    }



    void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;

            if (HealthyValue > 0 && renders != null)
                UpdateRenders(showMod());
        }
        else
        {
            // Clamping to exactly zero matters because HasHit accepts a hit only when time equals
            // zero, and a small negative leftover from the subtraction would block every later
            // hit.
            time = 0;
            if (renders != null)
                UpdateRenders(true);
        }

        if (HealthyValue <= 0)
        {
            // ifDie makes the death event fire once per death; Resurrection clears it so the next
            // death is reported again.
            if (!ifDie)
            {
                Debug.Log("死亡!");
                GameEventDispatcher.dispatcherEvent(this, new CharacterDieEvent());
                ifDie = true;
            }
        }
    }

    float flashPhase;
    bool showMod()
    {
        // PingPong with length 0.2 repeats every 0.4 s, so renderers show for 0.2 s and hide for
        // 0.2 s; at Time.time 0.35 the value is 0.05, so they are hidden.
        flashPhase = Mathf.PingPong(Time.time, 0.2f);

        return flashPhase > 0.1f;
    }

    void UpdateRenders(bool show)
    {
        for (int i = 0; i < renders.Length; ++i)
        {
            if (renders[i] != null)
                renders[i].enabled = show;

        }
    }

    public void Resurrection()
    {
        ifDie = false;

        //根据角色等级设置血量
        if (LTUIInterface.instance != null)
        {
            HealthyValue = LTUIInterface.instance.GetRoleLevel(GameDataManager.getVali(G_DataType.Hp_member));
            UIManager.instance.GetPanel("GameRunPanel").SendMessage("Flush");
        }
        else
            HealthyValue = 3;

        // Gives three seconds of invincibility after reviving, which also makes the renderers
        // blink.
        time = 3;
    }

    public void SetInvincible(float time)
    {
        this.time = time;
    }
}
