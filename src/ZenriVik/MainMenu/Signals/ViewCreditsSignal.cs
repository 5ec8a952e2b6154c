using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	/// <summary>
	/// Asks the main menu to show the credits.
	/// </summary>
	public class ViewCreditsSignal : IStateSignal {
	}
}
