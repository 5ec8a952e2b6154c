/*
 * Starts a zero-gravity level. On entry it takes control of the level, fades in the backdrop and
 * plays the transition to the level. When that finishes, the level starts and the state tries the
 * "Play" transition. It also sets the camera effects (depth of field aimed at the intro popup, and
 * fog) and the low-pass cutoff, and its two static cutoff helpers are shared with the zero-gravity
 * play and end states.
 */
using UnityEngine;
using static GameLogic;
using ZenriVik;

public class ZeroGravityModeIntro : BaseLevelIntroState
{
    protected override void OnEnter()
    {
        // The main camera is enabled before base.OnEnter runs.
        Game.MainCamera.enabled = true;

        base.OnEnter();
        Game.CurrentLevel.AquireControl();
        Game.IntroSequence.FadeInBackdrop();

        Game.IntroSequence.PlayTransitionToLevel(
            Game.Levels.Current.Title,
            OnTransitionedToLevel,
            true);

        Game.DoFTarget.Target = Game.HUDView.ZeroGravityIntroPopup.transform;
        Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = true;
        var fog = GetCameraEffect("GlobalFog");
        if (fog != null) fog.enabled = true;
        SetLowpassCutoutFrequencyToZeroG();
    }

    public static void SetLowpassCutoutFrequencyToZeroG()
    {
        IAudioService audioService = GameServices.Get<IAudioService>();
        // A lower cutoff passes fewer high frequencies, which muffles sound effects while in zero
        // gravity.
        audioService.SFXLowPassCutoutFrequency = 680;
    }

    protected override void OnExit()
    {
        base.OnExit();
        // The cutoff is restored on exit, and the play and end states set it again when they are
        // entered.
        SetLowpassCutoutFrequencyToNormal();
    }

    public static void SetLowpassCutoutFrequencyToNormal()
    {
        IAudioService audioService = GameServices.Get<IAudioService>();
        // With float.MaxValue as the cutoff, no audible frequency lies above it, so the filter
        // leaves sound effects unchanged.
        audioService.SFXLowPassCutoutFrequency = float.MaxValue;
    }

    private void OnTransitionedToLevel()
    {
        Game.CurrentLevel.StartLevel();
        AttemptTransition("Play");
    }
}
