/*
 * Runs whole levels from tests. Every test starts a scene through Start, which signs in a Steam
 * test user named "Tester", loads the scene and lets 60 frames pass. The test then drives the game
 * by calling Unity message handlers or sending signals, and steps frames until a state appears or
 * a frame cap runs out. Present is the shared way to win a level: it fills the bread's coverage
 * and fires the plate's trigger.
 */
using System;
using Steamworks;
using UnityEngine;
using Xunit;
using ZenriVik;

/// <summary>Zero gravity, free roam and the tutorial, each level started as the player starts it.</summary>
public class ZeroGravityFreeRoamTutorialTests : EngineTest
{
    public ZeroGravityFreeRoamTutorialTests()
    {
        // xUnit builds a new instance for every Fact, so this flag is reset before each test
        // starts its scene.
        LTCore.IsLoaded = false;
    }

    static void Start(string scene)
    {
        SteamAPI.TestSignIn("Tester");
        Program.Start(scene);
        // The scene gets 60 frames to run before the caller asserts on its state.
        Frames(60);
    }

    /// <summary>The bread, toasted enough, enters the level's plate.</summary>
    static void Present()
    {
        var health = GameManager.Instance.breadHealth;
        health.coverage = 100f;
        // One frame passes so the game reads the new coverage before the threshold is checked.
        Frames(1);
        Assert.True(LTGame.Instance.HasMinimumCoverageToEndLevel);
        // This calls the plate's trigger handler directly with the bread's collider, so the bread
        // does not need to reach the plate through physics.
        GameObject.Find("Plate").SendMessage("OnTriggerEnter", LTGame.Instance.Bread.GetComponentInChildren<Collider>());
        // Two frames let the win move the game into its end state.
        Frames(2);
    }

    [Fact]
    public void AZeroGravityWinOnThePlateSavesTheGradeOfItsTimeFuelAndEdibilityAndNextPlaysTheNextVenuesIntro()
    {
        Start("ZeroGravity_Bathroom");
        Assert.Equal(GameLogic.States.ZeroGravityModePlay, State);
        Assert.Equal(Vector3.zero, Physics.gravity);
        Assert.True(LTProgress.IsLoaded);
        // The story cleared up to the garage, so the next venue is open in zero gravity.
        foreach (var venue in new[] { LTVenue.Kitchen, LTVenue.Lounge, LTVenue.Bedroom, LTVenue.Bathroom, LTVenue.Garage })
        {
            // The five venues are cleared in story order, each with an A grade, so progress shows
            // the story cleared up to the garage.
            LTProgress.OnWholemealLevelCleared(venue, EGrades.A, 100f, 0f, 60f);
        }

        // The timer is pinned to 30 seconds just before the expected grade is computed from the
        // same time, fuel and edibility.
        GameManager.Instance.gameTimer = 30f;
        var fuel = LTGame.Instance.Bread.GetComponent<BreadZeroGThrustersController>().Fuel;
        var grade = LTScore.GetZeroGravityGrade(30f, fuel, (float)GameManager.Instance.breadHealth.edibility);
        Present();
        Assert.Equal(GameLogic.States.ZeroGravityModeEnd, State);
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Bathroom, LTGameMode.ZeroGravity));
        Assert.Equal(grade, LTProgress.GetBestGradeForLevel(LTVenue.Bathroom, LTGameMode.ZeroGravity));

        var screen = UnityEngine.Object.FindObjectOfType<ZeroGravityEndLevelController>().GetComponentInChildren<EndScreen>();
        Assert.True(screen.NextLevelButton.gameObject.activeSelf);
        screen.NextLevelButton.onClick.Invoke();
        // The loop waits at most 300 frames and stops as soon as the intro begins. The assert
        // below fails if the cap runs out first.
        for (int i = 0; i < 300 && State != GameLogic.States.ZeroGravityModeIntro; i++) Frames(1);
        Assert.Equal(GameLogic.States.ZeroGravityModeIntro, State);
        Assert.Equal("ZeroGravity_Garage", LTGame.Instance.CurrentLevel.SceneName);
        Assert.False(screen.gameObject.activeSelf);
        Assert.Same(LTGame.Instance.HUDView.ZeroGravityIntroPopup.transform, LTGame.Instance.DoFTarget.Target);
        Assert.True(LTGame.Instance.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn);
        // The intro is given up to 1200 frames to hand over to play.
        for (int i = 0; i < 1200 && State != GameLogic.States.ZeroGravityModePlay; i++) Frames(1);
        Assert.Equal(GameLogic.States.ZeroGravityModePlay, State);
    }

    [Fact]
    public void AnInedibleBreadLosesZeroGravityAndItsLoseScreenStopsTheClock()
    {
        Start("ZeroGravity_Bathroom");
        var knife = new GameObject("Knife").AddComponent<BoxCollider>();
        knife.gameObject.AddComponent<Hurter>();
        // The knife carries a Hurter and is sent straight to the first bread section's trigger
        // handler, so no physics contact is needed.
        LTGame.Instance.Bread.sections[0].SendMessage("OnTriggerEnter", knife);
        for (int i = 0; i < 600 && State != GameLogic.States.ZeroGravityModeEnd; i++) Frames(1);
        Assert.Equal(GameLogic.States.ZeroGravityModeEnd, State);
        Assert.Equal("Not toast", UnityEngine.Object.FindObjectOfType<ZeroGravityEndLevelController>().transform.Find("Screen/Title").GetComponent<UnityEngine.UI.Text>().text);
        float time = GameManager.Instance.gameTimer;
        // The timer is read, 60 more frames pass, and then it must be unchanged.
        Frames(60);
        Assert.Equal(time, GameManager.Instance.gameTimer);
        Assert.False(LTProgress.HasLevelBeenCleared(LTVenue.Bathroom, LTGameMode.ZeroGravity));
    }

    [Fact]
    public void ZeroGravityFogsTheViewMufflesItsEffectsAndItsMusicStartsSomeSecondsAfterTheBreadLeavesItsStartingVolume()
    {
        Start("ZeroGravity_Kitchen");
        // The level runs 600 frames before the fog and mixer checks.
        Frames(600);
        Assert.True(((MonoBehaviour)LTGame.Instance.MainCamera.GetComponent("GlobalFog")).enabled);
        Assert.Equal(680f, GameServices.Get<IAudioFileService>().AudioMixer.m_floats["lowPassCutout"]);
        Assert.Null(UnityEngine.Object.FindObjectOfType<AudioSequencePlayer>());
        // Calling the exit handler makes the game treat the bread as having left its starting
        // volume.
        UnityEngine.Object.FindObjectOfType<StartingAreaVolume>().SendMessage("OnTriggerExit", LTGame.Instance.Bread.GetComponentInChildren<Collider>());
        // Music must still be silent after 230 frames but playing by frame 490. Its start delay
        // therefore falls between those two points.
        Frames(230);
        Assert.Null(UnityEngine.Object.FindObjectOfType<AudioSequencePlayer>());
        Frames(260);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.name == "Sound - MusicLevel1" && s.isPlaying);
    }

    [Fact]
    public void FreeRoamsPlayTogglesBetweenIntroAndPlayAndTheLevelIsRecordedAsPlayed()
    {
        Start("FreeRoam_Kitchen");
        Assert.Equal(GameLogic.States.FreeRoamPlay, State);
        Assert.Equal("Wholemeal", LTGame.Instance.Bread.name);
        // A restart reloads the level, and "Play" takes play to the intro, whose end takes it back.
        LTGame.Instance.GameLogic.SendSignal(new RestartLevelSignal());
        // The list records each distinct state in order, starting with the current one. The loop
        // ends once at least three states are recorded and play has resumed, or after 1200 frames.
        // For example, Play, then Intro, then Play makes three entries and the loop stops.
        var seen = new System.Collections.Generic.List<GameLogic.States> { State };
        for (int i = 0; i < 1200 && (seen.Count < 3 || State != GameLogic.States.FreeRoamPlay); i++)
        {
            Frames(1);
            if (seen.Count == 0 || seen[seen.Count - 1] != State) seen.Add(State);
        }
        Assert.Equal(new[] { GameLogic.States.FreeRoamPlay, GameLogic.States.FreeRoamIntro, GameLogic.States.FreeRoamPlay }, seen);
        // A fresh manager loads the save, so the check reads stored data rather than live game
        // state.
        var save = new SaveFileIOManager();
        save.Load();
        Assert.True(save.HasLevelBeenPlayed(LTGameMode.FreeRoam, LTVenue.Kitchen));
    }

    [Fact]
    public void TheTutorialsInedibleBreadRespawnsAndItsWinShowsTheWinScreenWithNoGradeWhoseNextLevelIsTheStorysFirst()
    {
        Start("Tutorial_Tutorial");
        Assert.Equal(GameLogic.States.TutorialPlay, State);
        var bread = LTGame.Instance.Bread;
        // The bread is moved off its start position so the respawn can be seen to bring it back to
        // (0, 0.1, 0).
        bread.Model.transform.position = new Vector3(5f, 0f, 5f);
        LTGame.Broadcast(new BreadBecameInedibleSignal(bread));
        Frames(2);
        Assert.Equal(new Vector3(0f, 0.1f, 0f), bread.Model.transform.position);
        Assert.Equal(GameLogic.States.TutorialPlay, State);
        Present();
        Assert.Equal(GameLogic.States.TutorialEnd, State);
        var screen = UnityEngine.Object.FindObjectOfType<TutorialEndLevelController>().GetComponentInChildren<EndScreen>();
        Assert.True(screen.gameObject.activeSelf);
        Assert.False(LTProgress.HasLevelBeenCleared(LTVenue.Tutorial, LTGameMode.Tutorial));
        // Its time is on the board the leaderboard page reads for the tutorial.
        System.Collections.Generic.List<ZenriVik.Leaderboards.LeaderboardEntry> times = null;
        // The callback fills times when the fetch completes, and the 20 frames give it time to
        // arrive.
        new ZenriVik.Leaderboards.GlobalLeaderboardModel { BoardName = "tutorial_best_times" }.FetchEntries(1, 10, e => times = e);
        Frames(20);
        // The board must hold exactly one entry, and it must be the user signed in by Start.
        Assert.Equal("Tester", Assert.Single(times).PlayerName);

        // Next level goes on to the story's first venue.
        Assert.True(screen.NextLevelButton.gameObject.activeSelf);
        screen.NextLevelButton.onClick.Invoke();
        for (int i = 0; i < 300 && State != GameLogic.States.LevelIntro; i++) Frames(1);
        Assert.Equal(GameLogic.States.LevelIntro, State);
        Assert.Equal("Story_Kitchen", LTGame.Instance.CurrentLevel.SceneName);
        Assert.False(screen.gameObject.activeSelf);
    }
}
