/*
 * A moving trigger that flies along the forward direction it had when enabled, at speed units per
 * second, and destroys itself after lifeTime seconds. Any obstacle-tagged collider it touches is
 * deactivated. In level mode, an obstacle whose ID matches the level target adds one step of
 * progress.
 */
using UnityEngine;

public class CleanObstacleItem : MonoBehaviour
{
    public float speed = 20;
    public float lifeTime = 1;

    private Transform tr;
    private Vector3 moveDir;
    private float time;

    private void OnEnable()
    {
        tr = transform;
        moveDir = tr.forward.normalized;
        time = 0;
    }

    private void Update()
    {
        time += Time.deltaTime;
        if (time > lifeTime)
        {
            Destroy(gameObject);
        }
        else
        {
            tr.Translate(moveDir * Time.deltaTime * speed);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Obstacle"))
        {
            col.transform.gameObject.SetActive(false);
            ObstacleComponent obstacleState = col.GetComponent<ObstacleComponent>();
            // The ObstacleComponent may sit on the collider's parent rather than on the collider
            // itself, so the parent is checked as a second choice.
            if (obstacleState == null) obstacleState = col.transform.parent.GetComponent<ObstacleComponent>();
            if (obstacleState != null)
            {
                if (GameControl.instance.isLevelMode && LevelModelManager.Instance.CompareTarget (LevelType.ObstacleType, obstacleState.obstacleID)) {
                    LevelModelManager.Instance.AddLevelTargetProgress(1);
                }
            }
        }
    }
}
