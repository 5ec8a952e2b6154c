/*
 * Runs the credits state: on entry the camera snaps to the credits view. Either a ViewCommunity
 * signal or the Back gesture starts the credits-to-community camera transition, and the state
 * switches to community when it completes.
 */
using Engine.Systems.FSM;
using ZenriVik.MainMenu.Signals;
using ZenriVik.UI;
using UnityEngine;

public class CreditsScreenActivity : MainMenuUIState
{
    /// <summary>
    /// Cleared on each entry and set on the first request, so repeated signals or a held Back
    /// gesture start only one transition.
    /// </summary>
    bool m_isTransitioning = false;
    UserInputInterface _input = null;

    protected override void OnInit()
    {
        base.OnInit();

        GameExtensions.EnsureComponent(gameObject, ref _input);

        AddSignalHandler<ViewCommunity>(OnRequestedViewCommunity);
    }

    void OnTransitionedToCommunity()
    {
        GotoState(ZenriVik.UI.MainMenuStates.Community);
    }

    void OnRequestedViewCommunity(IStateSignal stateSignal)
    {
        if (!m_isTransitioning)
        {
            Menu.Camera.AttemptTransition(
                "credits-community",
                OnTransitionedToCommunity);
            m_isTransitioning = true;
        }
    }

    protected override void OnEnter()
    {
        m_isTransitioning = false;
        base.OnEnter();
        Menu.Camera.JumpTo(MainMenuCameraController.Views.Credits);
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        if (_input.Context<MainMenuInputContext>().IsPerforming(MainMenuInputContext.Gestures.Back))
        {
            OnRequestedViewCommunity(null);
        }
    }
}
