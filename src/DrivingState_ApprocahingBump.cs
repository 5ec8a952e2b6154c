/*
 * Runs a timed bump sequence: acceleration stops on entry, then the clutch engages, the tail
 * lights brighten and the road slows, and finally the car body hits the bump before lights and
 * speed are restored and the state returns to Driving.
 */
using UnityEngine;

public class DrivingState_ApprocahingBump : BaseDrivingState
{
    public DrivingState_ApprocahingBump(BobTheDriver driver, DynamicRoad road) : base(driver, road)
	{
	}

	protected override void OnEnter()
	{
		base.OnEnter();
        Driver.IsAccelerating = false;

        Scheduler.Schedule(() =>
        {
            Driver.IsClutching = true;

            Color c = new Color(1f, 0f, 0f, 1f);
            Driver.Car.LeftTailLight.material.SetColor("_EmissionColor", c);
            Driver.Car.RightTailLight.material.SetColor("_EmissionColor", c);

            Road.MovementSpeed = 100f;
        }, .4f);

        Scheduler.Schedule(() =>
        {
            Driver.Car.Body.HitBump();
            // Nested so the restore runs one second after the bump, about 2.5 seconds after entry.
            Scheduler.Schedule(() =>
            {
                Color c1 = new Color(.5f, 0f, 0f, 1f);
                Driver.Car.LeftTailLight.material.SetColor("_EmissionColor", c1);
                Driver.Car.RightTailLight.material.SetColor("_EmissionColor", c1);
                Road.MovementSpeed = 150f;
                GotoState(DrivingStates.Driving, false);
            }, 1f);
        }, 1.5f);
    }
}
