using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	/// <summary>
	/// Asks the main menu to go back to the community screen.
	/// </summary>
	public class ViewCommunity : IStateSignal {
	}
}
