using System.Collections.Generic;

namespace ZenriVik.Leaderboards
{
    /// <summary>
    /// Orders entries by rank, best first.
    /// </summary>
    public class LeaderboardEntryComparer : IComparer<LeaderboardEntry>
    {
        public int Compare(LeaderboardEntry x, LeaderboardEntry y)
        {
            return x.Rank.CompareTo(y.Rank);
        }
    }
}
