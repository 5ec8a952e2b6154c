/*
 * Pins the x component of the orbit angles to TiltAngle after the base start and every base
 * update.
 */
using UnityEngine;

public class IsometricCamera : OrbitCamera {

    public float TiltAngle = 53.130104f;

    protected override void OnStart() {

        base.OnStart();

        m_orientationEA.x = TiltAngle;
    }

    protected override void OnUpdate() {

        base.OnUpdate();

        m_orientationEA.x = TiltAngle;
    }
}
