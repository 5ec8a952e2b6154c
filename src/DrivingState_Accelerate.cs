/*
 * Starts accelerating with the clutch released, then schedules a move to the HittingBump state.
 */
using UnityEngine;

public class DrivingState_Accelerate : BaseDrivingState
{
	public DrivingState_Accelerate(BobTheDriver driver, DynamicRoad road) : base(driver, road)
	{
	}

	protected override void OnEnter()
	{
		base.OnEnter();
		Driver.IsAccelerating = true;
		Driver.IsClutching = false;

		// A new delay between 8 and 18 seconds is drawn on each entry.
		float nextBumpTime = Random.Range(8f, 18f);
		Scheduler.Schedule(() =>
		{
			GotoState(DrivingStates.HittingBump, false);
		},nextBumpTime);
	}
}
