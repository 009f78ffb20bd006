using UnityEngine;

/// <summary>
/// The player boat under its older name: what the older scripts read of the boat (its transform, health, ships, jump
/// and speed) comes from the PlayerControl on the same object.
/// </summary>
public class RowingBoatControl : MonoBehaviour
{
    private PlayerControl playerCtrl;

    void Awake()
    {
        playerCtrl = GetComponent<PlayerControl>();
    }

    public Healthy healthy
    {
        get { return playerCtrl.character.healthy; }
    }

    public ShipsControl shipControl
    {
        get { return playerCtrl.character.skillCtrl.shipContrl; }
    }

    public bool IfJump
    {
        get { return playerCtrl.character.isJump; }
    }

    public float Speed_Move
    {
        get { return playerCtrl.currentSpeed; }
    }

    /// <summary>
    /// The end point of the track segment the boat is following.
    /// </summary>
    public Vector3 getTargetPosition()
    {
        return GroundManager.instance.GetLastTrackInfo().end;
    }

    /// <summary>
    /// Going over a fall sets the boat's speed to speedFactor times its run speed; leaving it sets the run speed again.
    /// The running state then eases the speed back toward the run speed.
    /// </summary>
    public void StartFalloff(bool isFalloff, float speedFactor)
    {
        playerCtrl.characterState.speed = isFalloff ? playerCtrl.currentSpeed * speedFactor : playerCtrl.currentSpeed;
    }
}
