/*
 * Runs the game's Steam layer from start to finish with a test user signed in. Connect signs in,
 * registers the leaderboard, auth and error services, then boots the game so it starts Steam and
 * loads progress from the cloud save file. The tests check the saved file's byte layout, how saves
 * from versions 1 and 2 load, and what happens with no user or a corrupt file. They also cover
 * leaderboard ranks, an achievement unlocked before stats arrive, the cached auth ticket and
 * reconnecting. WriteSave builds a file by hand before Connect so loading finds it. Dispose signs
 * the user out so the next test starts with nobody signed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Engine.Services;
using Server;
using Steamworks;
using UnityEngine;
using Xunit;
using ZenriVik.Leaderboards;
using ZenriVik.Server.Auth;
using ZenriVik.Server.Leaderboard;
using ZenriVik.Services.Steam;

/// <summary>
/// Steam through the stand-in, with a test user signed in: the connection, the cloud save and the
/// progress over it, leaderboards, achievements and the auth ticket.
/// </summary>
public class SteamSaveTests : EngineTest, IDisposable
{
    /// <summary>
    /// The cloud save file inside the test's data folder. WriteSave writes here, and the tests read
    /// it back to see what the game stored.
    /// </summary>
    string SavePath { get { return Path.Combine(DataPath, "SteamCloud", "save.dat"); } }

    /// <summary>Signs the test user in and starts the game as the player does, with the services LTGameServices registers.</summary>
    void Connect()
    {
        // Sign-in comes before the boot scene starts. The test with no user shows that booting
        // with nobody signed in leaves Steam uninitialised.
        SteamAPI.TestSignIn("Tester");
        Remote.Services.Register(new LeaderboardService());
        Remote.Services.Register(new SteamAuthenticationService());
        GameServices.Register<IErrorService>(new UserErrorService());
        Program.Start(Program.BootScene);
        // Forty frames give the boot time to start Steam and load progress. The tests assert on
        // both straight after Connect.
        Frames(40);
    }

    /// <summary>
    /// Builds a save file byte by byte: 16 bytes of UTF-8 header text, then the version as a 32-bit
    /// int at offset 16, then 17 bytes of fixed text. The JSON body therefore starts at 16 + 4 + 17
    /// = 37, which is the offset the first test reads from.
    /// </summary>
    void WriteSave(int version, string json)
    {
        // The SteamCloud folder may not exist before the first Connect, so it is created before
        // the file is written.
        Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
        // HostToNetworkOrder makes the version big-endian before BitConverter writes it in host
        // order, so version 2 is stored as 00 00 00 02 on a little-endian machine. Reads undo this
        // with NetworkToHostOrder.
        var bytes = Encoding.UTF8.GetBytes("ZenriVikSaveFile").Concat(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(version)))
            .Concat(Encoding.UTF8.GetBytes("01012020-10:00:00" + json));
        File.WriteAllBytes(SavePath, bytes.ToArray());
    }

    [Fact]
    public void FirstLoadCreatesAnEmptyVersion3Save()
    {
        Connect();
        Assert.True(SteamworksDotNet.Initialized);
        Assert.True(LTProgress.IsLoaded);
        byte[] bytes = File.ReadAllBytes(SavePath);
        // The version sits right after the 16-byte header and is stored big-endian. A first load
        // writes version 3.
        Assert.Equal(3, IPAddress.NetworkToHostOrder(BitConverter.ToInt32(bytes, 16)));
        // The body after byte 37 holds three empty maps, because nothing has been stored yet.
        Assert.Equal("{\"Integers\":{},\"Floats\":{},\"Bools\":{}}", Encoding.UTF8.GetString(bytes, 37, bytes.Length - 37));
        // With nothing cleared, only the first story venue is open and no extra mode is unlocked.
        Assert.True(LTProgress.IsLevelUnlocked(LTVenue.Kitchen, LTGameMode.Story));
        Assert.False(LTProgress.IsLevelUnlocked(LTVenue.Lounge, LTGameMode.Story));
        Assert.False(LTProgress.HasUnlockedMode(LTGameMode.CheeseHunt));
    }

    [Fact]
    public void WithoutASignedInUserProgressStaysUnloadedAndSteamCallsFail()
    {
        // No TestSignIn here, so the boot runs with no Steam user.
        Program.Start(Program.BootScene);
        Frames(40);
        Assert.False(SteamworksDotNet.Initialized);
        Assert.False(LTProgress.IsLoaded);
        Assert.False(LTProgress.HasUnlockedMode(LTGameMode.Story));
        Assert.False(File.Exists(SavePath));

        // Each failure callback adds 1 and a token success adds 10. A total of exactly 2 therefore
        // means both calls failed and neither succeeded.
        int failures = 0;
        Remote.Services.Register(new LeaderboardService());
        // No frames pass before the assert, so both failure callbacks must run during the calls
        // themselves.
        Remote.Request<LeaderboardService>(s => s.UploadGlobalScore("kitchen_best_times", 1000, true, null, () => failures++), null);
        new SteamAuthenticationService().getToken(t => failures += 10, () => failures++);
        Assert.Equal(2, failures);
    }

    [Fact]
    public void AStoryClearIsSavedAndUnlocksTheNextVenueAndAMode()
    {
        Connect();
        LTProgress.OnWholemealLevelCleared(LTVenue.Kitchen, EGrades.B, 80f, 5f, 42f);
        // This clear has a worse grade (C) but a faster time (40 against 42). The stored grade
        // stays B with its grade time of 42, while the best time alone drops to 40.
        LTProgress.OnWholemealLevelCleared(LTVenue.Kitchen, EGrades.C, 90f, 6f, 40f);

        // A second Connect restarts the game, so the checks below read the progress that was saved
        // and then loaded again.
        Connect();
        Assert.Equal(EGrades.B, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Story));
        Assert.Equal(42f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestGradeTime));
        Assert.Equal(40f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestTime));
        Assert.True(LTProgress.IsLevelUnlocked(LTVenue.Lounge, LTGameMode.Story));
        Assert.True(LTProgress.HasUnlockedMode(LTGameMode.CheeseHunt));
        Assert.True(LTProgress.IsLevelUnlocked(LTVenue.Kitchen, LTGameMode.CheeseHunt));
        Assert.Equal(LTVenue.Lounge, LTProgress.GetNextVenue(LTVenue.Kitchen));

        // The Lounge story level is unlocked but not cleared. A Cheese Hunt clear of the Kitchen
        // therefore does not open the Cheese Hunt Lounge, and the lock is reported as due to story
        // progress alone.
        LTProgress.OnCheeseHuntLevelCleared(LTVenue.Kitchen, EGrades.A, 1f, 30f);
        Assert.False(LTProgress.IsLevelUnlocked(LTVenue.Lounge, LTGameMode.CheeseHunt));
        Assert.True(LTProgress.IsLevelLockedSolelyBecauseOfStoryMode(LTVenue.Lounge, LTGameMode.CheeseHunt));
    }

    [Theory]
    [InlineData(1, "{\"BestGrades\":{\"Kitchen\":9}}")]
    [InlineData(2, "{\"BestGrades\":{\"Kitchen\":9},\"BestTimes\":{\"Kitchen\":-1}}")]
    public void OlderSavesLoadAsVersion3WithTheirGradesAndTakeANewBestTime(int version, string json)
    {
        // Old layouts keep only per-venue maps. A Kitchen entry of 9 must come back as grade A,
        // which also opens the Lounge.
        WriteSave(version, json);
        Connect();
        Assert.Equal(EGrades.A, LTProgress.GetBestGradeForLevel(LTVenue.Kitchen, LTGameMode.Story));
        Assert.True(LTProgress.IsLevelUnlocked(LTVenue.Lounge, LTGameMode.Story));

        // A clear with a lower grade than the loaded A still sets the best time to 50, so a
        // migrated save does not block a new best time.
        LTProgress.OnWholemealLevelCleared(LTVenue.Kitchen, EGrades.B, 80f, 5f, 50f);
        Assert.Equal(50f, LTProgress.GetBestGradeFloatAttributeForLevel(LTVenue.Kitchen, LTGameMode.Story, LTPlaySessionAttribute.BestTime));
        // Saving after the clear writes the file again, now with version 3 at offset 16.
        Assert.Equal(3, IPAddress.NetworkToHostOrder(BitConverter.ToInt32(File.ReadAllBytes(SavePath), 16)));
    }

    [Theory]
    [InlineData(3, "{not json")]
    [InlineData(7, "{}")]
    public void ACorruptSaveIsLoggedAndKeptUntilReset(int version, string json)
    {
        WriteSave(version, json);
        // A copy of the bytes, used to check later that the game neither overwrote nor removed the
        // corrupt file.
        byte[] corrupt = File.ReadAllBytes(SavePath);
        Connect();
        Assert.False(LTProgress.IsLoaded);
        Assert.True(File.Exists(Path.Combine(DataPath, "Logs", "LoadErrorLog.txt")));
        // A clear made while progress is unloaded must leave the file untouched.
        LTProgress.OnWholemealLevelCleared(LTVenue.Kitchen, EGrades.B, 80f, 5f, 50f);
        Assert.Equal(corrupt, File.ReadAllBytes(SavePath));

        // Only an explicit reset replaces the corrupt file with a fresh save and marks progress as
        // loaded.
        LTProgress.ResetSave();
        Assert.True(LTProgress.IsLoaded);
        Assert.NotEqual(corrupt, File.ReadAllBytes(SavePath));
        // DeleteFile takes the file name inside the cloud folder. The file is gone before any
        // frame passes.
        new SteamService().DeleteFile("save.dat", null);
        Assert.False(File.Exists(SavePath));
    }

    [Fact]
    public void AnUploadedScoreIsRankedOnTheGlobalAndFriendsBoards()
    {
        Connect();
        // Seeds the board with one player at 30000 and a friend at 60000. The last argument marks
        // the friend.
        SteamUserStats.TestAddScore("kitchen_best_times", "Fast", 30000, false);
        SteamUserStats.TestAddScore("kitchen_best_times", "Friend", 60000, true);
        var results = new List<LeaderboardScoreUploaded_t>();
        Remote.Request<LeaderboardService>(s => s.UploadGlobalScore("kitchen_best_times", 45000, true, results.Add), null);
        Frames(5);
        Remote.Request<LeaderboardService>(s => s.UploadGlobalScore("kitchen_best_times", 50000, true, results.Add), null);
        Frames(5);
        // The second upload (50000) is worse than the kept 45000 on a board where lower ranks
        // higher. The rank stays 2 and m_bScoreChanged is 0 for it.
        Assert.Equal(new[] { 2, 2 }, results.Select(r => r.m_nGlobalRankNew));
        Assert.Equal(new byte[] { 1, 0 }, results.Select(r => r.m_bScoreChanged));

        var global = new GlobalLeaderboardModel { BoardName = "kitchen_best_times" };
        var friends = new FriendLeaderboardModel { BoardName = "kitchen_best_times" };
        List<LeaderboardEntry> top = null, mine = null;
        // Fetches run over frames. IsLoading is true right after the calls and clears only once
        // frames have passed.
        global.FetchEntries(1, 10, e => top = e);
        friends.FetchEntries(1, 10, e => mine = e);
        Assert.True(global.IsLoading);
        Frames(20);
        Assert.False(global.IsLoading);
        // The global board is in ascending score order, with the test user between the two seeded
        // players.
        Assert.Equal(new[] { "Fast:30000", "Tester:45000", "Friend:60000" }, top.Select(e => e.PlayerName + ":" + e.Score));
        // The pivot entry carries the user's rank of 2 on the global board.
        Assert.Equal(2, global.PivotEntry.Rank);
        // The friends board holds only the user and the friend, ranked again from 1, so the user
        // is first there.
        Assert.Equal(new[] { "1:Tester", "2:Friend" }, mine.Select(e => e.Rank + ":" + e.PlayerName));
        Assert.True(mine[0].IsUser);
    }

    [Fact]
    public void AnAchievementUnlockedBeforeTheStatsArriveIsStoredOnceTheyDo()
    {
        // The provider is created and used before Connect, while Steam has no stats yet, so the
        // unlock has to be held until they arrive.
        var provider = new SteamAchievementsProvider();
        SteamAPI.TestSignIn("Tester");
        provider.UnlockAchievement(LTAchievements.APPOneStoryLevel);
        // LogsDuring collects the log lines written while Connect runs. That is when the stats
        // arrive and the held unlock is stored.
        var logged = LogsDuring(Connect);
        bool achieved;
        Assert.True(SteamUserStats.GetAchievement("APPOneStoryLevel", out achieved) && achieved);
        Assert.Contains("Achievement Stored: APPOneStoryLevel", logged);
    }

    [Fact]
    public void ConnectingCachesAnAuthTicket()
    {
        Connect();
        var auth = Remote.Services.Get<SteamAuthenticationService>();
        Assert.True(auth.isValidUser());
        // The cached ticket is given as 32 lowercase hex digits.
        Assert.Matches("^[0-9a-f]{32}$", auth.getHexTicket());

        // Cancelling drops the cached ticket. getToken then fetches a new one within a few frames
        // and hands its callback the same hex string that getHexTicket returns afterwards.
        auth.cancelTicket();
        Assert.False(auth.isValidUser());
        string ticket = null;
        auth.getToken(t => ticket = t);
        Frames(5);
        Assert.True(auth.isValidUser());
        Assert.Equal(auth.getHexTicket(), ticket);
    }

    [Fact]
    public void ALostConnectionIsReportedAndResolvedOnReconnect()
    {
        Connect();
        var errors = new List<SteamConnectionError>();
        // The listener is added after Connect, so it collects only errors raised from the sign-out
        // onwards.
        GameServices.Get<IErrorService>().AddListener<SteamConnectionError>(errors.Add);
        SteamAPI.TestSignOut();
        Frames(2);
        Assert.False(SteamworksDotNet.Initialized);
        // The sign-out raises exactly one error, and it starts unresolved.
        Assert.False(Assert.Single(errors).IsResolved);

        // Signing in again and waiting the same 40 frames as a boot starts Steam again and marks
        // that first error resolved.
        SteamAPI.TestSignIn("Tester");
        Frames(40);
        Assert.True(SteamworksDotNet.Initialized);
        Assert.True(errors[0].IsResolved);
    }

    /// <summary>
    /// Hides EngineTest's Dispose with new. Because this class lists IDisposable, this method is
    /// the one the runner calls. The base teardown runs first, then the sign-out stops the user
    /// carrying into the next test.
    /// </summary>
    public new void Dispose()
    {
        base.Dispose();
        SteamAPI.TestSignOut();
    }
}
