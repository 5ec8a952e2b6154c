/*
 * Every fetch, whatever range is asked, requests the whole friends list at once, so the base
 * model's stored entries and pivot come from that single list.
 */
using System;
using System.Collections.Generic;
using ZenriVik.Server.Leaderboard;

namespace ZenriVik.Leaderboards
{
    /// <summary>
    /// A board's entries among the player and friends, ranked from 1 among them.
    /// </summary>
    public class FriendLeaderboardModel : LeaderboardModel
    {
        protected override void Fetch(LeaderboardService service, string board, int min, int max, Action<List<LeaderboardEntry>> onFetched)
        {
            FetchPivot(service, board, onFetched);
        }

        protected override void FetchPivot(LeaderboardService service, string board, Action<List<LeaderboardEntry>> onFetched)
        {
            // Rank is the list position plus one: the third entry returned gets rank 3, whatever
            // its global rank.
            service.GetAllFriendsScoreBoardEntries(board, entries => onFetched(ToEntries(entries, (e, i) => i + 1)));
        }
    }
}
