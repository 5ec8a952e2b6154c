// The scenes, built in code in their plainest working form: the objects each scene holds, with the
// serialized fields the game's code reads wired as the editor would.
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;

public static partial class Scenes
{
    /// <summary>The core scene, named by c_coreSceneName in LTCoreLoader.cs.</summary>
    public const string Core = "iab_persistent";

    /// <summary>The main menu's scene, named by SceneManager.LoadMainMenu.</summary>
    public const string MainMenu = "MainMenu";

    /// <summary>The epilogue's car crash scene, streamed in by EpilogueCarCrashState.</summary>
    public const string CarCrash = "CarCrash";

    /// <summary>
    /// Hands the player loop a builder for each scene name; none of them runs here, each runs when
    /// its scene is loaded by name. Levels are registered once per level asset, and their venues
    /// once per level as well, so a venue used by several modes is registered several times under
    /// the same name, each time with a builder for that same venue.
    /// </summary>
    public static void Register()
    {
        // Keyed by Program.BootScene, the same constant Program.Main falls back to when no scene
        // is named on the command line.
        PlayerLoop.RegisterScene(Program.BootScene, BuildBoot);
        PlayerLoop.RegisterScene(Core, BuildCore);
        PlayerLoop.RegisterScene(MainMenu, BuildMainMenu);
        PlayerLoop.RegisterScene(CarCrash, BuildCarCrash);
        // This list is built only to learn the scene names. BuildCore calls BuildGameModes again,
        // so the assets these builders capture are different objects from the ones
        // LTGame.GameModes holds, though they are built the same way.
        foreach (var mode in BuildGameModes())
        {
            foreach (var level in mode.LevelList)
            {
                // A local per level, so each lambda keeps its own asset.
                var asset = level;
                // Scene names follow the pattern Mode gives them, e.g. "Circuit_Kitchen"; each
                // load of the scene runs BuildLevel with this asset.
                PlayerLoop.RegisterScene(asset.SceneName, () => BuildLevel(asset));
                // VenueScene gives "Venue_" plus the venue, e.g. "Venue_Kitchen", which is the
                // name BuildLevel's SceneReference asks for.
                PlayerLoop.RegisterScene(VenueScene(asset.Venue), () => BuildVenue(asset.Venue));
            }
        }
    }

    /// <summary>The car crash scene: its marker and the camera that films it, with its listener.</summary>
    static void BuildCarCrash()
    {
        // The root is named after the scene and carries a Scene marker with the same name, as the
        // core and main menu scenes do.
        var go = new GameObject(CarCrash);
        go.AddComponent<Scene>().SceneName = CarCrash;
        // The filming camera's object also carries the scene's AudioListener.
        Child(go, "Camera").AddComponent<Camera>().gameObject.AddComponent<AudioListener>();
    }

    /// <summary>The boot scene only loads the core scene.</summary>
    static void BuildBoot()
    {
        // The boot scene is this one object; its MainSceneName is the Core constant, so renaming
        // the core scene keeps the two in step.
        new GameObject("InitialScene").AddComponent<InitialScene>().MainSceneName = Core;
    }

    /// <summary>
    /// The core scene: the game's root (LTGame), kept across scene loads, with the input service, the
    /// main camera and the start-up components, the Steam manager and the game server's client.
    /// </summary>
    static void BuildCore()
    {
        // The root stays active throughout, so each component here is added to a live object. The
        // sub-objects below are built inactive and switched on once wired.
        var root = new GameObject("LTGame");
        // Kept across scene loads through this component; the UserService object at the end gets
        // its own.
        root.AddComponent<DontDestroyOnLoad>();
        // Before LTGame, so the devices are sampled before the contexts update in each frame.
        root.AddComponent<InputService>();
        // Most of BuildCore fills this component's fields, either directly or through the objects
        // it refers to.
        var game = root.AddComponent<LTGame>();
        root.AddComponent<CoreInit>();
        game.Version = root.AddComponent<BuildVersion>();

        root.AddComponent<Scene>().SceneName = Core;
        // The modes must be set before BuildHud runs, because it reads the Story mode's levels to
        // give each one its intro note. They must also be set before the prefabs block near the
        // end, which gives every mode its day template.
        game.GameModes = root.AddComponent<GameModes>();
        game.GameModes.Modes = BuildGameModes();

        // The camera object is built inactive and switched on only after the director holds its
        // Unity camera and blender.
        var camera = Child(root, "Main Camera");
        camera.SetActive(false);
        // Camera.main finds the main camera by this tag.
        camera.tag = "MainCamera";
        game.MainCamera = camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        game.MasterCamera = camera.AddComponent<Engine.CameraDirector>();
        game.MasterCamera.UnityCamera = game.MainCamera;
        // The blender is not added here. It is looked up on the camera object after the director
        // has been added, and whatever that lookup returns is stored.
        Set(game.MasterCamera, "_cameraBlender", camera.GetComponent<Engine.CameraBlender>());
        camera.SetActive(true);

        // Built the same way: inactive until the SceneManager holds its Levels component.
        var scenes = Child(root, "SceneManager");
        scenes.SetActive(false);
        game.SceneManager = scenes.AddComponent<SceneManager>();
        Set(game.SceneManager, "_levels", scenes.AddComponent<Levels>());
        scenes.SetActive(true);

        // The loading screen's overlay image is the fade that the level transition drives.
        var fade = Child(root, "LoadingScreen").AddComponent<LoadingScreenUI>();
        Set(fade, "OverlayImage", fade.gameObject.AddComponent<Image>());
        // The transition is wired here to the camera director, the fade and the scene manager. The
        // services block below registers this same object as the level transition service.
        var transition = Child(root, "LevelTransition").AddComponent<ZenriVik.Services.LevelTransition>();
        Set(transition, "_camera", game.MasterCamera);
        Set(transition, "_fadeController", fade);
        Set(transition, "_sceneManager", game.SceneManager);

        // BuildHud must run at this point. It creates HUDView and IntroSequence; the audio block
        // sets a mixer group on IntroSequence, the end screens are parented to the HUD, and
        // BuildZeroGravityAndTutorialCore reads the HUD through LTGame.
        BuildHud(game, root);
        var overlay = Child(root, "SettingsOverlay");
        game.MainSettingsMenu = overlay.AddComponent<MainMenuOverlayController>();
        game.MainSettingsMenu.Overlay = Child(overlay, "Overlay");
        // Options builds the six menu entries as a ring under the overlay. The main menu scene
        // builds a second, separate ring with the same call.
        game.MainSettingsMenu.Options = Options(game.MainSettingsMenu.Overlay);
        var pages = new System.Collections.Generic.List<MainMenuOverlayController.Page>();
        // One page per OverlayMenuOptions value, named after it (e.g. "SettingsPage") and titled
        // with its name. Enum.GetValues returns the values sorted by value.
        foreach (OverlayMenuOptions option in System.Enum.GetValues(typeof(OverlayMenuOptions)))
        {
            var page = Child(game.MainSettingsMenu.Overlay, option + "Page");
            Child(page, "Title").AddComponent<Text>().text = option.ToString();
            pages.Add(new MainMenuOverlayController.Page { Option = option, Screen = page });
        }

        // The lookups below, pages[(int)option], assume the enum's values run 0, 1, 2…, so that a
        // page's list position equals its value. A gap in the values would pick the wrong page or
        // index past the end.
        game.MainSettingsMenu.Pages = pages.ToArray();
        // The settings and leaderboard pages are filled by their own builders. The main menu scene
        // later looks up a LeaderboardUINavigation on the leaderboard page and points it at its
        // leaderboard.
        BuildSettingsTabs(pages[(int)OverlayMenuOptions.Settings].Screen);
        BuildLeaderboardPage(pages[(int)OverlayMenuOptions.Leaderboard].Screen);
        // The quit page's button quits the game (no script of the game's holds a quit method for it).
        var quit = Child(pages[(int)OverlayMenuOptions.Quit].Screen, "Quit").AddComponent<Button>();
        // One button on the Quit page, labelled "Quit".
        Child(quit.gameObject, "Label").AddComponent<Text>().text = "Quit";
        // Application.Quit sets the flag Program.Run checks before reading each command. Clicking
        // this ends the command loop, after which Program.Quit sends OnApplicationQuit and saves
        // PlayerPrefs.
        quit.onClick.AddListener(Application.Quit);
        // Hidden once its pages are set, so the overlay starts closed.
        game.MainSettingsMenu.Hide();
        var pause = Child(root, "PauseMenu");
        game.InGamePauseMenu = pause.AddComponent<PauseMenuController>();
        game.InGamePauseMenu.Overlay = Child(pause, "Overlay");
        // The pause list sits under the pause overlay, beside the pages made per option below.
        game.InGamePauseMenu.PauseList = Child(game.InGamePauseMenu.Overlay, "PauseList");
        // The pause list: buttons in the event system's selection, each broadcasting its option's signal as its own type.
        var pauseSignals = new System.Collections.Generic.Dictionary<string, System.Action>
        {
            { "Resume", () => LTGame.Broadcast(new ZenriVik.MainMenu.Signals.HideSettingsMenu()) },
            { "Restart", () => LTGame.Broadcast(new RestartLevelSignal()) },
            { "Main menu", () => LTGame.Broadcast(new ReturnToMenuSignal()) },
            { "Sharing", () => LTGame.Broadcast(new ZenriVik.MainMenu.Signals.ShowPauseMenu { Option = PauseMenuOptions.Sharing }) },
        };
        // Holds the button made on the previous pass, so each new button is linked below it; the
        // first button has nothing above it.
        Button previous = null;
        // Buttons are created and linked in the dictionary's enumeration order, one per entry.
        foreach (var option in pauseSignals)
        {
            var button = Child(game.InGamePauseMenu.PauseList, option.Key).AddComponent<Button>();
            Child(button.gameObject, "Label").AddComponent<Text>().text = option.Key;
            // Copied to a local so each listener calls its own option's action.
            var signal = option.Value;
            button.onClick.AddListener(() => signal());
            // LinkUpDown receives each consecutive pair, the upper button first.
            if (previous != null) SettingsScreenNavigation.LinkUpDown(previous, button);

            previous = button;
        }

        var pausePages = new System.Collections.Generic.List<PauseMenuController.Page>();
        // One page per PauseMenuOptions value, named after the option plus "Page". The
        // pausePages[(int)…] lookups and the "SharingPage" paths below depend on these names and
        // on the values running from 0.
        foreach (PauseMenuOptions option in System.Enum.GetValues(typeof(PauseMenuOptions)))
        {
            pausePages.Add(new PauseMenuController.Page { Option = option, Screen = Child(game.InGamePauseMenu.Overlay, option + "Page") });
        }

        game.InGamePauseMenu.Pages = pausePages.ToArray();
        // The sharing page's Panel is made here so that the services block can find "SharingPage"
        // by path, and the sharing block "SharingPage/Panel".
        Child(pausePages[(int)PauseMenuOptions.Sharing].Screen, "Panel");
        // Hidden once its pages are set; the pause menu starts closed.
        game.InGamePauseMenu.Hide();

        // Inactive while the clips are made and the service gets its mixer groups; switched on
        // once all are set.
        var audio = Child(root, "Audio");
        audio.SetActive(false);
        // The sounds the states play, as blank clips of their length.
        foreach (var id in new[]
        {
            "MusicMainMenu", "MusicLevel1", "MusicLevel2", "DoorClose", "CameraShutter", "CircuitCountdownBeep", "CircuitCheckpointHit",
            "CircuitLastCheckpointDrumroll", "CircuitLastCheckpointFireworksLaunch", "CheesePickup1", "CheesePickup2", "CheesePickup3",
            "BreadRocket", "BreadAttach", "BreadDettach", "BreadAttachDynamic", "BreadDettachDynamic", "BreadHurting", "BreadBurning", "Smash",
        })
        {
            // One child per sound, named by its id.
            var file = Child(audio, id).AddComponent<AudioFile>();
            // A clip named after the id. Ids starting with "Music" last 120 seconds and every
            // other id lasts one second, e.g. "MusicLevel1" gets 120 and "Smash" gets 1.
            Set(file, "_clip", new AudioClip(id, id.StartsWith("Music") ? 120f : 1f));
        }

        var files = audio.AddComponent<AudioFileService>();
        // One mixer, with sound-effect, music and UI groups all under it.
        var mixer = new UnityEngine.Audio.AudioMixer();
        Set(files, "_mixer", mixer);
        Set(files, "_sfx", new UnityEngine.Audio.AudioMixerGroup(mixer, "SFX"));
        Set(files, "_music", new UnityEngine.Audio.AudioMixerGroup(mixer, "Music"));
        Set(files, "_ui", new UnityEngine.Audio.AudioMixerGroup(mixer, "UI"));
        // The intro note's group comes from the same mixer. IntroSequence exists here only because
        // BuildHud ran above.
        game.IntroSequence.IntroNoteMixerGroup = new UnityEngine.Audio.AudioMixerGroup(mixer, "IntroNote");
        audio.SetActive(true);
        // The services registry, like the other holders, is filled while inactive and switched on
        // once wired.
        var services = Child(root, "Services");
        services.SetActive(false);
        var registry = services.AddComponent<LTGameServices>();
        Set(registry, "_imageStreamer", services.AddComponent<ImageStreamer>());
        Set(registry, "_remoteImageUploadService", services.AddComponent<RemoteImageService>());
        // The same transition object built with the loading screen, not a new one.
        Set(registry, "_levelTransitionService", transition);
        Set(registry, "_sharingService", services.AddComponent<SharingService>());
        // The upload progress view goes on the pause menu's sharing page. The Find depends on the
        // page name built from PauseMenuOptions.Sharing.
        var progress = Child(game.InGamePauseMenu.Overlay.transform.Find("SharingPage").gameObject, "Progress").AddComponent<SharingProgressScreenNavigationView>();
        // Each text's child is named after its field without the underscore, e.g. "_percentText"
        // becomes "percentText".
        foreach (var text in new[] { "_progressText", "_percentText", "_buttonText", "_successText" }) Set(progress, text, Child(progress.gameObject, text.Substring(1)).AddComponent<Text>());
        Set(progress, "_loadingBar", Child(progress.gameObject, "LoadingBar").AddComponent<Slider>());
        Set(progress, "_workingIcon", Child(progress.gameObject, "WorkingIcon").AddComponent<Image>());
        // The sharing service and the sharing menu below are both given this same progress view.
        Set(services.GetComponent<SharingService>(), "_uploadingScreenNavigation", progress);
        Set(registry, "_audioFileService", files);
        Set(registry, "_smashingService", services.AddComponent<SmashingService>());
        Set(registry, "_achievementsService", services.AddComponent<AchievementsService>());
        // Switched on only after every field is set, including the sharing service's progress
        // view.
        services.SetActive(true);

        var snapshots = Child(root, "Snapshots");
        snapshots.SetActive(false);
        // The controller, its service and its cache share one object; the cache is also given the
        // service.
        var snapshot = game.SnapshotController = snapshots.AddComponent<SnapshotController>();
        snapshot.SnapshotService = snapshots.AddComponent<SnapshotService>();
        snapshot.SnapshotCache = snapshots.AddComponent<SnapshotCache>();
        Set(snapshot.SnapshotCache, "_snapshotService", snapshot.SnapshotService);
        // The snapshot cameras take the main camera's view each frame.
        foreach (var view in new[] { "_gameSnapshotCamera", "_polaroidSnapshotCamera" })
        {
            // The child's name drops the leading underscore and the 14-character "SnapshotCamera".
            // "_gameSnapshotCamera" has 19 characters, so Substring(1, 4) gives "game" and the
            // child is named "gameCamera"; "_polaroidSnapshotCamera" has 23, which gives
            // "polaroidCamera".
            var clone = Child(snapshots, view.Substring(1, view.Length - 15) + "Camera").AddComponent<CloneCameraView>();
            // The source is the main camera; the target is a camera of the clone's own, on the
            // same object.
            clone.Source = game.MainCamera;
            clone.Target = clone.gameObject.AddComponent<Camera>();
            // The snapshot service's field of the same name receives the target camera.
            Set(snapshot.SnapshotService, view, clone.Target);
        }
        var polaroid = Child(snapshots, "Polaroid");
        // The controller and the service share one polaroid view.
        snapshot.PolaroidView = snapshot.SnapshotService.SnapshotPolaroidView = polaroid.AddComponent<SnapshotPolaroidView>();
        Set(polaroid.GetComponent<SnapshotPolaroidView>(), "SnapshotImage", polaroid.AddComponent<RawImage>());
        Set(polaroid.GetComponent<SnapshotPolaroidView>(), "_polaroidAnimator", polaroid.AddComponent<Animator>());
        var record = Child(polaroid, "Record").AddComponent<Button>();
        // The record button calls the view's OnRecordClicked and is also stored on the view.
        record.onClick.AddListener(polaroid.GetComponent<SnapshotPolaroidView>().OnRecordClicked);
        Set(polaroid.GetComponent<SnapshotPolaroidView>(), "_recordingButton", record);
        snapshots.SetActive(true);

        // The sharing page, down the arrows: save to disk, share to Twitter and Facebook, then the
        // screenshot and GIF toggles (a group: turning one on turns the other off) and GIF recording.
        var panel = game.InGamePauseMenu.Overlay.transform.Find("SharingPage/Panel").gameObject;
        // The panel found above is the one made under the pause page, so the pause menu has to be
        // built first. SpreadingMenu goes on the sharing page itself, the panel's parent.
        var sharing = panel.transform.parent.gameObject.AddComponent<SpreadingMenu>();
        // Collects the buttons and toggles in the order they are made; that order becomes their up
        // and down order.
        var choices = new System.Collections.Generic.List<Selectable>();
        // Makes a labelled button on the panel that calls the given handler, and adds it to the
        // choices.
        System.Func<string, string, System.Action, Button> shareButton = (name, label, handler) =>
        {
            var b = Child(panel, name).AddComponent<Button>();
            Child(b.gameObject, "Label").AddComponent<Text>().text = label;
            b.onClick.AddListener(() => handler());
            choices.Add(b);
            return b;
        };
        // Makes a labelled toggle with a "Check" text that follows its value, showing "on" or
        // "off"; the text starts as "off".
        System.Func<string, string, Toggle> shareToggle = (name, label) =>
        {
            var t = Child(panel, name).AddComponent<Toggle>();
            Child(t.gameObject, "Label").AddComponent<Text>().text = label;
            var check = Child(t.gameObject, "Check").AddComponent<Text>();
            check.text = "off";
            t.onValueChanged.AddListener(on => check.text = on ? "on" : "off");
            choices.Add(t);
            return t;
        };
        // The order of these calls is the navigation order: save, the two share buttons, then
        // screenshot, GIF and GIF recording.
        var save = shareButton("SaveToDisk", "Save to disk", sharing.SaveToDiskClicked);
        Set(sharing, "_twitterButton", shareButton("Twitter", "Twitter", sharing.TwitterButtonPressed));
        Set(sharing, "_facebookButton", shareButton("Facebook", "Facebook", sharing.FacebookButtonPressed));
        Toggle shot = shareToggle("ScreenshotToggle", "Screenshot"), gif = shareToggle("GifToggle", "GIF"), recording = shareToggle("GifRecordingToggle", "Record GIFs");
        // Each of the pair sets the other to its opposite, so turning Screenshot off turns GIF on
        // and turning it on turns GIF off. The nested change then writes back the value the first
        // toggle already holds.
        shot.onValueChanged.AddListener(on => gif.isOn = !on);
        gif.onValueChanged.AddListener(on => shot.isOn = !on);
        // Called on every change of the recording toggle, on or off; the new value is not passed
        // on.
        recording.onValueChanged.AddListener(on => sharing.ToggleGifRecording());
        // Each choice's up is the one before it and its down the one after it. The first choice
        // has no up and the last, GIF recording, has no down.
        for (int i = 0; i < choices.Count; i++)
        {
            choices[i].navigation = new Navigation { selectOnUp = i > 0 ? choices[i - 1] : null, selectOnDown = i + 1 < choices.Count ? choices[i + 1] : null };
        }

        Set(sharing, "_screenshotToggle", shot);
        Set(sharing, "_gifToggle", gif);
        Set(sharing, "_gifRecordingToggle", recording);
        // Two more toggles are made so these fields hold an object. They get no label and stay out
        // of the navigation list.
        foreach (var unused in new[] { "_polaroidToggle", "_fullscreenToggle" }) Set(sharing, unused, Child(panel, unused.Substring(1)).AddComponent<Toggle>());
        Set(sharing, "_saveToDiskButton", save);
        Set(sharing, "_snapshotImage", Child(panel, "Snapshot").AddComponent<RawImage>());
        Set(sharing, "_gifImage", Child(panel, "Gif").AddComponent<RawImage>());
        Set(sharing, "_noScreenshotMessage", Child(panel, "NoScreenshot").AddComponent<Text>());
        Set(sharing, "_snapshotCache", snapshot.SnapshotCache);
        Set(sharing, "_uploadingScreenNavigation", progress);
        Set(sharing, "_sharingViewPanel", panel);
        Set(sharing, "_pauseMenuController", game.InGamePauseMenu);
        // The progress view starts hidden.
        progress.gameObject.SetActive(false);

        // An inactive holder for templates, so the objects under it do not run as part of the
        // scene.
        var prefabs = Child(root, "Prefabs");
        prefabs.SetActive(false);
        var day = Child(prefabs, "Day");
        // The calendar's day template: a venue name text, a highlight and a collider.
        var dayUI = day.AddComponent<InteractableCalendarDayUI>();
        Set(dayUI, "_venueName", Child(day, "Venue").AddComponent<Text>());
        Set(dayUI, "_highlight", Child(day, "Highlight"));
        day.AddComponent<BoxCollider>();
        // Free roam's bread picker on the calendar: a photo button for each bread.
        var breads = Child(prefabs, "BreadSelect");
        // The free-roam bread picker, with one button for Wholemeal; the button and the picker
        // each point at the other.
        var picker = breads.AddComponent<BreadSelectionMenuController>();
        var wholemeal = Child(breads, "Wholemeal");
        wholemeal.AddComponent<BoxCollider>();
        var breadButton = wholemeal.AddComponent<BreadSelectButtonInteraction>();
        Set(picker, "_breadButtons", new System.Collections.Generic.List<BreadSelectButtonInteraction> { breadButton });
        // A material made without a shader, given to the picker for locked breads.
        Set(picker, "_lockedMaterial", new Material((Shader)null));
        Set(breadButton, "_breadSelectionMenuController", picker);
        Set(breadButton, "_breadType", BreadTypes.Wholemeal);
        // The button's unlock is keyed on the FreeRoamWholemeal mode value.
        Set(breadButton, "_unlockMode", LTGameMode.FreeRoamWholemeal);
        Set(breadButton, "_selectionOutline", Child(wholemeal, "Outline"));
        var breadName = Child(wholemeal, "Name").AddComponent<Text>();
        breadName.text = "Wholemeal";
        Set(breadButton, "_breadNameText", breadName);
        var graphic = Child(wholemeal, "Graphic");
        Set(breadButton, "_graphicTransform", graphic.transform);
        foreach (var renderer in new[] { "_polaroidRenderer", "_photoRenderer" })
        {
            // Each renderer's child is named without the underscore ("polaroidRenderer",
            // "photoRenderer") and gets a shaderless material.
            var meshRenderer = Child(graphic, renderer.Substring(1)).AddComponent<MeshRenderer>();
            meshRenderer.material = new Material((Shader)null);
            Set(breadButton, renderer, meshRenderer);
        }

        var breadPolaroid = graphic.AddComponent<BreadSelectPolaroidUI>();
        Set(breadPolaroid, "_animator", graphic.AddComponent<Animator>());
        Set(breadButton, "_polaroidUI", breadPolaroid);
        // Every mode gets the same day template. Only Free Roam gets the bread picker; all other
        // modes get null.
        foreach (var mode in game.GameModes.Modes)
        {
            mode.DayPrefab = day;
            mode.BreadDisplayPrefab = mode.Mode == LTGameMode.FreeRoam ? breads : null;
        }

        var splash = Child(root, "Splash");
        game.SplashScreenUI = splash.AddComponent<SplashScreenUI>();
        Set(game.SplashScreenUI, "OverlayImage", splash.AddComponent<Image>());
        // The pad prompt is a child of a "PadSplash" holder, and its tweener is handed to the
        // initial state below.
        var pad = Child(Child(root, "PadSplash"), "UseAPad");
        Child(pad, "Text").AddComponent<Text>().text = "Press any button";
        // The prompt rests where its tweener hides it, off the screen and inactive, until the boot slides it in.
        pad.AddComponent<RectTransform>().anchoredPosition = new Vector2(-720f, 0f);
        // Starts inactive, at the x its out tween ends on.
        pad.SetActive(false);
        // Slides in to x 0 and out to -720, the x the prompt is placed at, so it starts where its
        // out tween leaves it.
        var padTween = Slide(pad, 0f, -720f);

        // The states are added while the object is inactive. It is switched on only after the end
        // screens and the zero-gravity and tutorial parts have been wired into them.
        var logicGo = Child(root, "GameLogic");
        logicGo.SetActive(false);
        var logic = game.GameLogic = logicGo.AddComponent<GameLogic>();
        var start = logicGo.AddComponent<InitialGameState>();
        Set(start, "_splashScreen", game.SplashScreenUI);
        Set(start, "_useAPadSplashScreen", padTween);
        // The start state shows the splash, then the pad prompt, through the two fields set above.
        logic.StartState = start;
        logic.MainMenuState = logicGo.AddComponent<MainMenuState>();
        logic.GameStartState = logicGo.AddComponent<GameStartState>();
        logic.LevelIntroState = logicGo.AddComponent<LevelIntroState>();
        logic.GamePlayState = logicGo.AddComponent<PlayState>();
        logic.GameEndState = logicGo.AddComponent<StoryGameEndState>();
        logic.HuntModeIntro = logicGo.AddComponent<HuntModeIntroState>();
        logic.HuntModePlayState = logicGo.AddComponent<ZenriVik.HuntModePlayState>();
        logic.HuntModeEndState = logicGo.AddComponent<HuntModeGameoverState>();
        logic.DemolishModeIntro = logicGo.AddComponent<DemolishModeIntro>();
        logic.DemolishModePlayState = logicGo.AddComponent<DemolishModePlay>();
        logic.DemolishModeEndState = logicGo.AddComponent<DemolishModeEnd>();
        logic.CircuitModeIntro = logicGo.AddComponent<CircuitModeIntro>();
        logic.CircuitModeCountdown = logicGo.AddComponent<CircuitModeCountdown>();
        logic.CircuitModePlay = logicGo.AddComponent<CircuitModePlay>();
        logic.CircuitModeEnd = logicGo.AddComponent<CircuitModeEnd>();
        logic.ZeroGravityModeIntro = logicGo.AddComponent<ZeroGravityModeIntro>();
        logic.ZeroGravityModePlay = logicGo.AddComponent<ZeroGravityModePlay>();
        logic.ZeroGravityModeEnd = logicGo.AddComponent<ZeroGravityModeEnd>();
        logic.FreeRoamIntroState = logicGo.AddComponent<FreeRoamIntroState>();
        logic.FreeRoamPlayState = logicGo.AddComponent<FreeRoamPlayState>();
        logic.TutorialPlayState = logicGo.AddComponent<TutorialPlayState>();
        logic.TutorialEndState = logicGo.AddComponent<TutorialEndState>();
        logic.EpilogueCarCrashState = logicGo.AddComponent<EpilogueCarCrashState>();
        // The epilogue state loads its car crash scene by this name, the one Register gave to
        // BuildCarCrash.
        logicGo.GetComponent<EpilogueCarCrashState>().CarCrashSceneName = CarCrash;
        // The end screens and the cracker counter are parented to the HUD that BuildHud made.
        var hud = game.HUDView.gameObject;
        game.StoryEndLevelController = EndScreen<StoryEndLevelController>(hud, "StoryEnd");
        game.CheeseEndLevelController = EndScreen<CheeseEndLevelController>(hud, "CheeseEnd");
        var counterGo = Child(hud, "CrackerCounter");
        counterGo.SetActive(false);
        var counter = game.HUDView.CrackerCounter = counterGo.AddComponent<CrackerCounterUI>();
        counter.Animator = counterGo.AddComponent<CrackerCounterAnimator>();
        // The counter slides between x 0 and 300, so it goes out to the right, while the stats
        // bar's elements go out to -300.
        Set(counter.Animator, "_tweener", Slide(counterGo, 0f, 300f));
        Set(counter, "_animator", counterGo.AddComponent<Animator>());
        Set(counter, "_counterText", Child(counterGo, "Count").AddComponent<Text>());
        // The count text's flash; the Find works because the child was just named "Count".
        counter.transform.Find("Count").gameObject.AddComponent<FlashColour>();
        counterGo.SetActive(true);
        // Only the cheese end controller is given the counter.
        Set(game.CheeseEndLevelController, "_crackerCounter", counter);
        // These three end controllers are not held by LTGame; each is reachable only through its
        // play state's private field.
        Set(logic.TutorialPlayState, "_endLevelController", EndScreen<TutorialEndLevelController>(hud, "TutorialEnd"));
        Set(logic.ZeroGravityModePlay, "_endLevelController", EndScreen<ZeroGravityEndLevelController>(hud, "ZeroGravityEnd"));
        // The circuit's end screen is built with CircuitModeEndScreenUI as its screen type, which
        // decides which label fields EndScreen finds.
        Set(logic.CircuitModePlay, "_endLevelController", EndScreen<CircuitEndLevelController, CircuitModeEndScreenUI>(hud, "CircuitEnd"));
        var demolishEnd = EndScreen<DemolishEndLevelController, DemolishModeEndScreenUI>(hud, "DemolishEnd");
        // The search includes inactive children because EndScreen leaves its "Screen" object
        // inactive.
        demolishEnd.EndScreenUI = demolishEnd.GetComponentInChildren<DemolishModeEndScreenUI>(true);
        Set(logic.DemolishModePlayState, "_endLevelController", demolishEnd);
        // The score drop template goes under the core's inactive Prefabs holder.
        Set(logic.DemolishModePlayState, "_dropPrefab", ScoreDrop(prefabs));
        // Must run after the states exist: it casts logic.ZeroGravityModePlay and
        // logic.TutorialPlayState to their types to set their fields.
        BuildZeroGravityAndTutorialCore(root, logic);
        logicGo.SetActive(true);
        // LTCore is added after the game logic is active.
        root.AddComponent<LTCore>();
        var hurtOverlay = Child(root, "HurtOverlay").AddComponent<HurtOverlay>();
        Set(hurtOverlay, "_hurtOverlayImage", hurtOverlay.gameObject.AddComponent<Image>());
        game.HurtOverlay = hurtOverlay;
        game.DoFTarget = Child(root, "DoFTarget").AddComponent<DoFTarget>();

        var debug = Child(root, "Debug");
        // DisableDebug sits on the parent; the console under it is left inactive for it.
        debug.AddComponent<DisableDebug>();
        // Inactive in the scene, as DisableDebug expects of its children; it activates them.
        var console = Child(debug, "DebugConsole");
        console.SetActive(false);
        console.AddComponent<DebugConsole>().LogText = Child(console, "Log").AddComponent<Text>();
        var commands = console.AddComponent<ConsoleCommands>();
        Set(commands, "Console", console.GetComponent<DebugConsole>());
        // The debug commands get the HUD's Canvas, and one is added to the HUD if it has none.
        Set(commands, "_hudCanvas", game.HUDView.GetComponent<Canvas>() ?? game.HUDView.gameObject.AddComponent<Canvas>());
        var debugLabel = Child(debug, "DebugLabel").AddComponent<Text>();
        // The debug label starts both disabled and inactive.
        debugLabel.enabled = false;
        debugLabel.gameObject.SetActive(false);
        Set(commands, "_debugText", debugLabel);
        // The debug level select, which the console's "Levels" shows and hides.
        var levelSelect = Child(root, "LevelSelect");
        // Inactive until the console shows it.
        levelSelect.SetActive(false);
        levelSelect.AddComponent<LevelSelectScreen>();
        Child(levelSelect, "Title").AddComponent<Text>().text = "Levels";
        Set(commands, "_levelSelectGo", levelSelect);

        // The event system is a child of the root, so it moves with the root across loads.
        Child(root, "EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        // The Steam manager and UserService are root objects of their own, not children of LTGame.
        new GameObject("SteamManager").AddComponent<SteamworksDotNet>();
        // UserService gets its own keep-alive component. Program.Main set its static ApiHost to
        // the loopback server's address before any scene was loaded.
        new GameObject("UserService").AddComponent<UserService>().gameObject.AddComponent<DontDestroyOnLoad>();
    }

    /// <summary>
    /// The bread as a level scene holds it: BreadControl and its four corners, the BreadModel (its skinned
    /// mesh, the root rigidbody "BreadRoot" with the air turbulence that wind pushes, whose eight sections lie in a 2 by 4 grid, and a rigidbody with an attach
    /// point at each corner), BreadHealth with DynamicBreadTexture, the hurt controller, the keyboard
    /// controller on the first user's traversal context, and the bread's play camera. All on layer Toast.
    /// </summary>
    public static BreadControl BuildBread(Vector3 position)
    {
        // The Toast layer's index is used both for the mask and, further down, as the layer of the
        // bread's objects.
        int toast = LayerMask.NameToLayer("Toast");
        // Every layer but Toast: if Toast were layer 8, 1 << 8 is 256 and the mask has every bit
        // set but that one. The sections, the control and the play camera all get this mask, so
        // their checks pass over the bread itself.
        LayerMask everythingButBread = ~(1 << toast);
        // Inactive until every part is wired; it is switched on just before returning.
        var go = new GameObject("Bread");
        go.SetActive(false);
        go.transform.position = position;

        var model = Child(go, "Model").AddComponent<BreadModel>();
        var root = Child(model.gameObject, "BreadRoot");
        // Named and tagged "BreadRoot". BuildModeParts finds the cheese hunt's damage object by
        // this name among the bread's rigidbodies.
        root.tag = "BreadRoot";
        model.RootRigidbody = root.AddComponent<Rigidbody>();
        model.Renderer = Child(model.gameObject, "Mesh").AddComponent<SkinnedMeshRenderer>();
        // 1 by 0.1 by 1, the footprint the eight sections and four corners are laid out in.
        root.AddComponent<BoxCollider>().size = new Vector3(1f, 0.1f, 1f);
        root.AddComponent<AirTurbulence>();
        var health = go.AddComponent<BreadHealth>();
        var texture = go.AddComponent<DynamicBreadTexture>();
        // Eight sections, in two columns and four rows.
        for (int i = 0; i < 8; i++)
        {
            // Named after the enum value of its index, so the enum needs names for 0 to 7; an
            // index with no name would be named by its number.
            var sectionGo = Child(root, ((DynamicBreadTexture.BreadSectionBasic)i).ToString());
            // x is -0.25 for an even i and 0.25 for an odd one; z is -0.375, -0.125, 0.125 or
            // 0.375 by i / 2. For example, i = 5 gives (0.25, 0, 0.125). With 0.5 by 0.25 boxes,
            // the eight tile the root's 1 by 1.
            sectionGo.transform.localPosition = new Vector3(i % 2 * 0.5f - 0.25f, 0f, i / 2 * 0.25f - 0.375f);
            var section = sectionGo.AddComponent<BreadSection>();
            var box = sectionGo.AddComponent<BoxCollider>();
            box.size = new Vector3(0.5f, 0.1f, 0.25f);
            section.collider = box;
            // Every section shares the root rigidbody, with a collider and smoke of its own.
            section.rigidbody = model.RootRigidbody;
            section.section = (DynamicBreadTexture.BreadSectionBasic)i;
            section.dynamicBurnTexture = texture;
            section.breadHealth = health;
            section.smokeParticles = sectionGo.AddComponent<ParticleSystem>();
            section.particleEmissionRate = 10f;
            section.everythingButBread = everythingButBread;
            section.groundCheckDistance = 0.1f;
            sectionGo.AddComponent<SpreadableSection>().Section = section;
        }

        var control = go.AddComponent<BreadControl>();
        root.AddComponent<BreadBody>().Controller = control;
        Set(control, "_invincibilityParticleSystemParent", Child(go, "InvincibilityParticles"));
        // Corner arrays of four, indexed by the BreadCorners value below.
        var corners = new BreadModel.Corner[4];
        // A root object of its own, not under the bread, so the layer loop leaves it alone and it
        // stays put when BuildLevel reparents the bread.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var handles = Child(prefabs, "BreadHandlesUI").AddComponent<BreadHandlesUI>();
        control.corners = new BreadControl.BreadCorner[4];
        for (int i = 0; i < 4; i++)
        {
            // Assumes BreadCorners holds these four corners as 0 to 3, the order the model's
            // corners are read back in below.
            var type = (BreadCorners)i;
            // BottomLeft gives BL, BottomRight BR and TopLeft TL; any other value gives TR.
            var name = type == BreadCorners.BottomLeft ? "BL" : type == BreadCorners.BottomRight ? "BR" : type == BreadCorners.TopLeft ? "TL" : "TR";
            var cornerGo = Child(model.gameObject, type.ToString());
            // Even indexes go on the left (-0.5) and odd on the right; 0 and 1 at the bottom
            // (-0.5), 2 and 3 at the top. TopRight, 3, sits at (0.5, 0, 0.5).
            cornerGo.transform.localPosition = new Vector3(i % 2 == 0 ? -0.5f : 0.5f, 0f, i < 2 ? -0.5f : 0.5f);
            corners[i] = new BreadModel.Corner { Side = type, Rigidbody = cornerGo.AddComponent<Rigidbody>(), AttatchPoint = Child(cornerGo, "AttachPoint").transform };
            // The actions and gestures are found by name, e.g. "PivotBL" and "GrabBL"; Enum.Parse
            // throws if an enum has no such name.
            control.corners[i] = new BreadControl.BreadCorner
            {
                CornerType = type,
                pivotAction = (TraversalKeyBindings.Actions)System.Enum.Parse(typeof(TraversalKeyBindings.Actions), "Pivot" + name),
                holdAction = (TraversalKeyBindings.Actions)System.Enum.Parse(typeof(TraversalKeyBindings.Actions), "Grab" + name),
                attachGesture = (TraversalInputContext.Gestures)System.Enum.Parse(typeof(TraversalInputContext.Gestures), "Pivot" + name),
                gripGesture = (TraversalInputContext.Gestures)System.Enum.Parse(typeof(TraversalInputContext.Gestures), "Grab" + name),
                maxXAmount = 30f,
                maxDistanceFromBreadRoot = 2f,
            };
            // The corner's handle: its label's pivot and hold markers, each with its key.
            var handle = Child(handles.gameObject, name).AddComponent<BreadCornerHandleUI>();
            // Each corner's handle sits under the inactive handles template, named BL, BR, TL or
            // TR.
            handle.ExpectedCornerType = type;
            handle.UI = Child(handle.gameObject, "Label").AddComponent<BreadCornerLabel>();
            handle.UI.Corner = type;
            handle.UI.PivotUI = Child(handle.UI.gameObject, "Pivot").AddComponent<BreadHandlePivotUI>();
            Set(handle.UI.PivotUI, "_icon", handle.UI.PivotUI.gameObject.AddComponent<Image>());
            Set(handle.UI.PivotUI, "_text", Child(handle.UI.PivotUI.gameObject, "Key").AddComponent<Text>());
            handle.UI.HoldUI = Child(handle.UI.gameObject, "Hold").AddComponent<BreadHandleHoldUI>();
            Set(handle.UI.HoldUI, "_text", Child(handle.UI.HoldUI.gameObject, "Key").AddComponent<Text>());
        }

        // Read back by index: 0 is bottom left, 1 bottom right, 2 top left and 3 top right,
        // matching the cast in the loop.
        model.BottomLeftCorner = corners[0];
        model.BottomRightCorner = corners[1];
        model.TopLeftCorner = corners[2];
        model.TopRightCorner = corners[3];
        Set(control, "_model", model);
        // The handles UI given here is the inactive template under Prefabs.
        control.HandlesUIPrefab = handles;
        control.health = health;
        control.Distance = root.AddComponent<BreadDistanceTracker>();
        control.everythingButBread = everythingButBread;
        control.attachRadius = 0.2f;
        control.smoothing = 5f;
        control.rootTorquePower = 1f;
        control.maxAngularVelocity = 20f;
        control.bumpPower = 3f;
        control.bumpGap = 0.5f;
        control.dynamicDriveMultiplier = 1f;
        control.totalGrabTime = 3f;
        control.grabTimeIncreaseRate = 1f;
        control.delayBeforeGrabRegenerates = 1f;
        // The handles' markers follow their corners, and their keys the player's scheme and bindings.
        go.AddComponent<BreadUIController>().Bread = control;
        // The style controller goes beside the UI controller on the bread's root object.
        go.AddComponent<BreadUIStyleController>();
        var hurt = go.AddComponent<BreadHurtController>();
        hurt.Bread = control;
        // Runs over all children, inactive ones included, as they stand at this point. The camera,
        // damage, controller and thruster objects made below keep the layer they are created with.
        foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = toast;

        var cameraGo = Child(go, "GameCamera");
        // The play camera: an IntelligentCameraVertical, whose view is its TransformCamera's. Placeholder
        // values: 10 away, behind the bread (which faces +z) and 30° above it, where it starts, eight rays
        // that miss the bread's layer, no focal height (a flat curve), the POV's default 70° field of view.
        var play = Child(cameraGo, "PlayCamera").AddComponent<IntelligentCameraVertical>();
        // 5 up and 8.66 back: the distance is √(25 + 75) = 10, and atan(5 / 8.66) ≈ 30° above,
        // which matches wantedDistance.
        play.transform.localPosition = new Vector3(0f, 5f, -8.66f);
        // The TransformCamera is looked up, not added here; the field of view goes on whatever the
        // object holds after IntelligentCameraVertical is added.
        play.GetComponent<TransformCamera>().Fov = 70f;
        // Targets the root rigidbody's transform, the centre of the bread's box.
        play.target = root.transform;
        play.angleX = 180f;
        play.precision = 8;
        play.wantedDistance = 10f;
        play.disallowedDistance = 1f;
        play.distanceOffset = 0.5f;
        // The same mask, so the camera's rays pass through the bread.
        play.layerMask = everythingButBread;
        play.FocalOffsetYByDistancePct = AnimationCurve.Linear(0f, 0f, 1f, 0f);
        control.Camera = cameraGo.AddComponent<GameCamera>();
        // The chain's first modifier, the wall pull-in, reads the play camera; it starts off (a placeholder)
        // and the venue's triggers turn it on and off.
        var collision = Child(cameraGo, "Collision").AddComponent<OrbitCameraCollision>();
        // Its IsActive is what the venue's ToggleCameraCollisionTrigger objects are there to
        // change.
        collision.IsActive = false;
        // The game camera's own modifier field and the chain's first entry are this one collision
        // object.
        Set(control.Camera, "_modifier", collision);
        // Tension dolly from 0 to 1: no effect at contribution 0 and full effect at 1.
        control.Camera.TensionModifier = Dolly(Child(cameraGo, "Tension").AddComponent<DollyZoomCameraModifier>(), 0f, 1f);
        // The mouse's look-around turns the view about its own position, after the pull-in.
        control.Camera.LookAroundCamera = Child(cameraGo, "LookAround").AddComponent<PivotCameraModifier>();
        // Applied in this order: pull-in, look-around, tension. BuildModeParts appends the shake
        // and sway, and for circuits the intro and speed dollies, after these three.
        control.Camera.ModifierChain = new System.Collections.Generic.List<Engine.CameraModifier> { collision, control.Camera.LookAroundCamera, control.Camera.TensionModifier };
        Set(control.Camera, "_playCamera", play);
        var damage = Child(go, "Damage").AddComponent<BreadDamageEffector>();
        damage.Bread = control;
        damage.HurtController = hurt;
        var throb = Child(cameraGo, "Throb").AddComponent<HurtImpactThrob>();
        Set(throb, "_throbAnimator", throb.gameObject.AddComponent<Animator>());
        Set(throb, "_cameraModifier", throb.gameObject.AddComponent<DollyZoomCameraModifier>());
        Set(damage, "_hurtPulseModifier", throb);
        // The vertigo camera is this tension modifier. A circuit level later puts its speed dolly
        // in Camera.TensionModifier, but this field keeps the one made here.
        Set(damage, "_vertigoCamera", control.Camera.TensionModifier);
        Set(damage, "_damageTimeCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));

        // The play states' traversal context, as BasePlayState declares it on the first user.
        var user = Game.User[0];
        // Looks up the context already declared for the first user, so a second bread built in the
        // same session reuses it.
        var traversal = user.Input.Context<TraversalInputContext>();
        if (traversal == null)
        {
            // Otherwise a new context on the user's devices and key bindings, with a condition
            // that always returns true.
            traversal = new TraversalInputContext(user.Input.Devices, () => true, user.Input.KeyBindings);
            user.Input.DeclareContext(traversal);
        }

        // Added to the game's context only when none of this type is there yet.
        if (Game.Context.Get<TraversalInputContext>() == null)
        {
            Game.Context.Add(traversal);
        }

        var controller = Child(go, "Controller");
        // The locator is what hands the keyboard controller its bread.
        Set(controller.AddComponent<BreadLocator>(), "_bread", control);
        var keyboard = controller.AddComponent<KeyboardAndMouseBreadController>();
        Set(keyboard, "_bread", controller.GetComponent<BreadLocator>());
        Set(keyboard, "_input", controller.AddComponent<UserInputInterface>());
        // The keyboard controller's camera is a Unity Camera added to the play camera's object.
        Set(keyboard, "_camera", play.gameObject.AddComponent<Camera>());
        // The zero-gravity thrusters' prefabs: a corner thruster with a forward and a side rocket.
        var particles = Child(prefabs, "ThrustParticles");
        // The thrust particles, rocket and thruster templates sit under the inactive Prefabs
        // holder, each one referencing the one before it.
        particles.AddComponent<ParticleSystem>();
        var rocket = Child(prefabs, "BreadRocket").AddComponent<BreadRocket>();
        Set(rocket, "_zeroGThrustParticleSystemPrefab", particles);
        var thruster = Child(prefabs, "ZeroGThruster").AddComponent<ZeroGCornerThruster>();
        Set(thruster, "_breadRocketPrefab", rocket.gameObject);
        Set(thruster, "_forward", new[] { Child(thruster.gameObject, "Forward").transform });
        Set(thruster, "_right", new[] { Child(thruster.gameObject, "Right").transform });
        Set(keyboard, "_zeroGThrusterPrefab", thruster.gameObject);
        // PlayableBread is what BuildLevel hands to the Level marker.
        go.AddComponent<PlayableBread>().Bread = control;
        // Switched on only now, with every field set.
        go.SetActive(true);
        return control;
    }

    /// <summary>
    /// The HUD: the stats bar with its time, edibility and grip panels, the toast meter and the intro overlay.
    /// </summary>
    static void BuildHud(LTGame game, GameObject root)
    {
        // Inactive until all its parts, the rampage and mode HUDs included, are made; switched on
        // at the end of the method.
        var hud = Child(root, "HUD");
        hud.SetActive(false);
        game.HUDView = hud.AddComponent<HUDView>();
        var bar = game.HUDView.StatsBar = Child(hud, "StatsBar").AddComponent<HUDStatsBar>();
        bar.TimeAnimator = Child(bar.gameObject, "Time").AddComponent<BasicHudElementAnimator>();
        bar.EdibilityAnimator = Child(bar.gameObject, "Edibility").AddComponent<BasicHudElementAnimator>();
        bar.GripMeterAnimator = Child(bar.gameObject, "Grip").AddComponent<BasicHudElementAnimator>();
        // Each of the three slides between x 0 and -300.
        foreach (var animator in new[] { bar.TimeAnimator, bar.EdibilityAnimator, bar.GripMeterAnimator })
        {
            Set(animator, "_tweener", Slide(animator.gameObject, 0f, -300f));
        }

        // Each root is its animator's own object.
        bar.TimeRoot = bar.TimeAnimator.gameObject;
        bar.EdibilityRoot = bar.EdibilityAnimator.gameObject;
        bar.GripMeterRoot = bar.GripMeterAnimator.gameObject;
        var fuel = Child(bar.gameObject, "Fuel");
        // Each text's child is its field name without the underscore. The time label goes under
        // the time root, the fuel label under "Fuel", and the rest under the bar.
        foreach (var label in new[] { "_healthText", "_edibilityLabel", "_coverageLabel", "_timeLabel", "_fuelLabel", "_scoreText" })
        {
            var parent = label == "_timeLabel" ? bar.TimeRoot : label == "_fuelLabel" ? fuel : bar.gameObject;
            Set(game.HUDView, label, Child(parent, label.Substring(1)).AddComponent<Text>());
        }

        // The Find works because the loop named this child "edibilityLabel".
        bar.transform.Find("edibilityLabel").gameObject.AddComponent<FlashColour>();

        var edibility = Child(bar.gameObject, "EdibilitySlider");
        var edibilitySlider = edibility.AddComponent<Slider>();
        // The edibility's percentage.
        edibilitySlider.maxValue = 100f;
        // The slider runs from 0 to 100, a percentage.
        Set(game.HUDView, "_edibilitySlider", edibilitySlider);
        // The meters' golden look, with an infinite edibility, while the invincibility cheat is on.
        var golden = bar.gameObject.AddComponent<HUDInvincibilityUIController>();
        // The golden controller sits on the bar and reuses the edibility label's text.
        Set(golden, "_edibilityBar", edibility.AddComponent<Image>());
        Set(golden, "_edibilityValue", bar.transform.Find("edibilityLabel").GetComponent<Text>());
        Set(golden, "_gripMeter", bar.GripMeterRoot.AddComponent<Image>());
        foreach (var image in new[] { "_goldenEdibilityBar", "_edibilityBarGlow", "_goldenGripMeter", "_gripMeterGlow" })
        {
            // Contains is case-sensitive. Of the four names, only "_goldenGripMeter" contains
            // "Grip" and goes under the grip root; the other three, "_gripMeterGlow" included, go
            // under the edibility slider. Each child is named without its underscore.
            Set(golden, image, Child(image.Contains("Grip") ? bar.GripMeterRoot : edibility, image.Substring(1)).AddComponent<Image>());
        }

        var infinite = Child(bar.gameObject, "EdibilityInfinite").AddComponent<Text>();
        infinite.text = "Infinite";
        // The "Infinite" text starts disabled.
        infinite.enabled = false;
        Set(golden, "_edibilityInfinite", infinite);
        // Built inactive and switched on once BuildRampageParts has wired it.
        var rampage = Child(hud, "RampageHUD");
        rampage.SetActive(false);
        var rampageHud = game.HUDView.RampageHUD = rampage.AddComponent<RampageHudUI>();
        // BuildRampageParts finds this "TimeBar" child by name.
        Child(rampage, "TimeBar");
        rampageHud.RampageCommitedScore = Child(rampage, "Commited").AddComponent<RampageMultiplierUI>();
        rampageHud.RampageComboBaseScore = Child(rampage, "ComboBase").AddComponent<RampageMultiplierUI>();
        rampageHud.RampageMultiply = Child(rampage, "Multiply").AddComponent<RampageScoreUI>();
        rampageHud.CountdownTimer = Child(rampage, "Countdown").AddComponent<CountdownTimerUI>();
        rampageHud.Grades = Child(rampage, "Grades").AddComponent<RampageGradesUI>();
        BuildRampageParts(rampageHud);
        rampage.SetActive(true);
        var meterGo = Child(hud, "ToastMeter");
        meterGo.AddComponent<RectTransform>();
        var meter = game.HUDView.ToastMeter = meterGo.AddComponent<ToastMeter>();
        // For "_bottom": the text child is named "_bottom" and fills "_bottomToastPercentage"; the
        // image child is named "_bottomImage" and fills "_bottomToastImage". The same holds for
        // "_top".
        foreach (var side in new[] { "_bottom", "_top" })
        {
            var text = Child(meterGo, side).AddComponent<Text>();
            text.gameObject.AddComponent<Outline>();
            Set(meter, side + "ToastPercentage", text);
            Set(meter, side + "ToastImage", Child(meterGo, side + "Image").AddComponent<RectTransform>());
        }

        var intro = Child(hud, "Intro");
        game.IntroUI = intro.AddComponent<IntroUI>();
        game.IntroUI.NoteBackdrop = intro.AddComponent<GraphicAlphaTweener>();
        Set(game.IntroUI.NoteBackdrop, "_graphics", new System.Collections.Generic.List<Graphic> { intro.AddComponent<Image>() });
        game.IntroUI.LevelNameIndicator = Child(intro, "LevelName").AddComponent<LevelNameIndicatorUI>();
        game.IntroUI.LevelNameIndicator.Text = game.IntroUI.LevelNameIndicator.gameObject.AddComponent<Text>();
        Set(game.IntroUI.LevelNameIndicator, "_tweener", Slide(game.IntroUI.LevelNameIndicator.gameObject, 0f, -400f));
        // IntroSequence sits on the intro object; BuildCore later gives it its mixer group.
        game.IntroSequence = intro.AddComponent<LevelIntroSequence>();
        game.IntroSequence.NotesContainer = Child(intro, "Notes").transform;
        // The story levels' intro note: a placeholder that slides in, kept as a prefab.
        var notePrefab = Child(intro, "NotePrefab");
        // An inactive holder whose "Note" child is the one note every story level shares.
        notePrefab.SetActive(false);
        var note = Child(notePrefab, "Note").AddComponent<IntroNoteUI>();
        Child(note.gameObject, "Text").AddComponent<Text>().text = "A note (any key goes on)";
        Set(note, "_tweener", Slide(note.gameObject, 0f, -1280f));
        // Each Story level is cast to StoryLevelAsset, which Mode makes for every Story level.
        // This read is why GameModes has to be set before BuildHud.
        foreach (StoryLevelAsset level in game.GameModes[LTGameMode.Story].Levels) level.IntroNote = note;
        // BuildModesHud reads the stats bar's animators and the rampage HUD's countdown, so it
        // runs after both exist.
        BuildModesHud(game.HUDView);
        hud.SetActive(true);
    }

    /// <summary>The menu's options, each with its label, in their stepping order.</summary>
    public static MainMenuOptionUI Options(GameObject parent)
    {
        var go = Child(parent, "Options");
        // Inactive while the six entries are made.
        go.SetActive(false);
        var ui = go.AddComponent<MainMenuOptionUI>();
        // Each entry gets its option, the options after and before it, a highlight and a label.
        System.Func<OverlayMenuOptions, OverlayMenuOptions, OverlayMenuOptions, MainMenuOption> make = (o, next, previous) =>
        {
            var option = Child(go, o.ToString()).AddComponent<MainMenuOption>();
            option.Option = o;
            option.NextOption = next;
            option.PreviousOption = previous;
            option.Highlight = Child(option.gameObject, "Highlight");
            // Resume is labelled "Start"; the other options show their enum name.
            Child(option.gameObject, "Label").AddComponent<Text>().text = o == OverlayMenuOptions.Resume ? "Start" : o.ToString();
            return option;
        };
        // The next links run Resume, Tutorial, Settings, Leaderboard, Credits, Quit and back to
        // Resume. The previous links run the other way, so stepping wraps in both directions.
        ui.StartOption = make(OverlayMenuOptions.Resume, OverlayMenuOptions.Tutorial, OverlayMenuOptions.Quit);
        ui.TutorialOption = make(OverlayMenuOptions.Tutorial, OverlayMenuOptions.Settings, OverlayMenuOptions.Resume);
        ui.SettingsOption = make(OverlayMenuOptions.Settings, OverlayMenuOptions.Leaderboard, OverlayMenuOptions.Tutorial);
        ui.LeaderboardOption = make(OverlayMenuOptions.Leaderboard, OverlayMenuOptions.Credits, OverlayMenuOptions.Settings);
        ui.CreditsOption = make(OverlayMenuOptions.Credits, OverlayMenuOptions.Quit, OverlayMenuOptions.Leaderboard);
        ui.QuitOption = make(OverlayMenuOptions.Quit, OverlayMenuOptions.Resume, OverlayMenuOptions.Credits);
        go.SetActive(true);
        return ui;
    }

    /// <summary>
    /// The community screen's in-world leaderboard: the board's and mode's names, a global and a
    /// friends table of ten rows, and the sort toggles.
    /// </summary>
    static LeaderboardController BuildLeaderboard(GameObject parent)
    {
        var go = Child(parent, "Leaderboard");
        // Inactive until the controller has been wired to the view.
        go.SetActive(false);
        var view = go.AddComponent<LeaderboardView>();
        Set(view, "_boardNameLabel", Child(go, "BoardName").AddComponent<Text>());
        Set(view, "_gameModeNameLabel", Child(go, "ModeName").AddComponent<Text>());
        Set(view, "_loadingCanvas", Child(go, "Loading"));
        // Two tables, global and friends, each with ten rows of rank, name and score texts on a
        // background image.
        foreach (var table in new[] { "_allTabView", "_friendTabView" })
        {
            var tableGo = Child(go, table.Substring(1));
            tableGo.AddComponent<RectTransform>();
            var rows = new System.Collections.Generic.List<LeaderboardViewEntry>();
            for (int i = 0; i < 10; i++)
            {
                var row = Child(tableGo, "Row" + i).AddComponent<LeaderboardViewEntry>();
                foreach (var field in new[] { "_rankText", "_nameText", "_scoreText" })
                {
                    Set(row, field, Child(row.gameObject, field.Substring(1)).AddComponent<Text>());
                }

                Set(row, "_bgImage", row.gameObject.AddComponent<Image>());
                rows.Add(row);
            }

            Set(tableGo.AddComponent<LeaderboardTableView>(), "_playerEntries", rows);
            tableGo.GetComponent<LeaderboardTableView>().RectTransform = tableGo.GetComponent<RectTransform>();
            Set(view, table, tableGo.GetComponent<LeaderboardTableView>());
        }

        // Set matches the name exactly, capital S of "_SortTopToggle" included.
        Set(view, "_SortTopToggle", Child(go, "SortTop").AddComponent<Toggle>());
        Set(view, "_sortUserToggle", Child(go, "SortUser").AddComponent<Toggle>());
        var controller = go.AddComponent<LeaderboardController>();
        // Reads LTGame.Instance's scene manager, so the core scene must be built before any scene
        // that calls this.
        Set(controller, "_levels", LTGame.Instance.SceneManager.Levels);
        Set(controller, "_view", view);
        go.SetActive(true);
        return controller;
    }

    /// <summary>
    /// The level select's calendar: a page with a place for each day, the markers of locked and coming
    /// levels, a tab for each mode and the cover.
    /// </summary>
    static CalendarController BuildCalendar(GameObject parent)
    {
        var go = Child(parent, "Calendar");
        go.SetActive(false);
        var calendar = go.AddComponent<CalendarController>();
        Set(calendar, "_calendarPagePlane", Child(go, "PagePlane").transform);
        Set(calendar, "_breadDisplayPosition", Child(go, "BreadDisplay").transform);
        var prefabs = Child(go, "Prefabs");
        prefabs.SetActive(false);
        var page = Child(prefabs, "Page").AddComponent<CalendarPage>();
        // The fields are "_" + day + "Position", e.g. "_nextMondayPosition", each set to a child
        // transform of the page template.
        foreach (var day in new[] { "monday", "tuesday", "wednesday", "thursday", "friday", "saturday", "sunday", "nextMonday" })
        {
            Set(page, "_" + day + "Position", Child(page.gameObject, day).transform);
        }

        Set(calendar, "_calendarPagePrefab", page.gameObject);
        // Each marker's field is "_" + marker + "Prefab", e.g. "_lockedPrefab", and each marker
        // carries its label text.
        foreach (var marker in new[] { "comingSoon", "locked", "completeInStoryMode" })
        {
            var prefab = Child(prefabs, marker);
            Child(prefab, "Label").AddComponent<Text>().text = marker == "locked" ? "Locked" : marker == "comingSoon" ? "Coming soon" : "Complete in story mode";
            Set(calendar, "_" + marker + "Prefab", prefab);
        }

        calendar.CalendarCover = Child(go, "Cover").AddComponent<CalendarCover>();
        var tabs = Child(go, "Tabs");
        var tabList = new System.Collections.Generic.List<CalendarGameModeInteraction>();
        // A tab for each of six modes; the tutorial gets none.
        foreach (var mode in new[] { LTGameMode.Story, LTGameMode.CheeseHunt, LTGameMode.Demolish, LTGameMode.Circuit, LTGameMode.ZeroGravity, LTGameMode.FreeRoam })
        {
            var tab = Child(tabs, mode.ToString());
            tab.AddComponent<BoxCollider>();
            tab.AddComponent<ModeUnlockIndicator>();
            var interaction = tab.AddComponent<CalendarGameModeInteraction>();
            interaction.Mode = mode;
            Set(interaction, "_movable", Child(tab, "Movable").transform);
            tabList.Add(interaction);
        }

        Set(tabs.AddComponent<CalendarTabsController>(), "_tabs", tabList);
        go.SetActive(true);
        return calendar;
    }

    static T EndScreen<T>(GameObject parent, string name) where T : EndLevelController
    {
        // Uses the base EndScreen type as the screen.
        return EndScreen<T, EndScreen>(parent, name);
    }

    /// <summary>
    /// A mode's end: the controller, its screen (the verdict, the level's time, the grade, the replay,
    /// next-level and menu buttons), the screen's animator and the toast prompt. The screen starts hidden.
    /// </summary>
    static T EndScreen<T, TScreen>(GameObject parent, string name) where T : EndLevelController where TScreen : EndScreen
    {
        var go = Child(parent, name);
        go.SetActive(false);
        var controller = go.AddComponent<T>();
        var screenGo = Child(go, "Screen");
        // TScreen itself is added, so a derived screen type brings its own fields.
        var screen = screenGo.AddComponent<TScreen>();
        screen.Title = Child(screenGo, "Title").AddComponent<EndScreenTitleUI>();
        Set(screen.Title, "_text", screen.Title.gameObject.AddComponent<Text>());
        foreach (var label in new[] { "_timeLabel", "_gradeLabel", "_bestTimeLabel", "_smashesLabel", "_scoreLabel" })
        {
            // A label is made only when GetField finds the field. GetField on the runtime type
            // does not return private fields declared only by a base class, whereas Set walks the
            // base types.
            if (screen.GetType().GetField(label, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null)
            {
                Set(screen, label, Child(screenGo, label.Substring(1)).AddComponent<Text>());
            }
        }

        screen.NextLevelButton = Child(screenGo, "NextLevel").AddComponent<Button>();
        screen.ReplayButton = Child(screenGo, "Replay").AddComponent<Button>();
        screen.MainMenuButton = Child(screenGo, "MainMenu").AddComponent<Button>();
        Child(screen.ReplayButton.gameObject, "Label").AddComponent<Text>().text = "Replay";
        Child(screen.NextLevelButton.gameObject, "Label").AddComponent<Text>().text = "Next level";
        Child(screen.MainMenuButton.gameObject, "Label").AddComponent<Text>().text = "Main menu";
        // Next level, which a first loss hides, heads the list, so Replay and Main menu stay linked.
        screen.NextLevelButton.navigation = new Navigation { selectOnDown = screen.ReplayButton };
        screen.ReplayButton.navigation = new Navigation { selectOnUp = screen.NextLevelButton, selectOnDown = screen.MainMenuButton };
        screen.MainMenuButton.navigation = new Navigation { selectOnUp = screen.ReplayButton };
        // Each button only broadcasts a signal; acting on it is left to whatever listens for that
        // signal.
        screen.ReplayButton.onClick.AddListener(() => LTGame.Broadcast(new RestartLevelSignal()));
        screen.NextLevelButton.onClick.AddListener(() => LTGame.Broadcast(new NextLevelSignal()));
        screen.MainMenuButton.onClick.AddListener(() => LTGame.Broadcast(new ReturnToMenuSignal()));
        var animator = go.AddComponent<EndScreenAnimator>();
        Set(animator, "_screen", screenGo);
        Set(animator, "_unlocksLabel", Child(go, "Unlocks").AddComponent<Text>());
        Set(controller, "_endScreenUI", screen);
        Set(controller, "_endScreenUiAnimator", animator);
        // The same check, made on the controller's type.
        if (controller.GetType().GetField("_gradeLabel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null)
        {
            Set(controller, "_gradeLabel", Child(screenGo, "Grade").AddComponent<Text>());
        }

        var prompt = Child(go, "ToastPrompt").AddComponent<ToastPromptUI>();
        var instructions = Child(prompt.gameObject, "Instructions");
        Child(instructions, "Text").AddComponent<Text>().text = "Present the toast on the plate";
        Set(prompt, "_toastPromptInstructions", instructions.AddComponent<ChildGraphicAlphaTweener>());
        instructions.GetComponent<ChildGraphicAlphaTweener>().RootGO = instructions;
        Set(prompt, "_gradesRoot", Child(prompt.gameObject, "Grades"));
        // The instructions start inactive.
        instructions.SetActive(false);
        Set(controller, "_toastPrompt", prompt);
        // The screen is hidden while its container is active, so the controller and animator run
        // with the screen off.
        screenGo.SetActive(false);
        go.SetActive(true);
        return controller;
    }

    /// <summary>A camera move along a straight spline from the source view to the target view, a shot of each at its ends.</summary>
    static TransitionCamera Move(GameObject parent, Engine.CameraBase from, Engine.CameraBase target)
    {
        // Two points, at the two views' positions and rotations as they are when Move runs.
        var spline = Child(parent, "Path").AddComponent<CurvySpline>();
        for (int i = 0; i < 2; i++)
        {
            var point = Child(spline.gameObject, "CP" + i);
            var view = i == 0 ? from : target;
            point.transform.position = view.transform.position;
            point.transform.rotation = view.transform.rotation;
            point.AddComponent<CurvySplineSegment>();
            point.AddComponent<Engine.FixedSplineCamera>();
        }

        var splineCamera = Child(parent, "SplineCamera").AddComponent<Engine.SplineCamera>();
        Set(splineCamera, "_pathSpline", spline);
        var curve = Child(parent, "Curve").AddComponent<AnimatedSplineCameraCurve>();
        curve.Camera = splineCamera;
        // The transition animates the curve, which drives the spline camera, and ends on the
        // target view.
        var transition = Child(parent, "Move").AddComponent<AnimatedSplineCameraTransition>();
        Set(transition, "_camera", curve);
        Set(transition, "_target", target);
        return transition;
    }

    /// <summary>A tweener that slides the object's panel across, between its in and out places.</summary>
    public static SlideUITweener Slide(GameObject target, float inX, float outX)
    {
        // Uses the object's RectTransform, adding one if it has none.
        var panel = target.GetComponent<RectTransform>() ?? target.AddComponent<RectTransform>();
        // The tweener lives on a "Tweener" child, inactive while its fields are set.
        var go = Child(target, "Tweener");
        go.SetActive(false);
        var tweener = go.AddComponent<SlideUITweener>();
        Set(tweener, "_target", panel);
        // Every other axis gets an empty component, so only x tweens.
        foreach (var name in new[] { "_yPosition", "_pitch", "_roll", "_xScale", "_yScale" })
        {
            Set(tweener, name, new SlideUITweener.Component());
        }

        var linear = AnimationCurve.Linear(0, 0, 1, 1);
        // Both directions are linear. For example, Slide(panel, 0, -300) brings the panel in to x
        // 0 and sends it out to -300.
        Set(tweener, "_xPosition", new SlideUITweener.Component { Tween = true, In = new SlideUITweener.Tween { Target = inX, Curve = linear }, Out = new SlideUITweener.Tween { Target = outX, Curve = linear } });
        go.SetActive(true);
        return tweener;
    }

    /// <summary>
    /// The main menu: its marker, the menu camera with a shot for each view, and the menu's screens.
    /// </summary>
    static void BuildMainMenu()
    {
        var root = new GameObject(MainMenu);
        root.AddComponent<Scene>().SceneName = MainMenu;
        var cameras = Child(root, "Cameras");
        // The cameras' holder stays inactive until every view and move is set.
        cameras.SetActive(false);
        var camera = cameras.AddComponent<MainMenuCameraController>();
        var views = new System.Collections.Generic.Dictionary<string, Engine.CameraBase>();
        float z = 0f;
        // Each view is a fixed camera 10 further along z: companyLogo at 10, sky 20, logo 30,
        // community 40, levelSelect 50, credits 60 and modeSelect 70. Each is stored in the
        // controller's field "_" + view + "Camera".
        foreach (var view in new[] { "companyLogo", "sky", "logo", "community", "levelSelect", "credits", "modeSelect" })
        {
            views[view] = Child(cameras, view).AddComponent<Engine.FixedCamera>();
            views[view].transform.position = new Vector3(0f, 0f, z += 10f);
            Set(camera, "_" + view + "Camera", views[view]);
        }

        // The company logo's shot is its dolly, which zooms out onto the logo's fixed camera.
        var logoDolly = Dolly(Child(cameras, "companyLogoDolly").AddComponent<DollyZoomCameraModifier>(), 1f, 0f);
        logoDolly.BaseCamera = views["companyLogo"];
        // Overwrites the "_companyLogoCamera" field the loop set, so the dolly, rather than the
        // fixed camera, is the logo's shot.
        Set(camera, "_companyLogoCamera", logoDolly);

        // Each named move runs from the view before "To" in its field's name to the view after it.
        views["gameLogo"] = views["title"] = views["logo"];
        // The extra names above let a move whose field names gameLogo or title find the logo view.
        // GetFields() with no flags returns public fields only, and each one of type
        // TransitionCamera gets a move.
        foreach (var field in typeof(MainMenuCameraController).GetFields())
        {
            if (field.FieldType == typeof(TransitionCamera))
            {
                // For a field named "_skyToLogoCamera", IndexOf("To") is 4, so the from-view is
                // Substring(1, 3) = "sky". The text after "To" is "LogoCamera", which loses
                // "Camera" and has its first letter lowered to give "logo". The first "To" in the
                // name is the one used, and a name missing from the dictionary throws.
                string to = field.Name.Substring(field.Name.IndexOf("To") + 2).Replace("Camera", "");
                field.SetValue(camera, Move(cameras, views[field.Name.Substring(1, field.Name.IndexOf("To") - 1)], views[char.ToLower(to[0]) + to.Substring(1)]));
            }
        }

        cameras.SetActive(true);
        var go = Child(root, "Menu");
        go.SetActive(false);
        var menu = go.AddComponent<ZenriVik.UI.MainMenuNavigation>();
        // The main menu builds its own option ring and calendar, separate from the settings
        // overlay's.
        menu.Data = new ZenriVik.UI.MainMenuData { Camera = camera, MainMenuOptions = Options(root), CalendarController = BuildCalendar(root) };
        menu.Data.Credits = Child(root, "Credits").AddComponent<CreditsRoll>();
        // The roll's names: placeholders, put in a new order each time the credits are shown.
        var names = new System.Collections.Generic.List<Text>();
        foreach (var name in new[] { "A. Baker", "B. Crumb", "C. Crust", "D. Loaf" })
        {
            names.Add(Child(menu.Data.Credits.gameObject, "Name").AddComponent<Text>());
            names[names.Count - 1].text = name;
        }

        Set(menu.Data.Credits, "_names", names);
        // The in-world credits and exit objects, which a click sends on.
        Child(root, "CreditsSign").AddComponent<BoxCollider>().gameObject.AddComponent<CreditsNavigationInteraction>();
        Child(root, "ExitSign").AddComponent<BoxCollider>().gameObject.AddComponent<ExitGameInteraction>();
        // The leaderboard controller is stored on LTGame, which the core scene must already have
        // made.
        LTGame.Instance.Leaderboard = BuildLeaderboard(root);
        // The community screen's noticeboard, showing the newest picture posted to the game's server.
        var notice = Child(root, "Noticeboard");
        notice.AddComponent<MeshRenderer>().material = new Material((Shader)null);
        notice.AddComponent<NoticeboardImageLoader>();
        // Points the navigation on the core overlay's leaderboard page at this scene's controller.
        // If the page holds no such component, Set is given null and throws.
        Set(LTGame.Instance.MainSettingsMenu.Pages[(int)OverlayMenuOptions.Leaderboard].Screen.GetComponent<LeaderboardUINavigation>(), "_controller", LTGame.Instance.Leaderboard);
        var logo = go.AddComponent<CompanyLogoActivity>();
        Set(logo, "_titleScreenDollyCamera", logoDolly);
        menu.CompanyLogo = logo;
        menu.Title = go.AddComponent<TitleScreenActivity>();
        menu.Community = go.AddComponent<CommunityScreenActivity>();
        menu.Credits = go.AddComponent<CreditsScreenActivity>();
        menu.ModeSelect = go.AddComponent<ModeSelectScreenActivity>();
        menu.LevelSelect = go.AddComponent<LevelSelectScreenActivity>();
        // BuildMenuControls receives the menu's data once the camera, options, calendar and
        // credits are in it.
        BuildMenuControls(menu.Data);
        go.SetActive(true);
    }

    /// <summary>
    /// The game's modes and levels, as the editor's assets hold them: each mode's levels in its
    /// calendar order, each level in the scene "Mode_Venue" with its venue in "Venue_Venue", and its music.
    /// </summary>
    public static System.Collections.Generic.List<GameModeAsset> BuildGameModes()
    {
        // The story runs eight venues ending in the epilogue; the house list is its first six,
        // shared by four modes.
        var story = new[] { LTVenue.Kitchen, LTVenue.Lounge, LTVenue.Bedroom, LTVenue.Bathroom, LTVenue.Garage, LTVenue.Garden, LTVenue.PetrolStation, LTVenue.Epilogue };
        var house = new[] { LTVenue.Kitchen, LTVenue.Lounge, LTVenue.Bedroom, LTVenue.Bathroom, LTVenue.Garage, LTVenue.Garden };
        // Free Roam uses the story's list, epilogue included. The tutorial has one level, and its
        // intro and play states are both TutorialPlay. Demolish is the only mode made as a
        // DemolishModeAsset.
        return new System.Collections.Generic.List<GameModeAsset>
        {
            Mode(new GameModeAsset(), LTGameMode.Story, "Story", GameLogic.States.LevelIntro, GameLogic.States.GamePlay, story),
            Mode(new GameModeAsset(), LTGameMode.CheeseHunt, "Cheese Hunt", GameLogic.States.HuntModeIntro, GameLogic.States.HuntModePlay, house),
            Mode(new DemolishModeAsset(), LTGameMode.Demolish, "Rampage", GameLogic.States.DemolishModeIntro, GameLogic.States.DemolishModePlay, house),
            Mode(new GameModeAsset(), LTGameMode.Circuit, "Circuit", GameLogic.States.CircuitModeIntro, GameLogic.States.CircuitModePlay, house),
            Mode(new GameModeAsset(), LTGameMode.ZeroGravity, "Zero Gravity", GameLogic.States.ZeroGravityModeIntro, GameLogic.States.ZeroGravityModePlay, house),
            Mode(new GameModeAsset(), LTGameMode.FreeRoam, "Free Roam", GameLogic.States.FreeRoamIntro, GameLogic.States.FreeRoamPlay, story),
            Mode(new GameModeAsset(), LTGameMode.Tutorial, "Tutorial", GameLogic.States.TutorialPlay, GameLogic.States.TutorialPlay, new[] { LTVenue.Tutorial }),
        };
    }

    static GameModeAsset Mode(GameModeAsset mode, LTGameMode id, string name, GameLogic.States intro, GameLogic.States play, LTVenue[] venues)
    {
        mode.Mode = id;
        mode.Name = name;
        mode.Intro = intro;
        mode.Play = play;
        foreach (var venue in venues)
        {
            // Story levels are StoryLevelAsset, which BuildHud relies on. Circuit levels carry six
            // ascending times, and demolish levels 30 seconds and seven descending scores; every
            // other mode gets a plain LevelAsset.
            LevelAsset level = id == LTGameMode.Story ? new StoryLevelAsset()
                : id == LTGameMode.Circuit ? new CircuitModeLevelAsset { Scoring = { Scores = new[] { 60f, 90f, 120f, 150f, 180f, 240f } } }
                : id == LTGameMode.Demolish ? new DemolishLevelAsset { Time = 30f, Scoring = { Scores = new[] { 50000f, 30000f, 20000f, 10000f, 5000f, 2000f, 0f } } }
                : new LevelAsset();
            level.Venue = venue;
            level.GameMode = id;
            // For example "Circuit_Kitchen". Story and Free Roam share venues but get different
            // scene names, and so different level scenes over one venue scene.
            level.SceneName = id + "_" + venue;
            level.Title = venue.ToString();
            // Story and Tutorial boards have no mode prefix, e.g. "kitchen_best_times"; others do,
            // e.g. "demolish_kitchen_best_times". The Steam sort method is set for each demolish
            // board every time BuildGameModes runs, which happens at registration and again in the
            // core scene.
            level.LeaderboardName = (id == LTGameMode.Story || id == LTGameMode.Tutorial ? "" : id.ToString().ToLower() + "_") + venue.ToString().ToLower() + "_best_times";
            // The host ranks demolish's rampage scores highest first, every other board's times lowest first.
            if (id == LTGameMode.Demolish) Steamworks.SteamUserStats.SetLeaderboardSortMethod(level.LeaderboardName, Steamworks.ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending);
            // Every level shares the same two tracks, named by ids the core's audio block makes
            // clips for.
            level.MusicPlaylist = new PlaylistAsset { Tracks = new[] { "MusicLevel1", "MusicLevel2" } };
            mode.LevelList.Add(level);
        }

        return mode;
    }

    public static string VenueScene(LTVenue venue)
    {
        return "Venue_" + venue;
    }

    /// <summary>
    /// A level scene: its Level marker, which streams in the venue, and the bread it hands to the player.
    /// </summary>
    static void BuildLevel(LevelAsset asset)
    {
        var go = new GameObject(asset.SceneName);
        // Inactive while built, so the bread and mode parts are wired before anything on it runs.
        go.SetActive(false);
        var venue = go.AddComponent<SceneReference>();
        // Name and path are both the venue scene's name, the one Register gave to BuildVenue.
        venue.SceneName = venue.ScenePath = VenueScene(asset.Venue);
        // LTCoreLoader must be on the object before BuildModeParts, whose first step gets it and
        // gives it the asset.
        go.AddComponent<LTCoreLoader>();
        var level = go.AddComponent<Level>();
        level.SceneName = level.ScenePath = asset.SceneName;
        level.Venue = asset.Venue;
        level.GameMode = asset.GameMode;
        // The bread comes first, because the mode parts hang off its camera and rigidbodies.
        var bread = BuildLevelBread(asset, go);
        // true keeps the bread's world position, e.g. (0, 0.1, 0).
        bread.transform.SetParent(go.transform, true);
        level.PlayableBread = bread.GetComponent<PlayableBread>();
        BuildModeParts(asset, go, bread);
        BuildZeroGravityAndTutorialLevel(asset, go, bread);
        go.SetActive(true);
    }

    /// <summary>A venue scene: its marker, a floor, the goal plate with its trigger, a pickup, the camera's distance zone and
    /// pull-in triggers, and the epilogue's road and car.</summary>
    static void BuildVenue(LTVenue venue)
    {
        var go = new GameObject(VenueScene(venue));
        var marker = go.AddComponent<Venue>();
        marker.SceneName = marker.ScenePath = VenueScene(venue);
        // A 20 by 0.1 by 20 floor centred on the origin.
        Child(go, "Floor").AddComponent<BoxCollider>().size = new Vector3(20f, 0.1f, 20f);
        var plate = Child(go, "Plate");
        plate.transform.position = new Vector3(4f, 0.1f, 0f);
        plate.AddComponent<BoxCollider>().isTrigger = true;
        plate.AddComponent<GoalPlate>();
        // The pickup's value is 50.
        Set(Child(go, "Pickup").AddComponent<PickupScore>(), "_scoreValue", 50f);
        // A zone that brings the bread's camera in to 5 while the bread is in it, and a pair of
        // triggers that turn the camera's wall pull-in off and on again (placeholder places and sizes).
        var zone = Child(go, "CameraDistanceZone");
        zone.transform.position = new Vector3(-6f, 1f, 0f);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        zone.AddComponent<CameraDistanceZone>().IdealDistance = 5f;
        // false comes first, then true: the off trigger at x -7 and the on trigger at -8, both
        // beyond the distance zone at -6.
        foreach (var on in new[] { false, true })
        {
            var toggle = Child(go, on ? "CameraCollisionOn" : "CameraCollisionOff");
            toggle.transform.position = new Vector3(on ? -8f : -7f, 1f, 0f);
            toggle.AddComponent<BoxCollider>().isTrigger = true;
            toggle.AddComponent<ToggleCameraCollisionTrigger>().EnableObstructionAvoidance = on;
        }

        if (venue == LTVenue.Epilogue)
        {
            BuildEpilogueRoad(go);
        }
    }

    /// <summary>
    /// The epilogue's road and car. The road's pooled segments, each a 40 m spline with its road
    /// surface, run under the car, far enough ahead for the car to drive on once the bread has hit it. The car has its body, tail lights and driver, who steers it and
    /// is the one the bread reaches.
    /// </summary>
    static void BuildEpilogueRoad(GameObject venue)
    {
        var roadGo = Child(venue, "Road");
        // Inactive until its segments, pool and car are wired.
        roadGo.SetActive(false);
        var road = roadGo.AddComponent<DynamicRoad>();
        road.MovementSpeed = 150f;
        road.ActiveNodesContainer = Child(roadGo, "Segments").transform;
        road.Pivot = Child(roadGo, "Pivot").transform;
        road.SegmentPool = roadGo.AddComponent<MultiGameObjectPool>();
        var segments = new System.Collections.Generic.List<GameObject>();
        // Twice DynamicRoad's SegmentCount segments, whatever that count holds by default.
        for (int i = 0; i < 2 * road.SegmentCount; i++)
        {
            var segmentGo = Child(roadGo, "Segment" + i);
            segmentGo.SetActive(false);
            var segment = segmentGo.AddComponent<RoadSegment>();
            segment.RearConnector = Child(segmentGo, "Rear").transform;
            segment.FrontConnector = Child(segmentGo, "Front").transform;
            // A segment runs 40 along z, with its rear at 0 and its front at 40.
            segment.FrontConnector.localPosition = new Vector3(0f, 0f, 40f);
            segment.CurvatureSpline = Child(segmentGo, "Spline").AddComponent<CurvySpline>();
            for (int p = 0; p < 3; p++)
            {
                // Spline points at z 0, 20 and 40.
                Child(segment.CurvatureSpline.gameObject, "CP" + p).AddComponent<CurvySplineSegment>().transform.localPosition = new Vector3(0f, 0f, 20f * p);
            }

            var surface = Child(segmentGo, "Surface").AddComponent<BoxCollider>();
            // 6 wide, centred at 20 and 40 long, so it covers z 0 to 40, the same span as the
            // spline.
            surface.center = new Vector3(0f, 0f, 20f);
            surface.size = new Vector3(6f, 0.1f, 40f);
            surface.gameObject.AddComponent<MovingRoadSurface>();
            segments.Add(segmentGo);
        }

        // segments[0] is the prefab. The pool's lists hold all the segments, and the unallocated
        // list is a separate copy, so taking one out leaves the full list whole.
        road.SegmentPool.Prefabs = new System.Collections.Generic.List<GameObject> { segments[0] };
        road.SegmentPool.Capacity = segments.Count;
        Set(road.SegmentPool, "m_allInstances", segments);
        Set(road.SegmentPool, "m_unallocatedInstances", new System.Collections.Generic.List<GameObject>(segments));
        roadGo.AddComponent<BreadRoadKill>().Road = road;

        var carGo = Child(venue, "Car");
        carGo.SetActive(false);
        var car = carGo.AddComponent<RunningCar>();
        // The road and the car refer to each other.
        road.CarTransform = carGo.transform;
        car.Road = road;
        car.MaxSideDisplacement = 1f;
        // Ranges of 2 to 4 and of 8 to 18.
        car.SideDriftAdjustIntervalSec = new FloatRange(2f, 4f);
        car.SpeedBumpIntervalRange = new FloatRange(8f, 18f);
        car.Body = Child(carGo, "Body").AddComponent<CarBody>();
        Set(car.Body, "_animator", car.Body.gameObject.AddComponent<Animator>());
        car.Body.BootHinge = Child(car.Body.gameObject, "Boot").AddComponent<Rigidbody>();
        car.Body.OpenedBootTransform = Child(car.Body.gameObject, "OpenedBoot").transform;
        car.LeftTailLight = Child(carGo, "LeftTailLight").AddComponent<MeshRenderer>();
        car.RightTailLight = Child(carGo, "RightTailLight").AddComponent<MeshRenderer>();
        car.LeftTailLight.material = new Material((Shader)null);
        car.RightTailLight.material = new Material((Shader)null);
        var driver = Child(carGo, "Driver").AddComponent<BobTheDriver>();
        driver.gameObject.AddComponent<BoxCollider>();
        driver.Car = car;
        var steering = carGo.AddComponent<DrivingSteering>();
        steering.Driver = driver;
        steering.Road = road;
        // The road is switched on before the car.
        roadGo.SetActive(true);
        carGo.SetActive(true);
    }

    /// <summary>A dolly zoom whose contribution 0 to 1 runs its effect from one share to another: wider by 20° and 3 nearer at full.</summary>
    static DollyZoomCameraModifier Dolly(DollyZoomCameraModifier dolly, float from, float to)
    {
        // Both curves are linear from the first share to the second. Dolly(d, 1, 0) gives 1 at
        // contribution 0 and 0 at 1; Dolly(d, 0, 1) gives 0.5 at contribution 0.5.
        dolly.MaxFovDelta = 20f;
        dolly.MaxDollyDistance = 3f;
        Set(dolly, "_fovCurve", AnimationCurve.Linear(0f, from, 1f, to));
        Set(dolly, "_dollyCurve", AnimationCurve.Linear(0f, from, 1f, to));
        return dolly;
    }

    /// <summary>Sets a serialized private field, as the editor would.</summary>
    static void Set(object target, string field, object value)
    {
        // The search starts at the runtime type, not the declared one.
        System.Type type = target.GetType();
        System.Reflection.FieldInfo info = null;
        // Walks up the base types until one declares the field, public or not, so the most derived
        // declaration wins.
        for (; info == null && type != null; type = type.BaseType)
        {
            info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
        }

        // If no type declares the field, info is null and this throws a NullReferenceException; a
        // null target throws earlier, at GetType.
        info.SetValue(target, value);
    }

    static GameObject Child(GameObject parent, string name)
    {
        // A new object with the given name. With worldPositionStays false it sits at zero local
        // offset in its parent's space, so a later transform.position sets its world place. It is
        // active itself, but inactive in the hierarchy under an inactive parent.
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
