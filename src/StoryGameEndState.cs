/*
 * Handles the end of a story level: reloading the same level returns to gameplay, and loading the
 * next level goes to the level intro.
 */
using ZenriVik;
using ZenriVik.UI;

public class StoryGameEndState : GameEndState
{
    protected override void OnLevelReloaded()
    {
        base.OnLevelReloaded();
        GotoState(GameLogic.States.GamePlay);
    }

    protected override void OnNextLevelLoaded()
    {
        base.OnNextLevelLoaded();
        GotoState(GameLogic.States.LevelIntro);
    }
}
