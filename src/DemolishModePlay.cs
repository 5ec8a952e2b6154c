/*
 * Runs a timed demolish round as a play state. Smash and impact-score signals add points through
 * DemolishModeScoring and spawn floating score drops. Smashes also raise the multiplier and lift
 * debris without gravity for a while. Each frame OnExecute advances the countdown and updates
 * scoring, grade progress and the rampage HUD. Once no time remains, EndGame grades the score and
 * either shows the lose screen or records progress, uploads the score and shows the win screen,
 * then moves to "End". Scoring and the smash count are cleared on both entry and exit.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;
using System.Linq;
using System.Collections.Generic;
using System;

public class DemolishModePlay : BasePlayState
{
    [SerializeField] private DemolishEndLevelController _endLevelController;
    [SerializeField] RampageScoreDrop _dropPrefab;
    
    /// <summary>
    /// Count of smashed objects this round, shown on the end screen.
    /// </summary>
    private int m_smashCount = 0;

    

    public float SmashForce = 1;

    // For testing
    [ExposedMethod("ShakeScore")]
    public string TestShakeScore = "Shake Score";

    private readonly DemolishModeScoring _scoring = new DemolishModeScoring();
    private readonly CountdownTimer m_timer = new CountdownTimer();

    protected override void OnInit()
    {
        base.OnInit();
        AddSignalHandler<SmashableSmashedSignal>(OnSmashableSmashed);
        AddSignalHandler<RampageImpactScoreSignal>(OnInfectedObjectScore);

    }

    protected override void OnRestartLevelRequested(Engine.Systems.FSM.IStateSignal stateSignal)
    {
        base.OnRestartLevelRequested(stateSignal);
        
        Game.HUDView.RampageHUD.Hide();
        m_timer.StopTimer();
        
    }

    protected override void OnReturnToMenuRequested(Engine.Systems.FSM.IStateSignal stateSignal)
    {
        base.OnReturnToMenuRequested(stateSignal);

        m_timer.StopTimer();
    }

    public DemolishLevelAsset CurrentLevel()
    {
        return Game.GameModes.CurrentLevel as DemolishLevelAsset;
    }

    /// <summary>
    /// The thresholds are searched for the first one at or below the current score; the threshold
    /// before it is the next one up. For example, with Scores {10000, 5000, 2000} and a score of
    /// 6500, the pair is 5000 and 10000, giving 1500/5000 of the way. No match, or a match at index
    /// 0, gives 0.
    /// </summary>
    private void UpdateGradeProgress()
    {
        var level = CurrentLevel();
        var scores = level.Scoring.Scores.ToList();
        int insideCurrentIndex = scores.FindIndex(score => score <= _scoring.Score);
        int outsideCurrentIndex = Math.Max(0, insideCurrentIndex - 1);
        float currentScorePct = (insideCurrentIndex < 0 || outsideCurrentIndex == insideCurrentIndex) ? 0 :
            (_scoring.Score - scores[insideCurrentIndex]) / (scores[outsideCurrentIndex] - scores[insideCurrentIndex]);

        Game.HUDView.RampageHUD.Grades.ProgressPct = currentScorePct;
        var grade = level.Scoring.GradeScore(_scoring.Score);
        Game.HUDView.RampageHUD.Grades.Show(grade);
    }

    [Obsolete("Abandoned alternative method.")]
    private void ReactToSmashedObject(ISmashable smashable, Transform smashedRoot)
    {
        Game.Bread.Camera.ShakeCamera.PlayShake(1.0f, 0.1f, 0.45f);

        var rbs = smashedRoot.GetComponentsInChildren<Rigidbody>();

        foreach (var rb in rbs)
        {
            var relativeOut = smashable.Smasher.transform.TransformDirection(smashable.Smasher.relativeVelocity);
            rb.AddForce(relativeOut.normalized * SmashForce, ForceMode.Impulse);
        }
    }

    private IEnumerator SmashTimeWarpRoutine(Transform smashedRoot)
    {
        // The name is captured before any waiting so the warning below does not depend on the root
        // afterwards.
        string nm = smashedRoot.gameObject.LongName();
        yield return null;

        Game.Bread.Camera.ShakeCamera.PlayShake(1.0f, 0.1f, 0.45f);

        var rbs = smashedRoot.GetComponentsInChildren<Rigidbody>();

        foreach (var rb in rbs)
        {
            // Debris gets an upward impulse and floats without gravity.
            rb.AddForce(Vector3.up, ForceMode.Impulse);

            rb.useGravity = false;
        }

        // After 2 seconds gravity is restored. Bodies destroyed in the meantime are skipped, with
        // one warning per routine.
        yield return new WaitForSeconds(2);

        foreach (var rb in rbs)
        {
            if (!rb)
            {
                if (nm != null)
                {
                    Debug.LogWarning("Destroyed RB for \"" + nm + "\"");
                    nm = null;
                }
                continue;
            }
            rb.useGravity = true;
        }
    }

    private void OnInfectedObjectScore(Engine.Systems.FSM.IStateSignal signal)
    {
        var typedSignal = (RampageImpactScoreSignal)signal;
        // Impact scores add 500 points but leave the multiplier and smash count unchanged.
        AddHitScore(typedSignal.ImpactPosition, 500);
    }

    void OnSmashableSmashed(Engine.Systems.FSM.IStateSignal stateSignal)
    {
        var signal = (SmashableSmashedSignal)stateSignal;

        AddHitScore(signal.New.position, 500);

        // Only smashes raise the multiplier and count toward m_smashCount.
        _scoring.AddMultiplier(1f);
        m_smashCount++;

        StartCoroutine(SmashTimeWarpRoutine(signal.New));
    }

    void AddHitScore(Vector3 position, int points)
    {
        _scoring.AddScore(points);
        var drop = Instantiate(_dropPrefab);
        drop.Score = points;
        drop.transform.position = position;
        // The drop is turned to the camera's yaw only, so it faces the camera without tilting.
        var camRotation = ZenriVik.LTGame.Instance.MainCamera.transform.rotation.eulerAngles;
        camRotation.x = 0;
        camRotation.z = 0;
        drop.transform.rotation = Quaternion.Euler(camRotation);
        drop.Propell(Vector3.up);
    }

    protected override void OnEnter()
    {
        // Scoring and the smash count are cleared before base.OnEnter runs.
        Reset();
        base.OnEnter();

        var level = Game.GameModes.Get<DemolishModeAsset>()[Game.SceneManager.LoadedLTVenue.Value];
        if (level == null)
        {
            throw new System.Exception("Attempting to run a demolish level without a loaded demolish level asset.");
        }

        // The countdown length comes from the demolish asset for the loaded venue; a missing asset
        // throws.
        m_timer.Duration = level.Time;
        m_timer.StartTimer();

        Game.HUDView.StatsBar.GripMeterAnimator.Reveal(false);
        Game.HUDView.StatsBar.GripMeterRoot.SetActive(false);
        Game.HUDView.StatsBar.EdibilityRoot.SetActive(false);

        Game.HUDView.RampageHUD.Reset();
        Game.HUDView.RampageHUD.Reveal();
        Game.CurrentLevel.Bread.GrabTimeEnabled = false;
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        // The timer is updated before RemainingTime is read, so this frame's elapsed time is
        // included.
        m_timer.Update();

        float remainingTime = m_timer.RemainingTime;

        if (remainingTime > 0)
        {
            _scoring.Execute();

            UpdateGradeProgress();

            // Adding one second makes the shown number match the ceiling of the remaining time.
            // With 4.3 s left, roundedTime is 5.3, the text shows "5", and the countdown is
            // visible because 5.3 is at most 6, i.e. 5 s or less remain.
            float roundedTime = remainingTime + 1.0f;

            var hud = Game.HUDView.RampageHUD;
            hud.CountdownTimer.Time = roundedTime;
            
            // countdown is visible iff we are under 5 seconds remaining
            bool countdownIsVisible = roundedTime <= 6f;
            hud.CountdownTimer.FiveSecondsLeftCountdownText.enabled = countdownIsVisible;

            // animate if we're visible
            if (countdownIsVisible)
            {
                // Fraction of the current second already elapsed. With 4.3 s left it is 5 − 4.3 =
                // 0.7, so the scale curve runs from 0 to near 1 within each second.
                var countdownAlpha = (Mathf.CeilToInt(m_timer.RemainingTime)) - m_timer.RemainingTime;

                var timeScale = hud.CountdownTimer.ScaleCurve.Evaluate(countdownAlpha);
                hud.CountdownTimer.FiveSecondsLeftCountdownText.transform.localScale = Vector3.one * timeScale;
                hud.CountdownTimer.FiveSecondsLeftCountdownText.text = Mathf.Floor(roundedTime).ToString("0");
            }

            hud.RampageCommitedScore.Score = (int)_scoring.CommitedScore;
            hud.RampageComboBaseScore.Score = (int)_scoring.CurrentComboScore;
            hud.RampageMultiply.Score = (int)_scoring.CurrentMultiplier;
            hud.SetTimerPercentage(_scoring.CurrentComboTimeoutPercentage);
        }
        else
        {
            EndGame();
        }
    }

    private void OnWon(EGrades grade, int score, LTVenue? newlyUnlocked)
    {
        LTVenue venue = ZenriVik.LTGame.Instance.CurrentLevel.Venue;
        ZenriVik.LTGame.Events.Raise(ZenriVik.GameEvents.LevelWon, new Dictionary<string, object>
        {
            {"venue", venue},
            {"grade", grade},
            {"score", score}
        });
        _endLevelController.ShowWinScreen(newlyUnlocked, venue);

        AttemptTransition("End");
    }

    private void OnLost()
    {

        RaiseLoseEvent();

        _endLevelController.ShowLoseScreen(0);

        AttemptTransition("End");        
    }

    private void EndGame()
    {
        GameManager.Instance.inGame = false;

        var game = ZenriVik.LTGame.Instance;

        // The session is ended before the venue and grade are read from it.
        ZenriVik.LTGame.Instance.Session.Level.End();
        GameManager.Instance.ShowControlOverlays = false;

        LTVenue venueId = game.Session.Level.LTVenue;
        long rampageScore = _scoring.Score;

        var level = game.GameModes.Get<DemolishModeAsset>()[venueId];
        var grade = level.Scoring.GradeScore(rampageScore);

        Debug.Log(rampageScore);

        _endLevelController.EndScreenUI.SetLabelsToScores(grade, m_smashCount, rampageScore);

        // A failing grade goes to the lose screen without recording progress or uploading a score.
        if (Grades.IsFail(grade))
        {
            OnLost();
        }
        else
        {
            // Unlocked venues are captured before the clear is recorded, so the newly unlocked
            // venue can be found by comparison.
            LTVenue[] originallyUnlocked = GetUnlockedVenues(LTGameMode.Demolish);
            LTProgress.OnDemolishLevelCleared(venueId, grade, rampageScore);
            BasePlayState.UploadScore((int)rampageScore);
            OnWon(grade, (int)rampageScore, GetNewlyUnlockedVenue(originallyUnlocked, LTGameMode.Demolish));
            GameServices.Get<AchievementsService>().OnDemolishLevelCleared(venueId, grade);
        }

        
    }

    protected override void OnExit() {
        base.OnExit();
        Reset();
    }

    private void Reset() {
        _scoring.Clear();
        m_smashCount = 0;
    }

    /// <summary>
    /// Loading a level while playing sends the machine back to "Intro".
    /// </summary>
    protected override void OnLevelLoaded(LTVenue venue, LTGameMode mode) {
        AttemptTransition("Intro");
    }
}
