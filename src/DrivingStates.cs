/*
 * Names the driving states and gives every concrete driving state a shared base holding the driver
 * and road it acts on.
 */
using Engine.Systems.FSM;

public enum DrivingStates
{
	Driving,
	HittingBump,
	ApproachingBump,
	Fuck,
	Jump,
    Flying,
	Winning
}

public abstract class BaseDrivingState : State<DrivingStates>
{
    public BobTheDriver Driver;
    public DynamicRoad Road;

    public BaseDrivingState(BobTheDriver driver, DynamicRoad road)
    {
        Driver = driver;
        Road = road;
    }
}
