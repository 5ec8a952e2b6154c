using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using ZenriVik.Server.Leaderboard;

namespace ZenriVik.Leaderboards
{
    /// <summary>
    /// The entries of one board fetched through the LeaderboardService, kept by rank, and the
    /// player's own entry (the pivot) once it is known.
    /// </summary>
    public abstract class LeaderboardModel
    {
        private static readonly LeaderboardEntry s_top = new LeaderboardEntry { Rank = 1 };

        protected readonly LeaderboardEntries m_entries = new LeaderboardEntries();
        protected string m_boardName;
        private int m_pendingRequests;
        private LeaderboardEntry m_pivotEntry;

        /// <summary>
        /// Raised when the player's own entry arrives.
        /// </summary>
        public event Action Updated;

        public string BoardName
        {
            set
            {
                m_boardName = value;
                Request(FetchPivot);
            }
        }

        /// <summary>
        /// The player's own entry, or the top of the board while it is not known.
        /// </summary>
        public LeaderboardEntry PivotEntry
        {
            get { return m_pivotEntry ?? s_top; }
        }

        public bool IsLoading
        {
            get { return m_pendingRequests > 0; }
        }

        public void Clear()
        {
            m_entries.Clear();
            m_pivotEntry = null;
        }

        /// <summary>
        /// Fetches the entries ranked min to max, and passes those the board holds to onFetched.
        /// </summary>
        public void FetchEntries(int min, int max, Action<List<LeaderboardEntry>> onFetched)
        {
            Request((service, board, done) => Fetch(service, board, min, max, entries =>
            {
                done(entries);
                onFetched(m_entries.GetRange(min, max).ToList());
            }));
        }

        protected abstract void Fetch(LeaderboardService service, string board, int min, int max, Action<List<LeaderboardEntry>> onFetched);

        protected abstract void FetchPivot(LeaderboardService service, string board, Action<List<LeaderboardEntry>> onFetched);

        /// <summary>
        /// Runs a fetch and keeps its entries; the player's own entry among them becomes the pivot.
        /// </summary>
        private void Request(Action<LeaderboardService, string, Action<List<LeaderboardEntry>>> fetch)
        {
            string board = m_boardName;
            m_pendingRequests++;
            global::Server.Remote.Request<LeaderboardService>(service => fetch(service, board, entries =>
            {
                m_pendingRequests--;
                if (board != m_boardName)
                {
                    return;
                }

                m_entries.Add(entries);
                var user = entries.FirstOrDefault(e => e.IsUser);
                if (user != null && (m_pivotEntry == null || m_pivotEntry.Rank != user.Rank))
                {
                    m_pivotEntry = user;
                    GameExtensions.SafeInvoke(Updated);
                }
            }), () => m_pendingRequests--);
        }

        /// <summary>
        /// The entries as the game shows them; rank gives each entry's rank.
        /// </summary>
        protected static List<LeaderboardEntry> ToEntries(List<LeaderboardEntry_t> entries, Func<LeaderboardEntry_t, int, int> rank)
        {
            var user = SteamUser.GetSteamID();
            return entries.Select((e, i) => new LeaderboardEntry
            {
                IsUser = e.m_steamIDUser.m_SteamID == user.m_SteamID,
                Rank = rank(e, i),
                PlayerName = SteamFriends.GetFriendPersonaName(e.m_steamIDUser),
                Score = e.m_nScore,
            }).ToList();
        }
    }
}
