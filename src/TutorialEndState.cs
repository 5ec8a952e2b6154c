/*
 * Handles the end of the tutorial: a reload returns to tutorial play and the next level goes to
 * the level intro. Loading the main menu puts the menu's own state machine on mode select before
 * this machine enters its main-menu state, without calling the base handler.
 */
using ZenriVik;
using ZenriVik.UI;

public class TutorialEndState : GameEndState
{
    protected override void OnLevelReloaded()
    {
        base.OnLevelReloaded();
        GotoState(GameLogic.States.TutorialPlay);
    }

    protected override void OnNextLevelLoaded()
    {
        base.OnNextLevelLoaded();
        GotoState(GameLogic.States.LevelIntro);
    }

    protected override void OnMainMenuLevelLoaded()
    {
        LTGame.MainMenuLogic.StateMachine.Goto(MainMenuStates.ModeSelect, true);
        GotoState(GameLogic.States.MainMenu);
    }
}
