using Engine;
using UnityEngine;

/// <summary>
/// Orbits its target at Zoom distance. angleY is the pitch (negative looks down from above, as
/// the play cameras' -30), angleX the yaw and angleZ the roll; the view's angles ease toward them at Speed.
/// </summary>
public class OrbitCamera : ThirdPersonCamera
{
    public float Zoom = 10;
    public float FOV = 70;
    public float Speed = 8;
    public Vector3 ScreenViewOffset;

    protected Vector3 m_orientationEA;
    protected Vector3 m_desiredEA;
    protected Vector3 m_previousFocalPoint;

    /// <summary>
    /// The view's current angles: x pitch, y yaw, z roll.
    /// </summary>
    public Vector3 ViewAngle
    {
        get { return m_orientationEA; }
    }

    public void Yaw(float degrees)
    {
        angleX += degrees;
    }

    public void Orbit(Vector3 pitchYawRoll)
    {
        angleY += pitchYawRoll.x;
        angleX += pitchYawRoll.y;
        angleZ += pitchYawRoll.z;
    }

    public override Vector3 GetFocalPoint()
    {
        return target != null ? target.position : Vector3.zero;
    }

    public override void FaceDirection(Vector3 direction)
    {
        Vector3 ea = Quaternion.LookRotation(direction).eulerAngles;
        angleY = -ea.x;
        angleX = ea.y;
    }

    protected override void OnStart()
    {
        base.OnStart();
        m_desiredEA = new Vector3(-angleY, angleX, angleZ);
        m_orientationEA = m_desiredEA;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        m_desiredEA = new Vector3(-angleY, angleX, angleZ);
        float t = Time.deltaTime * Speed;
        m_orientationEA = new Vector3(Mathf.LerpAngle(m_orientationEA.x, m_desiredEA.x, t), Mathf.LerpAngle(m_orientationEA.y, m_desiredEA.y, t), Mathf.LerpAngle(m_orientationEA.z, m_desiredEA.z, t));
    }

    protected override POV CalculatePOV()
    {
        m_previousFocalPoint = GetFocalPoint();
        Quaternion orientation = Quaternion.Euler(m_orientationEA);
        return new POV(m_previousFocalPoint + orientation * (ScreenViewOffset + Vector3.forward * -Zoom), orientation, FOV);
    }
}
