/*
 * Ties the front axle's turn angle to the steering wheel and makes the road's sideways offset
 * wander. Start records the starting PositionOffset.z and schedules AdjustDisplacement after one
 * second. That method picks a new target and reschedules itself after a random interval from
 * SideDriftAdjustIntervalSec. Update eases PositionOffset.z toward the target, and DynamicRoad
 * then uses it to place the car or the road.
 */
using UnityEngine;
using System.Collections;

public class RunningCar : MonoBehaviour
{
    public CarBody Body;
    public CarAxel FrontAxel;
    public CarAxel RearAxel;
    public CarSteeringWheel SteeringWheel;
    public DynamicRoad Road;
    public float IdealRoadOffset = 25.5f;

    [SerializeField]
    public AnimationCurve _turnAngleToPositionOffset;
    public float MinTurnAngle;
    public float MaxTurnAngle;

    public float MaxSideDisplacement;
    public float SideDriftSpeed = 1.0f;
    public FloatRange SideDriftAdjustIntervalSec;

    public MeshRenderer LeftTailLight;
    public MeshRenderer RightTailLight;

    // Specify the random interval period between hitting speed bumps
    public FloatRange SpeedBumpIntervalRange;

    private float _desiredSideDisplacement;
    private float _initialSideDisplacement;

    // Use this for initialization
    void Start()
    {
        _initialSideDisplacement = Road.PositionOffset.z;
        Invoke("AdjustDisplacement", 1.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (SteeringWheel != null && FrontAxel != null)
        {
            FrontAxel.TurnAngle = SteeringWheel.TurnAngle;
            // Lerp by deltaTime times SideDriftSpeed closes a fraction of the gap each frame,
            // about 1.7% at 60 fps and speed 1. Drift only happens while both SteeringWheel and
            // FrontAxel are set.
            Road.PositionOffset.z = Mathf.Lerp(Road.PositionOffset.z, _desiredSideDisplacement, Time.deltaTime * SideDriftSpeed);
        }
    }

    private void AdjustDisplacement()
    {
        // The offset drawn from 0 to MaxSideDisplacement goes through RandomSign and is then added
        // to the starting offset, not to the current one.
        _desiredSideDisplacement = _initialSideDisplacement + Random.Range(0.0f, MaxSideDisplacement).RandomSign();
        var adjustInterval = Random.Range(SideDriftAdjustIntervalSec.Start, SideDriftAdjustIntervalSec.End);
        Invoke("AdjustDisplacement", adjustInterval);
    }

    /// <summary>
    /// Waits a random time from SpeedBumpIntervalRange, then fires the body's bump animation,
    /// repeating until the coroutine is stopped.
    /// </summary>
    private IEnumerator BumpsRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(SpeedBumpIntervalRange.Start, SpeedBumpIntervalRange.End));
            Body.HitBump();
        }
    }
}
