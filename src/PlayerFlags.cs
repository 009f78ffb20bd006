using UnityEngine;

/// <summary>
/// The run's pickup flags used by PowerupManager and ObstacleManager, and the saved count of games played.
/// </summary>
public class PlayerFlags : MonoBehaviour
{
    public static PlayerFlags instance;

    public bool isMagnet;
    public bool isShield;
    public bool isRideShark;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Clears the flags when a run starts.
    /// </summary>
    public void Init()
    {
        isMagnet = false;
        isShield = false;
        isRideShark = false;
    }

    /// <summary>
    /// Games played, tutorial runs excluded; kept in PlayerPrefs.
    /// </summary>
    public int PlayGameNum
    {
        get { return PlayerPrefs.GetInt("PlayGameNum", 0); }
        set { PlayerPrefs.SetInt("PlayGameNum", value); }
    }
}
