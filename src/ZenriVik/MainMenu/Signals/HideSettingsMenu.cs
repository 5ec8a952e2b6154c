using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	/// <summary>
	/// Asks to close the open settings or pause overlay.
	/// </summary>
	public class HideSettingsMenu : IStateSignal {
	}
}
