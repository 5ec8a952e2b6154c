/*
 * Holds the bread's edibility percentage, which starts at 100 and is clamped to 0–100. Each set
 * raises Decreased or Increaded only when the stored value actually changes. While invincible,
 * through the god-mode flag or the cheat, sets are ignored and no event fires.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class BreadEdibility
{
    public event Action<BreadEdibility> Increaded;
    public event Action<BreadEdibility> Decreased;

    public void OnTouchedInvincibilityCheat()
    {
        _hasInvincibility = true;
    }

    public float Percent
    {
        get { return m_percent; }
        set
        {
            if (!IsInvincible)
            {
                var previousPercent = m_percent;
                // Clamping happens before the comparison, so setting 120 while already at 100
                // raises no event.
                m_percent = Mathf.Clamp(value, 0f, 100f);

                if (m_percent < previousPercent)
                {
                    var handler = Decreased;
                    if (handler != null)
                    {
                        handler(this);
                    }
                }
                else if(m_percent > previousPercent)
                {
                    var handler = Increaded;
                    if (handler != null)
                    {
                        handler(this);
                    }
                }
            }
        }
    }

    public bool IsInvincible
    {
        get { return GodModeConsoleCommand.IsInGodMode || _hasInvincibility; }
    }

    public override string ToString()
    {
        return m_percent.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Lets callers use the object directly as its percentage, as in edibility / 100f.
    /// </summary>
    public static implicit operator float(BreadEdibility value)
    {
        return value.Percent;
    }

    private bool _hasInvincibility;
    private float m_percent = 100f;
}
