/*
 * Shows a list of records in a fixed set of serialized row slots. Records fill slots by index,
 * leftover slots are blanked, and records beyond the slot count are not shown. Awake gives each
 * slot the sibling index of its list position, so on-screen order matches list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardTableView : MonoBehaviour
{
    public Color EntryHighlightColor;

    public Color EntryDefaultColor;

    [SerializeField]
    private List<LeaderboardViewEntry> _playerEntries;

    public RectTransform RectTransform;

    public List<LeaderboardViewEntry> Entries
    {
        get { return _playerEntries; }
    }

    /// <summary>
    /// Blanks all three texts and restores the default background, so a reused slot keeps nothing
    /// from earlier data.
    /// </summary>
    private void ClearRecord(LeaderboardViewEntry recordFields)
    {
        recordFields.BackgroundImage.color = EntryDefaultColor;
        recordFields.SetName(string.Empty);
        recordFields.SetRank(string.Empty);
        recordFields.SetScore(string.Empty);
    }

    private void PopulateRecord(LeaderboardViewEntry recordFields, LeaderboardRecordData recordDataData)
    {
        // Highlighted records, such as the user's own entry, get the highlight colour; all others
        // get the default.
        recordFields.BackgroundImage.color = recordDataData.Highlight ? EntryHighlightColor : EntryDefaultColor;
        recordFields.SetName(recordDataData.Name);
        recordFields.SetRank(recordDataData.Rank);
        recordFields.SetScore(recordDataData.Score);
    }

    public void PopulateLeaderboardTable(List<LeaderboardRecordData> recordsList)
    {
        // Loops over slots rather than records: 10 slots with 3 records fills slots 0 to 2 and
        // clears 3 to 9, while 12 records leaves the last two unshown.
        for (int i = 0; i < _playerEntries.Count; ++i)
        {
            if (i < recordsList.Count)
            {
                PopulateRecord(_playerEntries[i], recordsList[i]);
            }
            else
            {
                ClearRecord(_playerEntries[i]);
            }
        }
    }

    public void ClearTable()
    {
        for (int i = 0; i < _playerEntries.Count; ++i)
        {
            ClearRecord(_playerEntries[i]);
        }
    }

    void Awake()
    {
        for (int i = 0; i < _playerEntries.Count; ++i)
        {
            var entry = _playerEntries[i];
            // Reorders the transforms to match the serialized list, whatever order they had in the
            // hierarchy.
            entry.transform.SetSiblingIndex(i);
        }
    }
}
