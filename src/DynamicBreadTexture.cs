using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The toast, jam and butter state of each of the bread's sixteen faces (eight sections, top and bottom).
/// </summary>
public class DynamicBreadTexture : MonoBehaviour
{
    /// <summary>The sections; a face is "T" or "B" followed by the section's name.</summary>
    public enum BreadSectionBasic { BL, BR, LL, LR, TL, TR, UL, UR }

    public enum BreadSection { TBL, TBR, TLL, TLR, TTL, TTR, TUL, TUR, BBL, BBR, BLL, BLR, BTL, BTR, BUL, BUR }

    public enum Type { Burn, Jam, Butter }

    /// <summary>Toast state gained per unit of burn; a face is fully toasted at 1 and burnt above 0.8.</summary>
    public float toastPerBurn = 0.05f;

    private const int SectionCount = 8;

    private readonly float[] m_toast = new float[2 * SectionCount];
    private readonly float[] m_jam = new float[2 * SectionCount];
    private readonly float[] m_butter = new float[2 * SectionCount];
    private readonly HashSet<BreadTextureEffector> m_burners = new HashSet<BreadTextureEffector>();

    public int NumberOfBurnersUsed
    {
        get { return m_burners.Count; }
    }

    public float jamPercentTop { get { return Mean(m_jam, 0); } }
    public float jamPercentBottom { get { return Mean(m_jam, SectionCount); } }
    public float butterPercentTop { get { return Mean(m_butter, 0); } }
    public float butterPercentBottom { get { return Mean(m_butter, SectionCount); } }

    /// <summary>0 to 100: how much of both faces carries jam or butter.</summary>
    public float DeliciousnessFromJamAndButter
    {
        get { return 100f * Enumerable.Range(0, 2 * SectionCount).Average(i => Mathf.Min(1f, m_jam[i] + m_butter[i])); }
    }

    /// <summary>Applies to both faces of a section.</summary>
    public void Burn(BreadSectionBasic section, float amount, BreadTextureEffector effector)
    {
        Burn((BreadSection)(int)section, amount, effector);
        Burn((BreadSection)((int)section + SectionCount), amount, effector);
    }

    public void Burn(BreadSection face, float amount, BreadTextureEffector effector)
    {
        int i = (int)face;
        if (!effector.enabled)
        {
            return;
        }

        switch (effector.type)
        {
            case Type.Burn:
                m_burners.Add(effector);
                m_toast[i] += amount * effector.burnRate * toastPerBurn;
                break;
            case Type.Jam:
                m_jam[i] = Mathf.Clamp01(m_jam[i] + amount * toastPerBurn);
                break;
            default:
                m_butter[i] = Mathf.Clamp01(m_butter[i] + amount * toastPerBurn);
                break;
        }
    }

    /// <summary>Covers one face with a spread; false when it already had it all.</summary>
    public bool Spread(BreadSection face, Type spread)
    {
        float[] layer = spread == Type.Jam ? m_jam : m_butter;
        bool changed = layer[(int)face] < 1f;
        layer[(int)face] = 1f;
        return changed;
    }

    /// <summary>0 when untoasted, 1 when toasted; above 0.8 shows burn.</summary>
    public float GetToastStateForSection(BreadSection face)
    {
        return m_toast[(int)face];
    }

    /// <summary>Sets every face to a coverage of 0 to 100.</summary>
    public void SetCoverage(float coverage)
    {
        for (int i = 0; i < m_toast.Length; ++i)
        {
            m_toast[i] = coverage / 100f;
        }
    }

    private static float Mean(float[] values, int start)
    {
        float sum = 0f;
        for (int i = start; i < start + SectionCount; ++i)
        {
            sum += values[i];
        }

        return sum / SectionCount;
    }
}
