/*
 * Drives a hinge joint's motor speed from this object's z rotation, so the object works as a dial.
 * Start places the dial and sets the minimum speed. On frames where the rotation changed, Update
 * clamps the dial between two angle limits and maps it linearly onto the speed range. When the
 * timer is enabled, Update also starts a timer, and when it runs out the motor falls back to the
 * minimum speed.
 */
using UnityEngine;

public class RotationSpeedDial : MonoBehaviour {

    [SerializeField] private HingeJoint _controlledHinge;
    [SerializeField] private float _minSpeed;
    [SerializeField] private float _maxSpeed;
    [SerializeField] private float _spinTime;

    [SerializeField] private Vector3 _startDialRotation;
    [SerializeField] private float _dialStart;
    [SerializeField] private float _dialEnd;

    [SerializeField] private bool _limitedSpinTime = true;
    private float _speedDifference;
    private JointMotor _motor;

    private float _spinTimer = 0;

    private float _previousRotationZ;
	void Start () {
	    transform.rotation = Quaternion.Euler(_startDialRotation);
        _speedDifference = _maxSpeed - _minSpeed;
        _motor = _controlledHinge.motor;
        _motor.targetVelocity = _minSpeed;
        // JointMotor is a struct, so edits to _motor take effect only once it is assigned back to
        // the hinge; Update follows the same pattern.
        _controlledHinge.motor = _motor;
        _previousRotationZ = transform.eulerAngles.z;
	
	}
	
	void Update () {
        if (System.Math.Abs(_previousRotationZ - transform.rotation.z) > .0001)
        {
            // Angles below the start snap to the start, and so do angles past the end that are
            // closer to the start by wrapped angle.
            if (transform.eulerAngles.z < _dialStart || (transform.eulerAngles.z > _dialEnd &&
                Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, _dialStart)) < Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, _dialEnd))))
            {
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, _dialStart);
            }

            if (transform.eulerAngles.z > _dialEnd)
            {
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, _dialEnd);
            }
            // With start 0 and end 270, an angle of 135 gives 0.5, so the velocity is halfway
            // between minimum and maximum.
            float dialPosition = ((float)transform.eulerAngles.z - _dialStart) / (_dialEnd - _dialStart);

            var newVelocity = _minSpeed + (_speedDifference * dialPosition);
            _motor.targetVelocity = newVelocity;
            _controlledHinge.motor = _motor;
            _previousRotationZ = transform.rotation.z;
            if (_spinTimer <= 0 && _limitedSpinTime)
            {
                _spinTimer = _spinTime;
            }
        }
        if (_spinTimer > 0 && _limitedSpinTime)
        {
            _spinTimer -= Time.deltaTime;
            if (_spinTimer <= 0)
            {
                _motor.targetVelocity = _minSpeed;
                _controlledHinge.motor = _motor;
            }
        }
	}
}
