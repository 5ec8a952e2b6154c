/*
 * Holds references to the HUD sub-views and intro popups. Each frame while in game, and on demand
 * through UpdateStoryUI, it refreshes the health readouts for the current level's game mode.
 * Zero-gravity shows thruster fuel plus edibility; story and tutorial show edibility; cheese hunt
 * shows cracker damage percent; free roam shows nothing extra.
 */
using UnityEngine;
using ZenriVik;
using UnityEngine.UI;
using Engine.Systems;

public class HUDView : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// show timer, edibility and grip meter
    /// </summary>
    public HUDStatsBar StatsBar;
    public CircuitHudUI CircuitHUD;

    [SerializeField]
    private Text _healthText;

    [SerializeField]
    private Text _edibilityLabel;

    [SerializeField]
    private Text _coverageLabel;

    [SerializeField]
    private Text _timeLabel;

    [SerializeField]
    private Text _fuelLabel;

    [SerializeField]
    private Text _scoreText;

    [SerializeField]
    private Slider _edibilitySlider;

    public ToastMeter ToastMeter;

    public LevelIntroPopupUI StoryIntroPopup;
    public LevelIntroPopupUI CheeseHuntIntroPopup;
    public LevelIntroPopupUI FreeRoamIntroPopup;
    public LevelIntroPopupUI DemolishModeIntroPopup;
    public LevelIntroPopupUI CircuitModeIntroPopup;
    public BaseLevelIntroPopupUI ZeroGravityIntroPopup;
    public CrackerCounterUI CrackerCounter;
    public CountdownTimerUI CountdownTimer;
    public RampageHudUI RampageHUD;
    #endregion

    public float Time
    {
        set { _timeLabel.text = NumberX.ToShortTimeString(value); }
    }

    public void FlashEdibility()
    {
        _edibilityLabel.GetComponent<FlashColour>().Flash();
    }

    private void UpdateHealth()
    {
        // Nothing is refreshed unless the game manager reports a playable state, even while in
        // game.
        if (!GameManager.Instance.Playable)
        {
            return;
        }

        LTGameMode gameMode = LTGame.Instance.CurrentLevel.GameMode;

        switch (gameMode)
        {
            case LTGameMode.ZeroGravity:
                {
                    BreadZeroGThrustersController zeroG = LTGame.Instance.Bread.GetComponent<BreadZeroGThrustersController>();
                    // Fuel falls back to 0 when the bread has no thrusters controller. It is
                    // printed with two decimals in the invariant culture, so 3.5 shows as "3.50"
                    // with a period on every locale.
                    _fuelLabel.text = ((zeroG != null) ? zeroG.Fuel : 0.0f).ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                    UpdateEdibility();
                }
                break;
            case LTGameMode.Story: // Fall through
            case LTGameMode.Tutorial:
                UpdateEdibility();
                break;
            case LTGameMode.CheeseHunt:
                // Cheese hunt reuses the edibility label and slider to show the damage percent
                // from the root rigidbody's CrackerbreadDamage component.
                float percent = LTGame.Instance.Bread.rootRb.GetComponent<CrackerbreadDamage>().DamageLevelPercent;
                _edibilityLabel.text = percent.ToString("00") + "%";
                _edibilitySlider.value = percent;
                break;
            case LTGameMode.FreeRoam:
                break;
        }
    }

    private void UpdateEdibility()
    {
        BreadHealth health = LTGame.Instance.Bread.health;
        // Format "00" rounds to a whole number with at least two digits, so 7.6 becomes "08%".
        _edibilityLabel.text = health.edibility.Percent.ToString("00") + "%";
        _edibilitySlider.value = health.edibility.Percent;      
    }

    public void SetHealthText(string healthName)
    {
        _healthText.text = healthName;
    }

    public void UpdateStoryUI()
    {
        if (GameManager.Instance.inGame)
        {
            UpdateHealth();
        }
    }

    private void Update()
    {
        if (GameManager.Instance.inGame)
        {
            UpdateHealth();
        }
    }

    public void HideFuelMeter()
    {
        // This toggles the label's parent, so the whole fuel meter is shown or hidden, not just
        // the text.
        _fuelLabel.transform.parent.gameObject.SetActive(false);
    }

    public void ShowFuelMeter()
    {
        _fuelLabel.transform.parent.gameObject.SetActive(true);
    }
}
