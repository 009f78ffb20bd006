/*
 * Moves a chase camera behind the player each frame and adds a tilt, a pitch dip and a lateral
 * lane offset. Initialize must run before UpdateCameraPosition, because it fetches the player, the
 * dolly-zoom component and the starting rotation. UpdateCameraPosition then refreshes the speed
 * multiplier, the follow offset and the dolly zoom. It also builds a target pose from the movement
 * direction and FollowDelta, and eases the camera rig (camTransform) toward it. This object's own
 * local transform carries the roll, pitch and lane shift. Events can change the yaw shift and the
 * follow offset, and Reset snaps everything back behind the player.
 */
using UnityEngine;

[RequireComponent(typeof(CameraDollyZoomFx))]
public class CameraFollowPlayer : MonoBehaviour {
	//调校用的变量
	public float CAMERA_SMOOTH_VELOCITY_Y_TIME = 0.3f;
	/// <summary>
	/// Height smoothing is clamped so the camera stays between 2 units below and 1 unit above the
	/// target height.
	/// </summary>
	public float CAMERA_SMOOTH_MIN_DELTA_Y = -2f;
	public float CAMERA_SMOOTH_MAX_DELTA_Y = 1.0f;

	/// <summary>
	/// Current offset from the player in the target rotation's frame, where negative z is behind;
	/// UpdateFollowDelta moves it toward targetFollowDelta or the dolly distance.
	/// </summary>
	public Vector3 FollowDelta = new Vector3(0f, 3f, -8.4f);
	public Vector3 FollowDeltaSprinting = new Vector3(1.5f, 2.5f, -5f);

	public float FollowDeltaChangeSpeed = 3f;

	public float StompCameraRotation = 30f;

	public float WarpAcceleratorDollyZoomDistanceMultiplier = 0.35f;
	public float WarpAcceleratorDollyZoomSmoothTime = 0.5f;
	public float SprintDollyZoomDistanceMultiplier = 0.9f;
	public float SprintDollyZoomSmoothTime = 0.2f;

	public float MaxCameraRotationSpeed = 90f;
	public float MaxCameraMovementSpeed = 200f;

	public float StrafeFloorCameraSmoothingDistance = 50f;

	private const float CLIPPING_FAR_DISTANCE = 140f;

	private const float MIN_WALL_DISTANCE = 2f;

	private const float DEATHCAM_MIN_VERTICAL_DISTANCE = 3f;
	private const float DEATHCAM_MAX_VERTICAL_DISTANCE = 15f;

	private const float MIN_WALL_SMOOTHING_END_DISTANCE = 4.3f;
	private const float MIN_WALL_SMOOTHING_START_DISTANCE = 9.3f;

	private const float MIN_CEILING_SMOOTHING_END_DISTANCE = 4.3f;
	private const float MIN_CEILING_SMOOTHING_START_DISTANCE = 9.3f;

	private const float MAX_CAMERA_FLOOR_ROTATION_ANGLE = 30f;
	private const float VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET = 1f;




    public float speedMultiplier = 1f;

	private Vector3 deathCamVerticalMovement = Vector3.zero;

    public Vector3 targetFollowDelta;
	public Vector3 defaultFollowDelta;
	public AnimationCurve parabolicRespawnCurve;

	[HideInInspector]
    public Vector3 shakeOffset;

	private float tilting = 0f;
	private float tiltVel = 0f;

	private CharacterControl player;

	private Camera cam;

	public Transform camTransform;

    private CameraDollyZoomFx dollyZoomFx;

	private Quaternion lastChunkBelowRotation;

	private Vector3 playerPosition;
    private Vector3 lastPlayerPosition;

	private Vector3 smoothTargetPosition;
	private Vector3 smoothPositionVelocity;

	private Quaternion previousRotationNoTilting;

    private static CameraFollowPlayer instance;

    public Material skyboxHighQuality;

    public Material skyboxLowQuality;

    /// <summary>
    /// Velocity state for MathUtils.SmoothDamp on height; it persists between frames.
    /// </summary>
    private float cameraSmoothVelocityY = 0;//摄像机上下平滑速度
    private float newX;//左右move距离
    private float newZ;
    public float shiftSpeed;//左右切换速度
    private float localPosX;//调用localPosX，就是摄像机的局部坐标的x偏差
    private float localRotX;//调用localRotX，就是摄像机的局部的rotX偏差
    /// <summary>
    /// A nonzero value starts a pitch dip, and it resets to 0 once localRotX gets within 0.1 of it.
    /// </summary>
    public float targetLocalRotX; //目标localRotX,这是比localRotX多出来的因为是默认有一个额外rotX所以用的两
    public bool Enable = true;

    private float cameraTangentDistance;

    private bool lastInterpolatedRotationFromForwardValid;
    private Quaternion lastInterpolatedRotationFromForward;
    private Vector3 moveForward;
    private Vector3 moveDirect;
    private Vector3 moveDirectRight;
    public float MaxLocalRotX = -1;
    public float lookHeight;
    public float curShiftAngle;//curShiftAngle当前角度
    public float shiftAngle = 0f;

    bool followingFallingFred;
    Quaternion lastFollowingFallingFredRotation;

    public void Initialize() {
        cam = camera;

        player = PlayerControl.Instance;

        lastChunkBelowRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);

        dollyZoomFx = GetComponent<CameraDollyZoomFx>();

        previousRotationNoTilting = camTransform.rotation;
        instance = this;

        GameEventDispatcher.addListener("CHANGE_CAMERA_ATTRI_EVT", OnCameraAttriChange);
    }

    /// <summary>
    /// A zero delta in the event means "restore defaultFollowDelta"; any other delta becomes the
    /// new target offset.
    /// </summary>
    public void OnCameraAttriChange(object obj, GameEvent evt) {
        shiftAngle = (evt as ChangeCameraAttriEvent).shiftAngle;
        if ((evt as ChangeCameraAttriEvent).delta == Vector3.zero)
            targetFollowDelta = defaultFollowDelta;
        else
			targetFollowDelta = (evt as ChangeCameraAttriEvent).delta;
    }

    public static CameraFollowPlayer Instance {
        get {
            return instance;
        }
    }

	public void UpdateCameraPosition(){
		// When the player has not moved since the last call, the camera is not updated at all, so
		// the tilt and lane easing pause as well.
		if (Master.GameState != GameState.Running || !Enable)
			return;

		playerPosition = player.trans.position;

		UpdateSpeedMultiplier();
		UpdateFollowDelta();
		UpdateDollyZoom();
		if (lastPlayerPosition != playerPosition) {
			UpdateFollowPlayer();
		}

		lastPlayerPosition = playerPosition;
	}

	void UpdateCameraSmooth(Vector3 newPosition, Quaternion newRotation, float extraRotationMultiplier = 1f) {
		Vector3 pos = camTransform.position;
		float oldCameraHeight = pos.y;
        // Movement is capped at MaxCameraMovementSpeed × speedMultiplier per second, so it is 4×
        // faster while flying.
        newPosition = Vector3.MoveTowards(pos, newPosition, MaxCameraMovementSpeed * speedMultiplier * Time.deltaTime);
        var targetPosXZ = new Vector2(newPosition.x, newPosition.z);
        float targetCameraHeight = newPosition.y;

		// Example: with old height 15 and target 10, the smoothed value (near 15) is clamped to at
		// most 11, so large drops still catch up within 1 unit above the target.
		targetCameraHeight = Mathf.Clamp(MathUtils.SmoothDamp(oldCameraHeight, targetCameraHeight, ref cameraSmoothVelocityY, CAMERA_SMOOTH_VELOCITY_Y_TIME), targetCameraHeight + CAMERA_SMOOTH_MIN_DELTA_Y, targetCameraHeight + CAMERA_SMOOTH_MAX_DELTA_Y);

        camTransform.position = new Vector3(targetPosXZ.x, targetCameraHeight, targetPosXZ.y);

		// The per-frame rotation step scales with speed, the flying multiplier and the caller's
		// extra multiplier.
		camTransform.rotation = MathUtils.RotateTowards(camTransform.rotation, newRotation, MaxCameraRotationSpeed * speedMultiplier * Time.deltaTime * extraRotationMultiplier);
        previousRotationNoTilting = camTransform.rotation;

        // Apply some tilting effects
        var tiltingAcceleroValue = Input.acceleration.x;
        // Device tilt on the x axis is smoothed over 0.2 s, then turned into roll further down.
        tilting = MathUtils.SmoothDamp(
            tilting, tiltingAcceleroValue,
            ref tiltVel, 0.2f);

        // Apply camera tilt

        if(targetLocalRotX != 0 && Mathf.Abs(targetLocalRotX-localRotX)<0.1f)
        {
            // The dip target has been reached, so the camera now eases back toward 0.
            targetLocalRotX = 0;
        }

        if(targetLocalRotX == 0)
        {
            // Returning to neutral uses half the rate of the dip itself (5 against 10).
            localRotX = Mathf.Lerp(localRotX,targetLocalRotX,Time.deltaTime*5);
        }
        else
        {
            localRotX = Mathf.Lerp(localRotX, targetLocalRotX, Time.deltaTime * 10);
        }

        // Roll is the smoothed tilt times this constant's value of 15, in degrees, with the sign
        // flipped.
        transform.localRotation = Quaternion.Euler(lookHeight+localRotX,0,-tilting * DEATHCAM_MAX_VERTICAL_DISTANCE);
    }

    void UpdateFollowDelta() {
		Vector3 targetDelta;
		targetDelta.x = targetFollowDelta.x;
		targetDelta.y = targetFollowDelta.y;
        // While the dolly effect is running or winding down, its distance replaces the z offset.
        if (dollyZoomFx.FxActive || dollyZoomFx.FxStopping) {
            targetDelta.z = dollyZoomFx.DzDistance;
		}
		else {
			targetDelta.z = targetFollowDelta.z;
		}
        // Example: going from z −8.4 to −2.94 at 3 units/s takes about 1.8 s.
        FollowDelta = Vector3.MoveTowards(FollowDelta, targetDelta, Time.deltaTime * FollowDeltaChangeSpeed);
	}
	
	void UpdateSpeedMultiplier() {
        // Any multiplier scales the camera's movement and rotation caps.
        if (player.character.isFly)
            speedMultiplier = 4;
        else
            speedMultiplier = 1;
	}
	
	private void UpdatePlayerDying() {
	}

	void UpdateFollowPlayer() {
		Vector3 newPos = playerPosition;
        Quaternion newRot = camTransform.rotation;

		// Gives the rotation from the movement direction, then the follow offset is applied in
		// that rotation's frame.
		Vector3 fwd = GetInterpolatedForwardFromPath(ref newRot);
		CheckCameraCollisionAgainstTrack(ref newPos, ref newRot, fwd);

		newPos = newPos + shakeOffset;

		lastChunkBelowRotation = newRot;
		// Example: trackId 1 and roadWidth 3 give a target local x of −1.2.
		smoothTargetPosition = player.trans.position;
		UpdateCameraSmooth(newPos, newRot);

        //计算切换位置
        localPosX = Mathf.Lerp(localPosX, player.character.trackId*player.roadWidth*-0.4f,Time.deltaTime*shiftSpeed);
        transform.localPosition = new Vector3(localPosX,0,0);
    }

    public void OnHitGround()
    {
        // Sets the pitch target that UpdateCameraSmooth eases into and then releases.
        targetLocalRotX = MaxLocalRotX;
    }

	Vector3 GetInterpolatedForwardFromPath(ref Quaternion newRot) {

        moveDirect = player.GetMoveDirect().normalized;


        moveForward = Vector3.Lerp(moveForward, moveDirect, Time.deltaTime * 5);
 
        Vector3 fwd = moveDirect;

        // The direction is flattened to the horizontal plane so the camera yaw ignores slopes.
        fwd.y = 0;

        fwd.Normalize();
        
        newRot = Quaternion.LookRotation(fwd, Vector3.up);

        //计算摄像机偏移角度
        curShiftAngle = Mathf.Lerp(curShiftAngle, shiftAngle, Time.deltaTime * 5);
        // The shift angle eases in at rate 5 and is added as extra yaw.
        newRot = newRot * Quaternion.Euler(0, curShiftAngle, 0);

        //计算摄像机平滑转向
        if (lastInterpolatedRotationFromForwardValid) {
			if (!float.IsNaN(lastInterpolatedRotationFromForward.x)) {
                // Limits the turn against the last stored rotation. If that rotation holds NaN,
                // the fresh rotation is used unlimited and overwrites it.
                newRot = MathUtils.RotateTowards(lastInterpolatedRotationFromForward, newRot, Time.deltaTime * MaxCameraRotationSpeed * speedMultiplier);
                fwd = newRot * Vector3.forward;
            } else {
                Debug.LogWarning("CameraFollowPlayer.GetInterpolatedForwardFromPath(): The value of 'lastInterpolatedRotationFromForward' is NaN, resetting");
			}
		}
        lastInterpolatedRotationFromForward = newRot;
		// Right after Reset the flag is false, so the first frame takes the raw rotation without
		// limiting.
		lastInterpolatedRotationFromForwardValid = true;

		return fwd;
    }

	void CheckCameraCollisionAgainstTrack(ref Vector3 newPos, ref Quaternion newRot, Vector3 fwd) {
			// FollowDelta is turned by newRot, so for example (0, 3, −8.4) places the camera 3 up
			// and 8.4 behind the direction of travel.
			newPos = newPos + newRot * FollowDelta;
	}

	void UpdateDollyZoom() {
		if (!dollyZoomFx.FxActive) {
			// The zoom starts on accelerator time, or once warp time passes the smooth time. It
			// stops once neither holds.
			if ((player.character.acceleratorTime > 0) || (player.character.warpTime > WarpAcceleratorDollyZoomSmoothTime)) {
				// The zoom runs from the target z to 35% of it, for example −8.4 to −2.94, over
				// 0.5 s.
				dollyZoomFx.StartFx(targetFollowDelta.z, (targetFollowDelta.z * WarpAcceleratorDollyZoomDistanceMultiplier), WarpAcceleratorDollyZoomSmoothTime);
			} 
		}
		if (dollyZoomFx.FxActive) {
			// This stop condition is the exact complement of the start condition above.
			if (player.character.acceleratorTime <= 0 && player.character.warpTime <= WarpAcceleratorDollyZoomSmoothTime) {
				dollyZoomFx.StopFx();
			}
		}
    }

	public void Reset() {
		lastChunkBelowRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
		// Snaps the camera behind the player with the current offset, without smoothing.
		camTransform.position = player.trans.position + FollowDelta;
		camTransform.rotation = Quaternion.LookRotation(player.transform.forward);
		previousRotationNoTilting = camTransform.rotation;
		lastInterpolatedRotationFromForwardValid = false;
		// Sets the stored position to the current one, so the next update follows only once the
		// player has moved.
		lastPlayerPosition = player.trans.position;
		deathCamVerticalMovement = Vector3.zero;
		dollyZoomFx.ResetFx();
	}
	
	private void OnDrawGizmos() {
	}
}
