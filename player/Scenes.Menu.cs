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
    static void BuildMenuControls(MainMenuData menu)
    {
        var options = menu.MainMenuOptions.gameObject;
        options.SetActive(false);
        Set(options.AddComponent<MainMenuOptionNavigation>(), "_optionUI", menu.MainMenuOptions);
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
            if (LTGame.MainMenuLogic.StateMachine.CurrentState == MainMenuStates.Community && global::Game.Context.Query<MainMenuInputContext>())
            {
                LTGame.Broadcast(signals[menu.MainMenuOptions.Selection]());
            }
        });
        options.SetActive(true);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(options);

        // The cover: a photo for each mode, its lock and its highlight.
        foreach (var mode in new[] { LTGameMode.Story, LTGameMode.CheeseHunt, LTGameMode.Demolish, LTGameMode.Circuit, LTGameMode.ZeroGravity, LTGameMode.FreeRoam })
        {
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
            entry.UI.IsSelected = false;
            go.SetActive(true);
            menu.CalendarController.CalendarCover.GameModes.Add(entry);
        }
    }
}
