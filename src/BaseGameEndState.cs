// BaseGameEndState

using UnityEngine;
using ZenriVik.Services;


/// <summary>
/// Runs a level's end screen and its restart, next level and menu buttons. On entry it shows the
/// cursor and slows the game to a tenth of normal speed, scaling the physics step to match. Each of
/// the three signal handlers first restores normal time, then starts a load whose callback moves
/// the state machine on. A restart fires "Play" and a next level fires "Intro", so the target state
/// depends on the transitions GameLogic declares for the current state.
/// </summary>
public abstract class BaseGameEndState: ZenriVik.GameState
{
    private void ResetTimeScales()
    {
        // These are absolute values rather than an undo of the entry scaling, so normal speed
        // comes back however many times the scales were changed.
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
    }
    protected override void OnInit()
    {
        base.OnInit();

        AddSignalHandler<RestartLevelSignal>( OnRestartLevelRequested );
        AddSignalHandler<NextLevelSignal>( OnNextLevelRequested );
        AddSignalHandler<ReturnToMenuSignal>( OnReturnToMenuRequested );
    }

    private void OnReturnToMenuRequested(Engine.Messaging.ISignal stateSignal)
    {
        ResetTimeScales();

        GameManager.Instance.AbandonLevel();
        GameServices.Get<ILevelTransition>().TransitionToMenu(1f, 2f, OnMainMenuLevelLoaded);
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        Game.Cursor.Visible = true;

        Time.timeScale = 0.1f;
        // This multiplies the current step: 0.02 becomes 0.002. Physics then still takes 0.1 /
        // 0.002 = 50 steps per real second, the same as 1 / 0.02 at full speed.
        Time.fixedDeltaTime *= Time.timeScale;
    }

    protected override void OnExit()
    {
        base.OnExit();

        Game.Cursor.Visible = true;
        ZenriVik.LTGame.Instance.MasterCamera.UnityCamera.enabled = true;
        // Replay, next level or the menu: the end screens go away with the state.
        foreach (var screen in FindObjectsOfType<EndScreenAnimator>()) screen.Hide();
    }

    private void OnNextLevelRequested(Engine.Messaging.ISignal stateSignal)
    {
        ResetTimeScales();

        var nextVenueNullable = LTProgress.GetNextVenue(Game.Session.Level.LTVenue);
        // When no venue follows this one, the request is only logged and the state stays put,
        // although time has already been set back to normal.
        if (!nextVenueNullable.HasValue)
        {
            Debug.Log("Not Implemented.");
            return;
        }
        var mode = ZenriVik.LTGame.Instance.Session.Level.GameMode;
        Debug.LogFormat("Loading Next Level: \"{0}\"-\"{1}\"", nextVenueNullable.Value.ToString(), mode.ToString());
        GameServices.Get<ILevelTransition>().TransitionTo(nextVenueNullable.Value, mode, 0.5f, 2f, OnNextLevelLoaded);
    }

    private void OnRestartLevelRequested(Engine.Messaging.ISignal stateSignal)
    {
        ResetTimeScales();

        GameManager.Instance.AbandonLevel();
        GameManager.Instance.RestartLevel( OnLevelReloaded );
    }

    private void OnLevelReloaded()
    {
        Game.CurrentLevel.ResumeControl();
        AttemptTransition( "Play" );
    }

    private void OnNextLevelLoaded()
    {
        Game.CurrentLevel.AquireControl();
        AttemptTransition( "Intro" );
    }

    private void OnMainMenuLevelLoaded()
    {
        ZenriVik.LTGame.MainMenuLogic.StateMachine.Goto( ZenriVik.UI.MainMenuStates.Community, false );
        GotoState( GameLogic.States.MainMenu );
    }


}
