/*
 * Registers two driving states once in Awake, starts the state machine and enters Driving, then
 * ticks it every frame. States must be added before Goto selects one.
 */
using Engine.Systems.FSM;
using UnityEngine;
public class DrivingSteering : MonoBehaviour
{
    public BobTheDriver Driver;
    public DynamicRoad Road;
	private StateMachine<DrivingStates, BaseDrivingState> _stateMachine = new StateMachine<DrivingStates, BaseDrivingState>();

	void Awake()
	{
		_stateMachine.AddState(DrivingStates.Driving, new DrivingState_Accelerate(Driver, Road));
		_stateMachine.AddState(DrivingStates.HittingBump, new DrivingState_ApprocahingBump(Driver,Road));
		_stateMachine.Run();
		_stateMachine.Goto(DrivingStates.Driving, false);
	}
	
	void Update()
	{
		_stateMachine.Update();
	}
}
