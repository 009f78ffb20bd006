/*
 * Drives a minion launched from a robot boss. EnableMove picks a lane beside the boss and starts
 * movement, which Update runs only while the game state is Running. Each frame the minion eases
 * sideways into that lane, backs away along its own forward axis at speed, and rises by animCurve
 * times height above the ground's start point. A bomb minion that touches the player flies along a
 * quadratic Bezier curve to the boss and hurts it on contact. Any other minion hurts the player
 * and removes itself.
 */
using UnityEngine;

public class ChildRobotCtrl : MonoBehaviour {

  public RobotBossCtrl robotBossCtrl;
  public Animator animator;
  public new Animation animation;
  public GameObject bombHint;

  public float speed = 0f;

  public bool isMove;
  public float upTime;
  public AnimationCurve animCurve;
  public float height = 1f;

  public bool isWaitingAttack;
  public float waitAttackDistance = 5f;

  public int instructionID;

  private Transform tr;
  private int trackID;
  private Vector3 bornPosition;//出生点
  private Vector3 lanePosition;

  private float posX;
  private float posY;
  private float tempX = 0f;
  private float riseHeight;

  private float waitTime = 0f;
  private float t;
  private Vector3 p0, p1;
  private Vector3 targetPos;

  public bool isDie;
  private float dieDistance;

  private float moveDistance = 0f;

  public float flySpeed = 50f;
  public bool fly2Boss = false;

  public bool isBomb;
  public AudioClip triggerSound;
  void Awake() {
    tr = transform;
  }
	// Use this for initialization
	void Start () {
    if (animator != null) {
      animator.SetInteger("idleID", Random.Range(1,3));
    }
    
    isDie = false;

    if (isBomb) {
      bombHint.SetActive(false);
            
      animation.Play("bombStart");
      animation.PlayQueued("bombIdle");
    }
    
	}

  /// <summary>
  /// Lane mapping: 2 picks a random lane of -1, 0 or 1, since the integer upper bound is exclusive.
  /// Any other nonzero value is negated, so 1 becomes -1. Zero stays 0.
  /// </summary>
  public void EnableMove(int trackID = 0, int instructionID = 0) {
    this.instructionID = instructionID;
    if (trackID == 2) {
      this.trackID = Random.RandomRange(-1, 2);
    }
    else if (trackID != 0) {
      this.trackID = -trackID;
    }
    else {
      this.trackID = trackID;
    }
    lanePosition = tr.position;
    // The lane offset is one road width per lane along the boss's right axis, so lane -1 sits one
    // road width to the boss's left.
    bornPosition = robotBossCtrl.transform.position + robotBossCtrl.transform.right.normalized * PlayerControl.Instance.roadWidth * this.trackID;
    posY = GroundManager.instance.curGround.StartPoint.position.y;
    isMove = true;
    upTime = 0f;
    height = 3f;
    if (animator != null)
      animator.SetInteger("attackID", 1);
    if (isBomb)
      bombHint.SetActive(true);
    else
      MusicManager.instance.PlaySmallBossBorn();
  }

	void Update () {
    if (isMove && Master.GameState == GameState.Running) {
      if (fly2Boss) {
        Fly2Boss();
      }else {
        Move();
      }
    }
	}

  private void Move() {
    
    if (isMove) {
      upTime += Time.deltaTime;
      // Lerping by deltaTime times 3 closes about that fraction of the remaining gap each frame,
      // so the sideways slide eases out.
      lanePosition = Vector3.Lerp(lanePosition, bornPosition, Time.deltaTime * 3f);
      riseHeight = animCurve.Evaluate(upTime) * height;

      moveDistance += speed * Time.deltaTime;
      // Moving backwards along its own forward axis sends the minion toward the player. The next
      // line then replaces y with the ground height plus the curve-driven rise.
      tr.position = lanePosition - tr.forward.normalized * moveDistance;
      tr.position = new Vector3(tr.position.x, posY + riseHeight, tr.position.z);
      
      if (!GameRunUI.instance.isHideTutorial) {
        if (tr.position.y < 0.9f && instructionID == 1 && PlayerControl.Instance.character.trackId == 0) {
          GameRunUI.instance.firstArrow = true;
        }else if(tr.position.y < 1.1f && instructionID == 2 && PlayerControl.Instance.character.trackId == -1) {
          GameRunUI.instance.secondArrow = true;
        }
        // Once the minion is less than 4 units ahead of the player in z, both arrows are cleared.
        // The second instruction also records its tutorial as seen.
        if (tr.position.z - PlayerControl.Instance.trans.position.z < 4f) {
          GameRunUI.instance.firstArrow = false;
          GameRunUI.instance.secondArrow = false;
          if(instructionID == 2)
            MsgSaveManager.save(MsgSaveTag.TUTORIAL_2, 1);
        }
      }

      // A value below -10 means the minion is more than 10 units behind the player.
      if (AxesDistance(PlayerControl.Instance.trans, tr) < -10) {
        Destroy(gameObject);
      }
    }
  }
  /// <summary>
  /// Returns B's signed distance ahead of A, measured along A's forward direction.
  /// </summary>
  private float AxesDistance(Transform A, Transform B) {
    return Vector3.Dot(B.position - A.position, A.forward.normalized);
  }

  private void BezierMove() {
    targetPos = robotBossCtrl.transform.position;
    transform.position = Mathf.Pow(1f-t, 2) * p0 + 2 * (1f-t) * t * p1 + t*t*targetPos;
  }
  private void Fly2Boss() {
    if (robotBossCtrl == null) {
      Destroy(gameObject);
      return;
    }else {
      // t grows by flySpeed per second. At the default of 50, it reaches 1 after 0.02 seconds.
      t += Time.deltaTime * flySpeed;
      // The end point is 2 units above the boss, and it is recomputed every frame, so the curve
      // follows a moving boss.
      targetPos = robotBossCtrl.transform.position + robotBossCtrl.transform.up*2f;
      transform.position = Mathf.Pow(1f - t, 2) * p0 + 2 * (1f - t) * t * p1 + t * t * targetPos;    
    }
  }

  public void Die() {
    isDie = true;
    dieDistance = transform.position.z - PlayerControl.Instance.trans.position.z;
    if(animator != null)
      animator.SetInteger("hurtID", 2);
  }
  public void DieAnimEnd() {
    Destroy(gameObject);
  }

  void OnTriggerEnter(Collider col) {

    Debug.LogWarning("OnTriggerEnter:" + col.name);
    if (col.CompareTag("Player")) {
      if (col.gameObject.name == "Player") {
        if (isBomb) {
          // This guard means a bomb starts its flight only on its first contact with the player.
          if (!fly2Boss) {
            animation.Play("fly");
            fly2Boss = true;
            //fly
            if (isBomb)
              bombHint.SetActive(false);

            if (triggerSound != null && MusicManager.instance != null) {
              MusicManager.instance.Play(triggerSound);
            }

            p0 = tr.position;
            targetPos = robotBossCtrl.transform.position;
            // The control point lies 30, 40 or 50 percent of the way to the boss and is raised
            // between 4.0 and 7.6 units. The integer range of 10 to 19 is multiplied by 4 and
            // divided by 10.
            p1 = p0 + (targetPos - p0) * Random.Range(3, 6) / 10f + new Vector3(0f, 4 * Random.Range(10, 20) / 10f, 0f);
          }
        }else {
          // A non-bomb minion removes itself and raises a hurt event of 1 for the player.
          Destroy(gameObject);
          GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(1f));
        }
      }
    } else if (col.name == "RobotBoss") {
      
      // Only a bomb already flying back damages the boss.
      if (fly2Boss && isBomb) {
        robotBossCtrl.GetHurt();
        Destroy(gameObject);
      }
    }
  }
}
