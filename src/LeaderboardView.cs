/*
 * Holds the serialized widgets of the leaderboard screen and exposes properties whose setters
 * update them at once. SortMode makes the toggle for the active mode non-interactive. Mode shows
 * the loading overlay for every value except Loaded and empties both tables on Loading.
 * SelectTable puts the chosen table last among its siblings, so it draws on top while both tables
 * stay active. The getters return the last value set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the packaging of data for display in the leaderboard.
/// </summary>
public class LeaderboardView : MonoBehaviour
{
    /// <summary>
    /// Controls how the leaderboard looks, <see cref="LeaderboardView"/>
    /// respectively.
    /// </summary>
    public enum SortModes
    {
        Top = 0,
        User = 1,
    }

    /// <summary>
    /// Describes the modes the leaderboard can be in. Used to modify appearance.
    /// </summary>
    public enum Modes
    {
        Undefined = 0,
        Loading = 1,
        Loaded = 2,
        Error = 3,
    }

    /// <summary>
    /// Describes which leaderboard tables are being displayed.
    /// </summary>
    public enum Tables
    {
        Global = 0,
        Friends = 1,
    }

    [SerializeField]
    private Text _boardNameLabel;

    [SerializeField]
    private Text _gameModeNameLabel;

    [SerializeField]
    private GameObject _loadingCanvas;

    [SerializeField]
    private LeaderboardTableView _allTabView;

    [SerializeField]
    private LeaderboardTableView _friendTabView;

    [SerializeField]
    private Toggle _SortTopToggle;

    [SerializeField]
    private Toggle _sortUserToggle;

    private SortModes m_sortMode;
    private Tables m_selectedTable;
    private Modes m_mode;

    public LeaderboardTableView MainTable
    {
        get { return _allTabView; }
    }

    public LeaderboardTableView FriendTable
    {
        get { return _friendTabView; }
    }

    public SortModes SortMode
    {
        get { return m_sortMode; }
        set
        {
            m_sortMode = value;
            // The active sort's toggle cannot be pressed again, and the other stays available.
            _sortUserToggle.interactable = value != SortModes.User;
            _SortTopToggle.interactable  = value != SortModes.Top;
        }
    }

    public Modes Mode
    {
        get { return m_mode; }

        set
        {
            m_mode = value;
            // Undefined and Error also show the loading overlay, because only Loaded hides it.
            _loadingCanvas.SetActive(value != Modes.Loaded);

            if (value == Modes.Loading)
            {
                // The controller assigns Mode every frame, so both tables stay empty for as long
                // as either model is loading.
                ClearMainTable();
                ClearFriendTable();
            }
        }
    }

    public Tables SelectTable
    {
        get { return m_selectedTable; }

        set
        {
            m_selectedTable = value;

            if (m_selectedTable == Tables.Global)
            {
                // Last sibling renders on top in Unity UI, so this only changes which table is
                // visible.
                _allTabView.RectTransform.SetAsLastSibling();
            }
            else if (m_selectedTable == Tables.Friends)
            {
                _friendTabView.RectTransform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// Write-only; the value goes straight into the label.
    /// </summary>
    public string BoardName
    {
        set { _boardNameLabel.text = value; }
    }

    public string GameModeName
    {
        set { _gameModeNameLabel.text = value; }
    }

    public void ClearMainTable()
    {
        _allTabView.ClearTable();
    }

    public void ClearFriendTable()
    {
        _friendTabView.ClearTable();
    }

    public void PopulateMainTable(List<LeaderboardRecordData> records)
    {
        _allTabView.PopulateLeaderboardTable(records);
    }

    public void PopulateFriendTable(List<LeaderboardRecordData> records)
    {
        _friendTabView.PopulateLeaderboardTable(records);
    }
}
