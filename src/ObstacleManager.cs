/*
 * Sorts the hero's trigger contacts by tag. Obstacles and bombs cost a hit point through Healthy
 * unless a shield or shark ride is active, in which case the object is removed with smoke and 50
 * points are scored. Springboards make the boat jump, and shield or magnet pickups are hidden and
 * equipped. Flags are read from GameControl in Start, so that instance must exist by then.
 */
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    public GameObject boatCtrl;
    public CameraEffect cameraEffect;
    public GameObject shipControl;
    public static ObstacleManager instance;
    public Healthy healthy;

    public GameObject SmokePrefab;

    public Transform magnetTarget;

    PlayerFlags playerFlags;

    public GameRunUI gameRun;

    GameObject hitObj;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        playerFlags = GameControl.instance.playerFlags;
    }

    void OnTriggerEnter(Collider hit)
    {
        hitObj = hit.gameObject;

        //碰到阻挡物
        if (hitObj.CompareTag("Obstacle"))
        {
            OnTriggerObstacle(hitObj);
        }
        //碰到弹板
        else if (hitObj.CompareTag("Springboard"))
        {
            //receive message from springboard
            boatCtrl.SendMessage("Jump", "jump");
            CameraFollowSc.self.StartSpeedEffect(1);
            cameraEffect.CamEffect();

        }
        //碰到爆炸
        else if (hitObj.CompareTag("Bomb_Trigger"))
            cameraEffect.CamEffect();
        //火爆炸
        else if (hitObj.CompareTag("Bomb"))
        {
            Debug.Log("被炸到");
            // Bomb handling mirrors OnTriggerObstacle, except that the camera shake at the end
            // runs whether or not the hero was protected.
            if (!playerFlags.isShield && !playerFlags.isRideShark)
            {
                healthy.HasHit(1.5f);
                CameraFollowSc.self.EnabledPingPong = true;
            }
            else
            {
                // Riding a shark protects without spending the shield; the shield is destroyed
                // only when it alone absorbed the blow.
                if (!playerFlags.isRideShark && playerFlags.isShield)
                    PowerupManager.instance.DestroyShield();

                DisableObstacleWithSmoke(hit.gameObject);
                DynamicData.RunScore += 50;
            }

            CameraFollowSc.self.EnabledPingPong = true;
            cameraEffect.CamEffect();
        }
        //碰到瀑布
        else if (hitObj.CompareTag("Waterfall"))
            cameraEffect.CamEffect();

        //碰到护盾
        else if (hitObj.CompareTag("Shield"))
        {
            hitObj.SetActive(false);
            PowerupManager.instance.EquipShield();
        }

        //碰到磁铁
        else if (hitObj.CompareTag("Magnet"))
        {
            hitObj.SetActive(false);
            PowerupManager.instance.EquipMagnet();
        }
    }

    /// <summary>
    /// 碰到障碍物
    /// </summary>
    /// <param name="obj"></param>
    void OnTriggerObstacle(GameObject obj)
    {
        if (!playerFlags.isShield && !playerFlags.isRideShark)
        {
            // The hit is sent even during invincibility; HasHit then ignores it, yet the camera
            // effects below still play.
            healthy.HasHit(1.5f);
            CameraFollowSc.self.EnabledPingPong = true;
            cameraEffect.CamEffect();
        }
        else
        {
            if (!playerFlags.isRideShark && playerFlags.isShield)      //解决碰到障碍物闪烁后，若有护盾，护盾消失的问题
                PowerupManager.instance.DestroyShield();

            DisableObstacleWithSmoke(obj);
            DynamicData.RunScore += 50;
        }
    }

    /// <summary>
    /// 关闭障碍 带烟雾效果
    /// </summary>
    void DisableObstacleWithSmoke(GameObject obstacle)
    {
        // The run panel is looked up once, on the first destroyed obstacle, and then reused from
        // this field.
        if (gameRun == null)
            gameRun = UIManager.instance.GetPanel("GameRunPanel").GetComponent<GameRunUI>();

        MoveObstaclesCtrl mover = obstacle.GetComponent<MoveObstaclesCtrl>();
        // Obstacles carrying a MoveObstaclesCtrl get their smoke at that component's child
        // position instead of their own position.
        if (mover != null)
        {
            gameRun.ShowBrokenSmoke(mover.child.position);
        }
        else
        {
            gameRun.ShowBrokenSmoke(obstacle.transform.position);
        }

        obstacle.SetActive(false);
    }
}
