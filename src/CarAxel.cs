/*
 * Each frame adds SpinRate degrees per second to an accumulated spin about SpinAxis. It then sets
 * the world rotation to that spin followed by a turn of 90 plus TurnAngle degrees about TurnAxis.
 */
using UnityEngine;

public class CarAxel : MonoBehaviour
{
    public float SpinRate;
    public float TurnAngle;
    public Vector3 SpinAxis = Vector3.right;
    public Vector3 TurnAxis = Vector3.forward;

    private float _spinPosition;

    void Update()
    {
        _spinPosition += SpinRate * Time.deltaTime;
        transform.rotation = Quaternion.AngleAxis(90 + TurnAngle, TurnAxis) * Quaternion.AngleAxis(_spinPosition, SpinAxis);
    }
}
