/*
 * Intro state for demolish levels. On entry it hides the stats-bar meters and the rampage HUD,
 * then polls each frame until the venue scene's marker can be found. Only then does StartLevel
 * take control and play the title transition; its callback resets the rampage HUD, starts the
 * level and moves to "Play". Leaving calls LerpSfxVolume with 0.8 and 5.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;

public class DemolishModeIntro : GameState {

    [SerializeField] LevelIntroPopupUI _introPopup;

    private IEnumerator StartLevelOnVenueLoaded() {
        // Waits one frame at a time with no limit; the level starts only once the marker exists.
        while (Scene.FindMarkerByScenePath(Game.CurrentLevel.VenueScene.ScenePath) == null) {
            yield return null;
        }
        StartLevel();
    }

    protected override void OnEnter() {
        base.OnEnter();

        if (Game.CurrentLevel == null) {
            Debug.LogWarning("LevelIntroState.OnEnter: Game.CurrentLevel is null");
        }

        Game.HUDView.StatsBar.GripMeterRoot.SetActive(false);
        Game.HUDView.StatsBar.EdibilityRoot.SetActive(false);
        Game.HUDView.StatsBar.TimeRoot.SetActive(false);
        Game.HUDView.RampageHUD.Hide();

        StartCoroutine(StartLevelOnVenueLoaded());

        BaseLevelIntroState.DoLevelIntroSoundShenanigans(Game);
    }

    private void StartLevel() {
        if (Game.CurrentLevel == null) {
            Debug.LogWarning("LevelIntroState.OnEnter: Game.CurrentLevel is null");
        }

        Game.CurrentLevel.AquireControl();

        // Position the level preview camera.
        Game.IntroSequence.FadeInBackdrop();
        Game.IntroSequence.PlayTransitionToLevel(Game.Levels.Current.Title, OnTransitionedToLevel);
    }

    protected override void OnExit() {
        base.OnExit();

        GameServices.Get<IAudioService>().LerpSfxVolume(0.8f, 5.0f);
    }

    void OnTransitionedToLevel() {
        Game.HUDView.RampageHUD.Reset();
       
        Game.CurrentLevel.StartLevel();

        AttemptTransition("Play");
    }
}
