/*
 * Each frame, swaps the normal edibility and grip meter visuals for golden ones while the bread's
 * invincibility cheat is on. It also drives a glow whose alpha is a sine pulse times a smoothed
 * on/off factor, both computed from unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;

public class HUDInvincibilityUIController : MonoBehaviour
{
    [SerializeField]
    private Image _edibilityBar;

    [SerializeField]
    private Text _edibilityValue;

    [SerializeField]
    private Image _goldenEdibilityBar;

    [SerializeField]
    private Image _edibilityBarGlow;

    [SerializeField]
    private Text _edibilityInfinite;

    [SerializeField]
    private Image _gripMeter;

    [SerializeField]
    private Image _goldenGripMeter;

    [SerializeField]
    private Image _gripMeterGlow;

    private float _glow = 0.0f;
    private float _time = 0.0f;

    protected void Update()
    {
        LTGame ltgame = LTGame.Instance;
        // Any missing link in this chain counts as not invincible.
        bool infinite = (ltgame != null) &&
                        (ltgame.CurrentLevel != null) &&
                        (ltgame.CurrentLevel.Bread != null) &&
                        ltgame.CurrentLevel.Bread.InvincibilityCheat;

        _edibilityBar.enabled = !infinite;
        _edibilityValue.enabled = !infinite;
        _gripMeter.enabled = !infinite;

        _goldenEdibilityBar.enabled = infinite;
        _edibilityInfinite.enabled = infinite;
        _goldenGripMeter.enabled = infinite;
        _gripMeterGlow.enabled = infinite;

        _edibilityBarGlow.enabled = infinite;

        // This closes half the remaining gap per second of unscaled time, whatever the frame rate.
        // After 1 s _glow goes from 0 to 0.5; after 2 s it reaches 0.75.
        _glow = Mathf.Lerp(_glow, _edibilityBarGlow.enabled ? 1 : 0, 1.0f - Mathf.Pow(0.5f, Time.unscaledDeltaTime));

        if(GameManager.Instance.Playable)
        {
            _time += Time.unscaledDeltaTime;
        }

        // The sine runs at 10 rad/s and is mapped into 0..1, giving a period of about 0.63 s. Its
        // phase only advances while the game is playable.
        float glow = 0.5f + 0.5f * Mathf.Sin(_time * 10.0f);

        _gripMeterGlow.color = _edibilityBarGlow.color = new Color(1.0f, 1.0f, 1.0f, glow * _glow);
    }
}
