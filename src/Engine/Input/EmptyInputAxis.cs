/*
 * An axis that always reads zero. Its state is one static AxisState shared by every instance.
 */
namespace Engine.Input
{
	public class EmptyInputAxis : IInputAxis
	{
		public EmptyInputAxis() {}

		public float Value
		{
			get { return 0f; }
		}

		public void Sample()
		{
		}

		private static AxisState s_dummyAxis = new AxisState();
		
		public AxisState GetState { get { return s_dummyAxis; } }
	}
}
