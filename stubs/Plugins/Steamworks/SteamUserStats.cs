// Stand-in for Steamworks.NET: SteamUserStats, the signed-in user's achievements and the game's
// leaderboards. Every board is shown in milliseconds and ranks lowest first, unless the host set it descending.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamUserStats
    {
        class Board
        {
            public string Name;
            public ELeaderboardSortMethod SortMethod = ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending;
            public readonly Dictionary<ulong, int> Scores = new Dictionary<ulong, int>();

            /// <summary>The entries ranked from 1, best score first by the board's sort method.</summary>
            public List<LeaderboardEntry_t> Ranked()
            {
                return Scores.OrderBy(s => SortMethod == ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending ? -(long)s.Value : s.Value).ThenBy(s => s.Key)
                    .Select((s, i) => new LeaderboardEntry_t { m_steamIDUser = new CSteamID(s.Key), m_nGlobalRank = i + 1, m_nScore = s.Value })
                    .ToList();
            }

            public int RankOf(CSteamID user)
            {
                return Ranked().Where(e => e.m_steamIDUser.m_SteamID == user.m_SteamID).Select(e => e.m_nGlobalRank).FirstOrDefault();
            }
        }

        static readonly List<Board> s_boards = new List<Board>();
        static readonly List<LeaderboardEntry_t[]> s_downloads = new List<LeaderboardEntry_t[]>();
        static readonly HashSet<string> s_achievements = new HashSet<string>();
        static readonly List<string> s_unstored = new List<string>();
        static bool s_statsReceived;

        internal static void Reset()
        {
            s_boards.Clear();
            s_downloads.Clear();
            s_achievements.Clear();
            s_unstored.Clear();
            s_statsReceived = false;
        }

        /// <summary>Test only: another player's score on a board.</summary>
        internal static void TestAddScore(string board, string player, int score, bool isFriend)
        {
            BoardNamed(board).Scores[SteamFriends.AddPlayer(player, isFriend).m_SteamID] = score;
        }

        public static bool RequestCurrentStats()
        {
            InteropHelp.TestIfAvailableClient();
            s_statsReceived = true;
            Dispatcher.Post(new UserStatsReceived_t { m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamFriends.User });
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            InteropHelp.TestIfAvailableClient();
            pbAchieved = s_achievements.Contains(pchName);
            return s_statsReceived;
        }

        public static bool SetAchievement(string pchName)
        {
            InteropHelp.TestIfAvailableClient();
            if (s_statsReceived && s_achievements.Add(pchName)) s_unstored.Add(pchName);
            return s_statsReceived;
        }

        /// <summary>Stores what was set; each stored achievement raises UserAchievementStored_t.</summary>
        public static bool StoreStats()
        {
            InteropHelp.TestIfAvailableClient();
            foreach (string name in s_unstored) Dispatcher.Post(new UserAchievementStored_t { m_rgchAchievementName = name });
            s_unstored.Clear();
            return s_statsReceived;
        }

        /// <summary>Clears the user's stats, and the achievements too when asked.</summary>
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            InteropHelp.TestIfAvailableClient();
            if (bAchievementsToo) s_achievements.Clear();
            return s_statsReceived;
        }

        static Board BoardNamed(string name)
        {
            var board = s_boards.FirstOrDefault(b => b.Name == name);
            if (board == null) s_boards.Add(board = new Board { Name = name });
            return board;
        }

        static Board BoardOf(SteamLeaderboard_t handle)
        {
            InteropHelp.TestIfAvailableClient();
            return s_boards[(int)handle.m_SteamLeaderboard - 1];
        }

        /// <summary>Stand-in only: the host's set-up of a board's sort method, which Steam's site makes, not the game.</summary>
        public static void SetLeaderboardSortMethod(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod)
        {
            BoardNamed(pchLeaderboardName).SortMethod = eLeaderboardSortMethod;
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            InteropHelp.TestIfAvailableClient();
            // Steam's FindLeaderboard reports an unknown name as not found; this stub creates the
            // board and always finds it.
            var handle = new SteamLeaderboard_t((ulong)s_boards.IndexOf(BoardNamed(pchLeaderboardName)) + 1);
            return Dispatcher.Call(new LeaderboardFindResult_t { m_hSteamLeaderboard = handle, m_bLeaderboardFound = 1 });
        }

        public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard) { return BoardOf(hSteamLeaderboard).Name; }

        public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard) { return BoardOf(hSteamLeaderboard).Scores.Count; }

        public static ELeaderboardSortMethod GetLeaderboardSortMethod(SteamLeaderboard_t hSteamLeaderboard) { return BoardOf(hSteamLeaderboard).SortMethod; }

        public static ELeaderboardDisplayType GetLeaderboardDisplayType(SteamLeaderboard_t hSteamLeaderboard)
        {
            BoardOf(hSteamLeaderboard);
            // Steam returns the display type set for the board; this stub always reports
            // milliseconds.
            return ELeaderboardDisplayType.k_ELeaderboardDisplayTypeTimeMilliSeconds;
        }

        /// <summary>KeepBest keeps the user's stored score unless the new one is better by the board's sort method; ForceUpdate always replaces it.</summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            // Score details are ignored here; Steam stores them with the score.
            var board = BoardOf(hSteamLeaderboard);
            var user = SteamFriends.User;
            int previousRank = board.RankOf(user);
            int stored;
            bool changed = eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
                || !board.Scores.TryGetValue(user.m_SteamID, out stored)
                || (board.SortMethod == ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending ? nScore > stored : nScore < stored);
            if (changed) board.Scores[user.m_SteamID] = nScore;
            return Dispatcher.Call(new LeaderboardScoreUploaded_t
            {
                m_bSuccess = 1, m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore, m_bScoreChanged = (byte)(changed ? 1 : 0),
                m_nGlobalRankNew = board.RankOf(user), m_nGlobalRankPrevious = previousRank
            });
        }

        /// <summary>
        /// Global: the ranks from start to end. Around the user: the ranks from the user's rank plus
        /// start to plus end (none if the user has no entry). Friends: the user and all friends.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            var board = BoardOf(hSteamLeaderboard);
            var ranked = board.Ranked();
            if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends)
            {
                ranked = ranked.Where(e => SteamFriends.IsUserOrFriend(e.m_steamIDUser)).ToList();
            }
            else
            {
                int pivot = 0;
                if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)
                    pivot = board.RankOf(SteamFriends.User);
                ranked = ranked.Where(e => (pivot > 0 || eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal)
                    && e.m_nGlobalRank >= pivot + nRangeStart && e.m_nGlobalRank <= pivot + nRangeEnd).ToList();
            }
            s_downloads.Add(ranked.ToArray());
            return Dispatcher.Call(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t((ulong)s_downloads.Count),
                m_cEntryCount = ranked.Count
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            InteropHelp.TestIfAvailableClient();
            // pDetails and cDetailsMax are ignored and m_cDetails stays 0; Steam copies the
            // entry's details into pDetails.
            pLeaderboardEntry = s_downloads[(int)hSteamLeaderboardEntries.m_SteamLeaderboardEntries - 1][index];
            return true;
        }
    }
}
