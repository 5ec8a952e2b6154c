/*
 * Runs the company logo state: on entry the camera goes straight to the logo view, and Invoke
 * schedules the move to the game logo after AutoTransitionDelay seconds. Each frame, a key or
 * button press other than Escape or the gamepad menu button can start that move early. Meanwhile
 * the dolly camera's contribution ramps from 0 to 1.
 */
using ZenriVik.UI;
using UnityEngine;
using Engine;
using InControl;

public class CompanyLogoActivity : MainMenuUIState
{
    [SerializeField]
	private DollyZoomCameraModifier _titleScreenDollyCamera = null;

	public float AutoTransitionDelay = 5.0f;
    public float TransitionDuration = 1.0f;
    public float ZoomOutDuration = 3.0f;


    bool m_transitioning = false;
    float m_duration = 0.0f;

	protected override void OnEnter()
	{
		base.OnEnter();
        m_duration = 0.0f;
        m_transitioning = false;

		Menu.Camera.TransitionTo(MainMenuCameraController.Views.CompanyLogo, 0.0f);
        Invoke("TransitionToGameLogo", AutoTransitionDelay);
        
	}

    protected override void OnExecute()
    {
        base.OnExecute();

        // Escape and the gamepad menu button do not count as a skip press.
        bool keyboard = Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Escape);
        bool gamepad = InputManager.ActiveDevice.AnyButton && !InputManager.ActiveDevice.MenuWasPressed;

        if (!m_transitioning)
        {
            if (keyboard || gamepad)
            {
                TransitionToGameLogo();
            }
        }

        m_duration += Time.deltaTime;

        // With ZoomOutDuration 3 and 1.5 s elapsed, the contribution is 0.5; after 3 s it stays
        // clamped at 1.
        float contribution = Mathf.Clamp01(m_duration / ZoomOutDuration);
        _titleScreenDollyCamera.Contribution = contribution;
    }

    void OnTransitionedToGameLogo()
    {
        // The state only changes if this state is still the active one.
        if (!IsActive)
        {
            return;
        }

        GotoState(ZenriVik.UI.MainMenuStates.Title);
    }

    void TransitionToGameLogo()
    {
        // Guards against a second start when both the timed Invoke and an early key press reach
        // this method.
        if (m_transitioning)
        {
            return;
        }

        m_transitioning = true;
        Menu.Camera.AttemptTransition("game-logo", OnTransitionedToGameLogo);
    }
}
