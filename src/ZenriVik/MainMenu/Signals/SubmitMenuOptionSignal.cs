/*
 * A state signal that carries the main-menu option that was submitted.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals {
	public class SubmitMenuOptionSignal : IStateSignal {
		public MainMenuOption Option;

		public SubmitMenuOptionSignal(MainMenuOption menuOption) {
			Option = menuOption;
		}
	}
}
