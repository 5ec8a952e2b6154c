namespace ZenriVik
{
	/// <summary>
	/// The gamepad button icons shown.
	/// </summary>
	public enum GamepadIcons
	{
		XBox360 = 0,
		PlayStation4 = 1
	}
}
