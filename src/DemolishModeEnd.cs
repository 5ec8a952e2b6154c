/*
 * End state for demolish levels: a reload returns to "Play", a newly loaded level goes to "Intro",
 * and leaving hides the rampage HUD.
 */
using UnityEngine;
using ZenriVik;

public class DemolishModeEnd : GameEndState
{
    protected override void OnLevelReloaded()
    {
        base.OnLevelReloaded();

        AttemptTransition("Play");
    }
    protected override void OnNextLevelLoaded()
    {
        base.OnNextLevelLoaded();

        AttemptTransition("Intro");
    }

    protected override void OnExit()
    {
        base.OnExit();

        Game.HUDView.RampageHUD.Hide();
    }
}
