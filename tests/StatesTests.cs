/*
 * Runs the whole game through its player loop from a started scene, pressing keys and stepping
 * frames, then checks where the game logic, the main menu and the level loading end up. Each test
 * inherits the base class's reset of static game state and its own data folder, then clears the
 * core-loaded flag so a boot starts the game from the beginning. KeysToCommunity walks from the
 * boot's prompt to the community screen, and Keys presses each key in turn with twelve frames
 * after it. Fixed frame counts are waits for each step to settle; loops that step one frame at a
 * time stop early once the awaited state or level appears.
 */
using System;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;
using ZenriVik;
using ZenriVik.Services;
using ZenriVik.UI;

public class StatesTests : EngineTest
{
    /// <summary>
    /// Runs after the base constructor has set the flag, so clearing it here lets a boot load the
    /// core scene and also start the game.
    /// </summary>
    public StatesTests()
    {
        LTCore.IsLoaded = false;
    }

    [Fact]
    public void ALevelLoadsWithItsVenueAndReturningToTheMenuUnloadsThem()
    {
        Program.Start(Program.BootScene);
        Frames(3);
        var game = LTGame.Instance;
        // The one transition object found after boot is reused for the load, the reload and the
        // return, so the test relies on it outliving each level.
        var transition = UnityEngine.Object.FindObjectOfType<LevelTransition>();

        transition.TransitionTo(LTVenue.Kitchen, LTGameMode.Story, 0.5f, 0.5f, null);
        Frames(60);
        // Both the game's current level and the level list's current entry must name the same
        // scene, so the two records stay in step.
        Assert.Equal("Story_Kitchen", game.CurrentLevel.SceneName);
        Assert.Equal("Story_Kitchen", game.Levels.Current.SceneName);
        // Assert.Same checks identity: the playable bread's bread is the very instance the level
        // holds, not an equal copy.
        Assert.Same(game.CurrentLevel.PlayableBread.Bread, game.CurrentLevel.Bread);
        Assert.NotNull(Scene.FindMarker("Venue_Kitchen"));

        var first = game.CurrentLevel;
        bool reloaded = false;
        transition.Reload(0.5f, 0.5f, () => reloaded = true);
        Frames(200);
        Assert.True(reloaded);
        // Unity's overloaded == reports a destroyed object as null even while a reference to it is
        // held, so this shows the reload destroyed the first level; Assert.Null checks the
        // reference and would not see that.
        Assert.True(first == null);
        Assert.Equal("Story_Kitchen", game.CurrentLevel.SceneName);
        // Exactly one Level object may remain, so the reload replaces the old level rather than
        // adding a second one beside it.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Level>());

        bool back = false;
        transition.TransitionToMenu(0.5f, 0.5f, () => back = true);
        Frames(60);
        Assert.True(back);
        Assert.Null(game.CurrentLevel);
        // Returning must unload both the level scene and its venue scene while leaving the main
        // menu's scene loaded.
        Assert.Null(Scene.FindMarker("Story_Kitchen"));
        Assert.Null(Scene.FindMarker("Venue_Kitchen"));
        Assert.NotNull(Scene.FindMarker(Scenes.MainMenu));

        // A level's load callback already sees it as the loaded level.
        LTVenue? seen = null;
        // The callback reads LoadedLTVenue at the moment it runs; seen staying null would mean the
        // venue was not yet recorded then, or that the callback never ran.
        game.SceneManager.LoadLevel(LTVenue.Kitchen, LTGameMode.Story, level => seen = game.SceneManager.LoadedLTVenue);
        Frames(60);
        Assert.Equal(LTVenue.Kitchen, seen);
    }

    [Fact]
    public void ALevelSceneStartedDirectlyLoadsTheCoreBesideItAndEntersItsModesPlay()
    {
        // A level scene started by name rather than the boot; the checks below expect the mode and
        // venue to match the name's two parts, CheeseHunt and Garage.
        Program.Start("CheeseHunt_Garage");
        Frames(10);
        Assert.True(LTCore.IsLoaded);
        var game = LTGame.Instance;
        Assert.Equal("CheeseHunt_Garage", game.CurrentLevel.SceneName);
        Assert.Equal(LTGameMode.CheeseHunt, game.SceneManager.LoadedLTGameMode);
        Assert.Equal(LTVenue.Garage, game.Levels.Current.Venue);
        Assert.NotNull(Scene.FindMarker("Venue_Garage"));
        // No key is pressed in these forty frames, so reaching the hunt's play state also shows
        // the boot's prompt was skipped.
        Frames(40);
        Assert.Equal(GameLogic.States.HuntModePlay, State);
        Assert.DoesNotContain(Program.Screen(), line => line.EndsWith("Press any button"));
        // The main view shows the bread from above, and the level's playlist plays on the music group.
        var view = game.MainCamera.transform;
        // toBread points from the camera to the bread's root body: a y below -1 puts the camera
        // more than one unit above it, and an angle under one degree means the camera looks
        // straight at it.
        var toBread = game.Bread.Model.RootRigidbody.transform.position - view.position;
        Assert.True(toBread.y < -1f);
        Assert.InRange(Vector3.Angle(view.forward, toBread), 0f, 1f);
        // The sequence player must output to the same mixer group object that the audio service
        // hands out as its music group.
        Assert.Same(GameServices.Get<IAudioFileService>().MusicGroup, UnityEngine.Object.FindObjectOfType<AudioSequencePlayer>().MixerGroup);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.name == "Sound - MusicLevel1" && s.isPlaying);
    }

    [Fact]
    public void BootWaitsForAKeyThenReachesTheMainMenu()
    {
        Program.Start(Program.BootScene);
        // After 180 frames the game logic sits in RunGame, with the menu scene already loaded
        // behind the prompt.
        Frames(180);
        Assert.Equal(GameLogic.States.RunGame, State);
        Assert.NotNull(Scene.FindMarker(Scenes.MainMenu));
        Assert.Contains(Program.Screen(), line => line.EndsWith("Press any button"));

        // One Return leaves the prompt, and the menu logic starts on its company logo state.
        Input.Press(KeyCode.Return);
        Frames(60);
        Assert.Equal(GameLogic.States.MainMenu, State);
        Assert.Equal(MainMenuStates.CompanyLogo, LTGame.MainMenuLogic.StateMachine.CurrentState);

        // The company logo's shot zooms out while it shows; a key moves the view on toward the game logo's, facing as both do.
        var view = LTGame.Instance.MainCamera.transform;
        // Checked as a range because the field of view is mid-zoom at this frame.
        Assert.InRange(LTGame.Instance.MainCamera.fieldOfView, 75f, 89f);
        // logo keeps the camera's position from before the second key; thirty frames later z must
        // have moved forward by 1 to 17 units, so from z = 0 anywhere from 1 to 17 passes, while
        // the view stays within a degree of world forward.
        Vector3 logo = view.position;
        Input.Press(KeyCode.Return);
        Frames(30);
        Assert.InRange(view.position.z, logo.z + 1f, logo.z + 17f);
        Assert.InRange(Vector3.Angle(Vector3.forward, view.forward), 0f, 1f);
    }

    [Fact]
    public void AKeyHeldOnThePromptLeavesItOnceAndTheMenuMovesOnFromTheLogo()
    {
        Program.Start(Program.BootScene);
        Frames(180);
        // Return is held rather than pressed, so it stays down across every frame that follows
        // until it is released.
        Input.Hold(KeyCode.Return);
        Frames(32);
        Assert.Equal(GameLogic.States.MainMenu, State);
        LTGame.MainMenuLogic.Goto(MainMenuStates.Title);
        // Return is still held through these forty frames; staying on Title shows that a held key
        // acts once, not once per frame.
        Frames(40);
        Input.Release(KeyCode.Return);
        Assert.Equal(MainMenuStates.Title, LTGame.MainMenuLogic.StateMachine.CurrentState);
    }

    [Fact]
    public void ALevelStartedFromLevelSelectOnlyPlaysThroughItsIntroAndTheMenuUnloadsIt()
    {
        // Signs a user in before boot so progress can load during it; the base class's Dispose
        // signs out again.
        SteamAPI.TestSignIn("Tester");
        Program.Start(Program.BootScene);
        Frames(120);
        // The progress loaded in the boot fills the calendar's Story page.
        Assert.NotEmpty(LTGame.MainMenuLogic.Data.CalendarController.GetComponentsInChildren<InteractableCalendarDayUI>());
        Input.Press(KeyCode.Return);
        Frames(60);
        Assert.True(LTProgress.IsLoaded);

        // At this point the menu is on its company logo, not level select, so the 120 frames after
        // this signal must leave no level loaded.
        LTGame.Broadcast(new StartLevelSignal(LTVenue.Kitchen, LTGameMode.Story));
        Frames(120);
        Assert.Null(LTGame.Instance.CurrentLevel);

        LTGame.MainMenuLogic.Goto(MainMenuStates.LevelSelect);
        LTGame.Broadcast(new StartLevelSignal(LTVenue.Kitchen, LTGameMode.Story));
        // Steps one frame at a time, at most 120, until the game logic leaves MainMenu, so the
        // next assert sees the first state after it.
        for (int i = 0; i < 120 && State == GameLogic.States.MainMenu; i++) Frames(1);
        Assert.Equal(GameLogic.States.LevelIntro, State);
        Assert.Equal("Story_Kitchen", LTGame.Instance.CurrentLevel.SceneName);
        // The story's note slides in, and the intro waits for a key.
        Frames(300);
        Assert.Equal(GameLogic.States.LevelIntro, State);
        Assert.NotNull(LTGame.Instance.IntroSequence.IntroNote);
        Input.Press(KeyCode.Space);

        // Up to 600 frames for the intro to finish after Space and hand over to GamePlay.
        for (int i = 0; i < 600 && State != GameLogic.States.GamePlay; i++) Frames(1);
        // The intro's door closes on the intro note's mixer group.
        Assert.Equal("IntroNote", UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.name == "Sound - DoorClose").outputAudioMixerGroup.name);
        // Steam drops and comes back in the level: the menu's calendar, unloaded with the menu, no longer hears it.
        var logged = LogsDuring(() => { SteamAPI.TestSignOut(); Frames(2); });
        Assert.DoesNotContain("Steam is disconnected", logged);
        SteamAPI.TestSignIn("Tester");
        Frames(40);
        // The return must land on LevelSelect, the menu state the level was started from, rather
        // than on the company logo.
        LTGame.Broadcast(new ReturnToMenuSignal());
        Frames(180);
        Assert.Equal(GameLogic.States.MainMenu, State);
        Assert.Equal(MainMenuStates.LevelSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
        Assert.Null(LTGame.Instance.CurrentLevel);
        Assert.Null(Scene.FindMarker("Story_Kitchen"));
    }

    /// <summary>From the boot, keys through the pad prompt, the company logo and the title to the community screen.</summary>
    static void KeysToCommunity()
    {
        Program.Start(Program.BootScene);
        Frames(180);
        // One Return per screen, each followed by its wait: 360 frames after the prompt, then 180
        // after the logo and 180 after the title, 900 frames in all with the boot.
        foreach (var wait in new[] { 360, 180, 180 })
        {
            Input.Press(KeyCode.Return);
            Frames(wait);
        }

        // Asserting here makes a test fail in the helper, not later, when any step of the walk did
        // not land.
        Assert.Equal(MainMenuStates.Community, LTGame.MainMenuLogic.StateMachine.CurrentState);
    }

    /// <summary>
    /// Keys run in order, each followed by twelve frames, so n keys take 12n frames; the three keys
    /// that open the settings take 36.
    /// </summary>
    static void Keys(params KeyCode[] keys)
    {
        foreach (var key in keys)
        {
            Input.Press(key);
            Frames(12);
        }
    }

    [Fact]
    public void KeysOpenTheSettingsOverlayWithItsTabsFromTheMenuAndEscapeClosesIt()
    {
        // Saved before boot so the settings page opens with the keyboard and mouse panel active.
        PlayerPrefs.SetInt("ControlScheme", (int)ControlSchemes.KeyboardAndMouse);
        KeysToCommunity();
        // From community, two downs and Return open the overlay on its Settings option.
        Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
        Assert.True(LTGame.Instance.MainSettingsMenu.IsOpen);
        Assert.Equal(OverlayMenuOptions.Settings, LTGame.Instance.MainSettingsMenu.Options.Selection);
        var page = LTGame.Instance.MainSettingsMenu.Pages[(int)OverlayMenuOptions.Settings].Screen.transform;
        Assert.True(page.Find("Controls/KeyboardAndMouse").gameObject.activeSelf);
        Assert.False(page.Find("Controls/Gamepad").gameObject.activeSelf);
        var bloom = page.Find("Video/Bloom").GetComponent<UnityEngine.UI.Toggle>();
        bool bloomWas = Preferences.BloomEnabled;
        // Flipping from whatever the preference held makes the check independent of the saved
        // default.
        bloom.isOn = !bloomWas;
        Frames(1);
        Assert.Equal(!bloomWas, Preferences.BloomEnabled);
        // Each selector steps alone: the shadows' right arrow changes the shadow quality, not the scheme.
        int shadows = Preferences.ShadowQuality;
        // The arrow's click is invoked directly, without moving the selection onto it.
        page.Find("Video/Shadows").GetComponentInChildren<MenuSelector>().RightButton.onClick.Invoke();
        Assert.NotEqual(shadows, Preferences.ShadowQuality);
        Assert.Equal(ControlSchemes.KeyboardAndMouse, Preferences.ControlScheme);
        // The display's resolutions: left picks the next smaller one.
        var resolution = page.Find("Video/Resolution").GetComponentInChildren<MenuSelector>();
        resolution.LeftButton.onClick.Invoke();
        // The selector starts on the last resolution, index Length - 1, and left moves one down:
        // with four resolutions it goes from 3 to 2.
        Assert.Equal(Screen.resolutions.Length - 2, resolution.Selection);
        // By keys: up to the scheme's selector, down to the mouse sensitivity, whose left steps it down a tenth.
        Keys(KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow);
        // Compared to three decimal places, so the float rounding of a tenth stepped down to 0.5
        // does not fail the check.
        Assert.Equal(0.5f, Preferences.MouseViewSensitivity, 3);
        // Then up to the scheme's selector, left to the gamepad, down to its first toggle, flipped.
        Keys(KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.Return);
        Assert.Equal(ControlSchemes.Gamepad, Preferences.ControlScheme);
        // The flipped toggle stores 1 under InvertXGamepad in the player preferences.
        Assert.Equal(1, PlayerPrefs.GetInt("InvertXGamepad"));
        Keys(KeyCode.Escape);
        Assert.False(LTGame.Instance.MainSettingsMenu.IsOpen);
        // Escape closes only the overlay; the menu stays on the community screen it was opened
        // from.
        Assert.Equal(MainMenuStates.Community, LTGame.MainMenuLogic.StateMachine.CurrentState);
    }

    [Fact]
    public void ASettingsKeyBindingButtonTakesTheNextKeyShowsItAndSavesIt()
    {
        PlayerPrefs.SetInt("ControlScheme", (int)ControlSchemes.KeyboardAndMouse);
        KeysToCommunity();
        // Settings, then down past the sensitivity to the top-left grab's button.
        Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.G);
        var page = LTGame.Instance.MainSettingsMenu.Pages[(int)OverlayMenuOptions.Settings].Screen.transform;
        // The same key is checked in three places: the button's label, the first user's live
        // binding and the saved string.
        Assert.Equal("G", page.Find("Controls/KeyboardAndMouse/GrabTL/Key").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(KeyCode.G, Game.User[0].Input.KeyBindings.GetBinding(TraversalKeyBindings.Actions.GrabTL));
        Assert.Equal("G", PlayerPrefs.GetString("keyBindingTraversalGrabTL"));
    }

    [Fact]
    public void TheSettingsGamepadPanelsIconTogglesShowTheChosenPadsIconsAndSaveIt()
    {
        // Gamepad saved before boot, so the gamepad panel and the xbox360 camera controls show
        // first.
        PlayerPrefs.SetInt("ControlScheme", (int)ControlSchemes.Gamepad);
        KeysToCommunity();
        Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
        var controls = LTGame.Instance.MainSettingsMenu.Pages[(int)OverlayMenuOptions.Settings].Screen.transform.Find("Controls");
        Assert.True(controls.Find("Gamepad").gameObject.activeSelf);
        Assert.True(LTGame.Instance.transform.Find("CameraControls/xbox360").gameObject.activeSelf);
        // Setting the PS4 toggle swaps the camera controls' icons and saves 1 as the chosen pad's
        // icons.
        controls.Find("Gamepad/PS4 icons").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        Frames(1);
        Assert.Equal(1, Preferences.SavedGamepadIcons);
        Assert.True(LTGame.Instance.transform.Find("CameraControls/PS4").gameObject.activeSelf);
        Assert.False(LTGame.Instance.transform.Find("CameraControls/xbox360").gameObject.activeSelf);
    }

    [Fact]
    public void KeysOnTheOverlaysLeaderboardPageTurnTheMenusBoardAndClosingGivesTheMenuItsCursorBack()
    {
        SteamAPI.TestSignIn("Tester");
        // Adds a friend's score of 350 to the kitchen board; read as milliseconds, 350 is 0
        // minutes, 0 seconds and 35 hundredths, shown as 00:00.35.
        SteamUserStats.TestAddScore("kitchen_best_times", "Friend", 350, true);
        KeysToCommunity();
        // Three downs from community and Return open the overlay on its Leaderboard option.
        Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
        Assert.Equal(OverlayMenuOptions.Leaderboard, LTGame.Instance.MainSettingsMenu.Options.Selection);
        Keys(KeyCode.DownArrow, KeyCode.Return);
        Assert.Equal("kitchen_best_times", LTGame.Instance.Leaderboard.LeaderboardId);
        // All, then Friends: the friends table is fetched again, its time to the hundredth.
        Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
        Assert.Equal("00:00.35", LTGame.Instance.Leaderboard.transform.Find("friendTabView/Row0/scoreText").GetComponent<UnityEngine.UI.Text>().text);
        // After Escape, Up and Return must act on the overlay's options again and land on
        // Settings, which shows the board gave up the cursor.
        Keys(KeyCode.Escape, KeyCode.UpArrow, KeyCode.Return);
        Assert.True(LTGame.Instance.MainSettingsMenu.IsOpen);
        Assert.Equal(OverlayMenuOptions.Settings, LTGame.Instance.MainSettingsMenu.Options.Selection);
    }

    [Fact]
    public void ClicksOnTheMenusExitAndCreditsObjectsOpenTheQuitPageAndTheCredits()
    {
        KeysToCommunity();
        // SendMessage calls the sign's OnMouseDown directly, as a click would, without mouse
        // input.
        GameObject.Find("ExitSign").SendMessage("OnMouseDown");
        Assert.True(LTGame.Instance.MainSettingsMenu.IsOpen);
        Assert.Equal(OverlayMenuOptions.Quit, LTGame.Instance.MainSettingsMenu.Options.Selection);
        Keys(KeyCode.Return);
        // The quit request is recorded as a flag rather than ending the run, so the test goes on.
        Assert.True(Application.QuitRequested);
        // Escape closes the quit page before the credits sign is clicked.
        Keys(KeyCode.Escape);
        GameObject.Find("CreditsSign").SendMessage("OnMouseDown");
        Frames(180);
        Assert.Equal(MainMenuStates.Credits, LTGame.MainMenuLogic.StateMachine.CurrentState);
        // The credits are on screen once rendered lines begin with the credits' Name path.
        Assert.Contains(Program.Screen(), line => line.StartsWith("MainMenu/Credits/Name: "));
    }

    [Fact]
    public void KeysReachModeSelectWhoseModesStayLockedWithoutASteamUser()
    {
        KeysToCommunity();
        Keys(KeyCode.Return);
        Frames(180);
        Assert.Equal(MainMenuStates.ModeSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
        // Story too is locked until progress loads: Return stays on mode select.
        Keys(KeyCode.Return);
        Frames(180);
        Assert.Equal(MainMenuStates.ModeSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
        var calendar = LTGame.MainMenuLogic.Data.CalendarController;
        Assert.Equal(0, calendar.transform.Find("PagePlane").childCount);
        Assert.All(calendar.CalendarCover.GameModes, mode => Assert.True(mode.UI.LockedMarker.activeSelf));
        Keys(KeyCode.Escape);
        Frames(180);
        Assert.Equal(MainMenuStates.Community, LTGame.MainMenuLogic.StateMachine.CurrentState);
    }

    [Fact]
    public void TheMenusTutorialOptionStartsTheTutorial()
    {
        KeysToCommunity();
        Keys(KeyCode.DownArrow, KeyCode.Return);
        // Up to 600 frames, one at a time, until a level exists.
        for (int i = 0; i < 600 && LTGame.Instance.CurrentLevel == null; i++) Frames(1);
        Assert.Equal("Tutorial_Tutorial", LTGame.Instance.CurrentLevel.SceneName);
        Assert.Equal(LTGameMode.Tutorial, LTGame.Instance.SceneManager.LoadedLTGameMode);
    }

    [Fact]
    public void KeysOnASignedInUsersCalendarStartItsFirstDaysLevel()
    {
        SteamAPI.TestSignIn("Tester");
        KeysToCommunity();
        Keys(KeyCode.Return);
        Frames(180);
        // Demolish is locked: Return on it stays on mode select.
        Keys(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
        Frames(180);
        Assert.Equal(MainMenuStates.ModeSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
        // Two lefts back to Story, whose Return opens level select.
        Keys(KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.Return);
        Frames(180);
        Assert.Equal(MainMenuStates.LevelSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
        Keys(KeyCode.Escape);
        Frames(180);
        Assert.Equal(MainMenuStates.ModeSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
        Keys(KeyCode.Return);
        Frames(180);
        // The open console's Return is its own, not the calendar's.
        Keys(KeyCode.BackQuote, KeyCode.Return, KeyCode.BackQuote);
        Frames(120);
        Assert.Equal(GameLogic.States.MainMenu, State);
        // With the console closed, Return on the calendar starts its first day's level, the
        // kitchen.
        Keys(KeyCode.Return);
        for (int i = 0; i < 600 && LTGame.Instance.CurrentLevel == null; i++) Frames(1);
        Assert.Equal("Story_Kitchen", LTGame.Instance.CurrentLevel.SceneName);
    }

    [Fact]
    public void OnACalendarWhoseMondayIsLockedTheArrowsStayOnTheModeTabs()
    {
        SteamAPI.TestSignIn("Tester");
        KeysToCommunity();
        // The story's lounge cleared before its kitchen opens demolish, whose Monday (the kitchen) stays locked.
        LTProgress.OnWholemealLevelCleared(LTVenue.Lounge, EGrades.A, 100f, 0f, 60f);
        Keys(KeyCode.Return);
        Frames(180);
        Keys(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
        Frames(180);
        var calendar = LTGame.MainMenuLogic.Data.CalendarController;
        Assert.Equal(LTGameMode.Demolish, calendar.SelectedGameMode);
        // The arrows and Return are pressed across the calendar; any captured message naming
        // CalendarController fails the test.
        var logged = LogsDuring(() => Keys(KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.LeftArrow, KeyCode.UpArrow));
        Assert.DoesNotContain(logged, line => line.Contains("CalendarController"));
        Keys(KeyCode.Escape);
        Frames(180);
        Assert.Equal(MainMenuStates.ModeSelect, LTGame.MainMenuLogic.StateMachine.CurrentState);
    }

    [Fact]
    public void OnFreeRoamsCalendarTheArrowsReachTheBreadRowWhereReturnPicksTheBreadForTheLevel()
    {
        SteamAPI.TestSignIn("Tester");
        KeysToCommunity();
        // Every listed venue's story level is cleared, then five rights from Story reach the Free
        // Roam tab.
        foreach (var venue in new[] { LTVenue.Kitchen, LTVenue.Lounge, LTVenue.Bedroom, LTVenue.Bathroom, LTVenue.Garage })
        {
            LTProgress.OnWholemealLevelCleared(venue, EGrades.A, 100f, 0f, 60f);
        }

        Keys(KeyCode.Return);
        Frames(180);
        Keys(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
        Frames(180);
        var calendar = LTGame.MainMenuLogic.Data.CalendarController;
        Assert.Equal(LTGameMode.FreeRoam, calendar.SelectedGameMode);
        var wholemeal = calendar.GetComponentInChildren<BreadSelectButtonInteraction>();
        // Up twice, then down, ends on the bread row with the wholemeal button highlighted.
        Keys(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.DownArrow);
        Assert.True(wholemeal.Highlighted);
        // Left from the first bread wraps round to the last, here the same one.
        calendar.GetComponentInChildren<BreadSelectionMenuController>().SelectBreadLeft();
        Assert.True(wholemeal.Highlighted);
        // Return picks the highlighted bread, clears its highlight and records Wholemeal as the
        // free roam bread.
        Keys(KeyCode.Return);
        Assert.False(wholemeal.Highlighted);
        Assert.Equal(BreadTypes.Wholemeal, GameManager.Instance._selectedFreeRoamBreadType);
        // A second Return starts the free roam kitchen level, whose bread object is named after
        // the pick.
        Keys(KeyCode.Return);
        for (int i = 0; i < 600 && LTGame.Instance.CurrentLevel == null; i++) Frames(1);
        Assert.Equal("FreeRoam_Kitchen", LTGame.Instance.CurrentLevel.SceneName);
        Assert.Equal("Wholemeal", LTGame.Instance.Bread.name);
    }
}
