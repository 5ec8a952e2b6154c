using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	/// <summary>
	/// Asks the main menu to start the tutorial.
	/// </summary>
	public class StartTutorialSignal : IStateSignal {
	}
}
