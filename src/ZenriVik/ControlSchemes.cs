namespace ZenriVik
{
	/// <summary>
	/// How the player steers the bread; the settings' selector shows the first two.
	/// </summary>
	public enum ControlSchemes
	{
		KeyboardAndMouse = 1,
		Gamepad = 2,
		WorldTrigger,
		Slideboard
	}
}
