/*
 * A context that holds whenever the game logic state machine is in MainMenu, whichever main-menu
 * screen is showing.
 */
using Engine;
using ZenriVik;

namespace ZenriVik.Contexts
{
    public class MainMenuContext : Context
    {
        public MainMenuContext()
        {
            AddCriteria(this.MainMenuCriteria);
        }

        CriteriaPredicate MainMenuCriteria = () => LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu;
    }
}
