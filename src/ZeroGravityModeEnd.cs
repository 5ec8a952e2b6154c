/*
 * Keeps the zero-gravity low-pass audio cutoff while the end screen is shown. On exit it turns off
 * depth of field and the GlobalFog effect, if found, and restores the normal cutoff, undoing what
 * the zero-gravity intro and play states turn on.
 */
using ZenriVik;

public class ZeroGravityModeEnd : BaseGameEndState
{
    protected override void OnEnter()
    {
        base.OnEnter();
        ZeroGravityModeIntro.SetLowpassCutoutFrequencyToZeroG();
    }

    protected override void OnExit()
    {
        base.OnExit();
        Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = false;
        var fog = GetCameraEffect("GlobalFog");
        if (fog != null) fog.enabled = false;
        ZeroGravityModeIntro.SetLowpassCutoutFrequencyToNormal();
    }
}
