/*
 * Drives the game while the main menu is up. OnInit sets up two input contexts, one for the menu
 * and one for the settings overlay. Each is live only in this state and only while the debug
 * console is not taking keys. OnInit also routes the menu signals to handlers. Entry resets the
 * camera, cursor, HUD and snapshot view, starts looped menu music and fills the calendar for the
 * selected mode. Level and tutorial requests start a level transition, which ends in the intro
 * state that the chosen mode names. Exit closes the settings overlay.
 */
using System;
using Engine.Systems.FSM;
using ZenriVik.MainMenu;
using ZenriVik.MainMenu.Signals;
using ZenriVik.Services;
using ZenriVik.UI;
using UnityEngine;

public class MainMenuState : ZenriVik.GameState
{
    #region State interactions
    #region State input
    /// <summary>
    /// Filled by EnsureComponent in OnInit. OnExecute reads its overlay context every frame, so
    /// OnInit must run first.
    /// </summary>
    private UserInputInterface _input;
    protected override void OnInit()
    {
        base.OnInit();
        gameObject.EnsureComponent<UserInputInterface>(ref _input);
        // The menu's input contexts: the menu while the settings overlay is closed, the overlay while it is open;
        // neither while the debug console, open, takes the keys.
        Engine.Context.CriteriaPredicate inMenu = () => Game.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu && !global::Game.Context.Query<DebugConsoleInputContext>();
        Engine.Context.CriteriaPredicate overlayOpen = () => Game.MainSettingsMenu.IsOpen;
        // The two criteria differ only in the overlay flag, so at most one of the contexts is
        // active at any time.
        var menuContext = new MainMenuInputContext(_input.Devices, inMenu.And(overlayOpen.Negate()));
        _input.DeclareContext(menuContext);
        global::Game.Context.Add(menuContext);
        var overlayContext = new MainPauseMenuInputContext(_input.Devices, inMenu.And(overlayOpen));
        _input.DeclareContext(overlayContext);
        global::Game.Context.Add(overlayContext);
        AddSignalHandler<StartLevelSignal>(OnStartLevelRequested);
        AddSignalHandler<ShowSettingsMenu>(OnShowSettingsRequested);
        AddSignalHandler<HideSettingsMenu>(OnHideSettingsRequested);
        AddSignalHandler<ToggleSettingsMenu>(OnToggleSettingsRequested);
        AddSignalHandler<StartTutorialSignal>(OnRequestStartTutorial);
        AddSignalHandler<ExitGame>(OnExitGameRequested);
    }

    private void OnRequestStartTutorial(IStateSignal stateSignal)
    {
        StartLevel(LTVenue.Tutorial, LTGameMode.Tutorial);
    }

    private void OnExitGameRequested(IStateSignal obj)
    {
        Game.MainSettingsMenu.Show(OverlayMenuOptions.Quit);
    }

    private void OnHideSettingsRequested(IStateSignal obj)
    {
        ZenriVik.LTGame.Instance.MainSettingsMenu.Hide();
    }

    private void OnShowSettingsRequested(IStateSignal obj)
    {
        // A ShowSettingsMenu signal chooses the overlay page. A null or other signal, such as the
        // toggle's, opens it on Resume.
        if(obj is ShowSettingsMenu typedSignal)
        {
            Game.MainSettingsMenu.Show(typedSignal.Option);
        }
        else
        {
            Game.MainSettingsMenu.Show(OverlayMenuOptions.Resume);
        }
    }

    private void OnToggleSettingsRequested(IStateSignal obj)
    {
        OnToggleOptionsMenu();
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        // Back in the overlay context, or the pad's menu button, closes the overlay. Hide is
        // called on every frame where either holds.
        if (_input.Context<MainPauseMenuInputContext>()
            .IsPerforming(MainMenuInputContext.Gestures.Back)
            || InControl.InputManager.ActiveDevice.MenuWasPressed)
        {
            Game.MainSettingsMenu.Hide();
        }
    }
    #endregion State input
    #region State lifecycle

    /// <summary>
    /// Static, so the chosen mode outlives this state and is pushed into the calendar on each
    /// entry. It starts as Story.
    /// </summary>
    public static LTGameMode SelectedMode = LTGameMode.Story;

    protected override void OnEnter()
    {
        base.OnEnter();

        Game.MainCamera.enabled = true;
        Game.MainCamera.TryComponent<CameraEffectController>(fx => fx.FishEyeEffect.enabled = false);

        ZenriVik.LTGame.Instance.HUDView.StatsBar.Hide(immediate: true);
        Game.Cursor.Visible = true;
        Game.HUDView.ToastMeter.Hide();
        Game.IntroUI.Clear();
        GameServices.Get<SnapshotService>().SnapshotPolaroidView.gameObject.SetActive(false);

        IAudioService audio = GameServices.Get<IAudioService>();
        var music = audio.Play2DSound("MusicMainMenu");
        var audiofiles = GameServices.Get<IAudioFileService>();
        music.MixerGroup = audiofiles.MusicGroup;
        music.Priority = 0;
        music.Loop = true;

        ZenriVik.LTGame.MainMenuLogic.Data.CalendarController.SelectedGameMode = SelectedMode;
        ZenriVik.LTGame.MainMenuLogic.Data.CalendarController.PopulateCalendar();
    }

    protected override void OnExit()
    {
        base.OnExit();
        // Null is fine here because the hide handler does not read its signal.
        OnHideSettingsRequested(null);
    }

    private void OnStartLevelRequested(IStateSignal obj)
    {
        // Only the level select menu screen may start a level. Other screens drop the signal.
        if (ZenriVik.LTGame.MainMenuLogic.StateMachine.CurrentState != MainMenuStates.LevelSelect)
        {
            return;
        }
        StartLevelSignal typedSignal = obj as StartLevelSignal;
        if(typedSignal == null)
        {
            throw new NullReferenceException("typedSignal");
        }
        StartLevel(typedSignal.Venue, typedSignal.Mode);
    }

    private void StartLevel(LTVenue venue, LTGameMode mode)
    {
        // Fades in over 0.5 and out over 2. The lambda captures venue and mode so the callback can
        // pick the matching intro.
        GameServices.Get<ILevelTransition>()
            .TransitionTo(venue, mode, fadeInTime: 0.5f, fadeOutTime: 2f,
                onTransitionCompleted: () => OnSelectedLevelLoaded(venue, mode));
    }
    private void OnToggleOptionsMenu()
    {
        if (Game.MainSettingsMenu.IsOpen == false)
        {
            OnShowSettingsRequested(null);
        }
        else
        {
            OnHideSettingsRequested(null);
        }
    }
    #endregion State lifecycle

    private void OnSelectedLevelLoaded(LTVenue venue, LTGameMode mode)
    {
        // Game.GameModes must hold an entry for every mode that can start, such as Tutorial. The
        // venue is not used here.
        GotoState(Game.GameModes[mode].IntroState);
    }
    #endregion State interactions
}
