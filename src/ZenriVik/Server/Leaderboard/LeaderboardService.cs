/*
 * Queues Steam leaderboard operations and runs them one at a time. Public methods wrap each
 * operation in a nested request object and enqueue it. UpdateService, called repeatedly, starts
 * the next request only when none is active and Steamworks is initialized, by calling its Deploy,
 * which issues the Steam call and binds a CallResult. When Steam answers, the request invokes the
 * caller's callback and then raises Completed, which clears the active slot so the next request
 * can start. Name-based methods first queue a find request whose callback queues the handle-based
 * follow-up, so the follow-up runs behind anything already waiting.
 */
using System;

namespace ZenriVik.Server.Leaderboard
{
    #region

    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Steamworks;

    using UnityEngine;

    #endregion
    
    public class LeaderboardService : IUpdatableService, global::Server.IRemoteService
    {
        /// <summary>
        /// The request whose Steam result is still pending; null means nothing is in flight and
        /// UpdateService may start the next one.
        /// </summary>
        private ISteamApiRequest m_activeRequest;

        /// <summary>
        /// Pending requests in submission order; they are removed only by UpdateService, one per
        /// call at most.
        /// </summary>
        private Queue<ISteamApiRequest> m_requestQueue = new Queue<ISteamApiRequest>();

        /// <summary>
        /// Contract for every queued request: Deploy starts the asynchronous Steam call, and
        /// Completed must be raised once the result is handled, or m_activeRequest stays set and
        /// every later request waits forever.
        /// </summary>
        public interface ISteamApiRequest
        {
            void Deploy();

            event Action Completed;
        }

        /// <summary>
        /// Meant to be called every update tick; at most one request is dequeued per call, and only
        /// after the previous one has completed.
        /// </summary>
        public void UpdateService()
        {
            // Without Steamworks nothing is started, but queued requests stay in the queue and run
            // once it is initialized.
            if (SteamworksDotNet.Initialized == false)
                return;

            if (SteamworksDotNet.Initialized && m_activeRequest == null && m_requestQueue.Count > 0)
            {
                m_activeRequest = m_requestQueue.Dequeue();
                // Subscribed before Deploy so the handler is in place whenever the result arrives;
                // it nulls the active slot, which is what unblocks the queue.
                m_activeRequest.Completed += () => m_activeRequest = null;
                m_activeRequest.Deploy();
            }
        }

        /// <summary>
        /// Uploads one score plus an array of detail integers to a leaderboard already resolved to
        /// a handle.
        /// </summary>
        private class UploadLeaderboardScoreRequest : ISteamApiRequest
        {
            private int m_score;

            /// <summary>
            /// Its length is passed to Steam as the detail count, so it must not be null.
            /// </summary>
            private int[] m_scoreDetails;

            private SteamLeaderboard_t m_SteamLeaderboard;

            private ELeaderboardUploadScoreMethod m_uploadMethod;

            public UploadLeaderboardScoreRequest(SteamLeaderboard_t handle, ELeaderboardUploadScoreMethod uploadMethod, int score, int[] scoreDetails, Action<LeaderboardScoreUploaded_t> onResponse)
            {
                this.m_SteamLeaderboard = handle;
                this.m_uploadMethod = uploadMethod;
                this.m_score = score;
                this.m_scoreDetails = scoreDetails;
                // Creating the CallResult here means Deploy only has to bind the returned call
                // handle to it.
                this.LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
                this.m_response = onResponse;
            }

            private readonly CallResult<LeaderboardScoreUploaded_t> LeaderboardScoreUploaded;

            private readonly Action<LeaderboardScoreUploaded_t> m_response;

            public event Action Completed;

            public void Deploy()
            {
                SteamAPICall_t hSteamAPICall =
                    SteamUserStats.UploadLeaderboardScore(this.m_SteamLeaderboard, this.m_uploadMethod, this.m_score, this.m_scoreDetails, this.m_scoreDetails.Length);
                // Binding the call handle makes OnLeaderboardScoreUploaded run when Steam reports
                // the upload outcome.
                this.LeaderboardScoreUploaded.Set(hSteamAPICall);
            }

            /// <summary>
            /// Runs for both outcomes; the caller receives the raw result and must read m_bSuccess
            /// and the rank fields itself.
            /// </summary>
            private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
            {
                Debug.Log($"[{LeaderboardScoreUploaded_t.k_iCallback} - LeaderboardScoreUploaded] - {pCallback.m_bSuccess} -- {pCallback.m_hSteamLeaderboard} -- {pCallback.m_nScore} -- {pCallback.m_bScoreChanged} -- {pCallback.m_nGlobalRankNew} -- {pCallback.m_nGlobalRankPrevious}");
                
                this.m_response?.Invoke(pCallback);
                // Raised after the caller's callback, so while that callback runs this request is
                // still active and anything it queues waits for a later update.
                this.Completed?.Invoke();
            }
        }

        /// <summary>
        /// Downloads a slice of a leaderboard, either by absolute rank or relative to the current
        /// user.
        /// </summary>
        private class FetchLeaderboardRequest : ISteamApiRequest
        {
            public FetchLeaderboardRequest(SteamLeaderboard_t handle, int startIndex, int endIndex, Action<List<LeaderboardEntry_t>> onResponse, bool userCentric = false)
            {
                this.LeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(this.OnLeaderboardScoresDownloaded);
                this.m_leaderboardHandle = handle;
                this.m_onResponse = onResponse;
                this.m_startIndex = startIndex;
                this.m_endIndex = endIndex;
                this.m_userCentric = userCentric;
            }

            private readonly CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloaded;

            private SteamLeaderboard_t m_leaderboardHandle;

            private Action<List<LeaderboardEntry_t>> m_onResponse;

            private int m_startIndex;

            private int m_endIndex;

            private bool m_userCentric;

            public event Action Completed;

            public void Deploy()
            {
                var requestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
                // In global mode start and end are absolute ranks; around-user mode treats them as
                // offsets from the user's rank, so -2 to 2 asks for two entries on either side.
                if (this.m_userCentric)
                {
                    requestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;
                }

                var hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(this.m_leaderboardHandle, requestType, this.m_startIndex, this.m_endIndex);
                this.LeaderboardScoresDownloaded.Set(hSteamAPICall);
            }

            private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
            {
                Debug.Log($"[{LeaderboardScoresDownloaded_t.k_iCallback} - LeaderboardScoresDownloaded] - {pCallback.m_hSteamLeaderboard} -- {pCallback.m_hSteamLeaderboardEntries} -- {pCallback.m_cEntryCount}");

                List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();

                // Each entry is copied out by index; passing a null details buffer of size 0 skips
                // the per-entry detail integers.
                for (var i = 0; i < pCallback.m_cEntryCount; i++)
                {
                    LeaderboardEntry_t entry;

                    SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out entry, null, 0);
                    entries.Add(entry);
                }

                // An empty list is delivered when Steam reports zero entries.
                this.m_onResponse?.Invoke(entries);
                this.Completed?.Invoke();
            }
        }

        /// <summary>
        /// Downloads the current user's friends' entries from a leaderboard handle.
        /// </summary>
        private class FetchFriendsLeaderboardRequest : ISteamApiRequest
        {
            public FetchFriendsLeaderboardRequest(SteamLeaderboard_t handle, Action<List<LeaderboardEntry_t>> onResponse)
            {
                this.LeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(this.OnLeaderboardScoresDownloaded);
                this.m_leaderboardHandle = handle;
                this.m_onResponse = onResponse;
            }

            private readonly CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloaded;

            private SteamLeaderboard_t m_leaderboardHandle;

            private Action<List<LeaderboardEntry_t>> m_onResponse;

            public event Action Completed;

            public void Deploy()
            {
                // Friends mode is requested with a fixed range of 0 to 100, with no paging exposed
                // to callers.
                var hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(this.m_leaderboardHandle, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 0, 100);
                this.LeaderboardScoresDownloaded.Set(hSteamAPICall);
            }

            private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
            {
                Debug.Log($"[{LeaderboardScoresDownloaded_t.k_iCallback} - LeaderboardScoresDownloaded] - {pCallback.m_hSteamLeaderboard} -- {pCallback.m_hSteamLeaderboardEntries} -- {pCallback.m_cEntryCount}");

                List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();

                // Same extraction as FetchLeaderboardRequest: entries copied by index without
                // their detail integers.
                for (var i = 0; i < pCallback.m_cEntryCount; i++)
                {
                    LeaderboardEntry_t entry;

                    SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out entry, null, 0);
                    entries.Add(entry);
                }

                this.m_onResponse?.Invoke(entries);
                this.Completed?.Invoke();
            }
        }

        /// <summary>
        /// Resolves a leaderboard name to a handle and gathers its metadata into a
        /// SteamLeaderboard.
        /// </summary>
        private class FindLeaderboardRequest : ISteamApiRequest
        {
            public FindLeaderboardRequest(string leaderBoardName, Action<string, SteamLeaderboard> onResponse)
            {
                this.m_leaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(this.OnLeaderboardFindResult);
                this.m_leaderBoardName = leaderBoardName;
                this.m_onResponse = onResponse;
            }

            public event Action Completed;

            private readonly CallResult<LeaderboardFindResult_t> m_leaderboardFindResult;

            private string m_leaderBoardName;

            /// <summary>
            /// Becomes true once Deploy has issued the lookup.
            /// </summary>
            public bool IsRunning { get; private set; }

            private Action<string, SteamLeaderboard> m_onResponse;

            public void Deploy()
            {
                SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(this.m_leaderBoardName);
                this.m_leaderboardFindResult.Set(hSteamAPICall);
                this.IsRunning = true;
            }

            private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
            {
                // When the board is not found, onResponse is skipped, so chained follow-ups and
                // the caller's final callback never run; Completed still fires, so the queue moves
                // on.
                if (pCallback.m_bLeaderboardFound != 0)
                {
                    SteamLeaderboard_t hSteamLeaderboard = pCallback.m_hSteamLeaderboard;

                    if (this.m_onResponse != null)
                    {
                        // Name, entry count, sort method and display type are read from the handle
                        // that Steam returned.
                        string leaderboardName = SteamUserStats.GetLeaderboardName(hSteamLeaderboard);
                        var entryCount = SteamUserStats.GetLeaderboardEntryCount(hSteamLeaderboard);
                        var sortMethod = SteamUserStats.GetLeaderboardSortMethod(hSteamLeaderboard);
                        var displayType = SteamUserStats.GetLeaderboardDisplayType(hSteamLeaderboard);
                        SteamLeaderboard leaderboard = new SteamLeaderboard { Handle = hSteamLeaderboard, Name = leaderboardName, DisplayType = displayType, EntryCount = entryCount, SortMethod = sortMethod };

                        // The first argument is the name as requested, not the one Steam reports
                        // for the handle.
                        this.m_onResponse.Invoke(this.m_leaderBoardName, leaderboard);
                    }
                }

                this.Completed?.Invoke();
            }
        }

        /// <summary>
        /// Bypasses the request queue and fetches board data through UserService instead of
        /// Steamworks.
        /// </summary>
        [Obsolete("We will be supporting multiple boards for level/challenges so this universal board is now redundant.")]
        public void Current(string level, Action<SteamLeaderboard> onResponse)
        {
            UserService.Get(
                            "/leaderboard/current",
                            (response, code) =>
                                {
                                    // The response text is treated as JSON for a SteamLeaderboard;
                                    // a null result throws inside the callback instead of reaching
                                    // onResponse.
                                    var leaderboardData = JsonConvert.DeserializeObject<SteamLeaderboard>(response);

                                    if (leaderboardData == null)
                                    {
                                        throw new InvalidOperationException("Failed to deserialise leaderboard.");
                                    }

                                    onResponse?.Invoke(leaderboardData);
                                },
                            disconnectOnFail: false);
        }

        public void GetGlobalScoreBoardInfo(string boardName, Action<SteamLeaderboard> onReponse)
        {
            // The name argument of the find callback is discarded; only the resolved board reaches
            // the caller.
            FindLeaderboardRequest request = new FindLeaderboardRequest(boardName, (s, t) => onReponse?.Invoke(t));

            this.QueueRequest(request);
        }

        public void GetAllFriendsScoreBoardEntries(SteamLeaderboard board, Action<List<LeaderboardEntry_t>> onRetreivedAction)
        {
            var request = new FetchFriendsLeaderboardRequest(board.Handle, entriesT => onRetreivedAction?.Invoke(entriesT));

            this.QueueRequest(request);
        }

        /// <summary>
        /// Two queued steps: find the board by name, then queue the friends download against its
        /// handle.
        /// </summary>
        public void GetAllFriendsScoreBoardEntries(string boardName, Action<List<LeaderboardEntry_t>> onRetreivedAction)
        {
            var request = new FindLeaderboardRequest(boardName, (s, t) => this.GetAllFriendsScoreBoardEntries(t, onRetreivedAction));

            this.QueueRequest(request);
        }

        /// <summary>
        /// range.Min and range.Max become the start and end passed to Steam, read as ranks or as
        /// user offsets depending on userCentric.
        /// </summary>
        public void GetGlobalScoreBoardEntries(SteamLeaderboard board, Range<int> range, bool userCentric, Action<List<LeaderboardEntry_t>> onRetreivedAction)
        {
            var request = new FetchLeaderboardRequest(
                                                      board.Handle,
                                                      range.Min,
                                                      range.Max,
                                                      entriesT => onRetreivedAction?.Invoke(entriesT),
                                                      userCentric: userCentric);

            this.QueueRequest(request);
        }

        public void GetGlobalUserStanding(string boardName, int adjacentEntries, Action<List<LeaderboardEntry_t>> onRetreivedAction)
        {
            // Builds a symmetric user-centred range; for adjacentEntries 3 the range is -3 to 3,
            // up to seven entries with the user in the middle.
            var request = new FindLeaderboardRequest(boardName, (s, t) => this.GetGlobalScoreBoardEntries(t, new Range<int>(-adjacentEntries, adjacentEntries), true, onRetreivedAction));

            this.QueueRequest(request);
        }

        /// <summary>
        /// Two queued steps: the lookup by name runs first, and its callback queues the download
        /// with the same range and mode.
        /// </summary>
        public void GetGlobalScoreBoardEntries(string boardName, Range<int> range, bool userCentric, Action<List<LeaderboardEntry_t>> onRetreivedAction)
        {
            var request = new FindLeaderboardRequest(boardName, (s, t) => this.GetGlobalScoreBoardEntries(t, range, userCentric, onRetreivedAction));

            this.QueueRequest(request);
        }

        public void UploadGlobalScore(SteamLeaderboard board, int score, bool onlyIfBetter, Action<LeaderboardScoreUploaded_t> onResult, Action onFailed = null)
        {
            // Steam availability is checked when the upload is requested, before anything is
            // queued, and onFailed is the only signal of this case.
            if (SteamworksDotNet.Initialized == false)
            {
                onFailed.SafeInvoke();
                return;
            }

            // onlyIfBetter selects KeepBest, where Steam keeps the higher-ranked score, otherwise
            // ForceUpdate overwrites the stored score.
            var method = onlyIfBetter ? ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest : ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate;

            // One detail integer, left at zero, is uploaded with every score.
            int[] scoreDetails = new int[1];
            var request = new UploadLeaderboardScoreRequest(board.Handle, method, score, scoreDetails, (result) => { onResult?.Invoke(result); });

            this.QueueRequest(request);
        }

        public void UploadGlobalScore(string boardName, int score, bool onlyIfBetter, Action<LeaderboardScoreUploaded_t> onResult, Action onFailed = null)
        {
            if (SteamworksDotNet.Initialized == false)
            {
                onFailed.SafeInvoke();
                return;
            }

            // onFailed is not passed on, so if Steam becomes unavailable before the lookup
            // returns, the inner overload's check has nothing to call.
            var request = new FindLeaderboardRequest(boardName, (s, t) => this.UploadGlobalScore(t, score, onlyIfBetter, onResult));

            this.QueueRequest(request);
        }

        /// <summary>
        /// Only enqueues; the request starts on a later UpdateService call, and identical requests
        /// are not merged.
        /// </summary>
        private void QueueRequest(ISteamApiRequest request)
        {
            this.m_requestQueue.Enqueue(request);
        }
    }
}
