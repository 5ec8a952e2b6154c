namespace Engine.Input
{
	public partial class InputKeySignals
	{
		/// <summary>
		/// Never triggers: Held hands out no signal.
		/// </summary>
		public partial class HeldSignal
		{
			public bool IsTriggering
			{
				get { return false; }
			}
		}
	}
}
