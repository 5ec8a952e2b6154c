using ZenriVik.UI;
using UnityEngine;
using InControl;

/// <summary>
/// The game's title: any key or button, except Escape and the menu button, moves the camera on to
/// the community screen.
/// </summary>
public class TitleScreenActivity : MainMenuUIState
{
    bool m_transitioning = false;

    protected override void OnEnter()
    {
        base.OnEnter();
        m_transitioning = false;
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        bool keyboard = Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Escape);
        bool gamepad = InputManager.ActiveDevice.AnyButton && !InputManager.ActiveDevice.MenuWasPressed;
        if (!m_transitioning && (keyboard || gamepad))
        {
            m_transitioning = true;
            Menu.Camera.AttemptTransition("title-community", OnTransitionedToCommunity);
        }
    }

    void OnTransitionedToCommunity()
    {
        // The callback may arrive after this state has been left.
        if (IsActive)
        {
            GotoState(MainMenuStates.Community);
        }
    }
}
