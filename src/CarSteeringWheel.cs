/*
 * TurnAngle's setter writes its value straight into the local Z rotation. Update recomputes the
 * stored angle every frame as the negated change in local Z since Start.
 */
using UnityEngine;

public class CarSteeringWheel : MonoBehaviour
{
    private Rigidbody _rigidBody;

    private float _turnAngle;
    public float TurnAngle
    {
        get { return _turnAngle; }
        set
        {
            _turnAngle = value;
            var rot = transform.localEulerAngles;
            rot.z = value;
            transform.localEulerAngles = rot;
        }
    }

    private float _initialRotation;

    void Start()
    {
        _initialRotation = transform.localEulerAngles.z;
    }

    void Update()
    {
        // Unity reports Euler angles from 0 to 360, so values above 180 are wrapped: with a start
        // of 0 and Z at 350, angle becomes -10 and TurnAngle 10.
        var angle = transform.localEulerAngles.z - _initialRotation;
        if (angle > 180)
            angle = angle - 360;
        _turnAngle = -angle;
    }
}
