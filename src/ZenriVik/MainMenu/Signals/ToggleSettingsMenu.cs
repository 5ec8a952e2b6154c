using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	/// <summary>
	/// Asks to open the settings or pause overlay, or to close it if it is open.
	/// </summary>
	public class ToggleSettingsMenu : IStateSignal {
	}
}
