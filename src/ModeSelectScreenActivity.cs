using Engine.Systems.FSM;
using ZenriVik.UI;

/// <summary>
/// The calendar's cover: left and right (or the pointer) pick a mode, Submit or a click opens the
/// calendar at that mode on level select if it is unlocked, and Back returns to the community screen.
/// </summary>
public class ModeSelectScreenActivity : MainMenuUIState
{
    bool m_isTransitioning = false;
    UserInputInterface _input = null;

    protected override void OnInit()
    {
        base.OnInit();
        GameExtensions.EnsureComponent(gameObject, ref _input);
        AddSignalHandler<GameModeSelectedSignal>(signal => Menu.CalendarController.CalendarCover.ActiveMode = ((GameModeSelectedSignal)signal).Mode);
        AddSignalHandler<GameModeClickedSignal>(signal => OnModeChosen(((GameModeClickedSignal)signal).Mode));
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        m_isTransitioning = false;
        Menu.Camera.JumpTo(MainMenuCameraController.Views.ModeSelect);
        Menu.CalendarController.CalendarCover.ActiveMode = MainMenuState.SelectedMode;
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        var input = _input.Context<MainMenuInputContext>();
        var cover = Menu.CalendarController.CalendarCover;
        int index = cover.GameModes.IndexOf(cover.ActiveModeUI) + (input.IsPerforming(MainMenuInputContext.Gestures.SelectRight) ? 1 : input.IsPerforming(MainMenuInputContext.Gestures.SelectLeft) ? -1 : 0);
        if (index >= 0 && index < cover.GameModes.Count)
        {
            cover.ActiveMode = cover.GameModes[index].Mode;
        }

        if (input.IsPerforming(MainMenuInputContext.Gestures.Submit))
        {
            OnModeChosen(cover.ActiveMode);
        }
        else if (input.IsPerforming(MainMenuInputContext.Gestures.Back))
        {
            Transition("mode-select-community", MainMenuStates.Community);
        }
    }

    void OnModeChosen(LTGameMode mode)
    {
        // A locked mode is refused, as the calendar's tabs refuse it.
        if (!LTProgress.HasUnlockedMode(mode))
        {
            return;
        }

        MainMenuState.SelectedMode = mode;
        Menu.CalendarController.SelectedGameMode = mode;
        Transition("mode-select-level-select", MainMenuStates.LevelSelect);
    }

    void Transition(string name, MainMenuStates next)
    {
        if (!m_isTransitioning)
        {
            m_isTransitioning = Menu.Camera.AttemptTransition(name, () => GotoState(next));
        }
    }
}
