using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	/// <summary>
	/// Asks the main menu to open its overlay at Option.
	/// </summary>
	public class ShowSettingsMenu : IStateSignal {
		public OverlayMenuOptions Option;
	}
}
