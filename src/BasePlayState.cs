/*
 * Base for every in-level play state. Init declares, only once, two shared input contexts:
 * traversal while a play state is current and the pause menu is closed, and pause menu input while
 * it is open. Init also wires up the start, restart, menu and pause signals. Enter starts the
 * level in GameManager, records the play and shows the snapshot view and music; each frame Escape,
 * Start or Select toggles the pause menu, and Exit undoes the entry work. Static helpers compare
 * venue unlock state before and after a run and upload a leaderboard score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ZenriVik;
using ZenriVik.UI;
using ZenriVik.MainMenu;
using ZenriVik.MainMenu.Signals;
using ZenriVik.Server.Leaderboard;
using ZenriVik.Services;
using InControl;
using Server;

/// <summary>
/// Base class for GameController's states
/// </summary>
public abstract class BasePlayState: ZenriVik.GameState
{
    private UserInputInterface _input;

    protected override void OnInit()
    {
        base.OnInit();

        // Fills _input from this game object before any context is looked up through it.
        gameObject.EnsureComponent<UserInputInterface>( ref _input );

        // The play states share one traversal context, valid while the pause menu is closed, and
        // one pause menu context.
        if (_input.Context<TraversalInputContext>() == null)
        {
            // Both predicates are evaluated each time they are asked, so the contexts switch as
            // soon as the state machine or the pause menu changes. Any BasePlayState subclass
            // counts as playing.
            Engine.Context.CriteriaPredicate playing = () => Game.GameLogic.StateMachine.CurrentStateObject is BasePlayState;
            Engine.Context.CriteriaPredicate paused = () => Game.InGamePauseMenu.IsOpen;
            // Only the traversal context receives the user's key bindings.
            var traversal = new TraversalInputContext(_input.Devices, playing.And(paused.Negate()), _input.User.Input.KeyBindings);
            _input.DeclareContext(traversal);
            global::Game.Context.Add(traversal);
            var pauseMenu = new PauseMenuInputContext(_input.Devices, playing.And(paused));
            _input.DeclareContext(pauseMenu);
            global::Game.Context.Add(pauseMenu);
        }

        AddSignalHandler<StartLevelSignal>( OnStartLevelRequested );
        AddSignalHandler<RestartLevelSignal>( OnRestartLevelRequested );
        AddSignalHandler<ReturnToMenuSignal>( OnReturnToMenuRequested );
        AddSignalHandler<ShowPauseMenu>( OnShowSettingsRequested );
        AddSignalHandler<HideSettingsMenu>( OnHideSettingsRequested );
        AddSignalHandler<ToggleSettingsMenu>( OnToggleSettingsRequested );
    }

    private void OnHideSettingsRequested(Engine.Systems.FSM.IStateSignal obj)
    {
        // UpdateCursor is passed so the cursor is re-evaluated once unpausing completes.
        GameManager.Instance.UnpauseGame(UpdateCursor);
        LTGame.Instance.InGamePauseMenu.Hide();
        // Re-enables the snapshot button when the pause menu closes.
        GameServices.Get<SnapshotService>().SnapshotPolaroidView.SetButtonInteractable(true);
    }

    private void OnStartLevelRequested(Engine.Systems.FSM.IStateSignal obj)
    {
        var typedSignal = obj as StartLevelSignal;
        // Only StartLevelSignal is registered for this handler, so any other signal type reaching
        // it throws here.
        if( typedSignal == null )
        {
            throw new NullReferenceException( "typedSignal" );
        }
        StartLevel( typedSignal.Venue, typedSignal.Mode );
    }

    protected void StartLevel(LTVenue venue, LTGameMode mode)
	{
		var levelTransitionService = GameServices.Get<ILevelTransition>();
		// The lambda captures venue and mode, so a subclass's OnLevelLoaded learns which level
		// finished loading.
		levelTransitionService.TransitionTo(venue, mode, 0.5f, 2f, () => OnLevelLoaded(venue, mode));
	}

	protected virtual void OnLevelLoaded(LTVenue venue, LTGameMode mode)
	{
	}

    private void OnShowSettingsRequested(Engine.Systems.FSM.IStateSignal obj)
    {
        GameManager.Instance.PauseGame();
        var showOptionsSignal = obj as ShowPauseMenu;
        // The toggle path passes null, which falls through to the default Show without a chosen
        // option.
        if( showOptionsSignal != null )
        {
            Game.InGamePauseMenu.Show( showOptionsSignal.Option );
        }
        else
        {
            Game.InGamePauseMenu.Show();
        }
    }

    private void OnToggleSettingsRequested(Engine.Systems.FSM.IStateSignal obj)
    {
        OnToggleOptionsMenu();
    }

    private void OnToggleOptionsMenu()
    {
        if ( !LTGame.Instance.InGamePauseMenu.IsOpen )
        {
            OnShowSettingsRequested(null);
        }
        else
        {
            OnHideSettingsRequested(null);
        }
        // Runs after either branch; the hide branch has also queued UpdateCursor on unpause.
        UpdateCursor();
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        Game.Bread.Model.IsKinematic = false;

        // Unsubscribed in OnExit, so the cursor only tracks scheme changes while a play state is
        // active.
        Game.Player.ControlSelection.SchemeChanged += OnControlSchemeChanged;
        Game.CurrentLevel.AquireControl();
        Game.CurrentLevel.StartLevel();

        GameManager.Instance.StartLevel( Game.SceneManager.LoadedLTVenue.Value, Game.SceneManager.LoadedLTGameMode.Value ); // GameData needs to be prepared before any logic is run
        // Argument order here is mode then venue, the reverse of GameManager.StartLevel on the
        // line above.
        LTProgress.OnLevelPlayed( Game.SceneManager.LoadedLTGameMode.Value, Game.SceneManager.LoadedLTVenue.Value, true );

        var snapshotView = GameServices.Get<SnapshotService>().SnapshotPolaroidView; 
        snapshotView.gameObject.SetActive(true);

        UpdateCursor();

        PlayMusicOnIntro();
    }

    private void OnControlSchemeChanged(ControlSchemes controlSchemes)
    {
        UpdateCursor();
    }

    protected virtual void PlayMusicOnIntro()
    {
        PlayMusic();
    }

    protected virtual void PlayMusic()
    {
        var levelAsset = Game.Levels.Current;
        if( levelAsset != null && levelAsset.MusicPlaylist != null )
        {
            levelAsset.MusicPlaylist.Play();
        }
    }

    protected override void OnExit()
    {
        base.OnExit();

        Game.Player.ControlSelection.SchemeChanged -= OnControlSchemeChanged;
        // Closing through the hide handler also unpauses the game and re-enables the snapshot
        // button before leaving.
        OnHideSettingsRequested(null);
        Game.HUDView.RampageHUD.Hide();
        var snapshotView = GameServices.Get<SnapshotService>().SnapshotPolaroidView; 
        snapshotView.gameObject.SetActive(false);
        // Forces the cursor visible on exit whatever the control scheme.
        Game.Cursor.Visible = true;
    }

    protected virtual void OnReturnToMenuRequested(Engine.Systems.FSM.IStateSignal stateSignal)
    {
        Game.Cursor.Locked = false;

        GameManager.Instance.AbandonLevel();
        // Once the menu scene loads, OnMainMenuLevelLoaded opens the level select page.
        GameServices.Get<ILevelTransition>().TransitionToMenu(1f, 1f, OnMainMenuLevelLoaded);
    }


    protected virtual void OnRestartLevelRequested(Engine.Systems.FSM.IStateSignal stateSignal)
    {
        LTGame.Instance.InGamePauseMenu.Hide();
        Game.StoryEndLevelController.ConcealToastPrompt();

        GameManager.Instance.AbandonLevel();
        GameManager.Instance.RestartLevel( OnLevelReloaded );
    }

    protected virtual void OnLevelReloaded()
    {
        Game.CurrentLevel.ResumeControl();
        // From GamePlay "Play" re-enters GamePlay; in circuit mode the same name leads to the
        // countdown.
        AttemptTransition( "Play" );
    }

    protected virtual void OnMainMenuLevelLoaded()
    {
        LTGame.MainMenuLogic.StateMachine.Goto( MainMenuStates.LevelSelect, false );
        GotoState( GameLogic.States.MainMenu );
    }

    protected void RaiseLoseEvent()
    {
        string pos = GetDeathPositionFormatted();
        LTGame.Events.Raise( GameEvents.LevelFailed, new Dictionary<string, object> { { "pos", pos } } );
    }

    private void UpdateCursor()
    {
        var show = false;
        // Keyboard and mouse always shows the cursor, and a gamepad shows it only while the game
        // is not playable. Any other scheme leaves it hidden.
        switch( Game.Player.ControlSelection.ActiveScheme )
        {
            case ControlSchemes.KeyboardAndMouse:
                show = true;
                break;
            case ControlSchemes.Gamepad:
                show = !GameManager.Instance.Playable;
                break;
        }

        Game.Cursor.Visible = show;
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        // Polls every frame for the Escape key, or Start or Select on the active InControl device.
        if( Input.GetKeyDown( KeyCode.Escape ) || InputManager.ActiveDevice.GetControl( InControl.InputControlType.Start ).WasPressed
            || InputManager.ActiveDevice.GetControl( InControl.InputControlType.Select ).WasPressed )
        {
            OnToggleOptionsMenu();
        }
    }

    protected string GetDeathPositionFormatted()
    {
        Vector3 pos = Game.Bread.Model.RootRigidbody.position;

        var formatter = new Vector3StringFormatter( 2, 2, 2 );
        var result = formatter.Format( pos );

        return result;
    }

    #region Shared Logic

    public static LTVenue[] GetUnlockedVenues(LTGameMode mode)
    {
        // Despite the name, this returns venues that are still locked for the mode. Tutorial is
        // always skipped, and Epilogue is skipped unless the mode is FreeRoam.
        return LTEnumUtils.GetEnumList<LTVenue>().Where( (v) => v != LTVenue.Tutorial && ( v != LTVenue.Epilogue || mode == LTGameMode.FreeRoam ) && !LTProgress.IsLevelUnlocked( v, mode ) ).ToArray();
    }

    public static LTVenue? GetNewlyUnlockedVenue(LTVenue[] unlockedStoryVenuesBefore, LTGameMode mode)
    {
        // Fed an earlier GetUnlockedVenues result, this keeps the venues unlocked since then. For
        // example, from [A, B] with only B now unlocked, it returns B.
        var unlockedVenues = unlockedStoryVenuesBefore.Where(v => LTProgress.IsLevelUnlocked(v, mode)).ToArray();
        if (unlockedVenues.Length > 0)
        {
            // When several venues unlocked at once, a warning is logged and the first in array
            // order wins. When none did, the method returns null.
            if( unlockedVenues.Length > 1 )
            {
                Debug.LogWarning( "More than one venue unlocked: " + string.Join( ",", unlockedVenues.Select( m => m.ToString() ).ToArray() ) );
            }

            return unlockedVenues[0];
        }

        return null;
    }

    #endregion

    public static void UploadScore(int score)
    {
        // The leaderboard name is read now, before the asynchronous request, so it belongs to the
        // level current at upload time.
        var leaderboardId = LTGame.Instance.Levels.Current.LeaderboardName;
        Remote.Request<LeaderboardService>( service =>
        {
            service.UploadGlobalScore( leaderboardId, score, true, uploadResult =>
            {
                // The upload result is only logged and nothing else acts on it.
                Debug.Log( "Leaderboard upload result: " + uploadResult.m_bSuccess );
            } );
        },
        () =>
        {
            Debug.Log( "Failed to retrieve score board." );
        } );
    }
}
