/*
 * Drives the leaderboard screen by pairing a venue with a game mode and loading both the friends
 * board and the global board for that pair. Show builds looping enumerators over every venue and
 * every game mode except FreeRoam, and must run before any navigation method, since the
 * enumerators stay null until then. RefreshLevel turns the current pair into a board id and calls
 * Reload. Reload fetches each model's current page range, sorts the entries, formats them into
 * rows and hands them to the view. Start subscribes those fetches to each model's Updated event,
 * and Update mirrors the selected model's IsLoading flag onto the view.
 */
using System.Collections.Generic;
using System.Linq;
using ZenriVik;
using ZenriVik.Leaderboards;
using UnityEngine;

public class LeaderboardController : MonoBehaviour
{
    [SerializeField]
    private Levels _levels;

    [SerializeField]
    private LeaderboardView _view;

    [ExposedMethod("Reload")]
    public string TestReload = "Reload";

    /// <summary>
    /// Page size for both iterators; with start index 1 the first range is Min 1, Max 11.
    /// </summary>
    private const int c_entriesPerPage = 10;

    private BidirectionalListEnumerator<LTVenue> m_venuesEnumerator;
    private BidirectionalListEnumerator<IGameMode> m_gameModesEnumerator;

    private GlobalLeaderboardModel m_globalModel = new GlobalLeaderboardModel();
    private FriendLeaderboardModel m_friendsModel = new FriendLeaderboardModel();
    /// <summary>
    /// Start index 1 is the floor below which Min and Mid can never move either range.
    /// </summary>
    private PageIterator m_globalModelIterator = new PageIterator(c_entriesPerPage, 1);
    private PageIterator m_friendModelIterator = new PageIterator(c_entriesPerPage, 1);

    public LeaderboardController()
    {
    }


    /// <summary>
    /// One comparer instance is shared by both fetch callbacks to order entries before rows are
    /// built.
    /// </summary>
    private static LeaderboardEntryComparer s_comparer = new LeaderboardEntryComparer();

    public void ShowGlobal()
    {
        // Empties the friend rows before bringing the global table to the front; they are refilled
        // only by the next friends fetch.
        _view.ClearFriendTable();
        _view.SelectTable = LeaderboardView.Tables.Global;
    }

    public void ShowFriends()
    {
        _view.ClearFriendTable();
        _view.SelectTable = LeaderboardView.Tables.Friends;
    }

    public void FocusOnUser()
    {
        _view.SortMode = LeaderboardView.SortModes.User;
        // Centres each iterator on its model's pivot rank: pivot 25 gives Mid 25, so Min becomes
        // 20 and Max 30, while pivot 3 gives Min max(1, -2) = 1 and Max 11. This only moves the
        // ranges; the new ranges are read on the next table update.
        m_friendModelIterator.Mid = m_friendsModel.PivotEntry.Rank;
        m_globalModelIterator.Mid = m_globalModel.PivotEntry.Rank;
    }

    public void FocusOnTop()
    {
        _view.SortMode = LeaderboardView.SortModes.Top;

        // Resets both ranges to 1..11; like FocusOnUser, nothing is fetched here.
        m_friendModelIterator.Min = 1;
        m_globalModelIterator.Min = 1;
    }

    private void Clear()
    {
        m_globalModel.Clear();
        m_friendsModel.Clear();

        _view.ClearMainTable();
        _view.ClearFriendTable();
    }

    /// <summary>
    /// Clears first so stale rows never sit beside new ones, then fetches friends and global pages
    /// from the current iterator ranges.
    /// </summary>
    public void Reload()
    {
        Clear();
        UpdateFriendsTable();
        UpdateGlobalTable();
    }

    public void PreviousGameMode()
    {
        // Remembers the starting mode, steps back once, and keeps stepping past modes that
        // LTProgress reports as locked. It stops at the first unlocked mode or on returning to the
        // start, so if every other mode is locked the selection wraps back to where it began.
        var initialGameMode = m_gameModesEnumerator.TypedCurrent;

        m_gameModesEnumerator.MovePrev();

        while (m_gameModesEnumerator.TypedCurrent != initialGameMode)
        {
            var currentGameMode = m_gameModesEnumerator.TypedCurrent.GameMode;

            if (!LTProgress.HasUnlockedMode(currentGameMode))
            {
                m_gameModesEnumerator.MovePrev();
            }
            else
            {
                break;
            }
        }

        RefreshLevel();
    }

    public void NextGameMode()
    {
        // Mirror of PreviousGameMode, moving forward and with the same stop at the first unlocked
        // mode or the starting one.
        var initialGameMode = m_gameModesEnumerator.TypedCurrent;

        m_gameModesEnumerator.MoveNext();

        while (m_gameModesEnumerator.TypedCurrent != initialGameMode)
        {
            var currentGameMode = m_gameModesEnumerator.TypedCurrent.GameMode;

            if (!LTProgress.HasUnlockedMode(currentGameMode))
            {
                m_gameModesEnumerator.MoveNext();
            }
            else
            {
                break;
            }
        }

        RefreshLevel();
    }

    public void NextLeaderBoard()
    {
        // Venues are not filtered by unlock state, unlike game modes.
        m_venuesEnumerator.MoveNext();
        RefreshLevel();
    }

    public void PreviousLeaderboard()
    {
        m_venuesEnumerator.MovePrev();
        RefreshLevel();
    }

    private void RefreshLevel()
    {
        SetLevel(m_gameModesEnumerator.TypedCurrent.GameMode, m_venuesEnumerator.TypedCurrent);
    }



    /// <summary>
    /// Cached board id; the setter acts only when the value changes.
    /// </summary>
    private string _mLeaderboardId;

    public string LeaderboardId
    {
        get
        {
            return _mLeaderboardId;
        }

        private set
        {
            // A new id clears both models and gives them the id as BoardName. Assigning the same
            // id again leaves the models untouched.
            if (_mLeaderboardId != value)
            {
                _mLeaderboardId = value;
                m_friendsModel.Clear();
                m_globalModel.Clear();
                m_friendsModel.BoardName = value;
                m_globalModel.BoardName = value;
            }
        }
    }

    /// <summary>
    /// Updates both labels, then clears, then sets the id, then reloads; Reload clears both tables
    /// once more before fetching.
    /// </summary>
    private void SetLevel(LTGameMode mode, LTVenue venue)
    {
        _view.BoardName = LTEnumUtils.GetVenueName(venue);
        _view.GameModeName = LTGame.Instance.GameModes[mode].DisplayName;

        Clear();

        LeaderboardId = GetLeaderboardId(mode, venue);

        Reload();
    }

    /// <summary>
    /// Builds the id from lowercase enum names. Story omits the mode prefix, so Story with venue V
    /// gives "v_best_times", while ZeroGravity with V gives "zerogravity_v_best_times".
    /// </summary>
    private static string GetLeaderboardId(LTGameMode mode, LTVenue venue)
    {
        if (mode == LTGameMode.Story)
        {
            return venue.ToString().ToLower() + "_best_times";
        }

        return mode.ToString().ToLower() + "_" + venue.ToString().ToLower() + "_best_times";
    }


    public void Show()
    {
        // Each enumerator is advanced once after construction, before RefreshLevel reads
        // TypedCurrent.
        var venues = (LTVenue[])System.Enum.GetValues(typeof(LTVenue));

        m_venuesEnumerator = new BidirectionalListEnumerator<LTVenue>(venues.ToList(), loop: true);
        m_venuesEnumerator.MoveNext();
        // FreeRoam is left out, so it can never be selected on this screen.
        var gameModes = LTGame.Instance.GameModes.Where((mode, i) => mode.GameMode != LTGameMode.FreeRoam).ToList();
        m_gameModesEnumerator = new BidirectionalListEnumerator<IGameMode>(gameModes, loop: true);
        m_gameModesEnumerator.MoveNext();

        RefreshLevel();

        // Opens in User sort mode on the friends table; the iterator ranges are not recentred
        // here.
        _view.SortMode = LeaderboardView.SortModes.User;
        ShowFriends();
    }

    void Update()
    {
        // Only the selected table's model counts; if SelectTable holds neither value, loading
        // stays false and the view shows Loaded.
        bool loading = false;

        switch (_view.SelectTable)
        {
            case LeaderboardView.Tables.Global:
                loading = m_globalModel.IsLoading;
                break;
            case LeaderboardView.Tables.Friends:
                loading = m_friendsModel.IsLoading;
                break;
        }

        _view.Mode = loading ? LeaderboardView.Modes.Loading : LeaderboardView.Modes.Loaded;
    }

    private void UpdateFriendsTable()
    {
        // Marks the view Loaded before fetching; the next Update frame rederives the mode from
        // IsLoading.
        _view.Mode = LeaderboardView.Modes.Loaded;
        Range<int> range = m_friendModelIterator.Current;
        m_friendsModel.FetchEntries(range.Min, range.Max, fetchedEntries =>
        {
            var entries = new List<LeaderboardRecordData>();

            // Sorting in place fixes row order, because the table view fills its slots by index.
            fetchedEntries.Sort(s_comparer);

            foreach (var entry in fetchedEntries)
            {
                var record = new LeaderboardRecordData();

                record.Name = entry.PlayerName;
                // Rank is zero-padded to five digits, so 42 becomes "00042". Score is divided by
                // 1000 into a float, so 83500 becomes 83.5 before ToTimeString formats it.
                record.Rank = entry.Rank.ToString("D5");
                record.Score = (entry.Score / 1000.0f).ToTimeString();
                record.Highlight = entry.IsUser;

                entries.Add(record);
            }

            _view.PopulateFriendTable(entries);
        });
    }

    private void UpdateGlobalTable()
    {
        _view.Mode = LeaderboardView.Modes.Loaded;
        var range = m_globalModelIterator.Current;
        
        m_globalModel.FetchEntries(range.Min, range.Max, fetchedEntries =>
        {
            fetchedEntries.Sort(s_comparer);

            var entries = new List<LeaderboardRecordData>();

            foreach (var entry in fetchedEntries)
            {
                var record = new LeaderboardRecordData();

                record.Name = entry.PlayerName;
                record.Rank = entry.Rank.ToString("D5");
                record.Score = (entry.Score / 1000.0f).ToTimeString();
                record.Highlight = entry.IsUser;

                entries.Add(record);
            }

            _view.PopulateMainTable(entries);
        });
    }

    void Start()
    {
        // Each model's Updated event refetches that model's current range and repopulates its
        // table.
        m_globalModel.Updated += UpdateGlobalTable;
        m_friendsModel.Updated += UpdateFriendsTable;
    }
}
