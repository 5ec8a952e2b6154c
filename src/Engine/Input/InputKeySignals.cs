/*
 * Groups key signal types, with a held signal requested through Held.
 */
namespace Engine.Input
{
	public partial class InputKeySignals
	{
		public InputKeySignals()
		{
		}

		public partial class HeldSignal : IInputSignal
		{
			public HeldSignal()
			{
			}
		}

		public HeldSignal Held(float duration = 0.0f)
		{
			return null;
		}
	}
}
