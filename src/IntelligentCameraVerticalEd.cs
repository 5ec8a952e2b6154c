/*
 * Orbits a third-person camera around the root rigidbody of the scene's BreadControl model,
 * turning stored yaw and pitch input into a camera placed wantedDistance from that target, in play
 * mode and in the editor. At start it builds a fixed vertical fan of ray directions. Each update
 * it turns the fan to the current yaw, raycasts from the target along every ray, and marks rays
 * blocked closer than disallowedDistance. If a blocked ray lies near the current camera direction,
 * the camera jumps to an open ray (or the longest ray); otherwise it pulls in on a hit along its
 * own direction and may ease pitch toward a preferred band. Play mode smooths position and focal
 * point, while edit mode snaps them.
 */
using UnityEngine;
using Engine;
using ZenriVik;

[RequireComponent( typeof( TransformCamera ) )]
[ExecuteInEditMode]
public class IntelligentCameraVerticalEd : ThirdPersonCamera
{
    /// <summary>
    /// Built by InitRayTargets. worldDirection never changes after that, while direction, distance
    /// and disallowed are rewritten every OnUpdate and drawn by OnDrawGizmos.
    /// </summary>
    public CamRayTarget[] rayTargets;
    /// <summary>
    /// Number of rays spread over 180 degrees; for example, 6 gives a 30 degree step.
    /// </summary>
    public int precision = 0;
    public float disallowedDistance = 0;
	/// <summary>
	/// Compared with the dot of a ray and -wantedDirection. A value below -0.5 means the ray is
	/// within 60 degrees of the direction from the target to the camera.
	/// </summary>
	public float dpThreshold = -0.5f;
    public float wantedDistance = 0;
    public LayerMask layerMask;
    /// <summary>
    /// Unit direction from the target toward the camera. It is kept across frames so the next
    /// update tests blocked rays against the previous camera direction.
    /// </summary>
    Vector3 wantedDirection;
    Quaternion wantedRotation;
    float fixDistance;

	public float distanceOffset = 0;

    /// <summary>
    /// Pitch band [minSelfRightAngle, maxSelfRightAngle] that pitch eases toward, at a lerp rate of
    /// angleSelfRightSmoothing per second.
    /// </summary>
    public float angleSelfRightSmoothing = 0;
    public float minSelfRightAngle = 0;
    public float maxSelfRightAngle = 0;
	public float smoothingRate = 4.0f;
	public float smoothingRateMouse = 12.0f;

	public bool LimitPitch = true;
	public float PitchClamp = 85.0f;

    /// <summary>
    /// Last values passed to Input. OnUpdate adds them to yaw and pitch on every call until Input
    /// replaces them.
    /// </summary>
    float x, y;

    Vector3 lookTarget;	
	TransformCamera m_transformCamera;

	/// <summary>
	/// Applied after wantedRotation in play mode. A 180 degree yaw turns the rotation that faces
	/// away from the target back toward it.
	/// </summary>
	public Vector3 Offset = new Vector3(0, 180, 0);

    public class CamRayTarget
    {
        public Vector3 worldDirection;
        public Vector3 direction;
        public bool disallowed;
        public float distance;
    }

	void Awake()
	{
		this.gameObject.EnsureComponent (ref m_transformCamera);
	}

    protected override void Start()
    {
        BreadControl bread = FindObjectOfType<BreadControl>();
        if (bread)
        {
			// Without a BreadControl, target keeps whatever value it already had, and OnUpdate
			// does nothing while it is null.
			target = bread.Model.RootRigidbody.transform;
        }
		InitRayTargets();
    }

	public bool EnableAutoCentreV = false;

    public override Vector3 GetFocalPoint()
    {
        return lookTarget;
    }

    void InitRayTargets()
    {
        Transform dummy = new GameObject("Dummy").transform;
        float interval = 180.0f / precision;
        rayTargets = new CamRayTarget[precision];
        // The first ray sits half a step past straight down so each ray is centred in its slice.
        // With precision 6 the pitches are 105, 135 ... 255, sweeping through straight back to
        // just short of straight up.
        dummy.rotation = Quaternion.Euler(90.0f + interval / 2, 0, 0);
        for (int i = 0; i < rayTargets.Length; i++)
        {
            rayTargets[i] = new CamRayTarget();
            rayTargets[i].worldDirection = dummy.forward;
            dummy.Rotate(interval, 0, 0, Space.Self);
        }
        // With ExecuteInEditMode this also runs outside play mode, where only DestroyImmediate
        // removes the temporary object.
        if (Application.isPlaying)
            Destroy(dummy.gameObject);
        else
            DestroyImmediate(dummy.gameObject);
    }

    public void Input(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
	
    protected override void OnUpdate()
    {

		if (target == null) {
			return;
		}

        base.OnUpdate();

        bool selfRight = true;
        bool fix = false;

        int fixTarget = -1;
        int firstContinueTarge = -1;
        float minDirectionDot = 1;
        float fixTargetMaxDist = 0;

        // C# % keeps the sign, so yaw stays in (-360, 360); for example, -10 stays -10.
        angleX = (angleX + x) % 360;

		float localAngleY = (angleY + y);
		if( LimitPitch)
		{
			localAngleY = Mathf.Clamp (localAngleY, -PitchClamp, PitchClamp);
			localAngleY = Mathf.Sign (localAngleY) * Mathf.Min (Mathf.Abs (localAngleY), PitchClamp);
		}

        for (int i = 0; i < rayTargets.Length; i++)
        {

            // Turns the fan by yaw minus 180 so its middle ray shares the horizontal heading of
            // wantedDirection.
            rayTargets[i].direction = Quaternion.Euler(0, angleX - 180, 0) * rayTargets[i].worldDirection;

            RaycastHit hit;
            if (Physics.Raycast(target.position, rayTargets[i].direction, out hit, wantedDistance, layerMask))
            {
                rayTargets[i].disallowed = hit.distance < disallowedDistance;
                rayTargets[i].distance = hit.distance;
            }
            else
            {
                rayTargets[i].disallowed = false;
                rayTargets[i].distance = wantedDistance;
            }

            // Tracks the ray that reaches farthest, as a fallback target; on a tie the earlier ray
            // wins.
            if(rayTargets[i].distance > fixTargetMaxDist)
            {
                fixTargetMaxDist = rayTargets[i].distance;
                fixTarget = i;
            }

            float dot = Vector3.Dot(rayTargets[i].direction, -wantedDirection);
            if (rayTargets[i].disallowed)
            {
                if (dot < dpThreshold)
                {
                    fix = true;
                }

                // Pitch is below the band, so this checks whether one eased step would aim the
                // camera into this blocked ray; if it would, auto-centring is vetoed for this
                // frame.
                if (localAngleY < minSelfRightAngle)
                {
                    float newAngleY = Mathf.Lerp(localAngleY, minSelfRightAngle, angleSelfRightSmoothing * Time.deltaTime);
                    if (Vector3.Dot(rayTargets[i].direction, -(Quaternion.Euler(newAngleY, angleX, 0) * Vector3.forward)) < dpThreshold)
                    {
                        selfRight = false;
                    }
                }

                if (localAngleY > maxSelfRightAngle)
                {
                    float newAngleY = Mathf.Lerp(localAngleY, maxSelfRightAngle, angleSelfRightSmoothing * Time.deltaTime);
                    if (Vector3.Dot(rayTargets[i].direction, -(Quaternion.Euler(newAngleY, angleX, 0) * Vector3.forward)) < dpThreshold)
                    {
                        selfRight = false;
                    }
                }
            }
            else
            {
                // Among open rays, keeps the one with the smallest dot, i.e. the one closest to
                // the current camera direction.
                if (dot < minDirectionDot)
                {
                    minDirectionDot = dot;
                    firstContinueTarge = i;
                }
            }


        }

        Vector3 wantedPosition;
        // A blocked ray lies near the camera direction, so the camera jumps to the best open ray,
        // or to the longest ray when none is open.
        if (fix)
        {
            if(firstContinueTarge != -1)
            {
                wantedDirection = rayTargets[firstContinueTarge].direction;
				fixDistance = rayTargets[firstContinueTarge].distance-distanceOffset;
            }
            else if(fixTarget != -1)
            {
                wantedDirection = rayTargets[fixTarget].direction;
				fixDistance = rayTargets[fixTarget].distance-distanceOffset;
            }

            // eulerAngles returns 0 to 360, so a pitch of 350 is rewritten as -10 before clamping.
            Vector3 euler = Quaternion.LookRotation(wantedDirection).eulerAngles;
            angleY = euler.x;
            if (angleY > 180) angleY -= 360;
            angleX = euler.y;
			if (LimitPitch)
			{
				angleY = Mathf.Sign(angleY) * Mathf.Min(Mathf.Abs(angleY), PitchClamp);
			}
            wantedRotation = Quaternion.Euler(angleY, angleX, angleZ);
            wantedPosition = target.position + wantedRotation * (Vector3.forward * fixDistance);
        }
        else
        {
            angleY = localAngleY;
			if (LimitPitch)
			{
				angleY = Mathf.Sign(angleY) * Mathf.Min(Mathf.Abs(angleY), PitchClamp);
			}

            wantedDirection = Quaternion.Euler(angleY, angleX, angleZ) * Vector3.forward;
            
            RaycastHit hit;
			// Free movement: cast along the camera direction and sit just off any surface hit.
			if (Physics.Raycast(target.position, wantedDirection, out hit, wantedDistance, layerMask))
            {
                Debug.DrawLine(target.position, hit.point, Color.blue);
                Debug.DrawRay(hit.point, hit.normal, Color.magenta);

                fixDistance = hit.distance * distanceOffset;
                wantedPosition = hit.point + hit.normal * distanceOffset;

            }
            else
            {
                fixDistance = wantedDistance;
                wantedRotation = Quaternion.Euler(angleY, angleX, angleZ);
                wantedPosition = target.position + wantedRotation * (Vector3.forward * fixDistance);

				// Auto-centring only runs when no blocked ray vetoed it. Each frame it moves pitch
				// a fraction angleSelfRightSmoothing*deltaTime of the gap; for example, 2 at 0.02
				// s covers 4%.
				if (EnableAutoCentreV && selfRight) {
					if (angleY < minSelfRightAngle) {
						angleY = Mathf.Lerp (angleY, minSelfRightAngle, angleSelfRightSmoothing * Time.deltaTime);
					}

					if (angleY > maxSelfRightAngle) {
						angleY = Mathf.Lerp (angleY, maxSelfRightAngle, angleSelfRightSmoothing * Time.deltaTime);
					}
				}

				if (LimitPitch)
				{
					angleY = Mathf.Sign(angleY) * Mathf.Min(Mathf.Abs(angleY), PitchClamp);
				}

                wantedRotation = Quaternion.Euler(angleY, angleX, angleZ);
                wantedPosition = target.position + wantedRotation * (Vector3.forward * fixDistance);
            }

        }

		// Keyboard-and-mouse uses smoothingRateMouse and other schemes use smoothingRate. In edit
		// mode the rate is 1, but the edit branch below snaps and never reads it.
		float rate = Application.isPlaying ? LTGame.Instance.Player.ControlSelection.ActiveScheme == ControlSchemes.KeyboardAndMouse ? smoothingRateMouse : smoothingRate : 1;

		if( Application.isPlaying )
		{
			lookTarget = Vector3.Lerp(lookTarget, target.position, rate * Time.deltaTime);
		    transform.position = Vector3.Lerp(transform.position, wantedPosition, rate * Time.deltaTime);
		    // Only position and focal point are smoothed; rotation follows wantedRotation at once.
		    transform.rotation = wantedRotation * Quaternion.Euler( Offset );
		}
		else
		{
		    lookTarget = target.position;
		    transform.position = wantedPosition;
		    // Edit mode ignores Offset and aims straight at the target.
		    transform.LookAt(lookTarget);
		}
    }

    void OnDrawGizmos()
    {
        if(rayTargets != null && target != null )
        {
            for (int i = 0; i < rayTargets.Length; i++)
            {
                if (rayTargets[i].disallowed)
                {
                    Gizmos.color = Color.red;
                }
                else
                {
                    Gizmos.color = Color.yellow;
                }
                // Red lines are blocked rays and yellow lines are open ones, each drawn to its
                // measured distance.
                Gizmos.DrawLine(target.position, target.position + rayTargets[i].direction * rayTargets[i].distance);
            }
        }
    }

    public override void FaceDirection( Vector3 direction )
    {
    }

    protected override POV CalculatePOV()
    {
        // Gives null until Awake has found or added the TransformCamera.
        return m_transformCamera != null ? m_transformCamera.POV : null;
    }
}
