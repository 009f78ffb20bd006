/*
 * Moves the character along a spline instead of the ground track. Reset binds a SplineController,
 * sets the clock updateTime to 0.05 and derives the starting height. Each Move advances the clock
 * by deltaTime * speedMultiplier and samples the spline. It then offsets the sample sideways by a
 * smoothed trackId times roadWidth, adds a jump, fly or settling height, and moves the controller
 * straight to that point. While the clock is past the spline's Duration, it dispatches a request
 * to switch to Running.
 */
using UnityEngine;

public class SplineRun : CharacterState {
	private CharacterControl playerCtrl;

	public float rotSpeed = 10f;

	private Quaternion targetRot;

	private float y;

	private Vector3 moveDir;

    public SplineController splineCtrl;

    /// <summary>
    /// The time parameter along the spline. Duration marks its end.
    /// </summary>
    public float updateTime;

	public Transform playerTransform;

    private Vector3 camMoveDirect;

    public Transform CUBE;

    public float height;

    private Vector3 shiftPoint;

    private float jumpTime;

    private bool isInAir;

	public override void Init()
	{
		base.Init ();
		playerCtrl = GetComponent<CharacterControl>();
		character = playerCtrl.character;
		playerTransform = playerCtrl.transform;
	}
	
	public void Reset(SplineController splineCtrl){
		Debug.Log("Reset SplineRun:"+splineCtrl);
		updateTime = 0.05f;
		isInAir = false;
		jumpTime = 0f;
		shift = character.trackId;
		this.splineCtrl = splineCtrl;
		splineCtrl.Setup(true);
		// Seeds the previous point with the spline start so that the first frame has a direction.
		preSplinePosition = splineCtrl.getPointAtTime(0);
		character.isJump = false;
		// The starting height is measured from the spline start. Above 0.2 the character counts as
		// in the air, and it lands once height lerps below 1.
		height = playerTransform.position.y - splineCtrl.getPointAtTime (0).y;

		if (height > 0.2f) {
				
			isInAir = true;
		}
		Debug.Log("height:"+height+" jumpTime:"+jumpTime);
	}
	
	public override void Move(){
		UpdateSpeedMultiper (1f);
		MoveForward();
	}
	
    public override void UpdateSpeedMultiper(float target = 1f)
    {
        if (character.isFly)
        {
            // Fly speed as a ratio of the normal speed. For example, flySpeed 30 and currentSpeed
            // 20 give 1.5, so the spline clock runs 1.5 times as fast.
            speedMultiplier = character.flySpeed / GetComponent<CharacterControl>().currentSpeed;
        }
        else
        {
            speedMultiplier = target;
        }
    }
    public override void UpdateLate()
    {
        base.UpdateLate();
    }
	public override void HandleSwipe(SwipeDir swipeDir)
	{
		switch(swipeDir) 
		{
		case SwipeDir.Up:
			Jump();
			break;
		case SwipeDir.Down:
			Roll();
			break;
		case SwipeDir.Left:
				playerCtrl.OnTurnLeft( Mathf.FloorToInt(character.trackId) == -1);
				character.ChangeTrack(-1);
			break;
		case SwipeDir.Right:	
				playerCtrl.OnTurnRight( Mathf.FloorToInt(character.trackId) == 1);
				character.ChangeTrack(1);		
			break;
		}
	}
	
    public override Vector3 GetMoveDirect()
	{
        // During the last 0.1 seconds this uses the final transform's forward. Before that, it
        // uses the vector from the current sample to the final transform.
        if (updateTime > splineCtrl.Duration - 0.1f)
        {
            camMoveDirect = splineCtrl.mTransforms[splineCtrl.mTransforms.Length - 1].forward;
        }
        else
        {
            camMoveDirect = splineCtrl.mTransforms[splineCtrl.mTransforms.Length - 1].position - splinePosition;
        }
		return camMoveDirect;
	}

    private Vector3 splinePosition;
    private Vector3 preSplinePosition;
    private Vector3 moveDirect;
    private float shift;
	
    private void MoveForward()
    {
        updateTime += Time.deltaTime * speedMultiplier;
		
		
        if (character.isJump)
        {
            jumpTime += Time.deltaTime;
            // Ballistic height h = v*t - g*t²/2. For example, with v 10 and g 20 the peak is 2.5
            // at t = 0.5, and h returns to 0 at t = 1. isJump is cleared only when the controller
            // reports grounded below.
            height = playerCtrl.verticalSpeed * jumpTime - (0.5f * playerCtrl.gravity * jumpTime * jumpTime);
            if (height <= 0)
            {
				if(character.isJump)playerCtrl.OnGround();
            }
        }
		else if(character.isFly)
        {
            height = character.flyHeight;
        }
        else
        {
            // Settles the height toward the spline surface at a rate of 3 per second.
            height = Mathf.Lerp(height, 0f, Time.deltaTime * 3f);
            if (isInAir && height < 1)
            {
                isInAir = false;
                playerCtrl.OnGround();
            }
        }
        if (updateTime > splineCtrl.Duration)
        {
            // Past the end, the sample is pushed one unit along the final forward so that the
            // direction keeps pointing ahead.
            splinePosition = splineCtrl.getPointAtTime(updateTime) + splineCtrl.mTransforms[splineCtrl.mTransforms.Length - 1].forward;
        }
        else
        {
            splinePosition = splineCtrl.getPointAtTime(updateTime);
        }
        moveDirect = splinePosition - preSplinePosition;
        // moveDirect uses the previous frame's point; the first frame after Reset uses the
        // spline's start.
        targetRot = Quaternion.LookRotation(moveDirect);
        Vector3 d = targetRot * Vector3.forward;


        // The lane offset eases toward trackId at a rate of 6 per second, which makes lane changes
        // smooth.
        shift = Mathf.Lerp(shift, character.trackId, Time.deltaTime * 6f);

        shiftPoint = splinePosition + Vector3.Cross(Vector3.up, d).normalized * shift * playerCtrl.roadWidth;
        Debug.DrawLine(splinePosition, shiftPoint);
        // Moves by the whole gap to the target point plus the height, so the character tracks the
        // spline exactly instead of using a velocity.
        characterController.Move(shiftPoint - playerTransform.position + new Vector3(0, height, 0));

        if (characterController.isGrounded)
        {
            d = Vector3.zero;
            character.isJump = false;
            character.isBounce = false;
            character.isFly = false;
        }
        else if (!character.isFly)
        {
            y = y - (playerCtrl.gravity) * Time.deltaTime;
        }

        Self.rotation = Quaternion.Lerp(Self.rotation, targetRot, rotSpeed * Time.deltaTime);
        // Fires on every frame that remains past Duration until the state changes.
        if (updateTime > splineCtrl.Duration)
        {
            Debug.Log("dispatcherEvent Running");
            GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.Running, character.playerCtrl));
        }

        // Kept as the previous point for the next frame's direction.
        preSplinePosition = splinePosition;
    }
	
	private void CheckTrack()
    {
		
	}

    private void Jump()
    {
        if (!character.isJump)
        {
            Debug.Log("Jump start:"+ y);
            y = playerCtrl.verticalSpeed;
            character.isJump = true;
            // Restarts the arc clock so that the height formula begins at 0.
            jumpTime = 0;
            playerCtrl.OnJump();
        }
    }

    private void Roll()
    {
        if (!character.isRoll && !character.isFly && !character.isBounce)
        {
            Debug.Log("Character Roll");
            // Subtracts three times the jump speed from y.
            y -= playerCtrl.verticalSpeed * 3;
            character.isRoll = true;
            character.rollTime = character.MaxRollTime;
            playerCtrl.OnRoll();
        }
    }

	public override void HandleCriticalHit() {}
	public override void HandleDoubleTap() {}
}
