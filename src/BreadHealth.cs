/*
 * Measures how toasted the bread's top and bottom faces are, reading per-section toast states from
 * the DynamicBreadTexture found in Start, and raises Toasted. Each face is eight sections. The
 * coverage values average them, while the level-finish checks compare each face's average against
 * 0.7. Update fires Toasted on the frame coverage rises to 100 or more, and IsToasted keeps it
 * from firing again while set. It also owns the BreadEdibility instance that other components
 * subscribe to.
 */
using System;
using System.Linq;
using UnityEngine;

public class BreadHealth : MonoBehaviour
{
    /// <summary>
    /// Average toast state, on a 0–1 scale, each face must reach to finish; also the per-section
    /// cap in the coverage properties.
    /// </summary>
    public const float MinimumCoverageToEndLevel = 0.7f;

    private static readonly DynamicBreadTexture.BreadSection[] TopSections = new[]
    {
        DynamicBreadTexture.BreadSection.TBL,
        DynamicBreadTexture.BreadSection.TBR,
        DynamicBreadTexture.BreadSection.TLL,
        DynamicBreadTexture.BreadSection.TLR,
        DynamicBreadTexture.BreadSection.TTL,
        DynamicBreadTexture.BreadSection.TTR,
        DynamicBreadTexture.BreadSection.TUL,
        DynamicBreadTexture.BreadSection.TUR,
    };

    private static readonly DynamicBreadTexture.BreadSection[] BottomSections = new[]
    {
        DynamicBreadTexture.BreadSection.BBL,
        DynamicBreadTexture.BreadSection.BBR,
        DynamicBreadTexture.BreadSection.BLL,
        DynamicBreadTexture.BreadSection.BLR,
        DynamicBreadTexture.BreadSection.BTL,
        DynamicBreadTexture.BreadSection.BTR,
        DynamicBreadTexture.BreadSection.BUL,
        DynamicBreadTexture.BreadSection.BUR,
    };

    public bool IsToasted;

    private DynamicBreadTexture _texture;

    private float m_previousCoverage;

    public event Action Toasted;

    public BreadEdibility edibility
    {
        get { return m_edibility; }
        set { m_edibility = value; }
    }

    /// <summary>
    /// Progress toward the finish threshold from 0 to 1: each section counts at most 0.7, so a face
    /// with every section at 0.35 reads 2.8 / 5.6 = 0.5.
    /// </summary>
    public float toastCoverageTop
    {
        get { return GetSectionsCoverage(TopSections); }
    }

    public float toastCoverageBottom
    {
        get { return GetSectionsCoverage(BottomSections); }
    }

    /// <summary>
    /// Mean of per-section states each clamped to 0–1; this is what the finish checks use.
    /// </summary>
    public float toastStateTop
    {
        get { return GetSectionsState(TopSections); }
    }

    public float toastStateBottom
    {
        get { return GetSectionsState(BottomSections); }
    }

    public float coverage
    {
        // Average of both faces on a 0–100 scale, reaching 100 when every section's clamped state
        // is 1; the setter writes to the texture instead of storing anything.
        get { return 100f * (toastStateTop + toastStateBottom) / 2f; }
        set { _texture.SetCoverage(value); }
    }

    public bool HasMinimumCoverageToFinishLevel
    {
        get { return HasMinimumCoverageToFinishLevelOnTop && HasMinimumCoverageToFinishLevelOnBottom; }
    }

    public bool HasMinimumCoverageToFinishLevelOnTop
    {
        get { return HasMinimumCoverageOnSide(true); }
    }

    public bool HasMinimumCoverageToFinishLevelOnBottom
    {
        get { return HasMinimumCoverageOnSide(false); }
    }

    public float DeliciousnessFromJamAndButter
    {
        // Reads 0 while no texture is assigned, such as before Start.
        get { return _texture != null ? _texture.DeliciousnessFromJamAndButter : 0f; }
    }

    public bool IsInvincible
    {
        get { return edibility.IsInvincible; }
    }

    private bool HasMinimumCoverageOnSide(bool top)
    {
        return GetSectionsState(top ? TopSections : BottomSections) >= MinimumCoverageToEndLevel;
    }

    private void Update()
    {
        // m_previousCoverage starts at 0, so a bread already at 100 fires on its first Update;
        // afterwards coverage must rise from below to fire.
        if (!IsToasted && coverage > m_previousCoverage && coverage >= 100f)
        {
            IsToasted = true;
            if (Toasted != null)
            {
                Toasted();
            }
        }

        m_previousCoverage = coverage;
    }

    protected void Start()
    {
        _texture = GetComponent<DynamicBreadTexture>();
    }

    private float GetSectionsState(DynamicBreadTexture.BreadSection[] sections)
    {
        // Each term is divided by the count before summing, giving the mean of the clamped states;
        // a section at 1.3 counts as 1.
        return sections.Sum(section => Mathf.Clamp01(GetToastStateForSection(section)) / sections.Length);
    }

    private float GetSectionsCoverage(DynamicBreadTexture.BreadSection[] sections)
    {
        return sections.Sum(section => Mathf.Min(MinimumCoverageToEndLevel, GetToastStateForSection(section))) / (MinimumCoverageToEndLevel * sections.Length);
    }

    public float GetToastStateForSection(DynamicBreadTexture.BreadSection section)
    {
        // Depends on _texture, which is only assigned in Start.
        return _texture.GetToastStateForSection(section);
    }

    private BreadEdibility m_edibility = new BreadEdibility();
}
