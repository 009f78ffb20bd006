/*
 * Produces a dolly-zoom look by easing a working distance from a start toward an end value while
 * setting the field of view so the frustum height at the start distance stays fixed. The view
 * widens as the distance shrinks. StartFx arms it, StopFx hands Update a timed ease back, and
 * ResetFx snaps at once to the FOV and follow distance read in Awake. The FOV cap is read through
 * CameraFollow.Instance, so that must be set before Update runs.
 */
using UnityEngine;

public class CameraDollyZoomFx : MonoBehaviour {
    bool fxActive;
    bool fxStopping;
    float initHeightAtDist;

    float defaultFOV;
    float defaultFollowZ;
    float dzDistance;

    float dzStart;
    float dzEnd;
    float dzSmoothTime;
    float dzDistanceSmoothVelocity;

    float time = 0;

    Camera cam;
    CameraFollowPlayer camFollowPlayer;

    public bool FxActive
    {
        get
        {
            return fxActive;
        }
    }

    public bool FxStopping
    {
        get
        {
            return fxStopping;
        }
    }

    public float DzDistance
    {
        get
        {
            return dzDistance;
        }
    }



    /// <summary>
    /// Height of the view frustum at a distance: distance 10 and fov 60 give 2·10·tan 30° ≈ 11.55.
    /// </summary>
    static float FrustumHeightAtDistance(float distance, float fov)
    {
        return 2.0f * distance * Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad);
    }

    /// <summary>
    /// Inverts the height formula and caps it at MaxFOV: height 11.55 at distance 5 asks for about
    /// 98°, so with MaxFOV at 70 the result is 70.
    /// </summary>
    static float FOVForHeightAndDistance(float height, float distance)
    {
        return Mathf.Min(CameraFollow.Instance.MaxFOV, 2 * Mathf.Atan(height * 0.5f / distance) * Mathf.Rad2Deg);
    }

    public void Awake()
    {
        cam = camera;
        camFollowPlayer = GetComponent<CameraFollowPlayer>();
        defaultFOV = cam.fieldOfView;
        defaultFollowZ = camFollowPlayer.FollowDelta.z;
    }

    public void StartFx(float startDistance, float endDistance, float smoothTime)
    {
        if (!fxActive)
        {
            fxActive = true;
            fxStopping = false;
            dzDistanceSmoothVelocity = 0;
            time = 0;
            dzStart = startDistance;
            dzEnd = endDistance;
            dzSmoothTime = smoothTime;

            // Starts from dzStart only when the distance is still at its default or unset;
            // otherwise, as when restarting during the stop ease, it carries on from the current
            // value.
            if (dzDistance == defaultFollowZ || dzDistance == 0)
                dzDistance = dzStart;

            initHeightAtDist = FrustumHeightAtDistance(dzStart, defaultFOV);
        }
    }

    public void StopFx()
    {
        if (fxActive && !fxStopping)
        {
            fxActive = false;
            fxStopping = true;
            dzDistanceSmoothVelocity = 0;
            time = 0;
        }
    }

    public void ResetFx()
    {
        fxActive = false;
        fxStopping = false;
        dzDistance = defaultFollowZ;
        cam.fieldOfView = defaultFOV;

    }


    public void Update()
    {
        if (fxActive || fxStopping)
        {
            if (!fxStopping)
            {
                dzDistance = MathUtils.SmoothDamp(dzDistance, dzEnd, ref dzDistanceSmoothVelocity, dzSmoothTime);
                cam.fieldOfView = FOVForHeightAndDistance(initHeightAtDist, dzDistance);
            }
            else
            {
                // The stop phase eases back toward dzStart with a fixed 0.4 s smooth time for two
                // seconds of accumulated time, then restores the default FOV and distance and goes
                // idle.
                if (time < 2.0f)
                {
                    dzDistance = MathUtils.SmoothDamp(dzDistance, dzStart, ref dzDistanceSmoothVelocity, 0.4f);
                    cam.fieldOfView = FOVForHeightAndDistance(initHeightAtDist, dzDistance);
                }
                else
                {
                    fxStopping = false;
                    dzDistance = defaultFollowZ;
                    cam.fieldOfView = defaultFOV;
                }
            }

            time += Time.deltaTime;
        }
    }
}
