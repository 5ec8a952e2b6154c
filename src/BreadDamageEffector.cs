/*
 * Turns the bread's ongoing hurt time and each drop in edibility into camera, overlay and sound
 * feedback. Start subscribes to the edibility Decreased event, which raises a hit-intensity
 * target. Every Update then eases several current values toward their targets. The damage curve
 * drives the vertigo camera contribution, hit intensity drives the overlay alpha and pulse
 * strength, and the normalised hurt time drives the hurting sound's volume and pitch. While the
 * game is not playable these targets are forced to zero, so the effects fade out instead of
 * stopping at once.
 */
using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class BreadDamageEffector : MonoBehaviour
{
    [SerializeField]
    private HurtImpactThrob _hurtPulseModifier;

    [SerializeField]
    private DollyZoomCameraModifier _vertigoCamera;

    public float BlendRate = 1f;
    public float HurtOverlayPulseRate = 1f;
    public float HurtOverlayPulseDrainRatePerSec = 1f;
    public float MinPulseRate = 1f;
    public float MaxPulseRate = 2f;

    public BreadControl Bread;
    public BreadHurtController HurtController;
    public Image HurtOverlayImage;
    public float HurtVolumeFadeRatePerSecond = 0.05f;

    [SerializeField]
    private AnimationCurve _damageTimeCurve;

    private float m_desiredHurtVolume;
    private float m_currentHurtVolume;
    private float m_desiredContribution;
    private float m_currentContribution;
    private float m_desiredHitIntensity;
    private float m_currentHitIntensity;
    private IAudioHandle hurtingSound;

    private void Start()
    {
        Bread.health.edibility.Decreased += OnEdibilityOnDecreased;
        m_currentHurtVolume = 0f;
    }

    private void OnEdibilityOnDecreased(BreadEdibility breadEdibility)
    {
        // Each edibility drop adds 0.1 to the pulse target, up to 1, which Update drains again at
        // HurtOverlayPulseDrainRatePerSec.
        m_desiredHitIntensity += 0.1f;
        m_desiredHitIntensity = Mathf.Min(m_desiredHitIntensity, 1f);
    }

    private void Update()
    {
        if (HurtOverlayImage == null)
            HurtOverlayImage = ZenriVik.LTGame.Instance.HurtOverlay.OverlayImage;

        var playable = GameManager.Instance.Playable;
        // Hurt time as a fraction of the ramp: with HurtDuration 1.5 and HurtRampDuration 3 this
        // is 0.5, and the clamp holds anything past the ramp at 1.
        var hurtNormalized = Mathf.Clamp01(HurtController.HurtDuration / HurtController.HurtRampDuration);
        m_desiredContribution = playable ? _damageTimeCurve.Evaluate(hurtNormalized) : 0f;
        // Lerping by BlendRate times frame time eases exponentially toward the target rather than
        // finishing in a fixed time.
        m_currentContribution = Mathf.Lerp(m_currentContribution, m_desiredContribution, BlendRate * Time.deltaTime);

        if (_vertigoCamera != null)
        {
            _vertigoCamera.Contribution = m_currentContribution;
        }

        m_desiredHitIntensity -= HurtOverlayPulseDrainRatePerSec * Time.deltaTime;
        m_desiredHitIntensity = playable ? Mathf.Max(m_desiredHitIntensity, 0f) : 0f;
        m_currentHitIntensity = Mathf.Lerp(m_currentHitIntensity, m_desiredHitIntensity, HurtOverlayPulseRate * Time.deltaTime);

        var color = HurtOverlayImage.color;
        // Overlay alpha tops out at 0.5, reached when hit intensity is 1.
        color.a = Mathf.Clamp01(m_currentHitIntensity) / 2f;
        HurtOverlayImage.color = color;

        _hurtPulseModifier.Contribution = m_currentHitIntensity;
        _hurtPulseModifier.Rate = Mathf.Lerp(MinPulseRate, MaxPulseRate, hurtNormalized);

        m_desiredHurtVolume = playable ? hurtNormalized : 0f;
        // Using 1 minus pow(rate, dt) makes the easing independent of frame rate and time scale:
        // with the default 0.05, 95% of the gap closes over one unscaled second.
        m_currentHurtVolume = Mathf.Lerp(m_currentHurtVolume, m_desiredHurtVolume, 1f - Mathf.Pow(HurtVolumeFadeRatePerSecond, Time.unscaledDeltaTime));
        // A sound is requested only once volume passes 0.01; the handle is reused while active,
        // and a new one is requested after it stops.
        if (hurtingSound != null && hurtingSound.Active)
        {
            hurtingSound.Volume = m_currentHurtVolume * 0.7f;
            // Through BreadEdibility's implicit float conversion, pitch rises as edibility falls:
            // 1 at 100 percent, 1.2 at 50, 1.4 at 0.
            hurtingSound.Pitch = 1f + 0.4f * (1f - Bread.health.edibility / 100f);
        }
        else if (m_currentHurtVolume > 0.01f)
        {
            hurtingSound = AudioService.PlayUISound("BreadHurting");
            hurtingSound.Volume = m_currentHurtVolume * 0.7f;
            hurtingSound.Pitch = 1f + 0.4f * (1f - Bread.health.edibility / 100f);
        }
    }
}
