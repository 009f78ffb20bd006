/*
 * Runs one placed obstacle in a level. Awake caches the transform, finds an Animation and prepares
 * an AudioSource, and Start initialises the movement attribute that matches type. The public Init
 * resets per-use state and is the only place that fills the static playerTrans used by the
 * distance checks. Update either runs the knock-away flight or waits until the player is within
 * ActiveDistance; LateUpdate then moves the obstacle, plays audio and drives animation. Character
 * contact calls GetObstacle and ExitObstacle, which send events through GameEventDispatcher, and
 * Serialized/Deserialize round-trip per-instance settings through ObstacleComponentFieldInfo.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Pairs an animation clip with the playback speed that EnableAnim writes into its Animation state.
/// </summary>
[System.Serializable]
public class ObstacleAnimClip
{
    public AnimationClip clip;
    public float speed = 1;
    private WrapMode wrapMode = WrapMode.ClampForever;
}

/// <summary>
/// Tuning for what contact does: 生成物体 spawns newPrefab; the 弹跳 event uses bounceStart,
/// bounceTarget, flySpeed and gravity; the knock-away flight uses flySpeed, upSpeed and gravity;
/// the 加速 event carries accTime.
/// </summary>
[System.Serializable]
public class TriggerResultData
{
    public GameObject newPrefab;
    public ObstacleAnimClip triggerAnimClip;
    public Transform bounceTarget;
    public Transform bounceStart;
    public float upSpeed = 15;
    public float flySpeed = 15;
    public float gravity = 15;
    public float accTime = 0.7f;
}

public class ObstacleComponent : MonoBehaviour
{
    public int obstacleID;

    #region datarows
    /// <summary>
    /// Shared by every obstacle; set in Init from PlayerControl.Instance and read by the activation
    /// and animation distance checks.
    /// </summary>
    public static Transform playerTrans;
    public Transform Self;

    public ObstacleType type;

    public TriggerType triggerType;
    public TriggerResult triggerResult;
    public ObstacleAudioType audioType;
    public ObstacleAnimType animType;

    public bool random = false;
    public float randomRate = 0;

    /// <summary>
    /// Child object that is activated in Init, moved during the knock-away flight, carries the
    /// AudioSource and is measured against the player; ObstacleTrans falls back to Self when it is
    /// unset.
    /// </summary>
    public Transform obstacleTrans;

    /// <summary>
    /// Allowed directions for GetMoveDir, which returns their index from 0 to 3 in this order.
    /// </summary>
    public bool up = false;
    public bool down = false;
    public bool left = false;
    public bool right = false;

    [HideInInspector]
    public MoveObstacleAttribute moveObstacleAttribute;
    [HideInInspector]
    public WaveObstacleAttribute waveObstacleAttribute;
    [HideInInspector]
    public SplineObstacleAttribute splineObstacleAttribute;
    public TriggerResultData triggerData;

    public AIType aiType;

    public bool hasAnim;
    public Animation anim;
    public ObstacleAnimClip animClip;
    public ObstacleAnimClip activeAnimClip;
    public AnimationClip[] idleAnimClips;
    /// <summary>
    /// Radius for distance-triggered animations, compared in squared form: a value of 6 fires once
    /// the player's squared distance drops under 36.
    /// </summary>
    public float activeAnimDis = 0;

    public bool hasAudio;
    public AudioSource audioSource;
    public AudioClip audioClip;
    public AnimationClip audioAnimClip;
    /// <summary>
    /// Normalized time of audioAnimClip past which the 动画触发 sound plays; 0.1 means a tenth of the
    /// way through each cycle.
    /// </summary>
    public float playAudioTime = 0.1f;

    public float playAudioDis = 30;

    /// <summary>
    /// Gates Update and LateUpdate. It is false while the obstacle waits for the player to come
    /// within ActiveDistance, and after the renderer leaves every camera.
    /// </summary>
    private bool Enabled = true;
    #endregion

    #region 编辑器扩展可视化
    /// <summary>
    /// Scene-view preview that draws the movement attribute's path and, for 弹跳, the predicted
    /// bounce arc.
    /// </summary>
    void OnDrawGizmos()
    {
        if (type == ObstacleType.两点移动 && moveObstacleAttribute != null)
        {
            moveObstacleAttribute.DrawGizmos();
        }
        else if (type == ObstacleType.曲线移动)
        {
            splineObstacleAttribute.DrawGizmos(transform);
        }
        if (triggerResult == TriggerResult.弹跳)
        {
            DrawBounceLine();
        }
    }

    /// <summary>
    /// Samples the launch model every 0.01 s and joins the points with red segments. Horizontal
    /// travel runs along the flattened start-to-target direction at speed; height is speedY·t −
    /// ½·g·t². Drawing stops when a point lands within 1 unit of the target or after 1000 steps,
    /// which is 10 simulated seconds.
    /// </summary>
    void DrawBounceLine()
    {
        if (triggerData.bounceTarget == null || triggerData.bounceStart == null)
            return;
        float originTime = 0;
        //绘制弹跳预测
        float speed = triggerData.flySpeed;
        float gravity = triggerData.gravity;
        // With zero gravity there is no arc to predict, so a straight segment from start to target
        // is drawn instead.
        if (gravity == 0)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(triggerData.bounceStart.position, triggerData.bounceTarget.position);
            return;
        }
        // Speed and gravity are floored at 5 only for this preview; the values in triggerData are
        // left unchanged.
        if (speed < 5)
            speed = 5;
        if (gravity < 5)
            gravity = 5;
        Vector3 offset = (triggerData.bounceTarget.position - triggerData.bounceStart.position);
        // Zeroing y before normalizing keeps the horizontal direction unit length, whatever the
        // height difference between start and target.
        offset.y = 0;
        offset.Normalize();

        Vector3 cur = triggerData.bounceStart.position;
        Vector3 next = Vector3.zero;
        float speedY = GetBounceSpeedY(triggerData.bounceTarget.position, speed, gravity);
        int count = 0;
        while (Vector3.Distance(next, triggerData.bounceTarget.position) > 1f && count < 1000)
        {
            originTime += 0.01f;
            next = triggerData.bounceStart.position + offset * originTime * speed + (speedY * originTime - 0.5f * gravity * originTime * originTime) * Vector3.up;
            Gizmos.color = Color.red;
            Gizmos.DrawLine(cur, next);
            cur = next;
            count++;
        }
    }
    /// <summary>
    /// Returns the vertical launch speed that reaches the target's height just as the horizontal
    /// distance is covered. It takes t = horizontal distance / speed, then vy = g·t/2 + h/t, so
    /// that vy·t − g·t²/2 = h. Example: 20 units across at speed 10 with a rise of 4 and gravity 15
    /// gives t = 2 and vy = 15 + 2 = 17. A speed of 5 or less, or a flight of 0.3 s or less,
    /// returns 0.
    /// </summary>
    float GetBounceSpeedY(Vector3 target, float speed, float gravity)
    {
        if (speed > 5)
        {
            Vector3 startPos = triggerData.bounceStart.position;
            // Dotting the full offset with the flattened unit direction yields the horizontal
            // distance to the target.
            float timeCost = (Vector3.Dot(target - startPos, (new Vector3(target.x, 0, target.z) - new Vector3(startPos.x, 0, startPos.z)).normalized)) / speed;
            if (timeCost > 0.3f)
            {
                float height = target.y - startPos.y;

                return gravity * timeCost * 0.5f + height / timeCost;
            }
        }
        return 0;
    }
    #endregion

    /// <summary>
    /// Runs before Init; the music setting is read here once into enableAudio.
    /// </summary>
    void Awake()
    {
        Self = transform;
        InitAnim();
        InitAudio();
    }

    private void InitAnim()
    {
        // Searches this object and its children for an Animation only when an anim type is set and
        // none was assigned in the Inspector.
        if (animType != ObstacleAnimType.无)
        {
            if (anim == null)
            {
                anim = GetComponentInChildren<Animation>();
            }
        }
    }

    private void InitAudio()
    {
        // Reuses an AudioSource already on obstacleTrans or adds one. Clearing playOnAwake means
        // sound starts only from EnableAudio, UpdateAudio or GetObstacle.
        if (audioType != ObstacleAudioType.无 && obstacleTrans != null)
        {
            audioSource = obstacleTrans.gameObject.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = obstacleTrans.gameObject.AddComponent<AudioSource>();
            }
            audioSource.playOnAwake = false;
            audioSource.clip = audioClip;
            if (MusicManager.instance != null)
                enableAudio = MusicManager.instance.IsMusicOn;
        }
    }
    /// <summary>
    /// Hands the transforms to the movement attribute matching type; 原地漂浮 needs only this object's
    /// transform.
    /// </summary>
    void Start()
    {
        switch (type)
        {
            case ObstacleType.两点移动:
                moveObstacleAttribute.Init(transform, obstacleTrans);
                break;
            case ObstacleType.原地漂浮:
                waveObstacleAttribute.Init(transform);
                break;
            case ObstacleType.曲线移动:
                splineObstacleAttribute.Init(transform, obstacleTrans);
                break;
        }
    }

    /// <summary>
    /// Not null once Awake has set Self, because it falls back to Self when no child obstacle is
    /// assigned.
    /// </summary>
    public Transform ObstacleTrans
    {
        get
        {
            if (obstacleTrans == null)
                return Self;
            return obstacleTrans;
        }
    }

    /// <summary>
    /// Prepares the obstacle for a fresh run: caches the player transform, then resets the child,
    /// flags and movement, primes animation and starts looping audio.
    /// </summary>
    public void Init()
    {
        if (PlayerControl.Instance != null)
            playerTrans = PlayerControl.Instance.trans;
        EnableObstacleTrans();
        EnableAnim();
        EnableAudio();
    }

    private void EnableObstacleTrans()
    {
        if (obstacleTrans != null)
        {
            obstacleTrans.gameObject.SetActive(true);
            // Curve-moving obstacles keep the child's local pose unless their result is 碰撞击飞. That
            // flight moves the child away in OnTriggerAttack, so the child is returned to the
            // parent's origin here.
            if (type != ObstacleType.曲线移动 || triggerResult == TriggerResult.碰撞击飞)
            {
                obstacleTrans.localPosition = Vector3.zero;
                obstacleTrans.localRotation = Quaternion.identity;
            }
        }
        // Clears the trigger and animation flags and the flight timer so a reused obstacle behaves
        // as new.
        isTriggered = false;
        isCanbeTap = false;
        isPlayActiveAnim = false;
        triggerEndTime = 0;

        if (type == ObstacleType.曲线移动)
            splineObstacleAttribute.Reset();
        else if (type == ObstacleType.两点移动)
            moveObstacleAttribute.Reset();
        // A positive ActiveDistance leaves the obstacle dormant until Update sees the player
        // within range.
        if (((type == ObstacleType.两点移动 && moveObstacleAttribute.ActiveDistance > 0) || (type == ObstacleType.曲线移动 && splineObstacleAttribute.ActiveDistance > 0)))
        {
            this.Enabled = false;
        }
        else
        {
            Enabled = true;
        }
    }

    /// <summary>
    /// Sets up the Animation according to animType. Looping idle clips get a speed and wrap mode.
    /// Play, Sample and Stop together pose the model at a clip's first frame without leaving it
    /// running.
    /// </summary>
    private void EnableAnim()
    {
        if (anim != null)
        {
            switch (animType)
            {
                case ObstacleAnimType.待机循环:
                    if (animClip != null)
                    {
                        anim[animClip.clip.name].speed = animClip.speed;
                        // A random start phase keeps neighbouring obstacles out of step; a 2 s
                        // clip starts anywhere from 0 to 2 s.
                        anim[animClip.clip.name].time = Random.Range(0f, 1f) * anim[animClip.clip.name].length;
                        anim[animClip.clip.name].wrapMode = WrapMode.Loop;
                        // Only the plain idle type is tappable from the start; 距离触发加待机循环 becomes
                        // tappable when PlayActive2Idle finishes.
                        isCanbeTap = true;
                    }
                    break;
                case ObstacleAnimType.待机循环加距离触发:
                case ObstacleAnimType.待机循环加碰撞触发:
                    if (animClip.clip != null)
                    {
                        anim[animClip.clip.name].speed = animClip.speed;
                        anim[animClip.clip.name].wrapMode = WrapMode.Loop;
                    }
                    else
                    {
                        anim[activeAnimClip.clip.name].speed = activeAnimClip.speed;
                        anim[activeAnimClip.clip.name].time = 0;
                        anim.Play(activeAnimClip.clip.name);
                        anim.Sample();
                        anim.Stop();
                    }
                    isPlayActiveAnim = false;
                    break;
                case ObstacleAnimType.播放一次加距离触发:
                    anim[activeAnimClip.clip.name].speed = activeAnimClip.speed;
                    anim[activeAnimClip.clip.name].time = 0;
                    anim.Play(activeAnimClip.clip.name);
                    anim.Sample();
                    anim.Stop();
                    isPlayActiveAnim = false;
                    break;
                case ObstacleAnimType.距离触发加待机循环:
                    if (activeAnimClip.clip != null)
                    {
                        anim[activeAnimClip.clip.name].speed = activeAnimClip.speed;
                        anim[activeAnimClip.clip.name].time = 0;
                        anim.Play(activeAnimClip.clip.name);
                    }
                    else
                    {
                        anim[animClip.clip.name].speed = activeAnimClip.speed;
                        anim[animClip.clip.name].time = 0;
                        anim.Play(animClip.clip.name);
                    }

                    anim.Sample();
                    anim.Stop();
                    isPlayActiveAnim = false;
                    break;
                case ObstacleAnimType.随机动画:
                    // Random.Range with ints excludes its upper bound, so every entry of
                    // idleAnimClips can be chosen; the pick overwrites animClip.clip until the
                    // next Init.
                    animClip.clip = idleAnimClips[Random.Range(0, idleAnimClips.Length)];
                    anim[animClip.clip.name].time = Random.Range(0f, 1f) * anim[animClip.clip.name].length;
                    anim[animClip.clip.name].wrapMode = WrapMode.Loop;
                    break;
            }
        }
    }
    /// <summary>
    /// Only 无限循环 starts playing here; the other audio types play from UpdateAudio or GetObstacle.
    /// </summary>
    private void EnableAudio()
    {
        if (enableAudio)
            if (audioType != ObstacleAudioType.无)
            {
                if (audioType == ObstacleAudioType.无限循环)
                {
                    audioSource.loop = true;
                    audioSource.Play();
                }
            }
    }

    /// <summary>
    /// While enabled, runs the knock-away logic for the two knock-away results. Otherwise it
    /// compares the squared distance to the player with ActiveDistance squared: an ActiveDistance
    /// of 10 wakes the obstacle once the squared gap drops under 100. Other types have no wake-up
    /// check here, so once OnBecameInvisible disables them they stay off until Init.
    /// </summary>
    void Update()//经常更替  不能为lateUpdate
    {
        if (!Master.IsGameRun())
            return;
        if (Enabled)
        {
            switch (triggerResult)
            {
                case TriggerResult.点击击飞:
                    OnTapAttack();
                    break;
                case TriggerResult.碰撞击飞:
                    OnTriggerAttack();
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case ObstacleType.两点移动:
                    if (Vector3.SqrMagnitude(obstacleTrans.position - playerTrans.position) < moveObstacleAttribute.ActiveDistance * moveObstacleAttribute.ActiveDistance)
                    {
                        Enabled = true;
                    }
                    break;
                case ObstacleType.曲线移动:
                    if (Vector3.SqrMagnitude(obstacleTrans.position - playerTrans.position) < splineObstacleAttribute.ActiveDistance * splineObstacleAttribute.ActiveDistance)
                    {
                        Enabled = true;
                    }
                    break;
            }
        }
    }

    void LateUpdate()
    {
        if (Enabled && Master.IsGameRun())
        {
            // During a knock-away flight the movement attribute is not updated, leaving
            // obstacleTrans to the flight code. Other results keep moving even when isTriggered is
            // set.
            if (!(isTriggered && (triggerResult == TriggerResult.碰撞击飞 || triggerResult == TriggerResult.点击击飞)))
            {
                UpdateMove();
            }
            UpdateAudio();
            UpdateAnimation();
        }
    }

    private void UpdateMove()
    {
        //移动
        switch (type)
        {
            case ObstacleType.两点移动:
                moveObstacleAttribute.Update();
                break;
            case ObstacleType.原地漂浮:
                waveObstacleAttribute.Update();
                break;
            case ObstacleType.曲线移动:
                splineObstacleAttribute.Update();
                break;
        }
    }
    /// <summary>
    /// For 動画触发 the sound plays once per animation cycle. It fires when normalizedTime passes
    /// playAudioTime. Once normalizedTime passes 1, it is wrapped with % 1 (1.03 becomes 0.03) and
    /// the flag is rearmed for the next cycle.
    /// </summary>
    private void UpdateAudio()
    {
        if (enableAudio)
            switch (audioType)
            {
                case ObstacleAudioType.动画触发:
                    if (!isPlayAudio && anim[audioAnimClip.name].normalizedTime > playAudioTime)
                    {
                        isPlayAudio = true;
                        audioSource.Play();
                    }
                    if (isPlayAudio && anim[audioAnimClip.name].normalizedTime > 1)
                    {
                        anim[audioAnimClip.name].normalizedTime %= 1;
                        isPlayAudio = false;
                    }
                    break;
                default:
                    break;
            }
    }

    /// <summary>
    /// Drives animation each frame by type. Idle clips are replayed while not triggered. Distance
    /// types start the activation clip once the player's squared distance falls under activeAnimDis
    /// squared. 待机循环加碰撞触发 switches to the activation clip after GetObstacle sets isTriggered.
    /// </summary>
    private void UpdateAnimation()
    {
        if (anim != null && animClip != null)
        {
            switch (animType)
            {
                case ObstacleAnimType.待机循环:
                    if (!isTriggered)
                    {
                        anim.Play(animClip.clip.name);
                    }
                    break;
                case ObstacleAnimType.待机循环加距离触发:
                    dis2Player = (playerTrans.position - transform.position).sqrMagnitude;
                    // isPlayActiveAnim lets the activation clip start only once per Init, and its
                    // time is rewound to 0 first.
                    if (dis2Player < activeAnimDis * activeAnimDis && !isPlayActiveAnim)
                    {
                        anim[activeAnimClip.clip.name].time = 0;
                        isPlayActiveAnim = true;
                        anim.Play(activeAnimClip.clip.name);
                    }
                    else if (!isPlayActiveAnim && animClip.clip != null)
                        anim.Play(animClip.clip.name);

                    break;
                case ObstacleAnimType.播放一次加距离触发:
                    dis2Player = (playerTrans.position - transform.position).sqrMagnitude;
                    if (dis2Player < activeAnimDis * activeAnimDis && !isPlayActiveAnim)
                    {
                        isPlayActiveAnim = true;
                        anim.Play(activeAnimClip.clip.name);
                    }
                    break;
                case ObstacleAnimType.距离触发加待机循环:
                    dis2Player = (playerTrans.position - transform.position).sqrMagnitude;
                    if (dis2Player < activeAnimDis * activeAnimDis && !isPlayActiveAnim && !isTriggered)
                    {
                        isPlayActiveAnim = true;
                        // The coroutine is started by name; StopAllCoroutines in OnDisable and in
                        // OnTapAttack cancels it.
                        if (activeAnimClip.clip != null)
                            StartCoroutine("PlayActive2Idle");
                        else
                        {
                            anim[animClip.clip.name].wrapMode = WrapMode.Loop;
                            anim.Play(animClip.clip.name);
                        }
                    }
                    break;
                case ObstacleAnimType.待机循环加碰撞触发:
                    if (isTriggered)
                    {
                        isPlayActiveAnim = true;
                        anim.Play(activeAnimClip.clip.name);
                    }
                    else if (!isPlayActiveAnim && animClip.clip != null)
                        anim.Play(animClip.clip.name);
                    break;
                case ObstacleAnimType.随机动画:
                    if (!isTriggered && animClip.clip != null)
                    {
                        anim.Play(animClip.clip.name);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Plays the activation clip and waits its length in seconds. It then loops the idle clip and
    /// allows tapping.
    /// </summary>
    IEnumerator PlayActive2Idle()
    {
        anim.Play(activeAnimClip.clip.name);
        yield return new WaitForSeconds(anim[activeAnimClip.clip.name].length);
        anim[animClip.clip.name].wrapMode = WrapMode.Loop;
        anim.Play(animClip.clip.name);
        isCanbeTap = true;
    }

    #region OnDisable
    // 逻辑中断时停止携程
    void OnDisable()
    {
        StopAllCoroutines();
    }
    #endregion

    #region 两点移动回调
    /// <summary>
    /// Only two-point movers react to becoming visible, by forwarding the call to their attribute.
    /// </summary>
    void OnBecameVisible()
    {
        switch (type)
        {
            case ObstacleType.两点移动:
                moveObstacleAttribute.OnBecameVisible();
                break;
        }
    }
    #endregion

    /// <summary>
    /// Leaving every camera turns the obstacle's logic off; only 两点移动 and 曲线移动 have a check in
    /// Update that turns it back on.
    /// </summary>
    void OnBecameInvisible()
    {
        this.Enabled = false;
    }

    float dis2Player;
    /// <summary>
    /// Seconds elapsed in the current knock-away flight; the flight ends once this passes 2.
    /// </summary>
    float triggerEndTime = 0;

    #region 角色相关操作
    /// <summary>
    /// Handles character contact unless a flight has already started. It dispatches a hurt,
    /// acceleration or bounce event for the matching result. For 生成物体 it spawns newPrefab at the
    /// child's position and hides this object. For 碰撞击飞 it starts the flight when a trigger clip is
    /// set. 碰撞触发 audio plays in any untriggered case if sound is enabled.
    /// </summary>
    public void GetObstacle(CharacterControl playerControl)
    {
        Debug.Log("ObstacleComponent GetObstacle: ");

        if (!isTriggered)
        {
            if (triggerResult == TriggerResult.角色受伤)
            {
                GameEventDispatcher.dispatcherEvent(this, new CharacterGetObstacleEvent(this, playerControl));
            }
            else if (triggerResult == TriggerResult.生成物体 && triggerData.newPrefab != null)
            {
                Instantiate(triggerData.newPrefab, obstacleTrans.position, Quaternion.identity);
                gameObject.SetActive(false);
            }
            else if (triggerResult == TriggerResult.碰撞击飞 && !isTriggered && triggerData.triggerAnimClip.clip != null)
            {
                isTriggered = true;
            }
            else if (triggerResult == TriggerResult.加速)
            {
                GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(true, playerControl, triggerData.accTime));

            }
            else if (triggerResult == TriggerResult.弹跳)
            {
                GameEventDispatcher.dispatcherEvent(this, new CharacterBounceEvent(triggerData.bounceTarget.position, triggerData.bounceStart.position, triggerData.flySpeed, triggerData.gravity, playerControl));
            }

            if (audioType == ObstacleAudioType.碰撞触发)
            {
                if (enableAudio)
                    audioSource.Play();
            }
        }
    }

    /// <summary>
    /// Ends the acceleration started in GetObstacle by dispatching the event with false and zero
    /// time; other results do nothing on exit.
    /// </summary>
    public void ExitObstacle(CharacterControl playerControl)
    {
        Debug.Log("ObstacleComponent ExitObstacle: ");
        if (triggerResult == TriggerResult.加速)
        {
            GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(false, playerControl, 0));
        }
    }

    /// <summary>
    /// A left click, or more than one touch, casts a ray up to 100 units from the main camera
    /// through Input.mousePosition. If the ray hits this object's own transform while it is
    /// tappable, the flight and its trigger clip start.
    /// </summary>
    void OnTapAttack()
    {
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 1)
        {
            if (!isTriggered)
            {
                if (isCanbeTap)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit rayHit;
                    if (Physics.Raycast(ray, out rayHit, 100f))
                    {
                        if (rayHit.transform == transform)
                        {
                            isTriggered = true;
                            if (triggerData.triggerAnimClip.clip != null)
                            {
                                // Stops PlayActive2Idle so it cannot switch back to the idle clip
                                // over the trigger clip.
                                StopAllCoroutines();
                                anim.Play(triggerData.triggerAnimClip.clip.name);
                            }
                        }
                    }
                }
            }
        }

        if (isTriggered)
        {
            triggerEndTime += Time.deltaTime;
            // Translate works in obstacleTrans's local space, so the parent's backward direction
            // is converted into it. Velocity is flySpeed backwards plus upSpeed up minus gravity
            // times elapsed time. For example, upSpeed 15 with gravity 15 peaks at 1 s and is back
            // at launch height at 2 s, when the object is hidden.
            obstacleTrans.Translate((obstacleTrans.InverseTransformDirection(-transform.forward).normalized * triggerData.flySpeed + Vector3.up * triggerData.upSpeed + Vector3.down * triggerEndTime * triggerData.gravity) * Time.deltaTime);
            obstacleTrans.RotateAroundLocal(Vector3.up, 20 * Time.deltaTime);

            if (triggerEndTime > 2)
            {
                isTriggered = false;
                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same flight as a tap, but started by GetObstacle. The child's local pose is restored before
    /// hiding so a reused obstacle appears in place.
    /// </summary>
    void OnTriggerAttack()
    {
        if (isTriggered)
        {
            triggerEndTime += Time.deltaTime;
            obstacleTrans.Translate((obstacleTrans.InverseTransformDirection(-transform.forward).normalized * triggerData.flySpeed + Vector3.up * triggerData.upSpeed + Vector3.down * triggerEndTime * triggerData.gravity) * Time.deltaTime);
            obstacleTrans.RotateAroundLocal(Vector3.up, 20 * Time.deltaTime);

            if (triggerEndTime > 2)
            {
                isTriggered = false;
                obstacleTrans.localPosition = Vector3.zero;
                obstacleTrans.localRotation = Quaternion.identity;
                gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 动态障碍物代码

    /// <summary>
    /// Context-menu check that logs ten GetMoveDir results joined by underscores.
    /// </summary>
    [ContextMenu("GetMoveDir")]
    public void GetMoveDirTest()
    {
        string outStrs = "";
        for (int i = 0; i < 10; i++)
        {
            outStrs += GetMoveDir() + "_";
        }
        Debug.Log(outStrs);
    }

    /// <summary>
    /// 获取随机轨迹方向
    /// </summary>
    /// <returns></returns>
    public int GetMoveDir()
    {
        // Picks uniformly among the enabled directions and returns 0 up, 1 down, 2 left or 3
        // right, or 4 when none is enabled. Example: with only down and right set, moveCount is 2;
        // a pick of 1 is spent on down, reaches 0 at right, and 3 is returned.
        bool[] moveDirs = { up, down, left, right };
        int moveCount = 0;
        for (int i = 0; i < moveDirs.Length; i++)
        {
            moveCount += moveDirs[i] ? 1 : 0;
        }
        //获得随机方向
        if (moveCount > 0)
        {
            int pick = Random.Range(0, moveCount);
            for (int i = 0; i < moveDirs.Length; i++)
            {
                if (moveDirs[i])
                {
                    if (pick == 0)
                        return i;
                    pick--;
                }
            }
        }
        return 4;
    }
    public AIType GetAIType()
    {
        return aiType;
    }


    #endregion

    #region 销毁处理

    public void OnDestroy()
    {
        this.gameObject.SetActive(false);
    }
    #endregion

    #region 序列化相关
    public ObstacleComponentFieldInfo Serialized()
    {
        return ObstacleComponentFieldInfo.CreateObstacleComponentInfo(this);
    }

    /// <summary>
    /// Applies saved per-instance data: the local pose, movement data for the current type, and
    /// trigger tuning for the current triggerResult. Both type and triggerResult must already be
    /// set on the component. Bounce points are restored as local positions of their transforms.
    /// </summary>
    public void Deserialize(ObstacleComponentFieldInfo obsInfo)
    {
        //添加公共属性
        transform.localPosition = obsInfo.localPosition;
        transform.localRotation = obsInfo.localRotation;
        transform.localScale = obsInfo.localScale;
        switch (type)
        {
            case ObstacleType.曲线移动:
                splineObstacleAttribute.Deserialize(obsInfo, transform);
                break;
            case ObstacleType.两点移动:
                moveObstacleAttribute.Deserialize(obsInfo);
                break;
        }
        //碰撞属性
        switch (triggerResult)
        {
            case TriggerResult.弹跳:
                triggerData.bounceTarget.localPosition = obsInfo.bounceTarget;
                triggerData.bounceStart.localPosition = obsInfo.bounceStart;
                triggerData.flySpeed = obsInfo.flySpeed;
                triggerData.gravity = obsInfo.gravity;
                break;
            case TriggerResult.碰撞击飞:
                triggerData.flySpeed = obsInfo.flySpeed;
                triggerData.upSpeed = obsInfo.upSpeed;
                triggerData.gravity = obsInfo.gravity;
                break;
            case TriggerResult.加速:
                triggerData.accTime = obsInfo.accTime;
                break;
        }
        //动态障碍物属性
        up = obsInfo.up;
        down = obsInfo.down;
        left = obsInfo.left;
        right = obsInfo.right;
        aiType = obsInfo.aiType;
        random = obsInfo.random;
        randomRate = obsInfo.randomRate;
    }
    #endregion

    #region 动画作用及音效
    /// <summary>
    /// Whether the 动画触发 sound has already played in the current animation cycle.
    /// </summary>
    private bool isPlayAudio = false;
    #endregion

    /// <summary>
    /// Holds the music setting read in InitAudio; every audio playback path in this class checks
    /// it.
    /// </summary>
    bool enableAudio = true;

    #region 触发相关
    /// <summary>
    /// Set once the distance or collision activation animation has started; cleared by Init.
    /// </summary>
    bool isPlayActiveAnim = false;
    /// <summary>
    /// Whether a tap may start the knock-away flight; set by the idle setup or at the end of
    /// PlayActive2Idle.
    /// </summary>
    bool isCanbeTap = false;
    /// <summary>
    /// True from contact or tap until the flight ends; while set, GetObstacle ignores further
    /// contact.
    /// </summary>
    bool isTriggered = false;
    public Vector3 bounceStartOff = Vector3.zero;
    #endregion

}
