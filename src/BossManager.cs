using UnityEngine;

/// <summary>
/// Makes the boss of a boss road: one at a time, and only while the road is the boss road (the
/// boss road repeats, and each piece's BossSpawn asks). Init clears the boss of the previous run.
/// </summary>
public class BossManager : MonoBehaviour
{
    public static BossManager instance;

    private GameObject boss;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        if (boss != null)
        {
            Destroy(boss);
        }
        boss = null;
    }

    /// <summary>
    /// The boss prefab "Boss/Boss_<id>", or null when a boss is already there or the road is no
    /// longer the boss road.
    /// </summary>
    public GameObject CreateBoss(int id)
    {
        if (boss != null || GroundManager.instance.groundType != GroundType.Boss)
        {
            return null;
        }
        boss = (GameObject)Instantiate(Resources.Load("Boss/Boss_" + id, typeof(GameObject)));
        return boss;
    }
}
