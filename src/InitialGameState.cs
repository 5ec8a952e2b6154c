/*
 * Runs the startup splash. On entry it hides the stats bar and starts a menu transition that
 * slides in the pad prompt when it completes. After that, the first mouse click, pad button or key
 * slides the prompt out and dismisses the splash. A coroutine then waits out the slide and hands
 * off to the main menu, with the menu machine set to the company logo.
 */
using InControl;
using ZenriVik.UI;
using System.Collections;
using UnityEngine;

public class InitialGameState : ZenriVik.GameState
{
    [SerializeField]
    private SplashScreenUI _splashScreen;
    [SerializeField]
    private SlideUITweener _useAPadSplashScreen;
    [SerializeField]
    private float _padSplashInDuration = 0.5f;
    [SerializeField]
    private float _padSplashOutDuration = 0.5f;

    /// <summary>
    /// Set by the first input so the dismissal runs once per visit. OnEnter clears it.
    /// </summary>
    private bool m_dismissed;

    protected override void OnEnter()
    {
        m_dismissed = false;
        ZenriVik.LTGame.Instance.HUDView.StatsBar.Hide(immediate: true);
        GameServices.Get<ZenriVik.Services.ILevelTransition>()
            .TransitionToMenu(fadeInTime: 0f, fadeOutTime: 1f, onTransitionCompleted: ShowPadSplash);
    }

    private void ShowPadSplash()
    {
        _useAPadSplashScreen.SlideIn(_padSplashInDuration);
    }


    private void HidePadSplash()
    {
        _useAPadSplashScreen.SlideOut(_padSplashOutDuration);
        _splashScreen.Dismiss();
    }

    private IEnumerator ShowLogoCoroutine()
    {
        // Waiting the slide-out duration lets the prompt finish leaving before its parent object
        // is deactivated.
        yield return new WaitForSeconds(_padSplashOutDuration);

        OnLevelLoaded();
    }
    #region State logic
    protected override void OnExecute()
    {
        // Checked every frame while the state is active, so only the first input dismisses the
        // splash; a held key or a second press before the coroutine leaves the state is ignored.
        if ( !m_dismissed && ( Engine.Input.InputDevices.Mouse.AnyButton((button) => button.JustPressed)
            || InputManager.ActiveDevice.AnyButton.WasPressed
            || Input.anyKey ))
        {
            m_dismissed = true;
            HidePadSplash();
            StartCoroutine(ShowLogoCoroutine());
        }
    }
    #endregion State logic
    #region Level loading stuff
    private void OnLevelLoaded()
    {
        // The prompt's whole parent object is switched off, so later visits rely on something else
        // re-enabling it.
        _useAPadSplashScreen.transform.parent.gameObject.SetActive(false);
        ZenriVik.LTGame.MainMenuLogic.Goto(ZenriVik.UI.MainMenuStates.CompanyLogo);
        GotoState(GameLogic.States.MainMenu);
    }
    #endregion Level loading stuff
}
