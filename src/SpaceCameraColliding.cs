/*
 * Orbit camera that refuses moves blocked by geometry. CalculatePOV projects the next pose with
 * ProjectNewPOV from the current POV and the smoothed focal point, then raycasts from the current
 * camera position toward the projected one. If anything is hit, that frame keeps the current pose.
 * The eased angles and focal point advance either way, and the angle inputs are cleared at the end
 * of every frame.
 */
using Engine;
using UnityEngine;

public class SpaceCameraColliding : ThirdPersonCamera
{		
	public float IdealDistance;
    public Vector3 ScreenViewOffset;
    private Vector3 m_previousFocalPoint;

    public float FOV = 70;
	public float Speed = 1;
	public float FocalPointTrackingSpeed = 1;
    public Vector3 FocalViewOffset = Vector3.zero;
    public Vector3 ScreenViewRotation = Vector3.zero;

    protected float m_friction = 0.25f;
    private Vector3 m_smoothVelocity = Vector3.zero;
	[SerializeField]
    protected Vector3 m_orientationEA = new Vector3(0f, 0f, 0f);
	[SerializeField]
    protected Vector3 m_desiredEA = new Vector3(0f, 0f, 0f);
    
    public override Vector3 GetFocalPoint()
    {
        return target != null ? target.TransformPoint(FocalViewOffset) : Vector3.zero;
    }

    protected virtual float GetSpeed() { return Speed; }
    protected virtual float Friction { get { return m_friction; } }

    protected override POV InitalPOV()
	{
	        return new POV(Vector3.zero, Quaternion.LookRotation(Vector3.forward), FOV);
	}

    protected override void OnInitialised()
    {
        base.OnInitialised();
        m_previousFocalPoint = GetFocalPoint();
    }

    /// <summary>
    /// Writes m_desiredEA from the inputs but leaves m_orientationEA alone: it returns the eased
    /// angles through newOrientation and the caller stores them.
    /// </summary>
    private POV ProjectNewPOV(POV oldPov, Vector3 newFocalPoint, ref Vector3 angularVelocity, out Vector3 newOrientation)
	{
	        POV pov = new POV();

	
			//re-calculate the rotation given the velocities
			float _actualSpeed = GetSpeed();
	        
			_actualSpeed -= Friction * _actualSpeed;
			//new orientation
			
			this.m_desiredEA.z = this.angleZ;
			// Unlike SpaceCamera, angleY feeds pitch without negation, which matches how
			// FaceDirection below writes it.
			this.m_desiredEA.x = this.angleY;
			this.m_desiredEA.y = this.angleX;
			
			// The smooth time is deltaTime times the speed left after friction, e.g. 0.016 × 0.75
			// = 0.012 s.
			newOrientation = CriticallyDampedSpring(this.m_orientationEA, this.m_desiredEA, ref angularVelocity, Time.deltaTime * _actualSpeed);
			
			Quaternion currentOrientationX = Quaternion.AngleAxis(newOrientation.x, Vector3.right);
			Quaternion currentOrientationZ = Quaternion.AngleAxis(newOrientation.z, Vector3.forward);
			Quaternion currentOrientationY = Quaternion.AngleAxis(newOrientation.y, Vector3.up);
	
	        pov.Orientation = oldPov.Orientation * currentOrientationX * currentOrientationZ * currentOrientationY;
	        pov.Position = newFocalPoint + pov.Orientation * (ScreenViewOffset + Vector3.forward * -IdealDistance);
	        pov.FOV = FOV;

	        return pov;
	}

	protected override POV CalculatePOV()
	{
			// pov is the starting pose for the projection and also the fallback if the path is
			// blocked.
			var pov = POV.Clone();
			//smooth focal point in case we switch targets.
   			var focalPoint = GetFocalPoint();
   			var smoothedFocalPoint = Vector3.Lerp(m_previousFocalPoint, focalPoint, Time.deltaTime * FocalPointTrackingSpeed);

			Vector3 newOrientation;
			var adjustedPov = ProjectNewPOV(pov, smoothedFocalPoint, ref m_smoothVelocity, out newOrientation);
			// The angles are stored before the raycast, so they keep easing even when the move is
			// refused, and the next frame projects from them.
			m_orientationEA = newOrientation;

			// This is the displacement from the current camera position to the projected one; its
			// length limits the raycast.
			var idealCamDist = adjustedPov.Position - pov.Position;

			Debug.Log(idealCamDist);

			// find the actual new pov if we encounter any objects while trying to get to the ideal cam position
			var ray = new Ray(pov.Position, idealCamDist);
			// Any collider on that segment blocks the whole move. For example, a wall 2 m along a
			// 3 m move keeps the camera where it was rather than moving it up to the wall.
			if (Physics.Raycast(ray, idealCamDist.magnitude))
			{
				adjustedPov = pov.Clone();
			}
	
	        // The focal point advances even on a blocked frame, so the next projection starts from
	        // the new point.
	        m_previousFocalPoint = smoothedFocalPoint;
			angleZ = 0;
			angleX = 0;
			angleY = 0;
			
			return adjustedPov;
	}

	protected override void OnStart ()
	{
			base.OnStart ();
			// Snapping the current angles to the desired ones means the first frame has no easing
			// lag.
			m_orientationEA = m_desiredEA;
	}
	
	private Vector3 CriticallyDampedSpring(Vector3 _target, Vector3 _current, ref Vector3 _velocity, float _timeStep)
	{
		return Vector3.SmoothDamp(_target, _current, ref _velocity, _timeStep);
	}

    public override void FaceDirection(Vector3 direction)
    {
		// FaceDirection stores the look angles as the next input, which CalculatePOV reads back
		// into m_desiredEA.
		m_desiredEA = Quaternion.LookRotation(direction).eulerAngles;
		angleX = m_desiredEA.y;
		angleY = m_desiredEA.x;
		angleZ = m_desiredEA.z;
    }
}
