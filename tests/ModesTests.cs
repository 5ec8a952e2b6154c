/*
 * Plays each game mode's levels and checks the rules the player sees. These are the cheese hunt's
 * collection and wall damage; Demolish's committed score, grade, leaderboard and replay; the
 * camera's response to smashes, speed, countdowns and venue triggers; and the circuit's
 * checkpoints, splits, best time and reset key. Each test starts a level scene directly with a
 * signed-in user and waits for the mode's play state. It then drives the level by sending trigger
 * and collision messages, calling components and stepping frames, and asserts on the shown texts,
 * the game state and the saved progress.
 */
using System;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenriVik;

public class ModesTests : EngineTest
{
    public ModesTests()
    {
        // Cleared so that starting a level scene also starts the game, as the flag's setup in
        // EngineTest describes.
        LTCore.IsLoaded = false;
    }

    /// <summary>
    /// Returns the text of the first UI Text with that name in the loaded scenes; First throws when
    /// none exists, which fails the test.
    /// </summary>
    static string Shown(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    }

    /// <summary>Signs the test user in and starts a level scene directly, as the player does.</summary>
    static void Play(string scene, GameLogic.States play)
    {
        SteamAPI.TestSignIn("Tester");
        Program.Start(scene);
        Frames(10);
        // After ten settling frames, steps up to 300 more until the game logic reaches the wanted
        // state, and fails if it never does.
        for (int i = 0; i < 300 && State != play; i++) Frames(1);
        Assert.Equal(play, State);
    }

    [Fact]
    public void CollectingTheLastCheeseSliceWinsTheHuntAndSavesItsClearAndNextPlaysTheNextVenuesIntro()
    {
        Play("CheeseHunt_Kitchen", GameLogic.States.HuntModePlay);
        var slices = UnityEngine.Object.FindObjectsOfType<StickyCheeseSlice>();
        // A slice's sticky underside touching the crackerbread's top collects it.
        slices[0].transform.Find("Surface").SendMessage("OnTriggerEnter", LTGame.Instance.Bread.rootRb.transform.Find("StickyTop").GetComponent<Collider>());
        Assert.Same(LTGame.Instance.Bread.rootRb.transform, slices[0].transform.parent);
        // The second slice is collected directly, and one frame later the HUD counts two of the
        // three.
        slices[1].Collect();
        Frames(1);
        Assert.Equal("2/3", Shown("Count"));
        Assert.Equal(GameLogic.States.HuntModePlay, State);

        slices[2].Collect();
        // The last slice ends the hunt within two frames and records the kitchen as cleared.
        Frames(2);
        Assert.Equal(GameLogic.States.HuntModeEnd, State);
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.CheeseHunt));

        // The next venue's intro names the level and plays the mode's popup.
        LTGame.Broadcast(new NextLevelSignal());
        var popup = LTGame.Instance.HUDView.CheeseHuntIntroPopup;
        // Waits up to 600 frames for the intro popup, by which point the game is in the next
        // venue's intro, the lounge.
        for (int i = 0; i < 600 && !popup.gameObject.activeSelf; i++) Frames(1);
        Assert.Equal(GameLogic.States.HuntModeIntro, State);
        Assert.Equal("Lounge", Shown("LevelName"));
        Assert.Equal("Cheese Hunt", popup.GetComponentInChildren<Text>().text);
        // Then waits up to 600 more frames for the intro to hand over to play.
        for (int i = 0; i < 600 && State != GameLogic.States.HuntModePlay; i++) Frames(1);
        Assert.Equal(GameLogic.States.HuntModePlay, State);
        Assert.Equal("CheeseHunt_Lounge", LTGame.Instance.CurrentLevel.SceneName);
    }

    [Fact]
    public void EachWallTheCrackerbreadSmashesCracksItAndTheFourthLosesTheHunt()
    {
        Play("CheeseHunt_Kitchen", GameLogic.States.HuntModePlay);
        // Lets the level settle before the first hit.
        Frames(200);
        var root = LTGame.Instance.Bread.rootRb.GetComponent<Collider>();
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(GameLogic.States.HuntModePlay, State);
            // Each wall is hit at a relative speed of 5 and then given 150 frames. The damage
            // percent steps through 75, 50, 25 and 0 for walls 0 to 3, and the state must still be
            // play before every hit, so only the fourth hit ends the hunt.
            GameObject.Find("Wall" + i).SendMessage("OnCollisionEnter", new Collision { collider = root, relativeVelocity = Vector3.right * 5f });
            Frames(150);
            Assert.Equal(75f - 25f * i, root.GetComponent<CrackerbreadDamage>().DamageLevelPercent);
        }

        Assert.Equal(GameLogic.States.HuntModeEnd, State);
        // The loss screen's title shows within 120 frames, and the level is not recorded as
        // cleared.
        Frames(120);
        Assert.Equal("Not toast", LTGame.Instance.CheeseEndLevelController.transform.Find("Screen/Title").GetComponent<Text>().text);
        Assert.False(LTProgress.HasLevelBeenCleared(LTVenue.Kitchen, LTGameMode.CheeseHunt));
    }

    [Fact]
    public void DemolishCommitsSmashesTimesTheMultiplierAndGradesTheScoreWhenTimeIsUpAndReplayPlaysTheFullTimeAgain()
    {
        Play("Demolish_Lounge", GameLogic.States.DemolishModePlay);
        // An earlier rampage of 10000 on the board, which this run's lower score leaves in place, ranked above a rival's.
        SteamUserStats.TestAddScore("demolish_lounge_best_times", "Rival", 5000, false);
        BasePlayState.UploadScore(10000);
        // Nothing is committed four seconds after the two smashes, but by six seconds 3000 shows.
        foreach (var smashable in UnityEngine.Object.FindObjectsOfType<Smashable>().Take(2)) smashable.Smash();
        Frames(60 * 4);
        Assert.Equal("", Shown("Commited"));
        Frames(60 * 2);
        Assert.Equal("3000", Shown("Commited"));

        // Thirty more seconds run out the clock. This score grades E and still counts the lounge
        // as cleared.
        Frames(60 * 30);
        Assert.Equal(GameLogic.States.DemolishModeEnd, State);
        Assert.Equal("E", Shown("gradeLabel"));
        Assert.True(LTProgress.HasLevelBeenCleared(LTVenue.Lounge, LTGameMode.Demolish));
        System.Collections.Generic.List<ZenriVik.Leaderboards.LeaderboardEntry> top = null;
        // Fetches entries 1 to 10 asynchronously; the 20 frames let the callback fill top, highest
        // score first.
        new ZenriVik.Leaderboards.GlobalLeaderboardModel { BoardName = "demolish_lounge_best_times" }.FetchEntries(1, 10, e => top = e);
        Frames(20);
        Assert.Equal(new[] { "Tester:10000", "Rival:5000" }, top.Select(e => e.PlayerName + ":" + e.Score));

        // Replay goes through the intro and plays the full time again.
        var screen = UnityEngine.Object.FindObjectOfType<DemolishEndLevelController>().GetComponentInChildren<EndScreen>();
        // Replay waits up to 1200 frames for play again. Fifteen seconds later the mode is still
        // playing, so the clock restarted with its full time.
        screen.ReplayButton.onClick.Invoke();
        for (int i = 0; i < 1200 && State != GameLogic.States.DemolishModePlay; i++) Frames(1);
        Assert.False(screen.gameObject.activeSelf);
        Frames(60 * 15);
        Assert.Equal(GameLogic.States.DemolishModePlay, State);
    }

    [Fact]
    public void InDemolishALooseThingTheBreadHitsHardScoresOnceAndPassesTheScoringOn()
    {
        Play("Demolish_Lounge", GameLogic.States.DemolishModePlay);
        var root = LTGame.Instance.Bread.rootRb.gameObject;
        var cushion = GameObject.Find("Cushion0").GetComponent<Collider>();
        // The same hard hit with the cushion is sent twice. Six seconds later only 500 is
        // committed, so the second hit scored nothing, and the cushion now carries a
        // RampageScoreableInfector.
        root.SendMessage("OnCollisionEnter", new Collision { collider = cushion, relativeVelocity = Vector3.right * 5f, contacts = new[] { new ContactPoint() } });
        root.SendMessage("OnCollisionEnter", new Collision { collider = cushion, relativeVelocity = Vector3.right * 5f, contacts = new[] { new ContactPoint() } });
        Frames(60 * 6);
        Assert.Equal("500", Shown("Commited"));
        Assert.NotNull(cushion.GetComponent<RampageScoreableInfector>());
    }

    [Fact]
    public void ASmashInDemolishShakesTheMainViewWhichSettlesBack()
    {
        Play("Demolish_Lounge", GameLogic.States.DemolishModePlay);
        var view = LTGame.Instance.MainCamera.transform;
        // The play camera settles onto its view first.
        Frames(120);
        Vector3 rest = view.position;
        var smashable = UnityEngine.Object.FindObjectOfType<Smashable>();
        var place = smashable.transform.position;
        smashable.Smash();
        // It leaves its pieces and plays its sound at its place.
        Assert.True(GameObject.Find("SmashedPieces(Clone)").activeInHierarchy);
        Assert.Equal(place, GameObject.Find("Sound - Smash").transform.position);
        // Seven frames after the smash the view is displaced by more than 0.1, and forty frames
        // later it is back within a thousandth.
        Frames(7);
        Assert.True((view.position - rest).magnitude > 0.1f);
        Frames(40);
        Assert.True((view.position - rest).magnitude < 1e-3f);
    }

    [Fact]
    public void ACircuitRestartsCountdownDollyZoomsTheViewOntoThePlayView()
    {
        Play("Circuit_Garden", GameLogic.States.CircuitModePlay);
        var camera = LTGame.Instance.MainCamera;
        Frames(30);
        // The field of view at rest during play is 70.
        Assert.Equal(70f, camera.fieldOfView);
        LTGame.Broadcast(new RestartLevelSignal());
        for (int i = 0; i < 300 && State != GameLogic.States.CircuitModeCountdown; i++) Frames(1);
        // Two frames into the restart's countdown the view has widened to between 85 and 90. It
        // narrows back to 70 once play resumes.
        Frames(2);
        Assert.InRange(camera.fieldOfView, 85f, 90f);
        for (int i = 0; i < 400 && State == GameLogic.States.CircuitModeCountdown; i++) Frames(1);
        Assert.Equal(GameLogic.States.CircuitModePlay, State);
        Frames(2);
        Assert.Equal(70f, camera.fieldOfView);
        // The countdown's GO! is gone a second into the race.
        Frames(60);
        Assert.Equal(0f, LTGame.Instance.HUDView.CircuitHUD.CountdownUI.transform.localScale.x);
    }

    [Fact]
    public void InACircuitRaceTheBagelsSpeedWidensTheView()
    {
        Play("Circuit_Garden", GameLogic.States.CircuitModePlay);
        Frames(2);
        Assert.Equal(70f, LTGame.Instance.MainCamera.fieldOfView);
        // Sets the bagel moving at 10 along x; two seconds later the view has widened into the 85
        // to 90 range.
        LTGame.Instance.Bread.Model.RootRigidbody.velocity = new Vector3(10f, 0f, 0f);
        Frames(120);
        Assert.InRange(LTGame.Instance.MainCamera.fieldOfView, 85f, 90f);
    }

    [Fact]
    public void TheVenuesCameraZoneBringsTheBreadsViewInWhileTheBreadIsInIt()
    {
        Play("Demolish_Lounge", GameLogic.States.DemolishModePlay);
        var bread = LTGame.Instance.Bread.rootRb.GetComponent<Collider>();
        var zone = UnityEngine.Object.FindObjectOfType<CameraDistanceZone>();
        Func<float> distance = () => Vector3.Distance(LTGame.Instance.MainCamera.transform.position, bread.transform.position);
        // The view settles at its wanted distance (10, then the zone's 5) less its 0.5 offset, as the floor the bread
        // rests on lies close under its focus.
        Frames(120);
        // Precision 1 compares the distances rounded to one decimal, and the 600 frames after each
        // zone message give the view time to settle.
        Assert.Equal(9.5f, distance(), 1);
        zone.SendMessage("OnTriggerEnter", bread);
        Frames(600);
        Assert.Equal(4.5f, distance(), 1);
        zone.SendMessage("OnTriggerExit", bread);
        Frames(600);
        Assert.Equal(9.5f, distance(), 1);
    }

    [Fact]
    public void TheVenuesCameraTriggersTurnTheBreadCamerasWallPullInOnAndOff()
    {
        Play("CheeseHunt_Kitchen", GameLogic.States.HuntModePlay);
        var bread = LTGame.Instance.Bread.rootRb.GetComponent<Collider>();
        OrbitCameraCollision pullIn;
        // The wall pull-in is a modifier on the bread camera, found by its type. The venue
        // triggers switch it at once, without any frames being stepped.
        Assert.True(LTGame.Instance.Bread.Camera.FindModifier(out pullIn));
        Assert.False(pullIn.IsActive);
        GameObject.Find("CameraCollisionOn").SendMessage("OnTriggerEnter", bread);
        Assert.True(pullIn.IsActive);
        GameObject.Find("CameraCollisionOff").SendMessage("OnTriggerEnter", bread);
        Assert.False(pullIn.IsActive);
    }

    [Fact]
    public void CircuitCheckpointsAreClaimedInOrderAndTheLastWinsWithTheSplitsSaved()
    {
        Play("Circuit_Garden", GameLogic.States.CircuitModePlay);
        // Two restarts, each waited through the countdown into play. The second comes after
        // claiming the first checkpoint 30 frames in, and that 0.5 s split must not be kept in
        // place of the race's 1 s best.
        for (int attempt = 0; attempt < 2; attempt++)
        {
            // A first attempt, restarted after its first checkpoint: its split is not the race's.
            if (attempt == 1)
            {
                Frames(30);
                UnityEngine.Object.FindObjectOfType<CheckpointList>().First.SendMessage("OnTriggerEnter", LTGame.Instance.Bread.rootRb.GetComponent<Collider>());
            }

            LTGame.Broadcast(new RestartLevelSignal());
            for (int i = 0; i < 1200 && State != GameLogic.States.CircuitModeCountdown; i++) Frames(1);
            for (int i = 0; i < 1200 && State != GameLogic.States.CircuitModePlay; i++) Frames(1);
        }

        var checkpoints = UnityEngine.Object.FindObjectOfType<CheckpointList>().ToList();
        var bread = LTGame.Instance.Bread.rootRb.GetComponent<Collider>();
        // Claiming the second checkpoint first does nothing: the first stays the active one and
        // the second stays unclaimed.
        checkpoints[1].SendMessage("OnTriggerEnter", bread);
        Assert.True(checkpoints[0].IsActive);
        Assert.False(checkpoints[1].IsActive);
        // A single touch of the booster pad gives the bread a nonzero explosive force.
        UnityEngine.Object.FindObjectOfType<BoosterPad>().SendMessage("OnTriggerStay", bread);
        Assert.NotEqual(Vector3.zero, LTGame.Instance.Bread.rootRb.GetComponent<BreadBody>().Controller.ExplosiveForce);
        // Claims every checkpoint in order, 60 frames apart, so splits are measured from the race
        // start: 1 s for the first and 3 s for the third. Seven seconds later the race has ended.
        foreach (var checkpoint in checkpoints)
        {
            Frames(60);
            checkpoint.SendMessage("OnTriggerEnter", bread);
        }

        Frames(60 * 7);
        Assert.Equal(GameLogic.States.CircuitModeEnd, State);
        Assert.True(LTProgress.HasFinishedCircuitLevel(LTVenue.Garden));
        Assert.Equal(1f, LTProgress.GetBestSplitTimeForLevel(LTVenue.Garden, 0), 1);
        Assert.Equal(3f, LTProgress.GetBestSplitTimeForLevel(LTVenue.Garden, 2), 1);

        // Replayed with no mode yet current, as on a fresh launch: the level's load makes it the circuit's, whose best time the countdown shows.
        LTGame.Instance.CurrentMode = LTGameMode.Undefined;
        LTGame.Broadcast(new RestartLevelSignal());
        for (int i = 0; i < 1200 && State != GameLogic.States.CircuitModeCountdown; i++) Frames(1);
        var best = LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Garden, LTGameMode.Circuit, LTPlaySessionAttribute.BestTime);
        // FormatTime writes minutes, seconds and milliseconds, so for example 75.0625 s becomes
        // 01:15:062.
        Assert.Equal(CircuitTimerUI.FormatTime(best), LTGame.Instance.HUDView.CircuitHUD.BestTimeUI.ValueText.text);
        // Milliseconds take three digits: 62 ms is not read as 620.
        Assert.Equal("01:15:062", CircuitTimerUI.FormatTime(75.0625f));
    }

    [Fact]
    public void TheCircuitResetKeyPutsTheBagelBackAboveItsLastClaimedCheckpointAndLeavesASplitBagel()
    {
        Play("Circuit_Garden", GameLogic.States.CircuitModePlay);
        LTGame.Broadcast(new RestartLevelSignal());
        for (int i = 0; i < 1200 && State != GameLogic.States.CircuitModeCountdown; i++) Frames(1);
        for (int i = 0; i < 1200 && State != GameLogic.States.CircuitModePlay; i++) Frames(1);
        var checkpoints = UnityEngine.Object.FindObjectOfType<CheckpointList>().ToList();
        var root = LTGame.Instance.Bread.rootRb;
        // Claims the first checkpoint, then moves the bread off to (4, 0, 30).
        checkpoints[0].SendMessage("OnTriggerEnter", root.GetComponent<Collider>());
        root.transform.position = new Vector3(4f, 0f, 30f);
        // One Backspace press and 60 frames put the bread 0.8 above the claimed checkpoint's
        // parent, at full scale and no longer kinematic, and leave a split bagel at the spot it
        // was reset from.
        Input.Press(KeyCode.Backspace);
        Frames(60);
        Assert.Equal(checkpoints[0].transform.parent.position + new Vector3(0f, 0.8f, 0f), root.transform.position);
        Assert.Equal(Vector3.one, root.transform.localScale);
        Assert.False(root.isKinematic);
        var split = UnityEngine.Object.FindObjectOfType<BagelSplit>();
        Assert.Equal(new Vector3(4f, 0f, 30f), split.transform.position);
    }
}
