using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	/// <summary>
	/// Asks the level to open its pause overlay at Option.
	/// </summary>
	public class ShowPauseMenu : IStateSignal {
		public PauseMenuOptions Option;
	}
}
