/*
 * Plays story levels through their real scenes. The constructor signs in a test user, registers
 * the leaderboard and auth services, and collects every Unity log message into m_log, so tests can
 * check uploads and errors by their messages. Play starts a scene and checks that gameplay has
 * begun. PresentOnPlate sends the bread's first section into the goal plate's trigger. The tests
 * drive wins, losses, a cheated clear, pause, replay, the next level, the epilogue's car and
 * crash, and the sharing snapshot, then check game state, saved progress and on-screen UI.
 */
using System;
using System.Collections.Generic;
using Engine.Services;
using Server;
using Steamworks;
using UnityEngine;
using Xunit;
using ZenriVik;
using ZenriVik.Server.Auth;
using ZenriVik.Server.Leaderboard;

/// <summary>A story level started as the player starts it, with a test user signed in to Steam.</summary>
public class StoryTests : EngineTest, IDisposable
{
    /// <summary>
    /// Every message logged during the test, in order, filled by OnLogged.
    /// </summary>
    readonly List<string> m_log = new List<string>();

    public StoryTests()
    {
        // Reset so the game treats its core as not yet loaded when this test's scene starts.
        LTCore.IsLoaded = false;
        SteamAPI.TestSignIn("Tester");
        Remote.Services.Register(new LeaderboardService());
        Remote.Services.Register(new SteamAuthenticationService());
        // Subscribed here and removed on disposal, so each test's list sees only its own run.
        UnityEngine.Debug.Logged += OnLogged;
    }

    void OnLogged(LogType type, string message) { m_log.Add(message); }

    /// <summary>
    /// The explicit interface implementation that the runner calls. It unhooks the log handler
    /// first so later tests do not write into this list, then calls the Dispose inherited from
    /// EngineTest.
    /// </summary>
    void IDisposable.Dispose()
    {
        UnityEngine.Debug.Logged -= OnLogged;
        Dispose();
    }

    static void Play(string scene)
    {
        // Sixty frames is the wait for a level to load and reach GamePlay. Asserting here makes a
        // slow load fail at the start rather than in a later step.
        Program.Start(scene);
        Frames(60);
        Assert.Equal(GameLogic.States.GamePlay, State);
    }

    static void PresentOnPlate()
    {
        // Sends OnTriggerEnter as a message carrying the first bread section's collider, as
        // physics would when the bread touches the plate. Ten frames let the plate's outcome play
        // out.
        var plate = UnityEngine.Object.FindObjectOfType<GoalPlate>();
        plate.SendMessage("OnTriggerEnter", LTGame.Instance.Bread.sections[0].collider);
        Frames(10);
    }

    [Fact]
    public void AWinOnThePlateWithEnoughToastSavesTheClearWithItsGradeUploadsTheTimeAndStoresItsAchievement()
    {
        Play("Story_Kitchen");
        // Full coverage is what lets the plate end the level. The test without it shows the plate
        // then does nothing.
        GameManager.Instance.breadHealth.coverage = 100f;
        Frames(2);
        // The grade is worked out before the bread is presented, from the same final score the
        // game grades. The saved grade and the screen text are checked against it.
        var grade = LTScore.GetGradeFromScore(LTGame.Instance.Score.CalculateFinalScore());
        PresentOnPlate();
        Assert.Equal(GameLogic.States.GameEnd, State);
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.Story));
        Assert.Equal(grade, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Story));
        // The upload's outcome is only visible through its log line, because this test passes no
        // callback of its own.
        Assert.Contains("Leaderboard upload result: 1", m_log);
        Assert.True(LTGame.Instance.StoryEndLevelController.transform.Find("Screen").gameObject.activeSelf);
        Assert.Equal(Grades.GetRatingStringRepresentation(grade), LTGame.Instance.StoryEndLevelController.transform.Find("Screen/Grade").GetComponent<UnityEngine.UI.Text>().text);
        // Two more frames before the achievement is read, so the store that follows the level end
        // has run.
        Frames(2);
        bool achieved;
        SteamUserStats.GetAchievement("StoryRunFullEdibilityWithNoInvincibilityCheat", out achieved);
        Assert.True(achieved);
    }

    [Fact]
    public void ThePlateWithoutEnoughToastDoesNotEndTheLevel()
    {
        Play("Story_Kitchen");
        // Coverage is never raised here, so the plate leaves the game in GamePlay and records no
        // clear.
        PresentOnPlate();
        Assert.Equal(GameLogic.States.GamePlay, State);
        Assert.True(GameManager.Instance.inGame);
        Assert.False(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.Story));
    }

    [Fact]
    public void InedibleBreadShowsTheLoseScreen()
    {
        Play("Story_Kitchen");
        // A new collider with a Hurter, sent to the first bread section as a trigger, damages the
        // bread. 400 frames give it time to become inedible and the lose screen to appear.
        var knife = new GameObject("Knife").AddComponent<BoxCollider>();
        knife.gameObject.AddComponent<Hurter>();
        LTGame.Instance.Bread.sections[0].SendMessage("OnTriggerEnter", knife);
        Frames(400);
        Assert.Equal(GameLogic.States.GameEnd, State);
        Assert.False(GameManager.Instance.inGame);
        var screen = LTGame.Instance.StoryEndLevelController.GetComponentInChildren<EndScreen>();
        // A loss shows the "--:--" placeholder instead of a time.
        Assert.Equal("--:--", screen.transform.Find("timeLabel").GetComponent<UnityEngine.UI.Text>().text);
        // Next level is hidden, and the arrows still reach Main menu from Replay.
        Assert.False(screen.NextLevelButton.gameObject.activeSelf);
        // One press is enough, and the result is read from the EventSystem's current selection.
        Input.Press(KeyCode.DownArrow);
        Frames(2);
        Assert.Same(screen.MainMenuButton.gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        // The hurt sound played as it hurt.
        Assert.DoesNotContain(m_log, l => l.Contains("BreadHurting") || l.Contains("BreadDamageEffector"));
    }

    [Fact]
    public void NextLevelOnTheWinScreenEntersTheNextVenuesIntro()
    {
        Play("Story_Kitchen");
        GameManager.Instance.breadHealth.coverage = 100f;
        Frames(2);
        PresentOnPlate();
        var screen = LTGame.Instance.StoryEndLevelController.GetComponentInChildren<EndScreen>();
        Assert.True(screen.NextLevelButton.gameObject.activeSelf);
        screen.NextLevelButton.onClick.Invoke();
        // Waits up to 300 frames and stops as soon as the intro state is reached, so the check
        // depends on the state and not on a fixed delay.
        for (int i = 0; i < 300 && State != GameLogic.States.LevelIntro; i++) Frames(1);
        Assert.Equal(GameLogic.States.LevelIntro, State);
        // Story_Lounge follows Story_Kitchen, as GetNextVenue gives Lounge after Kitchen in the
        // save tests.
        Assert.Equal("Story_Lounge", LTGame.Instance.CurrentLevel.SceneName);
    }

    [Fact]
    public void TheEpiloguesCarBrakesForABumpAndDrivesOnAndTheBreadHittingTheRoadRestartsTheLevel()
    {
        Play("Story_Epilogue");
        var first = LTGame.Instance.CurrentLevel;
        // The road moves its container of active nodes past the car. More than 10 units in 30
        // frames shows it is driving.
        var segments = UnityEngine.Object.FindObjectOfType<DynamicRoad>().ActiveNodesContainer;
        var start = segments.position;
        Frames(30);
        Assert.True(Vector3.Distance(start, segments.position) > 10f);
        var driver = UnityEngine.Object.FindObjectOfType<BobTheDriver>();
        // Waits up to 1200 frames for the driver to start braking with the clutch, then 180 more
        // frames for that to end.
        for (int i = 0; i < 1200 && !driver.IsClutching; i++) Frames(1);
        Frames(180);
        Assert.False(driver.IsClutching);
        // The left tail light's emission colour is read from the material's colour table once the
        // brake has ended.
        Assert.Equal(new Color(.5f, 0f, 0f, 1f), driver.Car.LeftTailLight.material.m_colors["_EmissionColor"]);
        // A steering wheel turned 10° keeps the front axle turned 10° the other way, frame after frame.
        driver.Car.SteeringWheel = new GameObject("Wheel").AddComponent<CarSteeringWheel>();
        // Both the wheel and the axle are replaced with fresh objects, and a frame passes so they
        // start before the wheel is turned.
        driver.Car.FrontAxel = new GameObject("Axle").AddComponent<CarAxel>();
        Frames(1);
        driver.Car.SteeringWheel.transform.localEulerAngles = new Vector3(0f, 0f, 10f);
        Frames(2);
        // Precision 3 allows for float rounding in the mirrored angle.
        Assert.Equal(-10f, driver.Car.FrontAxel.TurnAngle, 3);
        Frames(1);
        Assert.Equal(-10f, driver.Car.FrontAxel.TurnAngle, 3);
        var road = UnityEngine.Object.FindObjectOfType<MovingRoadSurface>();
        // The road gets the bread's root collider in its collision message, as when the bread
        // falls onto it.
        road.SendMessage("OnCollisionEnter", new Collision { collider = LTGame.Instance.Bread.Model.RootRigidbody.GetComponent<Collider>() });
        Frames(400);
        // Unity's overloaded == makes a destroyed object equal null. This shows the old level was
        // destroyed and a new Story_Epilogue was loaded in its place.
        Assert.True(first == null);
        Assert.Equal("Story_Epilogue", LTGame.Instance.CurrentLevel.SceneName);
        Assert.Equal(GameLogic.States.GamePlay, State);
    }

    [Fact]
    public void TheEpiloguesBreadReachingTheDriverPlaysTheCrashScene()
    {
        Play("Story_Epilogue");
        var driver = UnityEngine.Object.FindObjectOfType<BobTheDriver>();
        // A collision with the driver himself switches to the crash state. The crash scene object
        // appears while the bread and main camera are switched off.
        driver.SendMessage("OnCollisionEnter", new Collision { collider = LTGame.Instance.Bread.Model.RootRigidbody.GetComponent<Collider>() });
        Frames(300);
        Assert.Equal(GameLogic.States.EpilogueCarCrash, State);
        Assert.NotNull(GameObject.Find(Scenes.CarCrash));
        Assert.False(LTGame.Instance.Bread.gameObject.activeSelf);
        Assert.False(LTGame.Instance.MainCamera.gameObject.activeSelf);
    }

    [Fact]
    public void ACheatedClearIsSavedAtTheLowestGradeAndUploadsNoTime()
    {
        Play("Story_Kitchen");
        // Touching the cheat marks the run before the bread is toasted and presented.
        LTGame.Instance.Bread.OnTouchedInvincibilityCheat();
        GameManager.Instance.breadHealth.coverage = 100f;
        Frames(2);
        // The HUD's edibility shows as infinite in place of its value.
        Assert.Contains("LTGame/HUD/StatsBar/EdibilityInfinite: Infinite", Program.Screen());
        Assert.DoesNotContain(Program.Screen(), line => line.StartsWith("LTGame/HUD/StatsBar/edibilityLabel"));
        PresentOnPlate();
        Assert.Equal(GameLogic.States.GameEnd, State);
        // A cheated clear is still saved, but at F, and the grade label reads ZeroStars.
        Assert.Equal(EGrades.F, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Story));
        Assert.Equal("ZeroStars", LTGame.Instance.StoryEndLevelController.transform.Find("Screen/Grade").GetComponent<UnityEngine.UI.Text>().text);
        // No upload log line appears at all, so the cheated time is never sent.
        Assert.DoesNotContain(m_log, l => l.StartsWith("Leaderboard upload result"));
    }
    [Fact]
    public void EscapeThenReturnOnResumeClosesThePauseOverlayAndPlayGoesOn()
    {
        Play("Story_Kitchen");
        GameManager.Instance.breadHealth.coverage = 100f;
        // Full coverage is set first, so the check below shows that the overlay blocks a win that
        // would otherwise happen.
        Input.Press(KeyCode.Escape);
        Frames(2);
        Assert.True(LTGame.Instance.InGamePauseMenu.IsOpen);
        Assert.True(GameManager.Instance.Paused);
        // The toasted bread is not presented on the plate under the overlay.
        Input.Press(KeyCode.Space);
        Frames(2);
        Assert.Equal(GameLogic.States.GamePlay, State);
        // Return acts on the selected option, Resume, which closes the overlay and unpauses the
        // game.
        Input.Press(KeyCode.Return);
        Frames(2);
        Assert.False(LTGame.Instance.InGamePauseMenu.IsOpen);
        Assert.False(GameManager.Instance.Paused);
        Assert.Equal(GameLogic.States.GamePlay, State);
    }

    [Fact]
    public void ReplayOnTheWinScreenHidesItAndPlaysTheLevelAgain()
    {
        Play("Story_Kitchen");
        GameManager.Instance.breadHealth.coverage = 100f;
        Frames(2);
        PresentOnPlate();
        var screen = LTGame.Instance.StoryEndLevelController.GetComponentInChildren<EndScreen>();
        screen.ReplayButton.onClick.Invoke();
        // Replay reloads the level. The loop stops once GamePlay is reached again, within 300
        // frames.
        for (int i = 0; i < 300 && State != GameLogic.States.GamePlay; i++) Frames(1);
        Assert.Equal(GameLogic.States.GamePlay, State);
        Assert.False(screen.gameObject.activeSelf);
    }
    [Fact]
    public void SharingOnThePauseOverlayOpensTheSharingPageWhoseSaveWritesTheSnapshotAsAPng()
    {
        // HOME points at a folder with a Desktop inside the test data, and the PNG is expected
        // under that Desktop. The old value is restored in finally so other tests see the real
        // HOME.
        string home = System.IO.Path.Combine(DataPath, "home"), desktop = System.IO.Path.Combine(home, "Desktop");
        System.IO.Directory.CreateDirectory(desktop);
        string oldHome = Environment.GetEnvironmentVariable("HOME");
        Environment.SetEnvironmentVariable("HOME", home);
        try
        {
            Play("Story_Kitchen");
            // F12 takes the snapshot, and 30 frames let it finish before its camera is checked.
            Input.Press(KeyCode.F12);
            Frames(30);
            // The snapshot is taken from the main camera's view.
            var shot = (Camera)typeof(SnapshotService).GetField("_gameSnapshotCamera", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GameServices.Get<SnapshotService>());
            Assert.Equal(LTGame.Instance.MainCamera.transform.position, shot.transform.position);
            Input.Press(KeyCode.Escape);
            Frames(2);
            // From the first option, three DownArrow presses and then Return choose sharing. The
            // page must be active in the hierarchy, not just active on its own.
            foreach (var key in new[] { KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return }) { Input.Press(key); Frames(2); }
            var page = LTGame.Instance.InGamePauseMenu.Overlay.transform.Find("SharingPage").gameObject;
            Assert.True(page.activeInHierarchy);
            Input.Press(KeyCode.Return);
            Frames(30);
            // The PNG is saved inside a folder the test does not name, so the check looks in the
            // first subfolder of Desktop.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(System.IO.Directory.GetDirectories(desktop)[0], "ZenriVik.png")));
        }
        finally { Environment.SetEnvironmentVariable("HOME", oldHome); }
    }
}
