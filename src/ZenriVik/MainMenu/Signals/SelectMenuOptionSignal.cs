/*
 * A state signal that carries the main-menu option that was selected.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	public class SelectMenuOptionSignal : IStateSignal {
		public MainMenuOption Option;

		public SelectMenuOptionSignal(MainMenuOption menuOption) {
			Option = menuOption;
		}
	}
}
