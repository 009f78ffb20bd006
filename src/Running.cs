/*
 * Moves a character along ground track segments while it runs. Each Move call first picks the
 * forward speed (boost, bounce, fly or normal) and scales it by the slope. It then sets a
 * fly-height correction, moves the CharacterController along the track direction, and computes a
 * sideways step toward the current lane. UpdateLate applies gravity to the vertical speed while
 * the character is airborne, and on landing it clears the jump, bounce and shot flags. Swipes
 * trigger jump, roll or a lane change, and a lane change is refused when a side ray hits the
 * Ground layer. BounceToPosition launches the character either in a straight shot or on a gravity
 * arc toward a target.
 */
using UnityEngine;
public class Running : CharacterState
{
	public float MaxSpeed = 40f;
	
	public bool isAcc = false;
	public float AccSpeedDamp = 3f;
	
	public float DecSpeedDamp = 3f;
	
	private float shiftTime = 0f;
	
	/// <summary>
	/// Look-ahead time in seconds. The side probe rays start where the character will be after this
	/// long at its current velocity (moveDir * 0.1).
	/// </summary>
	private float changeTrackTime = 0.1f;
	
	public CharacterControl playerCtrl;
	
	private TrackInfo groundTrackInfo;
	
	private Vector3 groundMoveDirection;
	
	private Vector3 moveDir;
	
	private Vector3 shiftDir;
	
	private Vector3 verticleDir;
	
	private Vector3 moveDiff;
	
	private Quaternion targetRot;
	
	private float speedY;
	
	private bool isGrounded = true;
	
	/// <summary>
	/// Seconds spent off the ground. isGrounded turns false only after a full second in the air, so
	/// short hops never trigger OnGround on landing.
	/// </summary>
	private float leaveGroundT = 0f;
	
	public float shiftSpeed = 20f;
	
	private bool showSpeedEffect;
	
	private bool isJump = false;

    public override void Init()
    {
        base.Init();
		Self = transform;
		// This is a layer index, not a mask. The side raycasts shift it into a bitmask with 1 <<
		// groundLayer.
		groundLayer = LayerMask.NameToLayer("Ground");
		// Normalises the squared lateral offset that is passed to shiftCurve. With roadWidth 3
		// this value is 9, so an offset of 3 samples the curve at 1.
		sqrRoadWidth = playerCtrl.roadWidth * playerCtrl.roadWidth;
    }

    public void Reset()
    {
        speedY = 0;
		groundTrackInfo = character.GetMoveDirection(Self.position);
    }
	
    public override void Move()
    {
		UpdateSpeed();
		// A flat direction (y = 0) gives a multiplier of 1. Rising at y = 0.3 gives 0.7, and
		// falling at y = -0.3 gives 1.3. The direction used is last frame's, because MoveForward
		// refreshes it afterwards.
		UpdateSpeedMultiper(1f - groundMoveDirection.y);//根据落点的倾斜角度设置速度系数
		UpdateFlyHeight();
        MoveForward();
		// Runs after the move, so the shiftDir computed here is applied in the next frame's
		// MoveForward.
		CheckTrack();
    }

    private void UpdateSpeed()
    {
        // A boost takes priority over bounce and fly speeds for as long as it lasts.
        if (isAcc)
        {
            character.acceleratorTime += Time.deltaTime;
            if (character.acceleratorTime > character.MaxAccTime)
            {
                character.acceleratorTime = 0f;
                isAcc = false;
            }
            // Lerp with t = deltaTime * damp. At 60 fps and damp 3, this closes about 5% of the
            // gap to MaxSpeed each frame.
            speed = Mathf.Lerp(speed, MaxSpeed, Time.deltaTime * AccSpeedDamp);
        }
        else if (character.isBounce)
        {
            speed = bounceSpeed;
        }
        else if (character.isFly)
        {
            speed = Mathf.Lerp(speed, character.flySpeed, Time.deltaTime * 5f);
        }
        else
        {
            // The camera speed effect stops once speed has fallen to within 1 unit of the normal
            // running speed.
            if (showSpeedEffect && speed - playerCtrl.currentSpeed < 1f)
            {
                CameraFollowSc.self.StopSpeedEffect();
                showSpeedEffect = false;
            }
            speed = Mathf.Lerp(speed, playerCtrl.currentSpeed, Time.deltaTime * DecSpeedDamp);
        }
    }

    public override void StartAcc(float accTime)
    {
		CameraFollowSc.self.StartSpeedEffect(3f);
        character.MaxAccTime = accTime;
        isAcc = true;
        showSpeedEffect = true;
    }
    public override void StopAcc()
    {
        isAcc = false;
		character.acceleratorTime = 0f;
    }
	
    public override void HandleSwipe(SwipeDir swipeDir)
    {
        switch (swipeDir)
        {
            case SwipeDir.Up:
                Jump();
                break;
            case SwipeDir.Down:
                Roll();
                break;
            case SwipeDir.Left:
				TurnLeft();
                break;
            case SwipeDir.Right:
				TurnRight();
                break;
        }
    }
	
	public void TurnLeft()
	{
		if(CanTurnLeft()){
			shiftTime = 0f;
			// The flag is true when trackId floors to -1, which is the leftmost value ResetTrackID
			// can assign.
			playerCtrl.OnTurnLeft( Mathf.FloorToInt(character.trackId) == -1);
			character.ChangeTrack(-1);
		}
		else Debug.Log("CantMoveLeft");
	}
	
    private bool CanTurnLeft()
    {
        RaycastHit hit = new RaycastHit();
        // Casts 2 units to the local left, starting 0.5 above the look-ahead point and hitting
        // only the Ground layer. Any hit blocks the lane change.
        if (Physics.Raycast(Self.position + moveDir * changeTrackTime + Self.up * 0.5f, Self.TransformDirection(-Vector3.right), out hit, 2f, 1 << groundLayer))
        {
            Debug.Log(hit.collider.gameObject.name);
            return false;
        }
        return true;
    }

    public void TurnRight()
    {
		if(CanTurnRight()){
			shiftTime = 0f;
			playerCtrl.OnTurnRight(Mathf.FloorToInt(character.trackId) == 1);
			character.ChangeTrack(1);
		}
		
    }
	private bool CanTurnRight()
    {
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(Self.position + moveDir * changeTrackTime + Self.up * 0.5f, Self.TransformDirection(Vector3.right), out hit, 2f, 1 << groundLayer))
        {
            Debug.Log(hit.collider.gameObject.name);
            return false;
        }
        return true;
    }
    public override Vector3 GetMoveDirect()
    {
        return groundTrackInfo.direct;
    }

    private void MoveForward()
    {
		// Draws the same ray that CanTurnRight casts, for scene-view inspection.
		Debug.DrawLine (Self.position + moveDir * changeTrackTime + Self.up * 0.5f , Self.position + moveDir * changeTrackTime + Self.up * 0.5f+Self.TransformDirection(Vector3.right).normalized * 2);
        if (character.isShot)
        {
            // A shot flies straight at bounceSpeed toward bounceTarget. It ignores the track
            // direction and speedY until the landing in UpdateLate clears isShot.
            moveDir = (bounceTarget - Self.position).normalized * bounceSpeed;
            characterController.Move(moveDir * Time.deltaTime);
            targetRot = Quaternion.LookRotation(moveDir);
        }
        else
        {
            // Track info is refreshed from the current position every frame. A zero direction
            // keeps the previous groundMoveDirection.
            groundTrackInfo = character.GetMoveDirection(Self.position);

            //对groundMoveDirection进行初始化
            if (groundTrackInfo.direct != Vector3.zero)
            {
                //当角色被弹射时,人物主要按照水平方向移动
                if (character.isBounce)
                {
                    // While bouncing, the direction is flattened to horizontal so that only speedY
                    // produces the vertical part of the arc.
                    Vector3 dir = groundTrackInfo.direct;
                    dir.y = 0;
                    groundMoveDirection = dir.normalized;
                }
                else
                {
                    groundMoveDirection = groundTrackInfo.direct.normalized;
                }
            }

            //根据地图方向移动时，将z轴方向的加速度归0,当角色在移动过程中要保持匀速，所以在移动过程中重置速度
            moveDir.z = 0;
            // speedMultiplier is skipped during a bounce so that horizontal speed equals the
            // bounceSpeed used for the arc's flight-time estimate. This assignment also overwrites
            // the moveDir.y added by Jump and Roll.
            moveDir = groundMoveDirection * speed * (character.isBounce ? 1 : speedMultiplier);
            moveDir.y += speedY;
            // shiftDir and verticleDir are already per-frame displacements, so they are added
            // outside the deltaTime scaling.
            characterController.Move(moveDir * Time.deltaTime + shiftDir + verticleDir);
            if (groundTrackInfo.direct != Vector3.zero)
            {
                targetRot = Quaternion.LookRotation(groundTrackInfo.direct);
            }
        }
        // The rotation eases toward the last valid target. When the track direction is zero, the
        // previous targetRot is kept.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * 2f);
    }

    public override void UpdateLate()
    {
        if (!characterController.isGrounded && !character.isFly)
        {
            leaveGroundT += Time.deltaTime;
            // isGrounded goes false only after one second airborne. Because of this, landing from
            // a normal jump does not call OnGround.
            if (leaveGroundT >= 1f)
            {
                isGrounded = false;
            }
            if (character.isBounce)
            {
                // A bounce uses the gravity passed to BounceToPosition, so the fall matches the
                // arc solved there.
                speedY -= bounceGravity * Time.deltaTime;
            }
            else
            {
                speedY -= (playerCtrl.gravity) * Time.deltaTime;
            }
        }
        else
        {
            leaveGroundT = 0f;
            if (!isGrounded && !character.isFly)
            {
                isGrounded = true;
                playerCtrl.OnGround();
            }
			if(character.isJump) character.isJump = false;
			if(character.isBounce) EndBounce();
			if(character.isShot)character.isShot = false;
            // Vertical speed is zeroed on every frame the character is grounded or flying.
            speedY = 0;
        }
        base.UpdateLate();
    }
    private Vector3 middlePoint;
    private Vector3 shiftPoint;
    /// <summary>
    /// Projects the position onto the track line through start along d to get middlePoint. It then
    /// offsets by trackId * roadWidth along Cross(up, d), which points to the right of d. For
    /// example, with d = (0,0,1), trackId 1 and roadWidth 3, shiftPoint lies 3 units toward +x of
    /// the centreline.
    /// </summary>
    private void CheckTrack()
    {
        Vector3 d = groundMoveDirection;
        Vector3 p = Self.position;
        Vector3 p0 = groundTrackInfo.start;
        middlePoint = p0 + d * Vector3.Dot(p - p0, d);
        shiftPoint = middlePoint + Vector3.Cross(Vector3.up, d).normalized * character.trackId * playerCtrl.roadWidth;
        Vector3 diff = new Vector3(shiftPoint.x-Self.position.x,0,shiftPoint.z-Self.position.z);
        // The step is shiftSpeed * deltaTime, shaped by shiftCurve at the squared horizontal
        // distance divided by the squared road width.
        shiftDir = diff.normalized * shiftSpeed * Time.deltaTime * shiftCurve.Evaluate(diff.sqrMagnitude / sqrRoadWidth);
        // Clamps the step to the remaining offset so it never overshoots the lane.
        if (shiftDir.sqrMagnitude > diff.sqrMagnitude)
        {
            shiftDir = diff;
        }
    }

    public AnimationCurve shiftCurve;
    private void UpdateFlyHeight()
    {
        if (character.isFly)
        {
            // Closes the gap to (track start y + flyHeight) at a rate of 2 per second. For
            // example, 4 units below the target at deltaTime 0.02 gives a 0.16 step up.
            verticleDir = new Vector3(0, (groundTrackInfo.start.y - transform.position.y + character.flyHeight) * Time.deltaTime * 2f, 0);
        }
        else
        {
            verticleDir = Vector3.zero;
        }

    }

    private void Jump()
    {
		// Allows only one jump at a time and no jump while flying. The lift that lasts comes from
		// speedY.
		if (!character.isJump && !character.isFly)
        {
			moveDir.y += playerCtrl.verticalSpeed;
            Debug.Log("Jump start:"+ speedY+":__"+character.name);
			speedY = playerCtrl.verticalSpeed;
			character.isJump = true;
			character.isRoll = false;
			playerCtrl.OnJump();

        }
    }

    private void Roll()
    {
		if (!character.isRoll&&!character.isFly&&!character.isBounce)
        {
            Debug.Log("Character Roll:__"+character.name);
			// Pushes down at twice the jump speed to cut an airborne arc short.
			moveDir.y -= playerCtrl.verticalSpeed * 2;
			speedY -= playerCtrl.verticalSpeed * 2;
            character.isRoll = true;
            character.rollTime = character.MaxRollTime;
			playerCtrl.OnRoll();
        }
    }
	
	public override void BounceToPosition(Vector3 start,Vector3 target,float speed, float gravity)
	{
        // A target within 1 unit of the current bounceTarget is ignored, so repeated triggers do
        // not relaunch.
        if ((target - bounceTarget).magnitude < 1)
        {
            Debug.Log("Bounce To Same position: " + bounceTarget);
            return;
        }
        playerCtrl.trans.position = start;
		StopAcc();
		bounceTarget = target;
		// Zero gravity selects a straight shot handled in MoveForward instead of an arc.
		if(gravity == 0)
		{
			character.isBounce = false;
			character.isShot = true;
			bounceSpeed = speed;
			playerCtrl.OnBounceJump();
			return;
		}
		bounceSpeed = speed;
		bounceGravity = gravity;
		// Flight time is the offset projected onto the horizontal unit direction (the horizontal
		// distance) divided by speed.
		float time = Vector3.Dot(target - Self.position,(new Vector3(target.x,0,target.z)-new Vector3(Self.position.x,0,Self.position.z)).normalized)/speed;
		float yOffset = target.y - transform.position.y;
		// Solves yOffset = vy*t - g*t²/2 for vy. For example, a distance of 20 at speed 10 gives t
		// = 2, and with yOffset 0 and gravity 10, speedY is 10.
		speedY = gravity*time*0.5f + yOffset/time;
		Debug.Log("SpeedY:" + speedY);
		moveDir.y += speedY;
		
		character.isJump = true;
		character.isShot = false;
		character.isBounce = true;
		// The lane is set from where the character will land, not from where it launches.
		ResetTrackID(target);
		playerCtrl.OnBounceJump();
	}
	
    private int groundLayer;
    private float sqrRoadWidth;
    private Vector3 bounceTarget;
    /// <summary>
    /// Called on the first grounded UpdateLate of a bounce. Only the player gets the splash UI and
    /// water effect.
    /// </summary>
    private void EndBounce()
    {
        Debug.Log("bounceTime:" + bounceTime + "  tackId:" + character.trackId);
        character.isBounce = false;
        if (playerCtrl.IsPlayer())
        {
			if(LTUIInterface.instance)LTUIInterface.instance.ShowWaterView(0.5f);
			PlayerControl.Instance.CreateBigWater();
        }
        ResetTrackID(Self.position);
    }

    /// <summary>
    /// Computes the signed perpendicular distance from the track line as |posDiff| * sin(angle). It
    /// is negative when the cross product's y is positive, which is the left side. This distance is
    /// divided by half the road width, truncated toward zero and clamped to -1..1. For example,
    /// with roadWidth 3, a distance of 2 gives 1.33, so lane 1, while -1 gives -0.67, so lane 0.
    /// </summary>
    public void ResetTrackID(Vector3 pos)
    {
        Vector3 posDiff = pos - groundTrackInfo.start;
        Vector3 dirXZ = new Vector3(groundTrackInfo.direct.x, 0, groundTrackInfo.direct.z);
        posDiff.y = 0;
        float offsetDir = Vector3.Cross(posDiff,groundTrackInfo.direct).y > 0 ? -1 : 1;
        float dist = posDiff.magnitude * Mathf.Sin(Vector3.Angle(posDiff,dirXZ) * Mathf.PI / 180f) * offsetDir;

        int newTrackId = (int)(dist / (PlayerControl.Instance.roadWidth * 0.5f));
        character.trackId = Mathf.Clamp(newTrackId, -1, 1);
        Debug.Log("tackId:" + newTrackId);
    }
    private float bounceTime;
    /// <summary>
    /// Expresses pos relative to the character in a frame whose +z runs along the track direction.
    /// </summary>
    public Vector3 TransformPosition(Vector3 pos)
    {
        return ((Quaternion.Inverse(Quaternion.LookRotation(groundTrackInfo.direct)) * (pos - Self.position)));
    }
    private float bounceSpeed;

    private float bounceGravity;
    public override void HandleCriticalHit() { }
    public override void HandleDoubleTap() { }
}
