#if UNITY_STANDALONE
using ZenriVik.Leaderboards;
using UnityEngine;
using ILeaderboard = ZenriVik.Leaderboards.ILeaderboard;

namespace ZenriVik.Server.Leaderboard
{
	public class SteamLeaderboard : ILeaderboard
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public int EntryCount { get; set; }
		
		public Steamworks.SteamLeaderboard_t Handle;
		public Steamworks.ELeaderboardDisplayType DisplayType;
		public Steamworks.ELeaderboardSortMethod SortMethod;
	}
}
#endif
