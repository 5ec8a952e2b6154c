/*
 * Runs the countdown that precedes a circuit run. On entry the bread is frozen as kinematic, all
 * checkpoints are reset with the first active, the HUD timers are zeroed and revealed in turn, and
 * a repeating timer starts. Each expiry beeps and shows the remaining count. After m_introCounts
 * expiries it shows GO, unfreezes the bread and jumps to CircuitModePlay. Meanwhile OnExecute
 * blends the intro dolly camera in and tilts the play camera in step with overall countdown
 * progress.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Core;

public class CircuitModeCountdown : ZenriVik.GameState
{
    private float m_initialCameraPitch;
    private bool m_showBestTime;
    private int m_introCount;
    private CountdownTimer m_introCountdown;

    [SerializeField]
    private float m_introIntervalsSec = 1f;

    [SerializeField]
    private int m_introCounts = 5;

    protected override void OnInit()
    {
        base.OnInit();

        // The timer and its handler are made once; OnEnter resets the duration and restarts the
        // timer on each entry.
        m_introCountdown = new CountdownTimer(m_introIntervalsSec);
        m_introCountdown.Expired += OnIntroCounterExpired;
    }

    private void OnIntroCounterExpired()
    {
        m_introCount++;
        // With m_introCounts at 5, expiries one to four display 4, 3, 2 and 1, and the fifth
        // expiry reaches the else branch.
        if( m_introCount < m_introCounts )
        {
            AudioService.PlayUISound( "CircuitCountdownBeep" );
            Game.HUDView.CircuitHUD.CountdownUI.DisplayText = ( m_introCounts - m_introCount ).ToString();
            m_introCountdown.Reset();
            m_introCountdown.StartTimer();
        }
        else
        {
            var sound = AudioService.PlayUISound( "CircuitCountdownBeep" );
            // The final beep uses the same sound at a higher pitch to mark the start.
            sound.Pitch = 1.5f;

            Game.HUDView.CircuitHUD.TimeUI.Time = 0f;
            Game.HUDView.CircuitHUD.CountdownUI.DisplayText = "GO!";
            Game.Bread.Model.IsKinematic = false;
            // This goes straight to CircuitModePlay by state id rather than through a named
            // transition.
            GotoState( GameLogic.States.CircuitModePlay );

        }

    }


    protected override void OnEnter()
    {
        base.OnEnter();
        Game.Bread.Model.IsKinematic = true;

        var introCircuitCam = Game.Bread.Camera.GetModifier<CircuitIntroDollyCamera>();

        if( introCircuitCam != null )
        {
            introCircuitCam.IsActive = true;
        }

        // Set up timers
        m_introCount = 0;
        // Re-read from the serialized field on every entry, so inspector changes apply on the next
        // countdown.
        m_introCountdown.Duration = m_introIntervalsSec;
        m_introCountdown.Reset();
        m_introCountdown.StartTimer();


        // reset checkpoints

        var cpList = FindObjectOfType<CheckpointList>();
        // Deactivates every checkpoint, so a restart starts from a clean slate before the first
        // one is activated.
        foreach( CheckpointMarkupBase cp in cpList )
        {
            cp.Deactivate();
        }


        var firstPoint = cpList.First;
        firstPoint.Activate();
        var secondPoint = cpList.NextCheckpoint( firstPoint );

        // On a circuit with a single checkpoint there is no next one to highlight.
        if( secondPoint != null )
        {
            secondPoint.HighlightAsNext();
        }

        // Update HUD
        Game.HUDView.CircuitHUD.HideTimers( false );
        Game.HUDView.CircuitHUD.HideResetUI(false);
        m_introCountdown.Reset();

        var currentVenue = Game.Levels.Current.Venue;

        // A best time is shown only once the level has been finished; otherwise it reads 0.
        m_showBestTime = LTProgress.HasFinishedCircuitLevel(currentVenue);
        Game.HUDView.CircuitHUD.BestTimeUI.Time = m_showBestTime ? LTProgress.GetBestGradeFloatAttributeForLevel( currentVenue, Game.CurrentMode, LTPlaySessionAttribute.BestTime ) : 0f;
        Game.HUDView.CircuitHUD.TimeUI.Time = 0f;


        // The starting pitch is stored so that OnExecute interpolates from it rather than
        // compounding each frame.
        m_initialCameraPitch = Game.Bread.Camera.PlayCamera.angleY;
        Game.Bread.Camera.GetComponentInChildren<CircuitIntroDollyCamera>().Contribution = 0f;

        StartCoroutine( RevealUIRoutine() );
    }

    private IEnumerator RevealUIRoutine()
    {
        // Each piece of HUD is revealed 0.2 seconds after the previous one. The best time step,
        // with its delay, is skipped when it is hidden.
        if( m_showBestTime )
        {
            yield return new WaitForSeconds( 0.2f );
            Game.HUDView.CircuitHUD.BestTimeUI.Reveal(false);
        }

        yield return new WaitForSeconds( 0.2f );
        Game.HUDView.CircuitHUD.TimeUI.Reveal( false );

        yield return new WaitForSeconds( 0.2f );
        Game.HUDView.CircuitHUD.ResetUIAnimator.Reveal( false );
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        m_introCountdown.Update();

        // This measures progress over the whole countdown. With an interval of 1, 5 counts, 2
        // expiries and 0.5 elapsed, the result is 2.5 / 5 = 0.5, so the dolly contributes half and
        // the pitch sits 5 above its start.
        float blend = Mathf.Clamp01( (m_introCount * m_introIntervalsSec + m_introCountdown.ElapsedTime) / ( m_introCounts * m_introIntervalsSec ) );
        Game.Bread.Camera.GetComponentInChildren<CircuitIntroDollyCamera>().Contribution = blend;
        Game.Bread.Camera.SwayCamera.Influence = 1f - blend; // Need to do this because CircuitHUD.OnExecute also sets the influence to 1 ( to display the laps camera sway ).
        Game.Bread.Camera.PlayCamera.angleY = Mathf.Lerp( m_initialCameraPitch, m_initialCameraPitch + 10f, blend );
    }

    protected override void OnExit()
    {
        base.OnExit();

        // Leaves the dolly camera at full contribution and stops the timer, so it cannot expire
        // after the state ends.
        Game.Bread.Camera.GetComponentInChildren<CircuitIntroDollyCamera>().Contribution = 1f;
        m_introCountdown.StopTimer();
    }
}
