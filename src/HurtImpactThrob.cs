using ZenriVik;
using UnityEngine;

/// <summary>
///     Component to drive a dolly zoom move based on a contribution factor of some sort.
/// </summary>
public class HurtImpactThrob : MonoBehaviour
{
    /// <summary>
    ///     The animator whose playback speed is driven by our rate.
    /// </summary>
    [SerializeField]
    private Animator _throbAnimator;

    /// <summary>
    ///     The 'dolly zoom' or 'vertigo' effect
    /// </summary>
    [SerializeField]
    private DollyZoomCameraModifier _cameraModifier;

    /// <summary>
    ///     Multiplier applied to our contribution before it is passed to the camera modifier.
    /// </summary>
    public float Intensity;

    /// <summary>
    ///     Contribution factor passed to the camera modifier, scaled by Intensity.
    /// </summary>
    public float Contribution;

    /// <summary>
    ///     How quickly our animation should play.
    /// </summary>
    public float Rate = 1f;

    /// <summary>
    ///     We modify our main contribution value with Intensity every frame.
    /// </summary>
    private void Update()
    {
        // Written every frame, so Rate changes apply at once and override any other speed set on
        // this animator.
        this._throbAnimator.speed = this.Rate;
        // Intensity 2 and Contribution 0.5 pass 1 to the modifier.
        this._cameraModifier.Contribution = this.Intensity * this.Contribution;
    }
}
