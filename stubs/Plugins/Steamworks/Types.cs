// Stand-in for Steamworks.NET (the C# wrapper of Valve's Steamworks API): the handle types, callback
// structs and enums that the game's scripts use.
namespace Steamworks
{
    /// <summary>
    /// Steamworks.NET gives its handle structs conversion and equality operators; these carry only
    /// the field, at most a constructor and ToString, so == does not compile on them here.
    /// </summary>
    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public override string ToString() { return m_AppId.ToString(); }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong value) { m_SteamID = value; }
        public override string ToString() { return m_SteamID.ToString(); }

        /// <summary>The account number: the low 32 bits of the id.</summary>
        public AccountID_t GetAccountID() { return new AccountID_t { m_AccountID = (uint)m_SteamID }; }
    }

    public struct AccountID_t
    {
        public uint m_AccountID;
    }

    public struct HAuthTicket
    {
        public uint m_HAuthTicket;
        public HAuthTicket(uint value) { m_HAuthTicket = value; }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
        public override string ToString() { return m_SteamLeaderboard.ToString(); }
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
        public override string ToString() { return m_SteamLeaderboardEntries.ToString(); }
    }

    public struct PublishedFileId_t
    {
        public ulong m_PublishedFileId;
        public override string ToString() { return m_PublishedFileId.ToString(); }
    }

    public struct GetAuthSessionTicketResponse_t
    {
        public const int k_iCallback = 163;
        public HAuthTicket m_hAuthTicket;
        public EResult m_eResult;
    }

    public struct UserStatsReceived_t
    {
        public const int k_iCallback = 1101;
        public ulong m_nGameID;
        public EResult m_eResult;
        public CSteamID m_steamIDUser;
    }

    /// <summary>
    /// Holds only the achievement name; Steamworks.NET's struct also carries the game id, a group
    /// flag and progress counts.
    /// </summary>
    public struct UserAchievementStored_t
    {
        public const int k_iCallback = 1103;
        public string m_rgchAchievementName;
    }

    public struct LeaderboardFindResult_t
    {
        public const int k_iCallback = 1104;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public const int k_iCallback = 1105;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public const int k_iCallback = 1106;
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }

    public struct RemoteStoragePublishedFileDeleted_t
    {
        public const int k_iCallback = 1311;
        public PublishedFileId_t m_nPublishedFileId;
        public AppId_t m_nAppID;
    }

    /// <summary>
    /// Only two results are defined here; Steamworks.NET's EResult names many more codes.
    /// </summary>
    public enum EResult { k_EResultOK = 1, k_EResultFail = 2 }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodNone = 0,
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
        k_ELeaderboardUploadScoreMethodForceUpdate = 2,
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal = 0,
        k_ELeaderboardDataRequestGlobalAroundUser = 1,
        k_ELeaderboardDataRequestFriends = 2,
    }

    public enum ELeaderboardSortMethod
    {
        k_ELeaderboardSortMethodNone = 0,
        k_ELeaderboardSortMethodAscending = 1,
        k_ELeaderboardSortMethodDescending = 2,
    }

    public enum ELeaderboardDisplayType
    {
        k_ELeaderboardDisplayTypeNone = 0,
        k_ELeaderboardDisplayTypeNumeric = 1,
        k_ELeaderboardDisplayTypeTimeSeconds = 2,
        k_ELeaderboardDisplayTypeTimeMilliSeconds = 3,
    }
}

namespace Steamworks
{
    /// <summary>Sent when the user asks for a screenshot with screenshots hooked; no overlay runs here, so it is never sent.</summary>
    public struct ScreenshotRequested_t
    {
    }

    /// <summary>Steam's screenshot hook; with no overlay here, hooking changes nothing.</summary>
    public static class SteamScreenshots
    {
        public static void HookScreenshots(bool hook)
        {
            InteropHelp.TestIfAvailableClient();
        }
    }
}
