/*
 * LeaderboardEntry holds one row's rank, player, score and details. LeaderboardEntries stores
 * entries in a SortedDictionary keyed by rank, so enumeration and Where run in ascending rank
 * order. Adding an entry whose rank already exists replaces the earlier one. GetRange walks every
 * integer between its bounds inclusively and yields only the ranks that are present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenriVik.Leaderboards
{
    public class LeaderboardEntry
    {
        public bool IsUser;
        public int Rank;
        public string PlayerName;
        public int Score;
        public int[] Details;
    }


    /// <summary>
    /// Represents a collection of leaderboard entries
    /// </summary>
    public class LeaderboardEntries : IEnumerable<LeaderboardEntry>
    {
        public string Name;
        public int EntryCount;
        public Server.Leaderboard.SteamLeaderboard BoardInfo;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            get { return m_entries.Count; }
        }

        private readonly SortedDictionary<int, LeaderboardEntry> m_entries = new SortedDictionary<int, LeaderboardEntry>();

        /// <summary>
        /// With ranks 1, 2 and 5 stored, GetRange(1, 4) yields ranks 1 and 2. When min is greater
        /// than max it yields nothing, and its cost grows with the span even when few ranks exist.
        /// </summary>
        public IEnumerable<LeaderboardEntry> GetRange(int min, int max)
        {
            for (int i = min; i <= max; ++i)
            {
                if (m_entries.ContainsKey(i))
                {
                    yield return m_entries[i];
                }
            }
        }

        public void Clear()
        {
            m_entries.Clear();
        }

        public void Add(LeaderboardEntry entry)
        {
            // Ranks must be unique: adding a second entry with rank 3 overwrites the first one.
            m_entries[entry.Rank] = entry;
        }

        public void Add(IEnumerable<LeaderboardEntry> entries)
        {
            foreach (var entry in entries)
                Add(entry);
        }

        public IEnumerator<LeaderboardEntry> GetEnumerator()
        {
            // Sorted by rank key, so callers receive entries in ascending rank order.
            return m_entries.Select(entry => entry.Value).GetEnumerator();
        }

        /// <summary>
        /// Lazily filters in ascending rank order, and the predicate runs only as the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<LeaderboardEntry> Where(Predicate<LeaderboardEntry> criterion)
        {
            foreach (var entry in m_entries)
            {
                if (criterion(entry.Value))
                {
                    yield return entry.Value;
                }
            }
        }
    }
}
