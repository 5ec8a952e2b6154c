/*
 * Drives a toast meter for the bread's top and bottom faces in story, zero-gravity and tutorial
 * modes. Start builds one toast overlay and one burn overlay per section for each face, keyed by
 * section. Update turns each face's toast state into a percentage of the coverage needed to end
 * the level, colours the labels and slides the meter in. It then sets each overlay's alpha from
 * its section state. When both states are zero, it slides the meter back and clears the overlays.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ToastMeter : MonoBehaviour
{
    public enum ToastMeterOverlayType { Burn, Toast }

    [SerializeField] private Text _bottomToastPercentage;
    [SerializeField] private Text _topToastPercentage;
    private Outline _bottomToastPercentageOutline;
    private Outline _topToastPercentageOutline;

    [SerializeField] private RectTransform _bottomToastImage;
    [SerializeField] private RectTransform _topToastImage;
    [SerializeField] private Color _startTextColor;
    [SerializeField] private Color _startTextOutlineColor;
    [SerializeField] private Color _fullCoverageTextColor;
    [SerializeField] private Color _fullCoverageTextOutlineColor;
    [SerializeField] private Color _burnTextColor;
    [SerializeField] private Color _burnTextOutlineColor;
    /// <summary>
    /// The two ranges meet at the level-end coverage. Below it, labels blend from the start colour
    /// to the full-coverage colour, starting at _fullCoverageTextColorLerpStart. Above it, they
    /// blend toward the burn colour, which is fully reached at _burnTextColorLerpTarget.
    /// </summary>
    [SerializeField][Range(0f, BreadHealth.MinimumCoverageToEndLevel)] private float _fullCoverageTextColorLerpStart;
    [SerializeField][Range(BreadHealth.MinimumCoverageToEndLevel, 1f)] private float _burnTextColorLerpTarget;

    private Vector3 _originalPos;
    private RectTransform _transform;

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each face-and-section pair must map to a
    /// distinct BreadSection value.
    /// </summary>
    private readonly Dictionary<DynamicBreadTexture.BreadSection, Image> _toastImages = new Dictionary<DynamicBreadTexture.BreadSection, Image>();
    private readonly Dictionary<DynamicBreadTexture.BreadSection, Image> _burnImages = new Dictionary<DynamicBreadTexture.BreadSection, Image>();

    private float _currentLerp;
    /// <summary>
    /// The setter clamps to 0..1 and moves the anchored y from its starting value toward 0. At 0
    /// the meter is in its start pose, at 0.5 it is halfway, and at 1 it sits at y = 0.
    /// </summary>
    private float Lerp
    {
        get
        {
            return _currentLerp;
        }
        set
        {
            _currentLerp = Mathf.Clamp01(value);

            // Lerp the y position
            float lerp = _currentLerp;
            _transform.anchoredPosition = new Vector3(
                _originalPos.x,
                Mathf.Lerp(_originalPos.y, 00f, lerp),
                _originalPos.z);
        }
	}

    /// <summary>
    /// _transform and _originalPos must be set before anything writes Lerp, because the setter
    /// reads both.
    /// </summary>
    protected void Start ()
    {
        _transform = GetComponent<RectTransform>();
        _originalPos = _transform.anchoredPosition;

        _bottomToastPercentageOutline = _bottomToastPercentage.GetComponent<Outline>();
        _topToastPercentageOutline = _topToastPercentage.GetComponent<Outline>();

        // Bottom
        CreateImages(_bottomToastImage, ToastMeterOverlayType.Toast, isBottom: true);
        CreateImages(_bottomToastImage, ToastMeterOverlayType.Burn, isBottom: true);

        // Top
        CreateImages(_topToastImage, ToastMeterOverlayType.Toast, isBottom: false);
        CreateImages(_topToastImage, ToastMeterOverlayType.Burn, isBottom: false);
	}

    private void CreateImages(RectTransform parent, ToastMeterOverlayType type, bool isBottom)
    {
        // Add a section for each breadsection
        int count = Enum.GetNames(typeof(DynamicBreadTexture.BreadSectionBasic)).Length; // Note: Assumes BasicBreadSection == BreadSectionAdvanced
        // Names come from casting each index back to the basic enum, which relies on its members
        // being numbered from 0 upward.
        for (int i = 0; i < count; ++i)
        {
            string section = ((DynamicBreadTexture.BreadSectionBasic)i).ToString();

            GameObject go = new GameObject();
            RectTransform transform = go.AddComponent<RectTransform>();
            transform.SetParent(parent, worldPositionStays: false);
            string sprite;
            Image image;
            {
                // Object name and sprite share the pattern type-section, so Toast overlays load
                // "ToastMeter/Toast-" plus the section name from Resources.
                string name = type + "-" + section;
                go.name = name;
                sprite = name;
                image = go.AddComponent<Image>();
                image.sprite = Resources.Load<Sprite>("ToastMeter/" + sprite);
                transform.pivot = new Vector2(0.5f, 0.5f);
                transform.localScale = Vector3.one;
                transform.sizeDelta = new Vector2(100f, 97f);
                transform.localRotation = Quaternion.identity;
                transform.anchoredPosition = Vector3.zero;
                // The key is the BreadSection member whose name is "B" or "T" plus the basic
                // section name. Enum.Parse throws if no such member exists.
                DynamicBreadTexture.BreadSection key = (DynamicBreadTexture.BreadSection)Enum.Parse(typeof(DynamicBreadTexture.BreadSection), (isBottom ? "B" : "T") + section);
                var images = type == ToastMeterOverlayType.Toast ? _toastImages : _burnImages;
                images.Add(key, image);
                image.color = new Color(1f, 1f, 1f, 0f);
            }
        }
    }

    public void Hide()
    {
        // Snaps the meter straight back to its start pose; overlays and label text are left as
        // they are.
        Lerp = 0f;
    }

	protected void Update ()
    {
        GameManager gameManager = GameManager.Instance;
        if (gameManager != null && gameManager.inGame)
        {
            LTGameMode gameMode = gameManager.Mode;
            if (gameMode == LTGameMode.Story ||
                gameMode == LTGameMode.ZeroGravity ||
                gameMode == LTGameMode.Tutorial)
            {
                // States are divided by the level-end coverage. With a threshold of 0.6, a state
                // of 0.3 gives 0.5, shown as 50%.
                float percentBottomState = gameManager.breadHealth.toastStateBottom / BreadHealth.MinimumCoverageToEndLevel;
                float percentTopState = gameManager.breadHealth.toastStateTop / BreadHealth.MinimumCoverageToEndLevel;
                if (percentBottomState > 0 || percentTopState > 0)
                {
                    // Display the percentage
                    _bottomToastPercentage.text = (gameManager.breadHealth.HasMinimumCoverageToFinishLevelOnBottom ? 100f * percentBottomState : Mathf.Min(99, 100 * percentBottomState)).ToString("0") + "%";
                    // Until a face reaches the level-end coverage its label is capped at 99, so
                    // 99.7 reads "99%" rather than rounding to "100%". Once reached, the value is
                    // uncapped and can exceed 100.
                    _topToastPercentage.text = (gameManager.breadHealth.HasMinimumCoverageToFinishLevelOnTop ? 100f * percentTopState : Mathf.Min(99, 100 * percentTopState)).ToString("0") + "%";
                    UpdateLabelColors(gameManager.breadHealth.toastStateTop, _topToastPercentage, _topToastPercentageOutline);
                    UpdateLabelColors(gameManager.breadHealth.toastStateBottom, _bottomToastPercentage, _bottomToastPercentageOutline);

                    // Adding scaled frame time slides the meter in over about one second, after
                    // which it stays clamped at 1. Toast overlays reach full alpha at a section
                    // state of 0.8, so 0.4 gives 0.5. Burn overlays ramp over 0.8 to 1.0, so 0.9
                    // gives 0.5.
                    Lerp += Time.deltaTime;

                    // Update the visuals of each bread section
                    BreadHealth breadHealth = gameManager.breadHealth;

                    // Toast Marks
                    foreach (var image in _toastImages)
                        image.Value.color = new Color(1f, 1f, 1f, (Mathf.Min(breadHealth.GetToastStateForSection(image.Key), 0.8f) / 0.8f));

                    // Burn Marks
                    foreach (var image in _burnImages)
                        image.Value.color = new Color(1f, 1f, 1f, ((breadHealth.GetToastStateForSection(image.Key) - 0.8f) / (1f - 0.8f)));
                }
                else
                {
                    // The reset runs on the first frame both states are zero; later frames skip it
                    // because Lerp is already 0.
                    if (Lerp > 0)
                    {
                        Lerp = 0;

                        foreach (var image in _toastImages)
                            image.Value.color = new Color(1f, 1f, 1f, 0f);
                        foreach (var image in _burnImages)
                            image.Value.color = new Color(1f, 1f, 1f, 0f);
                    }
                }
            }
        }
    }

    private void UpdateLabelColors(float state, Text text, Outline outline)
    {
        // Above the threshold, colours blend from full coverage toward burn. With threshold 0.6
        // and target 0.8, a state of 0.7 gives roastLerp 0.5.
        if (state > BreadHealth.MinimumCoverageToEndLevel)
        {
            float roastLerp = Mathf.Clamp01((state - BreadHealth.MinimumCoverageToEndLevel) / (_burnTextColorLerpTarget - BreadHealth.MinimumCoverageToEndLevel));
            text.color = Color.Lerp(_fullCoverageTextColor, _burnTextColor, roastLerp);
            outline.effectColor = Color.Lerp(_fullCoverageTextOutlineColor, _burnTextOutlineColor, roastLerp);
        }
        else
        {
            // At or below the threshold, colours blend from start to full coverage, clamped so
            // states under the lerp start keep the start colour. With start 0.3 and threshold 0.6,
            // a state of 0.45 gives 0.5.
            float lerp = Mathf.Clamp01((state - _fullCoverageTextColorLerpStart) / (BreadHealth.MinimumCoverageToEndLevel - _fullCoverageTextColorLerpStart));
            text.color = Color.Lerp( _startTextColor, _fullCoverageTextColor, lerp);
            outline.effectColor = Color.Lerp(_startTextOutlineColor, _fullCoverageTextOutlineColor, lerp);
        }
    }
}
