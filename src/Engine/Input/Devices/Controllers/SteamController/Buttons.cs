/*
 * Names for a Steam controller's buttons, its one-dimensional axes and its left and right
 * two-dimensional controls, as ISteamController looks them up.
 */
namespace Engine.Input.Devices.Controllers.SteamController
{
	public enum Buttons
	{
		Button0,
		Button1,
		Button2,
		Button3,
		Touch0,
		Touch1,
		Touch2,
		Touch3,
		Menu,
		Steam,
		Escape,
		LeftClick,
		RightClick,
		LeftBumper,
		RightBumper,
		LeftTrigger,
		RightTrigger,
		BackLeft,
		BackRight
	}

	public enum Axis1D
	{
		LeftX,
		LeftY,
		RightX,
		RightY
	}

	public enum Axis2D
	{
		Left,
		Right
	}
}
