namespace Engine.Input
{
	/// <summary>
	/// The value of a one-dimensional axis at its last sample.
	/// </summary>
	public struct AxisState
	{
		public float Value { get; set; }
	}
}
