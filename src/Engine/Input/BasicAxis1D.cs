/*
 * A one-dimensional axis whose value is assigned directly, and Sample leaves it unchanged.
 */
namespace Engine.Input
{
	public class BasicAxis1D : IInputAxis
	{
		public BasicAxis1D() {}

		public float Value { get; set; }

		public void Sample() {}
	}
}
