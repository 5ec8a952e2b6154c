/*
 * Runs the level-select menu state. OnInit hooks the calendar's click signals, OnEnter clears the
 * transition guard and jumps the camera, and each OnExecute frame forwards the menu gestures to
 * the calendar controller, leaving only Back to change state through a camera transition.
 */
using ZenriVik.UI;

/// <summary>
/// The calendar's page: the arrows move its cursor between the mode tabs, the bread types and the
/// days, Submit or a click on a day starts that level, and Back returns to mode select.
/// </summary>
public class LevelSelectScreenActivity : MainMenuUIState
{
    /// <summary>
    /// Stays true once the camera accepts a transition, so repeated Back presses start only one;
    /// OnEnter clears it.
    /// </summary>
    bool m_isTransitioning = false;
    UserInputInterface _input = null;

    protected override void OnInit()
    {
        base.OnInit();
        GameExtensions.EnsureComponent(gameObject, ref _input);
        AddSignalHandler<CalendarDayClickedSignal>(signal => Menu.CalendarController.OnCalendarDayClicked(((CalendarDayClickedSignal)signal).Day));
        // The clicked mode is stored in MainMenuState.SelectedMode and the same value is given to
        // the calendar.
        AddSignalHandler<GameModeClickedSignal>(signal => Menu.CalendarController.SelectedGameMode = MainMenuState.SelectedMode = ((GameModeClickedSignal)signal).Mode);
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        m_isTransitioning = false;
        Menu.Camera.JumpTo(MainMenuCameraController.Views.LevelSelect);
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        var input = _input.Context<MainMenuInputContext>();
        var calendar = Menu.CalendarController;
        // The checks are independent, so gestures in the same frame each act, in this order.
        if (input.IsPerforming(MainMenuInputContext.Gestures.SelectLeft)) calendar.SelectLeft();
        if (input.IsPerforming(MainMenuInputContext.Gestures.SelectRight)) calendar.SelectRight();
        if (input.IsPerforming(MainMenuInputContext.Gestures.SelectUp)) calendar.SelectUp();
        if (input.IsPerforming(MainMenuInputContext.Gestures.SelectDown)) calendar.SelectDown();
        if (input.IsPerforming(MainMenuInputContext.Gestures.Submit)) calendar.OnSubmit();
        if (input.IsPerforming(MainMenuInputContext.Gestures.Back))
        {
            Transition("level-select-mode-select", MainMenuStates.ModeSelect);
        }
    }

    void Transition(string name, MainMenuStates next)
    {
        if (!m_isTransitioning)
        {
            // If the camera refuses, the guard stays false and a later Back can try again.
            m_isTransitioning = Menu.Camera.AttemptTransition(name, () => GotoState(next));
        }
    }
}
