using Client.Meta;
using Engine.Systems.FSM;
using ZenriVik.UI;
using UnityEngine;

namespace ZenriVik
{
    public class HuntModePlayState : BasePlayState
    {
        const string c_cheesePickupAudioPrefix = "CheesePickup";
        /// <summary>
        /// Cheese picked up this attempt; reset on enter and on reload.
        /// </summary>
        int CollectedCount;
        public HuntModePlayState()
        {
        }
        
        protected override void OnInit()
        {
            base.OnInit();
            AddSignalHandler<BreadCrackedFromFall>(OnBreadCracked);
            AddSignalHandler<CollectableAquired>(OnCollectableAquired);
            AddSignalHandler<BreadSmashed>(OnBreadSmashed);
            AddSignalHandler<SmashableSmashedSignal>(OnSomethingSmashed);

        }

        private void OnSomethingSmashed(IStateSignal stateSignal)
        {
            if (stateSignal is SmashableSmashedSignal typedSignal)
            {
                // Only smashables handled here; the bread that broke it takes fall damage.
                Smashable crumblingWall = typedSignal.Old.GetComponent<Smashable>();
                if (crumblingWall != null)
                {
                    BreadBody breadBody = BreadBody.Find(crumblingWall.Smasher.collider);
                    if (breadBody != null)
                    {
                        CrackerbreadDamage damage = breadBody.GetComponentInChildren<CrackerbreadDamage>();
                        if (damage != null)
                        {
                            damage.TakeFallDamage();
                        }
                    }
                }
            }
        }

        private void PlayDamageShake()
        {
            // Shake is delayed 0.45 s and lasts 0.1 s.
            Game.Bread.Camera.ShakeCamera.PlayShake(strength: 1f, shakeDuration: 0.1f, delay: 0.45f);
        }

        private void OnBreadCracked(IStateSignal stateSignal)
        {
            PlayDamageShake();
        }

        private void OnBreadSmashed(IStateSignal stateSignal)
        {
            OnGameLost();
        }

        private void OnCollectableAquired(IStateSignal stateSignal)
        {
            // Count also picks the pickup sound: the third cheese plays "CheesePickup3", so a
            // sound must exist per index.
            CollectedCount++;
            AudioService.PlayUISound(c_cheesePickupAudioPrefix + CollectedCount);
            Game.HUDView.CrackerCounter.SetCount(CollectedCount);
            Game.HUDView.CrackerCounter.FlashText();
            // Equality, not >=, so the win fires once, when the last slice is taken.
            if (CollectedCount == SlicesToCollect)
            {
                OnGameWon();
            }
        }

        /// <summary>
        /// Default of 5 applies only until ResetCrackerCounter counts the slices in the scene.
        /// </summary>
        int SlicesToCollect= 5;
        protected override void OnLevelReloaded()
        {
            base.OnLevelReloaded();
            ResetCrackerCounter();
        }

        #region Game lose / win
        private void OnGameLost()
        {
            // LoseGame is skipped if the game has already ended, but the lose screen and state
            // change still follow.
            LoseGame();
            RaiseLoseEvent();
            Game.CheeseEndLevelController.ShowLoseScreen(1f);
            GotoState(GameLogic.States.HuntModeEnd);
        }

        private void OnGameWon()
        {
            EndGame();
            GotoState(GameLogic.States.HuntModeEnd);
        }

        #endregion Game lose / win
        
        private void EndGame()
        {
            GameManager.Instance.inGame = false;

            LTGame ltGame = LTGame.Instance;
            LTVenue venue = ltGame.Session.Level.LTVenue;
            // Time is read before Level.End and before progress is saved.
            float timeSeconds = GameManager.Instance.gameTimer;

            EGrades grade = LTScore.GetCheeseGradeFromTime(timeSeconds);
            float damagePercent = LTGame.Instance.Bread.rootRb.GetComponent<CrackerbreadDamage>().DamageLevelPercent;
            // Unlocks are captured before clearing so the newly unlocked venue can be found by
            // comparison afterwards.
            LTVenue[] previouslyUnlocked = GetUnlockedVenues(LTGameMode.CheeseHunt);
            LTProgress.OnCheeseHuntLevelCleared(venue, grade, damagePercent, timeSeconds);

            var data = new System.Collections.Generic.Dictionary<string, object>();
            data.Add("venue", LTGame.Instance.CurrentLevel.Venue);
            data.Add("grade", grade);
            LTGame.Events.Raise(GameEvents.LevelWon, data);
            // Score is uploaded in whole milliseconds: 12.3456 s gives 12345.
            UploadScore((int)(timeSeconds * 1000f));

            LTGame.Instance.CheeseEndLevelController.ShowWinScreen(GetNewlyUnlockedVenue(previouslyUnlocked, LTGameMode.CheeseHunt), venue);

            LTGame.Instance.Session.Level.End();
            GameManager.Instance.ShowControlOverlays = false;
            // The third argument is true only at 100 percent damage or more.
            GameServices.Get<AchievementsService>().OnCheeseHuntLevelCleared(venue, grade, damagePercent >= 100f);
        }

        public void LoseGame()
        {
            // Guard so a second lose signal in the same attempt does nothing.
            if (GameManager.Instance.inGame == false)
            {
                return;
            }

            GameManager.Instance.inGame = false;
            LTGame.Instance.Session.Level.End();
            GameManager.Instance.ShowControlOverlays = false;
        }

        private void ResetCrackerCounter()
        {
            StickyCheeseSlice[] cheeseSlices = Object.FindObjectsOfType<StickyCheeseSlice>();
            // With no slices in the scene the target is 0, which the collect check never reaches,
            // so the level cannot be won by collecting.
            SlicesToCollect = cheeseSlices == null? 0:cheeseSlices.Length;
            CollectedCount = 0;
            Game.HUDView.CrackerCounter.SetCapacity(SlicesToCollect);
            Game.HUDView.CrackerCounter.SetCount(CollectedCount);
        }

        protected override void OnEnter()
        {
            // Counter is reset before base entry so the HUD shows the new capacity.
            ResetCrackerCounter();
            base.OnEnter();
            Game.HUDView.StatsBar.Show(immediate: true);
            Game.HUDView.SetHealthText("Integrity");
            Game.HUDView.CrackerCounter.Show();
        }

        private void UpdateCursor()
        {
            bool showCursor = false;
            switch (Game.Player.ControlSelection.ActiveScheme)
            {
                case ControlSchemes.KeyboardAndMouse:
                    showCursor = true;
                    break;
                case ControlSchemes.Gamepad:
                    // Gamepad players see the cursor only when the game is not playable.
                    showCursor = !GameManager.Instance.Playable;
                    break;
            }
            Game.Cursor.Visible = showCursor;
        }

        protected override void OnExecute()
        {
            base.OnExecute();
            bool playing = GameManager.Instance.inGame;
            if(playing)
            {
                LTGame.Instance.HUDView.Time = GameManager.Instance.gameTimer;
            }

            UpdateCursor();
        }

        protected override void OnExit()
        {
            Game.CheeseEndLevelController.HideCrackerCounter();
            base.OnExit();
        }

        protected override void OnLevelLoaded(LTVenue venue, LTGameMode mode)
        {
            AttemptTransition("Intro");
        }
    }
}
