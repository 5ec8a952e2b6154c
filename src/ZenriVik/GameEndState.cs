/*
 * Base state for the end of a level. Entry shows the cursor and slows time to a tenth, scaling the
 * physics step to match. The restart, next level and return-to-menu signals each restore normal
 * time before acting. Restart abandons and reloads the level. Next level loads the following
 * venue, continuing tutorials in story mode. Menu abandons the level and goes back to level
 * select. The reload and next-level callbacks are virtual so subclasses can choose the state that
 * follows.
 */
using Engine.Messaging;
using Engine.Systems.FSM;
using ZenriVik.Services;
using ZenriVik.UI;
using UnityEngine;

namespace ZenriVik
{
    public class GameEndState : GameState
    {
        #region State lifecycle
        private void ResetTimeScales()
        {
            Time.timeScale = 1f;
            // 0.02 is Unity's default fixed step, and restoring it undoes the scaling done in
            // OnEnter.
            Time.fixedDeltaTime = 0.02f;
        }

        protected override void OnInit()
        {
            base.OnInit();
            AddSignalHandler<RestartLevelSignal>(OnRestartLevelRequested);
            AddSignalHandler<NextLevelSignal>(OnNextLevelRequested);
            AddSignalHandler<ReturnToMenuSignal>(OnReturnToMenuRequested);
        }

        private void OnReturnToMenuRequested(ISignal stateSignal)
        {
            ResetTimeScales();
            GameManager.Instance.AbandonLevel();
            GameServices.Get<ILevelTransition>()
                .TransitionToMenu(fadeInTime: 1f, fadeOutTime: 2f, onTransitionCompleted: OnMainMenuLevelLoaded);
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            Game.Cursor.Visible = true;
            Time.timeScale = 0.1f;
            // Scaling the physics step keeps physics in step with slowed time, for example 0.02 ×
            // 0.1 = 0.002.
            Time.fixedDeltaTime *= Time.timeScale;
        }

        protected override void OnExit()
        {
            base.OnExit();
            Game.Cursor.Visible = true;
            LTGame.Instance.MasterCamera.UnityCamera.enabled = true;
            // Replay, next level or the menu: the end screens go away with the state.
            foreach (var screen in FindObjectsOfType<EndScreenAnimator>()) screen.Hide();
        }
        private void OnNextLevelRequested(ISignal stateSignal)
        {
            ResetTimeScales();
            LTVenue? nextVenue = LTProgress.GetNextVenue(Game.Session.Level.LTVenue);
            // With no following venue the request is only logged. Time is restored but the state
            // does not change.
            if (nextVenue == null)
            {
                Debug.Log("Not Implemented.");
                return;
            }
            LTGameMode targetGameMode = LTGame.Instance.Session.Level.GameMode;
            // The tutorial has no follow-on mode of its own, so its next venue loads in Story
            // mode.
            if (targetGameMode == LTGameMode.Tutorial)
            {
                targetGameMode = LTGameMode.Story;
            }
            
            Debug.LogFormat("Loading Next Level: \"{0}\"-\"{1}\"", nextVenue.Value.ToString(), targetGameMode.ToString());
            
            GameServices.Get<ILevelTransition>()
                .TransitionTo(nextVenue.Value, 
                        targetGameMode, 
                        fadeInTime: 0.5f, fadeOutTime: 2f, onTransitionCompleted: OnNextLevelLoaded);
        }

        private void OnRestartLevelRequested(ISignal stateSignal)
        {
            ResetTimeScales();
            GameManager.Instance.AbandonLevel();
            GameManager.Instance.RestartLevel(OnLevelReloaded);
        }

        protected virtual void OnLevelReloaded()
        {
            Game.CurrentLevel.ResumeControl();
        }

        protected virtual void OnNextLevelLoaded()
        {
            Game.CurrentLevel.AquireControl();
        }

        protected virtual void OnMainMenuLevelLoaded()
        {
            // The menu machine is set to level select before the game state changes, so the menu
            // opens on that screen.
            LTGame.MainMenuLogic.StateMachine.Goto(MainMenuStates.LevelSelect, true);
            GotoState(GameLogic.States.MainMenu);
        }
        #endregion State lifecycle

    }
}
