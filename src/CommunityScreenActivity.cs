/*
 * Handles the main menu's community screen as a state: on entry it shows the leaderboard and snaps
 * the menu camera to the community view. Requests for mode select or credits each start a named
 * camera transition, and the state only changes when that transition's completion callback runs.
 * Menu option signals update which option is highlighted. m_isTransitioning is reset on every
 * entry, so only the first request per visit starts a transition.
 */
using Engine.Systems.FSM;
using ZenriVik.MainMenu.Signals;
using ZenriVik.UI;
using UnityEngine;


public class CommunityScreenActivity : MainMenuUIState
{
    [SerializeField]
    private Engine.CameraBase _communityCamera = null;

    /// <summary>
    /// Set when a transition is requested. Further mode-select or credits signals are ignored until
    /// OnEnter clears it on the next visit.
    /// </summary>
    bool m_isTransitioning = false;

    protected override void OnInit()
    {
        base.OnInit();

        AddSignalHandler<ViewModeSelect>(OnModeSelectRequested);
        AddSignalHandler<ViewCreditsSignal>(OnCreditsScreenRequested);
        AddSignalHandler<SelectMenuOptionSignal>(OnMenuOptionSelected);
    }

    void OnCreditsScreenRequested(IStateSignal stateSignal)
    {
        TransitionToCredits();
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        m_isTransitioning = false;
        Game.Leaderboard.Show();
        Menu.Camera.JumpTo(MainMenuCameraController.Views.Community);
    }

    void OnModeSelectRequested(IStateSignal stateSignal)
    {
        if (!m_isTransitioning)
        {
            Menu.Camera.AttemptTransition(
                "community-mode-select",
                OnTransitionedToLevelSelect);
            m_isTransitioning = true;
        }
    }

    void OnMenuOptionSelected(IStateSignal stateSignal)
    {
        var selectItem = stateSignal as SelectMenuOptionSignal;
        Menu.MainMenuOptions.Selection = selectItem.Option.Option;
    }

    void TransitionToCredits()
    {
        if (!m_isTransitioning)
        {
            Menu.Credits.Shuffle();
            Menu.Camera.AttemptTransition(
                "credits",
                OnTransitionedToCredits);
            m_isTransitioning = true;
        }
    }

    void OnTransitionedToCredits()
    {
        GotoState(ZenriVik.UI.MainMenuStates.Credits);
    }

    void OnTransitionedToLevelSelect()
    {
        GotoState(ZenriVik.UI.MainMenuStates.ModeSelect);
    }
}
