// CircuitModeEndState

using UnityEngine;

using ZenriVik.UI;

/// <summary>
/// After the base handling, a restart fires "Play" (to the countdown) and a next level fires
/// "Intro".
/// </summary>
public class CircuitModeEnd : ZenriVik.GameEndState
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
}
