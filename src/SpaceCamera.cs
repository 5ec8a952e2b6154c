/*
 * Orbit camera around a target. Each frame CalculatePOV turns the angleX/Y/Z inputs into desired
 * Euler angles, eases the current angles toward them with Vector3.SmoothDamp, and places the
 * camera IdealDistance behind a smoothed focal point. The inputs are cleared after every frame,
 * and FaceDirection preloads them from a look direction. The base ThirdPersonCamera supplies
 * target, the angle inputs and POV.
 */
using Engine;
using UnityEngine;

public class SpaceCamera : ThirdPersonCamera
{		
	public float IdealDistance;
    public Vector3 ScreenViewOffset;
    /// <summary>
    /// Last smoothed focal point. OnInitialised seeds it so the first Lerp starts at the target
    /// rather than the origin.
    /// </summary>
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

    protected override POV CalculatePOV()
	{
        POV pov = new POV();

		//re-calculate the rotation given the velocities
		float _actualSpeed = GetSpeed();
        
		// Friction removes a fixed fraction of the speed: with Speed 1 and friction 0.25, the
		// smoothing step uses 0.75.
		_actualSpeed -= Friction * _actualSpeed;
		//new orientation
		
		m_desiredEA.z = angleZ;
		// angleY drives pitch negated and angleX drives yaw. FaceDirection writes the inverse of
		// this mapping, so its angles round-trip unchanged.
		m_desiredEA.x = -angleY;
		m_desiredEA.y = angleX;
		
		// SmoothDamp's smooth time is deltaTime times the reduced speed, e.g. 0.016 × 0.75 = 0.012
		// s at 60 fps. A larger Speed therefore gives a longer smooth time and slower easing.
		m_orientationEA = CriticallyDampedSpring(m_orientationEA, m_desiredEA, ref m_smoothVelocity, Time.deltaTime * _actualSpeed);

        //smooth focal point in case we switch targets.
        var focalPoint = GetFocalPoint();
        // The Lerp factor is deltaTime × FocalPointTrackingSpeed, about 0.016 at 60 fps with speed
        // 1, so the point closes roughly 1.6% of the gap each frame.
        var smoothedFocalPoint = Vector3.Lerp(m_previousFocalPoint, focalPoint, Time.deltaTime * FocalPointTrackingSpeed);

		Quaternion currentOrientationX = Quaternion.AngleAxis(m_orientationEA.x, Vector3.right);
		Quaternion currentOrientationZ = Quaternion.AngleAxis(m_orientationEA.z, Vector3.forward);
		Quaternion currentOrientationY = Quaternion.AngleAxis(m_orientationEA.y, Vector3.up);

        // Rotations are applied in X, Z, Y order on top of the orientation in POV; changing the
        // order changes the view.
        pov.Orientation = POV.Orientation * currentOrientationX * currentOrientationZ * currentOrientationY;
        // The camera offset is ScreenViewOffset moved IdealDistance backwards along the view axis,
        // then rotated and added to the focal point.
        pov.Position = smoothedFocalPoint + pov.Orientation * (ScreenViewOffset + Vector3.forward * -IdealDistance);
        pov.FOV = FOV;

        m_previousFocalPoint = smoothedFocalPoint;
		// Once cleared, the desired angles fall back to zero next frame unless new input or
		// FaceDirection sets them again.
		angleZ = 0;
		angleX = 0;
		angleY = 0;
		
		return pov;
	}

	protected override void OnStart ()
	{
			base.OnStart ();
			// Snapping the current angles to the desired ones means the first frame starts without
			// easing lag.
			m_orientationEA = m_desiredEA;
	}
	
	private Vector3 CriticallyDampedSpring(Vector3 _target, Vector3 _current, ref Vector3 _velocity, float _timeStep)
	{
		return Vector3.SmoothDamp(_target, _current, ref _velocity, _timeStep);
	}

    public override void FaceDirection(Vector3 direction)
    {
		// eulerAngles come back in the 0 to 360 range, and SmoothDamp eases each component as a
		// plain number.
		m_desiredEA = Quaternion.LookRotation(direction).eulerAngles;
		angleX = m_desiredEA.y;
		angleY = -m_desiredEA.x;
		angleZ = m_desiredEA.z;

    }
}
