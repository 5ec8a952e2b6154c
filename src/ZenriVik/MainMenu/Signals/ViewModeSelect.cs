using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	/// <summary>
	/// Asks the main menu to move on to mode select.
	/// </summary>
	public class ViewModeSelect : IStateSignal {
	}
}
