/*
 * A Steam controller device whose buttons and axes are looked up by these names.
 */
namespace Engine.Input.Devices.Controllers.SteamController
{
	public interface ISteamController : IDevice
	{
		IInputButton Button(Buttons button);
		IInputAxis Axis1(Axis1D axis);
		IInputAxis2D Axis2(Axis2D axis);
	}
}
