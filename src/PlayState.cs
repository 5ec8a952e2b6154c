/*
 * Runs the main story gameplay state. It registers handlers for plate, lose, edibility, road-hit
 * and Bob signals, and each handler ends in a win, a loss, a restart or a scene change. OnExecute
 * updates the HUD clock each tick and reveals the toast prompt once the bread has enough toast
 * coverage. EndGame takes snapshots of unlocks before it records the cleared level and compares
 * them afterwards, so the win screen can name what was newly unlocked. GameManager.Instance.inGame
 * is the shared flag: EndGame and LoseGame clear it, and the handlers and tick logic only act
 * while it is set.
 */
using System.Linq;
using Engine.Systems.FSM;
using static GameLogic;
using UnityEngine;
using ZenriVik;

public class PlayState : BasePlayState
{
    public string CarCrashSceneName;

    protected override void OnInit()
    {
        base.OnInit();

        AddSignalHandler<PresentedOnPlateSignal>(OnBreadPresentedOnPlate);

        AddSignalHandler<LoseGameSignal>(OnGameLost);
        AddSignalHandler<BreadBecameInedibleSignal>(OnBreadEdibilityDepleted);
        AddSignalHandler<BreadHitRoad>(OnBreadHitEpilogueGround);
        AddSignalHandler<BreadTouchedBobSignal>(OnBreadTouchedBob);
    }

    /// <summary>
    /// Only a BreadTouchedBobSignal triggers the sequence; for any other signal type the cast gives
    /// null and nothing happens. The stats bar is hidden first, and the crash scene follows only
    /// when Bob's shock sequence calls back.
    /// </summary>
    private void OnBreadTouchedBob(IStateSignal stateSignal)
    {
        var signal = stateSignal as BreadTouchedBobSignal;

        if(signal != null)
        {
            Game.HUDView.StatsBar.Hide(false);
            signal.Bob.PlayShockSequence(TransitionToCrashScene);
        }
    }

    /// <summary>
    /// Raises the won event with no grade. RaiseWonEvent then adds only the venue, with no grade or
    /// cheat flag.
    /// </summary>
    private void TransitionToCrashScene()
    {
        RaiseWonEvent(null, LTGame.Instance.Bread);

        GotoState(States.EpilogueCarCrash);
    }

    private void OnBreadHitEpilogueGround(IStateSignal stateSignal)
    {
        // Restarts the level two seconds after the bread hits the road, using the scheduler rather
        // than restarting at once.
        Scheduler.Schedule(() => OnRestartLevelRequested(null), 2f);
    }

    /// <summary>
    /// Records the loss with the invincibility cheat, runs LoseGame and moves to the end state.
    /// LoseGame broadcasts LoseGameSignal, which OnGameLost is registered for.
    /// </summary>
    protected virtual void OnBreadEdibilityDepleted(IStateSignal stateSignal)
    {
        InvincibilityCheat.OnLevelLost();
        LoseGame();
        GotoState(States.GameEnd);
    }

    private void OnGameLost(IStateSignal stateSignal)
    {
        RaiseLoseEvent();
        // Shows the lose screen with a delay of 1 passed to the controller.
        Game.StoryEndLevelController.ShowLoseScreen(1f);
    }

    protected override void OnLevelLoaded(LTVenue venue, LTGameMode mode)
    {
        GotoState(States.LevelIntro);
    }

    protected override void OnLevelReloaded()
    {
        base.OnLevelReloaded();
        Game.StoryEndLevelController.ConcealToastPrompt();
        GotoState(States.GamePlay);
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        Game.MainCamera.enabled = true;
        Game.MainCamera.TryComponent<CameraEffectController>((fx) => {
            fx.FishEyeEffect.enabled = true;
        });

        Debug.Log(Game.Levels.Current.Title);

        // The epilogue is matched by its exact level title. It hides the stats bar but shows the
        // grip meter right away, and it bumps the car three seconds after entry.
        if (Game.Levels.Current.Title == "Epilogue")
        {
            Game.HUDView.StatsBar.Hide(true);
            Game.HUDView.StatsBar.GripMeterAnimator.Reveal(immediate: true);

            // The car is looked up once, at entry, and the scheduled lambda uses that captured
            // reference.
            var theCar = GameObject.FindObjectOfType<RunningCar>();
            Scheduler.Schedule(() =>
            {
                theCar.Body.HitBump();
            }, 3f);
        }
        else
        {
            Game.HUDView.StatsBar.Show(immediate: true);
        }

        Game.StoryEndLevelController.ConcealToastPrompt();
    }

    private void OnBreadPresentedOnPlate(IStateSignal stateSignal)
    {
        // Presenting on the plate counts only while the game is running. With too little toast
        // coverage it just logs the two coverage values and play goes on.
        if (GameManager.Instance.inGame)
        {
            if (LTGame.Instance.HasMinimumCoverageToEndLevel)
                OnGameWon();
            else
                OnTriedToFinishButNotToasted();
        }
    }

    public void OnTriedToFinishButNotToasted()
    {
        Debug.Log("Not toasted enough yet " + GameManager.Instance.breadHealth.toastCoverageTop + " && " + GameManager.Instance.breadHealth.toastCoverageBottom);
    }

    private void OnGameWon()
    {
        EndGame();
        GotoState(States.GameEnd);
    }


    private void RevealToastPrompt()
    {
        LTGame.Instance.StoryEndLevelController.RevealToastPrompt();
    }


    public void EndGame()
    {
        GameManager.Instance.inGame = false;
        var score = LTGame.Instance.Score.CalculateFinalScore();

        var ltGame = LTGame.Instance;
        var bread = ltGame.Bread;
        // When the invincibility cheat is on, the grade is forced to zero stars. Both branches set
        // a value, so grade.Value below always has one.
        EGrades? grade = bread.InvincibilityCheat ? EGrades.ZeroStars : LTScore.GetGradeFromScore(score);

        RaiseWonEvent(grade, bread);

        var venue = ltGame.Session.Level.LTVenue;
        var time = GameManager.Instance.gameTimer;

        // Converts the timer to whole milliseconds by truncation, for example 12.3456 s becomes
        // 12345. Cheated runs are not uploaded.
        if (!bread.InvincibilityCheat) BasePlayState.UploadScore((int)(time * 1000));

        // These three snapshots must be taken before OnWholemealLevelCleared changes progress.
        // They list the playable modes other than Tutorial and Undefined, those not yet unlocked,
        // and the unlocked story venues.
        var availableGameModes = LTEnumUtils.GetEnumList<LTGameMode>().Where(m => m != LTGameMode.Tutorial && m != LTGameMode.Undefined).ToArray();
        var lockedGameModes = availableGameModes.Where(mode => !LTProgress.HasUnlockedMode(mode)).ToArray();
        var storyVenues = GetUnlockedVenues(LTGameMode.Story);

        // For this venue, the modes whose level was still locked before this clear.
        var previouslyLockedGameModesForThisVenue = availableGameModes.Where(mode => !LTProgress.IsLevelUnlocked(venue, mode)).ToArray();
        LTProgress.OnWholemealLevelCleared(venue, grade.Value, (float)GameManager.Instance.breadHealth.edibility, LTGame.Instance.Score.Deliciousness, time);

        LTGameMode? newlyUnlockedMode = null;
        // A mode counts as newly unlocked if it was locked before the clear and is unlocked now.
        // If two or more qualify, only the first is shown and a warning lists all of them.
        var newlyUnlockedModes = lockedGameModes.Where(LTProgress.HasUnlockedMode).ToArray();
        if (newlyUnlockedModes.Length > 0)
        {
            if (newlyUnlockedModes.Length > 1)
                Debug.LogWarning("More than one mode unlocked: " + string.Join(",", newlyUnlockedModes.Select(m => m.ToString()).ToArray()));

            newlyUnlockedMode = newlyUnlockedModes[0];
        }

        // Compares the earlier story-venue snapshot with the state after the clear to find a venue
        // that has just opened.
        var newlyUnlockedVenue = GetNewlyUnlockedVenue(storyVenues, LTGameMode.Story);
        var newlyUnlockedGameModes = previouslyLockedGameModesForThisVenue.Where(mode => LTProgress.IsLevelUnlocked(venue, mode)).ToArray();

        Game.HUDView.ToastMeter.Hide();
        LTGame.Instance.StoryEndLevelController.ShowWinScreen(newlyUnlockedMode, newlyUnlockedVenue, newlyUnlockedGameModes, venue, grade.Value);

        // The session level is ended only after the win screen has been given all unlock data.
        LTGame.Instance.Session.Level.End();

        GameManager.Instance.ShowControlOverlays = false;

        AchievementsService achievementsService = GameServices.Get<AchievementsService>();
        achievementsService.OnStoryLevelCleared(venue, grade.Value, bread);
    }

    public void LoseGame()
    {
        // Guarded by inGame, so a second call after the game has ended does nothing.
        if (!GameManager.Instance.inGame) return;

        GameManager.Instance.inGame = false;

        // Sets edibility to zero so the loss shows on the bread's health.
        GameManager.Instance.breadHealth.edibility.Percent = 0;

        Game.HUDView.ToastMeter.Hide();

        LTGame.Broadcast(new LoseGameSignal());

        LTGame.Instance.Session.Level.End();

        GameManager.Instance.ShowControlOverlays = false;
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        var playing = GameManager.Instance.inGame;

        // The HUD clock freezes once inGame is cleared, because it is only written while playing.
        if (playing)
            LTGame.Instance.HUDView.Time = GameManager.Instance.gameTimer;

        // Runs every tick while the coverage condition holds, so RevealToastPrompt is called
        // repeatedly and not once.
        if (playing && LTGame.Instance.HasMinimumCoverageToEndLevel)
        {
            RevealToastPrompt();
        }
    }

    protected void RaiseWonEvent(EGrades? grade, BreadControl bread)
    {
        var data = new System.Collections.Generic.Dictionary<string, object>();

        data.Add("venue", LTGame.Instance.CurrentLevel.Venue);
        // A null grade (as from the crash-scene path) leaves out both the grade and the cheat
        // entries; the cheat flag is sent as 1 or 0.
        if (grade != null)
        {
            data.Add("grade", grade);
            data.Add("cheat", bread.InvincibilityCheat ? 1 : 0);
        }

        LTGame.Events.Raise(GameEvents.LevelWon, data);
    }
}
