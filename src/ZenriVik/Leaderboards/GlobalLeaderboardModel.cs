using System;
using System.Collections.Generic;
using ZenriVik.Server.Leaderboard;

namespace ZenriVik.Leaderboards
{
    /// <summary>
    /// A board's entries among all players, by global rank; the pivot is found around the player.
    /// </summary>
    public class GlobalLeaderboardModel : LeaderboardModel
    {
        protected override void Fetch(LeaderboardService service, string board, int min, int max, Action<List<LeaderboardEntry>> onFetched)
        {
            service.GetGlobalScoreBoardEntries(board, new Range<int>(min, max), false, entries => onFetched(ToEntries(entries, (e, i) => e.m_nGlobalRank)));
        }

        protected override void FetchPivot(LeaderboardService service, string board, Action<List<LeaderboardEntry>> onFetched)
        {
            service.GetGlobalUserStanding(board, 0, entries => onFetched(ToEntries(entries, (e, i) => e.m_nGlobalRank)));
        }
    }
}
