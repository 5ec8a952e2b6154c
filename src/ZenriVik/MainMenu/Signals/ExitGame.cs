using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	/// <summary>
	/// Asks to quit the game; the menu asks the player first.
	/// </summary>
	public class ExitGame : IStateSignal {
	}
}
