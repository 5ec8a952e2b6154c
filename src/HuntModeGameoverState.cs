/// <summary>
/// Routes the hunt mode end screens onward: a replayed level goes straight back to hunt mode play,
/// while a next level first plays the hunt mode intro.
/// </summary>
public class HuntModeGameoverState : ZenriVik.GameEndState
{

    protected override void OnLevelReloaded()
    {
        base.OnLevelReloaded();
        GotoState(GameLogic.States.HuntModePlay);
    }

    protected override void OnNextLevelLoaded()
    {
        base.OnNextLevelLoaded();
        GotoState(GameLogic.States.HuntModeIntro);
    }
}
