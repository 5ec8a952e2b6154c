// The main menu's controls: the option list as the event system's selected button, whose Return sends
// the highlighted option's signal on the community screen, and the calendar cover's modes.
using System.Collections.Generic;
using Engine.Systems.FSM;
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using ZenriVik.UI;

public static partial class Scenes
{
    /// <summary>
    /// Makes the option list the selected object, so Return reaches its Button and broadcasts the
    /// highlighted option's signal. Then it adds one cover entry for each of the six modes to the
    /// calendar cover's GameModes list.
    /// </summary>
    static void BuildMenuControls(MainMenuData menu)
    {
        var options = menu.MainMenuOptions.gameObject;
        // The list is kept inactive while its components are added and wired, so their Awake and
        // OnEnable run only when it is activated below, after _optionUI is set.
        options.SetActive(false);
        Set(options.AddComponent<MainMenuOptionNavigation>(), "_optionUI", menu.MainMenuOptions);
        // The dictionary holds factories, not signals, so each click broadcasts a fresh signal
        // object. A Selection with no key here would throw at the lookup.
        var signals = new Dictionary<OverlayMenuOptions, System.Func<IStateSignal>>
        {
            { OverlayMenuOptions.Resume, () => new ViewModeSelect() },
            { OverlayMenuOptions.Tutorial, () => new StartTutorialSignal() },
            { OverlayMenuOptions.Settings, () => new ShowSettingsMenu { Option = OverlayMenuOptions.Settings } },
            { OverlayMenuOptions.Leaderboard, () => new ShowSettingsMenu { Option = OverlayMenuOptions.Leaderboard } },
            { OverlayMenuOptions.Credits, () => new ViewCreditsSignal() },
            { OverlayMenuOptions.Quit, () => new ExitGame() },
        };
        options.AddComponent<Button>().onClick.AddListener(() =>
        {
            // A click does nothing unless the main menu's state machine is on the community screen
            // and the main menu input context query is true.
            if (LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.Community && global::Game.Context.Query<MainMenuInputContext>())
            {
                // The key is the option highlighted at click time. For example, Leaderboard builds
                // a ShowSettingsMenu whose Option is Leaderboard, the same signal type that
                // Settings sends.
                LTGame.Broadcast(signals[menu.MainMenuOptions.Selection]());
            }
        });
        options.SetActive(true);
        // Making the options the event system's selected object routes Submit to this Button's
        // onClick.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(options);

        // The cover: a photo for each mode, its lock and its highlight.
        foreach (var mode in new[] { LTGameMode.Story, LTGameMode.CheeseHunt, LTGameMode.Demolish, LTGameMode.Circuit, LTGameMode.ZeroGravity, LTGameMode.FreeRoam })
        {
            // Each child is named by the mode's ToString, for example "CheeseHunt", and shows that
            // same name as its title.
            var go = Child(menu.CalendarController.CalendarCover.gameObject, mode.ToString());
            go.SetActive(false);
            var entry = go.AddComponent<CalendarCoverGameMode>();
            entry.Mode = mode;
            entry.UI = go.AddComponent<SelectableUIElement>();
            entry.UI.Target = Child(go, "Photo");
            Set(entry.UI.Target.AddComponent<CalendarCoverPhotoUI>(), "_titleImageBackground", entry.UI.Target.AddComponent<Image>());
            Child(entry.UI.Target, "Title").AddComponent<Text>().text = mode.ToString();
            entry.UI.LockedMarker = Child(go, "Locked");
            entry.UI.LockedMarker.AddComponent<Text>().text = "Locked";
            entry.UI.SelectedMarker = Child(go, "Selected");
            entry.UI.SelectedMarker.AddComponent<Text>().text = ">";
            // Every entry starts unhighlighted.
            entry.UI.IsSelected = false;
            go.SetActive(true);
            // Entries are appended in the array's order, from Story to FreeRoam.
            menu.CalendarController.CalendarCover.GameModes.Add(entry);
        }
    }

    /// <summary>
    /// The overlay's settings page: the controls tab (the scheme selector, each scheme's panel and the
    /// overlay toggles) and the video tab (resolution, quality selectors and effect toggles), each
    /// widget calling its tab's handler.
    /// </summary>
    static void BuildSettingsTabs(GameObject page)
    {
        // The page is left inactive here; each tab is activated only after its fields are set.
        page.SetActive(false);
        var prefabs = Child(page, "Prefabs");
        // The inactive holder keeps the selector template dormant. The same template goes to both
        // tabs, as the scheme selector and as the menu selector.
        prefabs.SetActive(false);
        var prefab = Child(prefabs, "Selector");
        prefab.AddComponent<RectTransform>();
        var selector = prefab.AddComponent<MenuSelector>();
        selector.Selectable = prefab.AddComponent<Selectable>();
        selector.Label = Child(prefab, "Label").AddComponent<Text>();
        selector.LeftButton = Child(prefab, "Left").AddComponent<Button>();
        selector.RightButton = Child(prefab, "Right").AddComponent<Button>();

        var controlsGo = Child(page, "Controls");
        controlsGo.SetActive(false);
        var controls = controlsGo.AddComponent<SettingsScreenControlsTab>();
        // The listener ignores the toggle's new value and only calls the handler. The child and
        // its label both take the given name.
        System.Func<GameObject, string, System.Action, Toggle> toggle = (parent, name, handler) =>
        {
            var t = Child(parent, name).AddComponent<Toggle>();
            Child(t.gameObject, "Label").AddComponent<Text>().text = name;
            t.onValueChanged.AddListener(on => handler());
            return t;
        };
        // The scheme's selector first, then its panels and the overlay toggles, down the arrows.
        var scheme = Child(controlsGo, "Scheme").AddComponent<RectTransform>();
        var mouse = Child(controlsGo, "KeyboardAndMouse");
        var pad = Child(controlsGo, "Gamepad");
        // The camera controls whose inversion the tab sets: in the core, live beside the game's camera.
        var cameras = Child(page.transform.root.gameObject, "CameraControls");
        cameras.SetActive(false);
        var sensitivity = Child(mouse, "Sensitivity").AddComponent<Slider>();
        sensitivity.onValueChanged.AddListener(v => controls.OnCameraSensitivityChanged());
        var icons = cameras.AddComponent<ToggleGamepadIcons>();
        // Each pad's button icons, share button icon and circuit reset icon: blank placeholders.
        foreach (var set in new[] { "_xbox360", "_xbox360shareButton", "_xbox360CircuitReset", "_PS4", "_PS4shareButton", "_PS4CircuitReset" })
        {
            // Each child is named after its field minus the leading underscore, for example
            // "_PS4CircuitReset" gives "PS4CircuitReset".
            Set(icons, set, Child(cameras, set.Substring(1)));
        }

        // The mouse's orbit turns the play camera, seen by the main camera; its sensitivity maps onto ×0.5..×2.
        var mouseControl = cameras.AddComponent<MouseCameraControl>();
        // Transform.Find with a plain name looks only at the root's direct children and yields
        // null if none is named "Main Camera".
        mouseControl.target = page.transform.root.Find("Main Camera");
        Set(mouseControl, "_minSensitivityMultiplier", 0.5f);
        Set(mouseControl, "_maxSensitivityMultiplier", 2f);
        var fields = new Dictionary<string, object>
        {
            { "_keyboardAndMouse", mouse }, { "_gamepad", pad }, { "_mouseViewSensitivitySlider", sensitivity },
            { "_mouseControl", mouseControl }, { "_gamepadControl", cameras.AddComponent<CameraControl>() },
            { "_gamepadIcons", icons },
            { "_invertMouseXToggle", toggle(mouse, "Invert mouse X", controls.ToggleMouseXInvert) },
            { "_invertMouseYToggle", toggle(mouse, "Invert mouse Y", controls.ToggleMouseYInvert) },
            { "_invertGamepadXToggle", toggle(pad, "Invert gamepad X", controls.ToggleGamepadXInvert) },
            { "_invertGamepadYToggle", toggle(pad, "Invert gamepad Y", controls.ToggleGamepadYInvert) },
            { "_360IconsToggle", toggle(pad, "Xbox 360 icons", controls.SetIconsTo360) },
            { "_ps4IconsToggle", toggle(pad, "PS4 icons", controls.SetIconsToPS4) },
            { "_buttonsToggle", toggle(controlsGo, "Hide button icons", controls.ToggleButtonIcons) },
            { "_mouseDragIndicatorToggle", toggle(controlsGo, "Hide drag indicator", controls.ToggleMouseDragIndicator) },
            { "_controlSchemeSelectorPrefab", prefab }, { "_controlSchemeOptionParent", scheme },
            { "_downSelectionKeyboardAndMouse", sensitivity },
        };
        // The gamepad panel's down selection is the same Toggle as Invert gamepad X.
        fields["_downSelectionGamepad"] = fields["_invertGamepadXToggle"];
        // These are the first controls of the two panels, the keyboard-and-mouse one and the
        // gamepad one.
        fields["_linkToControlSchemeSelector"] = new[] { sensitivity, (Selectable)fields["_invertGamepadXToggle"] };
        // Every entry goes into the tab's field of that name. The map is kept as controlFields so
        // the chains below can find widgets by the same names.
        foreach (var field in fields) Set(controls, field.Key, field.Value);
        var controlFields = fields;
        // A key binding's button for each traversal action, between the sensitivity and the mouse's toggles, down
        // the arrows, as the tab takes Invert mouse X for the panel's last control above Hide button icons.
        var mouseChain = new List<string> { "_mouseViewSensitivitySlider" };
        foreach (TraversalKeyBindings.Actions action in System.Enum.GetValues(typeof(TraversalKeyBindings.Actions)))
        {
            var binding = Child(mouse, action.ToString()).AddComponent<CustomisableKeyBindingButton>();
            binding.Action = action;
            Child(binding.gameObject, "Label").AddComponent<Text>().text = action.ToString();
            Set(binding, "_keyLabel", Child(binding.gameObject, "Key").AddComponent<Text>());
            // The binding's Button is also stored in controlFields under the action's name, so the
            // mouse chain can link it.
            Set(binding, "_button", controlFields[action.ToString()] = binding.gameObject.AddComponent<Button>());
            mouseChain.Add(action.ToString());
        }

        // With actions A and B, the chain runs sensitivity, A, B, Invert mouse Y, Invert mouse X,
        // Hide button icons.
        mouseChain.AddRange(new[] { "_invertMouseYToggle", "_invertMouseXToggle", "_buttonsToggle" });
        cameras.SetActive(true);
        // The tab activates only now, with all of its fields set.
        controlsGo.SetActive(true);

        var videoGo = Child(page, "Video");
        videoGo.SetActive(false);
        var video = videoGo.AddComponent<SettingsScreenVideoTab>();
        var apply = Child(videoGo, "Apply").AddComponent<Button>();
        // Apply calls the video tab's ApplyResolution directly.
        apply.onClick.AddListener(video.ApplyResolution);
        Child(apply.gameObject, "Label").AddComponent<Text>().text = "Apply";
        fields = new Dictionary<string, object>
        {
            { "_menuSelectorPrefab", prefab }, { "_resolutionParent", Child(videoGo, "Resolution").transform }, { "_applyResolutionButton", apply },
            { "_windowedToggle", toggle(videoGo, "Windowed", video.ToggleWindowedMode) },
            { "_textureQualityParent", Child(videoGo, "Textures").transform }, { "_shadowQualityParent", Child(videoGo, "Shadows").transform },
            { "_ssaoToggle", toggle(videoGo, "SSAO", video.ToggleSSAO) }, { "_antiAliasingToggle", toggle(videoGo, "Anti-aliasing", video.ToggleAntiAliasing) },
            { "_bloomToggle", toggle(videoGo, "Bloom", video.ToggleBloom) }, { "_depthOfFieldToggle", toggle(videoGo, "Depth of field", video.ToggleDepthOfField) },
            { "_gifRecordToggle", toggle(videoGo, "Record GIFs", video.ToggleGifRecording) },
        };
        // From here, fields holds the video tab's widgets, while controlFields still holds the
        // controls tab's.
        foreach (var field in fields) Set(video, field.Key, field.Value);
        videoGo.SetActive(true);

        // The links the editor sets between the tabs' fixed widgets; the tabs link their selectors.
        System.Action<Dictionary<string, object>, string[]> chain = (widgets, names) =>
        {
            // Each name is linked to the next, so n names make n−1 links, and a list of one name
            // links nothing.
            for (int i = 0; i + 1 < names.Length; i++)
            {
                SettingsScreenNavigation.LinkUpDown((Selectable)widgets[names[i]], (Selectable)widgets[names[i + 1]]);
            }
        };
        // The mouse panel's chain ends at Hide button icons, which the gamepad chain below also
        // passes through.
        chain(controlFields, mouseChain.ToArray());
        chain(controlFields, new[] { "_invertGamepadXToggle", "_invertGamepadYToggle", "_360IconsToggle", "_ps4IconsToggle", "_buttonsToggle", "_mouseDragIndicatorToggle" });
        // Copying the drag indicator toggle into the video map lets the next chain cross the tabs:
        // Hide drag indicator, then Apply, then Windowed.
        fields["_mouseDragIndicatorToggle"] = controlFields["_mouseDragIndicatorToggle"];
        chain(fields, new[] { "_mouseDragIndicatorToggle", "_applyResolutionButton", "_windowedToggle" });
        // The effect toggles form their own chain. Nothing here links Windowed to SSAO or to the
        // quality selectors.
        chain(fields, new[] { "_ssaoToggle", "_antiAliasingToggle", "_bloomToggle", "_depthOfFieldToggle", "_gifRecordToggle" });
    }

    /// <summary>
    /// The overlay's leaderboard page: its buttons down the arrows, each calling its handler on the
    /// menu's leaderboard (wired when the main menu is built); Back closes the overlay.
    /// </summary>
    static void BuildLeaderboardPage(GameObject page)
    {
        // The page stays inactive here.
        page.SetActive(false);
        var navigation = page.AddComponent<LeaderboardUINavigation>();
        // This holds the previous button, so each new button is linked below the one before it.
        Button previous = null;
        foreach (var choice in new Dictionary<string, System.Action>
        {
            { "Previous board", navigation.PreviousLeaderboardButton },
            { "Next board", navigation.NextLeaderboardButton },
            { "Previous mode", navigation.PreviousGameModeButton },
            { "Next mode", navigation.NextGameModeButton },
            { "All", navigation.AllTabPressed },
            { "Friends", navigation.FriendsTabPressed },
            { "Top 10", navigation.Top10ButtonPressed },
            { "My score", navigation.MyScoreButtonPressed },
            { "Back", navigation.BackButtonPressed },
        })
        {
            var button = Child(page, choice.Key).AddComponent<Button>();
            button.image = button.gameObject.AddComponent<Image>();
            Child(button.gameObject, "Label").AddComponent<Text>().text = choice.Key;
            // The handler was bound to this page's LeaderboardUINavigation when the dictionary was
            // built, and each button's listener captures its own copy.
            var handler = choice.Value;
            button.onClick.AddListener(() => handler());
            // The first button has nothing above it. The rest link in pairs, Previous board to
            // Next board, on down to My score and Back.
            if (previous != null) SettingsScreenNavigation.LinkUpDown(previous, button);

            previous = button;
        }

        // The table and sort buttons' second listener reloads the board they turned to.
        foreach (var name in new[] { "All", "Friends", "Top 10", "My score" })
        {
            // Each of these buttons gets a second listener, added after its tab handler, which
            // reloads the game's leaderboard.
            page.transform.Find(name).GetComponent<Button>().onClick.AddListener(() => LTGame.Instance.Leaderboard.Reload());
        }

        // The page looks up its board buttons by the child names given above and hands them to the
        // navigation.
        Set(navigation, "_previousButton", page.transform.Find("Previous board").GetComponent<Button>());
        Set(navigation, "_nextButton", page.transform.Find("Next board").GetComponent<Button>());
    }
}
