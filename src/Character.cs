/*
 * Holds a character's state flags and timers, and moves it along a path through its
 * CharacterController. ChangeTrack keeps the lane index within −1..1 and records the swipe side.
 * CheckTrack uses that record to step positionStand between the left, middle and right positions,
 * then clears it. MoveToPoint steers toward a point a fixed time ahead along the line to the
 * target, shifted sideways by lane.
 */
using UnityEngine;

public class Character : MonoBehaviour {
    public CharacterControl playerCtrl;
	[HideInInspector]
	public CharacterController characterController;
    public SkillControl skillCtrl;
    private Position positionStand;
    private SwipeDir directInput;
    [HideInInspector]
    public float y;
    public Healthy healthy;
    public int trackId;

    public bool isInvicinble;
    public bool isGrowUp;
    public bool isRideShark;
    public bool isShield;
    public bool isMagnet;
    public bool isRide;
    public bool isSpeedUp;

    public bool isJump;
    public bool isRoll;
    public bool isFly;
    public bool isBounce;
    public bool isShot;
    public float MaxRollTime = 1;
    public float MaxAccTime = 0.6f;

    public float rollTime;
    public float acceleratorTime;
    public float warpTime;

    public float rideSpeedMultiplier = 1.5f;

    [HideInInspector]
    public float flyHeight;
    [HideInInspector]
    public float flySpeedMultiplier;
    [HideInInspector]
    public float flySpeed;

    private Vector3 shiftDistance;
    public float changeTrackTime = 0.5f;
    private Vector3 targetPosition;
    private Vector3 moveDir;

	public void Start () {
        characterController = GetComponent<CharacterController>();
    }

	private void JumpSeccond () {
	    // Adds 1.15× the controller's vertical speed to the vertical part of the stored move
	    // direction.
	    moveDir.y += playerCtrl.verticalSpeed * 1.15f;
    }

    public void ChangeTrack(int track) {
        trackId += track;
        // Example: trackId 1 plus a move of +1 gives 2, which is clamped back to 1.
        if (trackId < -1)
            trackId = -1;
        else if (trackId > 1)
            trackId = 1;

        // Only single-lane moves record a direction. Other values still change trackId but leave
        // the previous direction in place.
        if (track == -1) {
            directInput = SwipeDir.Left;
        } else if (track == 1) {
            directInput = SwipeDir.Right;
        }
    }

    public void MoveToPoint() {
        Vector3 targetPoint = GameControl.instance.rowingBoatControl.getTargetPosition();
        if (targetPoint == transform.position)
            return;

        Vector3 toTarget = targetPoint - transform.position;
        Vector3 aheadOffset = toTarget.normalized * playerCtrl.currentSpeed * changeTrackTime;
        Vector3 aheadPoint = transform.position + aheadOffset;
        // The offset is turned 90° about up, to the right of travel, and scaled by lane. Example:
        // speed 20 and changeTrackTime 0.5 give a point 10 units ahead, and trackId −1 with
        // roadWidth 3 shifts it 3 units left.
        Vector3 trackPoint = aheadPoint + (Quaternion.AngleAxis(90f, Vector3.up) * aheadOffset).normalized * trackId * playerCtrl.roadWidth;
        Vector3 motion = (trackPoint - transform.position).normalized * playerCtrl.currentSpeed * Time.deltaTime;

        moveDir = toTarget.normalized * playerCtrl.currentSpeed * Time.deltaTime;

        if (characterController.isGrounded) {
            // On the ground, y is reset to 0 only after it has fallen below −5. In the air it
            // drops by gravity × deltaTime each frame.
            if (y < -5f)
                y = 0;
        } else {
            y -= playerCtrl.gravity * Time.deltaTime;
        }

        characterController.Move(motion);
    }

	/// <summary> 直接返回移动方向即可,毋庸封装
	/// </summary>
	public TrackInfo GetMoveDirection(Vector3 position) {
		return GroundManager.instance.GetMoveDirection(position, playerCtrl.changeCurGround, playerCtrl);
	}

    /// <summary>
    /// Each call consumes directInput: moves from the middle go left or right, moves from a side
    /// only return to the middle, and the input is then cleared.
    /// </summary>
    private void CheckTrack() {
        if (positionStand == Position.Middle) {
            if (directInput == SwipeDir.Right) {
                if (characterController.isGrounded) {

                }
                positionStand = Position.Right;
            } else if (directInput == SwipeDir.Left) {
                if (characterController.isGrounded) {

                }
                positionStand = Position.Left;
            }
        } else if (positionStand == Position.Left) {
            if (directInput == SwipeDir.Right) {
                if (characterController.isGrounded) {

                }
                positionStand = Position.Middle;
            }
        } else if (positionStand == Position.Right) {
            if (directInput == SwipeDir.Left) {
                if (characterController.isGrounded) {

                }
                positionStand = Position.Middle;
            }
        }
        if (directInput == SwipeDir.Down) {

        }
        directInput = SwipeDir.None;
    }
}
