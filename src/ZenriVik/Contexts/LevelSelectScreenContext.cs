/*
 * A context that holds only while the game logic is in MainMenu and the main-menu navigation is on
 * its LevelSelect state.
 */
using Engine;
using ZenriVik.UI;

namespace ZenriVik.Contexts
{
    public class LevelSelectScreenContext : Context
    {
        public LevelSelectScreenContext()
        {
            // Field initializers run before the constructor body, so the predicate is already
            // assigned here.
            AddCriteria(this.LevelSelectCriteria);
        }

        CriteriaPredicate LevelSelectCriteria = () =>
        {
            if (LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu)
            {
                MainMenuNavigation mmn = LTGame.MainMenuLogic;
                // With no navigation object, the context reports inactive instead of throwing.
                if (mmn == null)
                    return false;
                return mmn.StateMachine.CurrentState == MainMenuStates.LevelSelect;
            }
            return false;
        };
    }
}
