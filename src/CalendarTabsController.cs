using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The calendar's mode tabs, in their order along the calendar's edge; the selected tab stands up.
/// </summary>
public class CalendarTabsController : MonoBehaviour
{
    [SerializeField]
    private List<CalendarGameModeInteraction> _tabs = new List<CalendarGameModeInteraction>();

    /// <summary>
    /// The next unlocked mode's tab to the right, or the same mode at the end.
    /// </summary>
    public LTGameMode GetTabToTheRightOf(LTGameMode mode)
    {
        return Step(mode, 1);
    }

    public LTGameMode GetTabToTheLeftOf(LTGameMode mode)
    {
        return Step(mode, -1);
    }

    private LTGameMode Step(LTGameMode mode, int direction)
    {
        int index = _tabs.FindIndex(t => t.Mode == mode);
        for (int i = index + direction; index >= 0 && i >= 0 && i < _tabs.Count; i += direction)
        {
            if (LTProgress.HasUnlockedMode(_tabs[i].Mode))
            {
                return _tabs[i].Mode;
            }
        }

        return mode;
    }

    public void HideNewUnlockParticle(LTGameMode mode)
    {
        var tab = _tabs.Find(t => t.Mode == mode);
        if (tab != null)
        {
            tab.TryComponent<ModeUnlockIndicator>(indicator => indicator.HideParticle());
        }
    }

    public void UpdateTabs(LTGameMode selected)
    {
        for (int i = 0; i < _tabs.Count; i++)
        {
            _tabs[i].UpdatePosition(i, _tabs[i].Mode == selected);
        }
    }
}
