using UnityEngine;
using ZenriVik;

#pragma warning disable 0168  // variable declared but not used.
#pragma warning disable 0219  // variable assigned but not used.
#pragma warning disable 0414  // private field assigned but not used.

[ExecuteInEditMode]
[RequireComponent (typeof(TransformCamera))]
public class IntelligentCameraVertical : ThirdPersonCamera {

	[System.Serializable]
	public class CamRayTarget
	{
		public Vector3 worldDirection;
		public Vector3 direction;
		public bool disallowed;
		public float distance;
	}

	public CamRayTarget[] rayTargets;	// cached raycast starting positions (array of directions in the unit circle)
	public int precision;				// amount of rays		
	public float disallowedDistance;	// min. distance between obstacle and camera
	public float wantedDistance;		// preferred distance between target and camera (when there's no obstacle betw. both)
	public LayerMask layerMask;			// layers that will be hit by camera raycasts

	public bool BlockObstructors = true;
	public float dpThreshold = -0.5f;
	public float smoothingRate = 4f;


	Vector3 wantedDirection;			// direction pointing at the best camera positioning
	float fixDistance;					// distance value updated from wantedDistance before smoothing

	public float distanceOffset;		// when blocked, it is placed a little bit closer, to avoiz collision warping
	public float angleSelfRightSmoothing; // smoothing value while correcting camera position to the preferred vertical angle
	public float minSelfRightAngle, maxSelfRightAngle; // min/max vertical release angles

	public bool ClampPitch = true;
	public float PitchClamp = 85f, PitchClampLow = -85f;
	public bool ClampYaw = false;
	public float YawClamp = 90, YawClampLow = 90;

	/// <summary>
	/// Where the camera focal point is looking at, plus any of this offset
	/// </summary>
	public Vector3 TargetOffset;

	/// <summary>
	/// This curve represents the elevation of the Y-tracking position to use depending on the distance pct of the target from the camera.
	/// Distance pct of 1 means that the target is at least as far from the camera as the wantedDistance setting.
	/// Distance pct of 0 means that the target is right at the camera position.
	/// </summary>
	public AnimationCurve FocalOffsetYByDistancePct;

	public float smoothingRateMouse = 12f;

	public Vector3 FocalOffsetTrackingSpeed = Vector3.one;

	public float MinFocalPointBlockerDistance = 1f;

	public bool MaintainTargetVisibility = true;

	public float YawCorrection;

	public bool EnableAutoCentreV = false;

	float x, y;// horizontal and vertical external axes
	Vector3 lookTarget;

	TransformCamera m_transformCamera;

	void Awake () 
	{
		GameExtensions.EnsureComponent(gameObject, ref m_transformCamera);
	}

	protected override void Start () 
	{
		InitRayTargets();
		_desiredFocalPoint = IdealFocalPoint();
		lookTarget = IdealFocalPoint();
	}


	/// <summary>
	/// Create a set of rays with different directions based on target's position, in order to pinpoint the most possible non-collision camera placement.
	/// </summary>
	void InitRayTargets()
	{
		Transform tmp = new GameObject("Dummy").transform;
		// Rays span a 180-degree vertical arc split into precision steps; with precision 8, deg is
		// 22.5 and the first ray starts at pitch 101.25, half a step past straight down. A
		// precision of zero divides by zero.
		float deg = 180f / precision;
		rayTargets = new CamRayTarget[precision];
		tmp.rotation = Quaternion.Euler( (90f + (deg/2f) ), 0, 0);
		for (int i = 0; i < rayTargets.Length; i++)
		{
			rayTargets[i] = new CamRayTarget();
			rayTargets[i].worldDirection = tmp.forward;
			tmp.Rotate (deg, 0, 0, Space.Self);
		}
		
		// The temporary transform only generates directions; it is destroyed once the world
		// directions are cached.
		if (Application.isPlaying)
			Destroy(tmp.gameObject);
		else
			DestroyImmediate(tmp.gameObject);
	}


	public void Input(float x, float y)
	{
		this.x = x;
		this.y = y;
	}


	/// <summary>
	/// Gets the ideal tracking point, usually right behind the target.
	/// </summary>
	/// <returns>The focal point.</returns>
	public Vector3 IdealFocalPoint ()
	{
		if (target == null) 
		{
			return Engine.Constants.Vector3.Zero;
		}

		// Calc the distance pct
		float dist = Vector3.Distance (target.position, POV.Position);
		// distpct is 0 once the target is at or beyond wantedDistance and rises to 1 as it reaches
		// the camera; with wantedDistance 10 and dist 4, distpct is 0.6.
		float distpct = 1 - Mathf.Clamp01 (dist / wantedDistance);

		// This overwrites only the y of TargetOffset every call, so any y set in the inspector is
		// replaced by the curve value.
		TargetOffset.y = FocalOffsetYByDistancePct != null ? FocalOffsetYByDistancePct.Evaluate (distpct) : 0f;

		return (target != null) ? target.position + TargetOffset : Vector3.zero ;
	}

	Vector3 _desiredFocalPoint;
	public override Vector3 GetFocalPoint ()
	{
		return lookTarget;
	}

	void UpdateFocalPoint ()
	{
		Vector3 idealC = IdealFocalPoint();
		Vector3 targetPosition = target.position;
		Vector3 endToTarget = idealC - targetPosition;
		_desiredFocalPoint = idealC;
		Vector3 endDir = endToTarget.normalized;
		float endDist = endToTarget.magnitude;

		Vector3 endPoint = idealC;
		// Shorten the ray to only intersect against objects between the ideal point and the target...
		Vector3 farPoint = endPoint + endDir * -endDist * 2f;
		// Check for any blockers between the eye and idealC
		RaycastHit[] hits = Physics.RaycastAll (farPoint, endDir, endDist*2f, (int)layerMask);
		foreach (RaycastHit rh in hits) 
		{
			// A blocker behind this plane is skipped, because pulling toward it would flip the
			// camera to the wrong side of the target.
			Plane plane = new Plane( endDir, targetPosition );
			// We need to see if the blocker is beyond the a plane drawn at the targets position...
			// because ... if the blocker is before the targets position it will invert the camera situation
			// and you could potentially look on the wrong side of the target without being able to see the target :(
			// Nobody likes that (though some might find humor in it)
			if( ! plane.GetSide( rh.point ) )
			{
				continue;
			}

			// Thing in the way...
			float pos = Mathf.Max (rh.distance - endDist - MinFocalPointBlockerDistance, 0f);
			_desiredFocalPoint = targetPosition + endToTarget.normalized * pos;
			break;
		}

		// Each axis eases separately, so FocalOffsetTrackingSpeed can track height faster or
		// slower than horizontal drift.
		lookTarget.x = Mathf.Lerp (lookTarget.x, _desiredFocalPoint.x, Time.deltaTime * FocalOffsetTrackingSpeed.x);
		lookTarget.y = Mathf.Lerp (lookTarget.y, _desiredFocalPoint.y, Time.deltaTime * FocalOffsetTrackingSpeed.y);
		lookTarget.z = Mathf.Lerp (lookTarget.z, _desiredFocalPoint.z, Time.deltaTime * FocalOffsetTrackingSpeed.z);
	}

	protected override void OnTargetChanged(Transform oldTarget, Transform newTarget)
	{
		base.OnTargetChanged(oldTarget, newTarget);
		// Both points are snapped rather than eased so a new target does not drift in from the old
		// target's position.
		_desiredFocalPoint = IdealFocalPoint();
		lookTarget = IdealFocalPoint();
	}

	protected override void OnUpdate () 
	{
		if (!target) 
		{
			return;
		}

		base.OnUpdate ();
		
		UpdateFocalPoint();

		bool autoRight = true; // allows or restricts self-right correction
		bool blockObs = false; // acesses obstacle avoidance/handling
		int hBestIndex = -1; 
		int vBestIndex = -1; // best direction indexes in the obstacles array
		float shortDist = 1f; // dot products testing
		float longDist = 0f; // distance ray testing
		// Yaw input is applied before clamping; with ClampYaw the range is centred on
		// YawCorrection.
		angleX += x; 
		angleX %= 360f;
		if (ClampYaw)
			angleX = YawCorrection + Mathf.Clamp(Mathf.DeltaAngle(YawCorrection, angleX), -YawClamp, YawClamp);// EXTERNAL horizontal axis
		// Pitch input is always applied; with ClampPitch it is held to PitchClampLow..PitchClamp.
		float aY = angleY + y; // internal vertical angle plus the EXTERNAL vertical axis
		if (ClampPitch) {
			aY = Mathf.Clamp(aY, PitchClampLow, PitchClamp);	
		}

		// refresh obstacle array
		Vector3 center = GetFocalPoint();

		if (MaintainTargetVisibility)
		{
			for (int i = 0; i < rayTargets.Length; i++)
			{
				// Rotating the cached arc by angleX - 180 keeps the ray fan aligned with the
				// current yaw, behind the camera heading.
				rayTargets[i].direction = Quaternion.Euler(0, angleX - 180f, 0) * rayTargets[i].worldDirection;
				RaycastHit hit;
				
				// get the obstacle distances array in relation to angleX 
				if (Physics.Raycast(center, rayTargets[i].direction, out hit, wantedDistance, layerMask))
				{
					rayTargets[i].disallowed = hit.distance < disallowedDistance;
					rayTargets[i].distance = hit.distance;
				}
				else
				{
					rayTargets[i].disallowed = false;
					rayTargets[i].distance = wantedDistance;
				}
				if (rayTargets[i].distance > longDist)
				{
					longDist = rayTargets[i].distance;
					hBestIndex = i;
				}
				
				// get the index of the ray the dot product with the wanted camera direction smaller than
				float dotP = Vector3.Dot( rayTargets[i].direction, -wantedDirection);
				
				if (rayTargets[i].disallowed) 
				{
					// test if the disallowed ray is too close to the wanted direction
					if (dotP < dpThreshold)
					{
						blockObs = true;
					}
					
					// test if the disallowed ray is too close to the highest positions
					float testAngle;
					// Predicts one frame of self-right easing and cancels it if that step would
					// swing the camera into a disallowed ray.
					if (aY < minSelfRightAngle)
					{
						testAngle = Mathf.Lerp (aY, minSelfRightAngle, angleSelfRightSmoothing * Time.deltaTime);
						if ( Vector3.Dot(rayTargets[i].direction, -(Quaternion.Euler(testAngle, angleX, 0) * Vector3.forward) ) < dpThreshold)
							autoRight = false;
					}
					if (aY > maxSelfRightAngle)
					{
						testAngle = Mathf.Lerp (aY, maxSelfRightAngle, angleSelfRightSmoothing * Time.deltaTime);
						if ( Vector3.Dot(rayTargets[i].direction, -(Quaternion.Euler(testAngle, angleX, 0) * Vector3.forward) ) < dpThreshold)
							autoRight = false;
					}
				}
				else
				{
					// select the most distant non-blocking ray to have the preferred integer axis values
					if (dotP < shortDist)
					{
						shortDist = dotP;
						vBestIndex = i;
					}
				}
			}
		}
		
		Vector3 newCameraPos; 
		if (BlockObstructors)
		{
			if (blockObs)
			{
				// if  any ray disallowed
				if (vBestIndex != -1) 
				{
					wantedDirection = rayTargets[vBestIndex].direction;
					fixDistance = rayTargets[vBestIndex].distance - distanceOffset;
				}
				else if (hBestIndex != -1)
				{
					// if the only traversable ray is a pure horizontal one 
					wantedDirection = rayTargets[hBestIndex].direction;
					fixDistance = rayTargets[hBestIndex].distance - distanceOffset;
				}
				
				// update horizontal and vertical axis in relation to the (corrected) wanted direction
				Vector3 angle = Quaternion.LookRotation(wantedDirection).eulerAngles;  
				// eulerAngles returns pitch in 0..360, so it is folded to -180..180 to match the
				// clamp ranges used for angleY.
				angleY = angle.x;			if (angleY > 180f)	angleY -= 360f;
				angleX = angle.y;
				wantedDirection = Quaternion.Euler(angleY, angleX, 0) * Vector3.forward;
				
				newCameraPos = center + wantedDirection * fixDistance;
			}
			else
			{
				// correct the internal vertical angle and update the wanted direction
				angleY = aY;	
				wantedDirection = Quaternion.Euler(angleY, angleX, 0) * Vector3.forward;
				
				RaycastHit hit;
				
				// if blocked, stop at the obstacle, otherwise move to the wanted distance
				if (BlockObstructors && Physics.Raycast(center, wantedDirection, out hit, wantedDistance, layerMask)) 
				{
					Engine.DebugGameObject.DrawDebugLine( gameObject, center, hit.point, Color.blue );
					Engine.DebugGameObject.DrawDebugRay( gameObject, hit.point, hit.normal, Color.magenta );
					// Here distanceOffset scales the hit distance, whereas the blocked branch
					// above subtracts it.
					fixDistance = hit.distance * distanceOffset;
					// Placing the camera off the hit point along the surface normal keeps it from
					// clipping into the obstacle.
					newCameraPos = hit.point + hit.normal * distanceOffset;
				}
				else
				{
					fixDistance = wantedDistance;
					newCameraPos = center + wantedDirection * fixDistance;
					
					// auto-correct the vertical rotation to the preferred limits
					if (EnableAutoCentreV && autoRight)
					{
						if (angleY < minSelfRightAngle)
						{
							angleY = Mathf.Lerp(angleY, minSelfRightAngle, angleSelfRightSmoothing * Time.deltaTime);
						}
						if (angleY > maxSelfRightAngle)
						{
							angleY = Mathf.Lerp(angleY, maxSelfRightAngle, angleSelfRightSmoothing * Time.deltaTime);
						}
					}
					
					// update the wanted direction
					wantedDirection = Quaternion.Euler(angleY, angleX, 0) * Vector3.forward;
					newCameraPos = center + wantedDirection * fixDistance;
				}
			}
		}
		else
		{
			// correct the internal vertical angle and update the wanted direction
			angleY = aY;	
			wantedDirection = Quaternion.Euler(angleY, angleX, 0) * Vector3.forward;
			newCameraPos = center + wantedDirection * wantedDistance;
		}
		
		// Outside play mode the game singleton is not queried and the rate is 1; in play,
		// keyboard-and-mouse uses its own, faster default rate.
		float _smoothingRate = (Application.isPlaying 
		                 ? ( LTGame.Instance.Player.ControlSelection.ActiveScheme == ControlSchemes.KeyboardAndMouse ? smoothingRateMouse : smoothingRate ) 
						 : 1f );
		if( ! Application.isPlaying )
		{
			// Just reset it to focal point in editor
			lookTarget = center;
			_desiredFocalPoint = center;
			transform.position = newCameraPos;
			transform.LookAt( lookTarget );
		}
		else
		{
			lookTarget = Vector3.Lerp (lookTarget, center, _smoothingRate * Time.deltaTime);
			transform.position = Vector3.Lerp (transform.position, newCameraPos, _smoothingRate * Time.deltaTime);
			transform.LookAt ( lookTarget );
		}
	}

	public override void FaceDirection(Vector3 direction)
	{
		// Fix the angle
		var end = Quaternion.LookRotation( -direction ).eulerAngles;
		angleX = end.y;
		angleY = end.x;
		if (angleY > 180f) angleY -= 360f;
	}

	void OnDrawGizmosSelected () {
		if (rayTargets == null) return;	
		if (!target) return;
		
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
			Gizmos.DrawLine(target.position, target.position + (rayTargets[i].direction * rayTargets[i].distance));
		}
	}

	/// <summary>
	/// Gets a pov referring to any motion that hasn't taken place (but is about to).
	/// </summary>
	/// <returns>A direction to " move " </returns>
	protected override Engine.POV CalculatePOV()
	{
		// We use the transform camera's pov, since it has a pos that is where this is moving to
		return m_transformCamera != null ? m_transformCamera.POV : null;
	}
}
