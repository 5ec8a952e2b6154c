/*
 * Turns game events into analytics events. AnalyticsService listens for level start, win and fail
 * events; once progress has loaded it also listens for restart signals and application quit. Each
 * handler builds a string dictionary, often starting from AnalyticsPayload, and passes it to
 * Bossalytics. RestartCountTracker keeps per-level restart counts and the level being played, and
 * calls back into the service to send a level-leave event when the player moves to another level
 * or quits. EventStateManager is a singleton that saves a small JSON record so that a daily event,
 * or an unlock payload that has not changed, is not sent again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Engine.Core;
using ZenriVik.Server.Analytics;
using Server;
using Steamworks;
using UnityEngine;

namespace ZenriVik.Server.Analytics {

    /**
     * Receives signals from the game and dispatches matching events to the analytics service
     */
    internal class AnalyticsService : IRemoteService {
        private const string HOST_URL = "https://s3.amazonaws.com";
        /// <summary>
        /// Joined with the event type, the hashed Steam account id and GAME_ID_VALUE into the query
        /// string that buildEventURL returns; the host is passed to UserService separately.
        /// </summary>
        private const string ANALYTICS_ENDPOINT = "/iab-analytics/ev";
        private const string GAME_ID_VALUE = "iab";
        private const string SESSION_START = "start";

        /** Contains analytic event constants
         */
        public const string SCREENSHOT_KEY = "share-screenshot-key";
        public const string SHARE_MENU_ENTER = "share-menu-enter";
        public const string SHARE_MENU_LEAVE = "share-menu-leave";
        public const string PAUSE_MENU_LEAVE = "pause-menu-leave";
        public const string PAUSE_MENU_ENTER = "pause-menu-enter";
        public const string SHARE_TWITTER_CLICK = "share-twitter";
        public const string SHARE_FACEBOOK_CLICK = "share-facebook";
        public const string SHARE_UPLOAD_CANCEL = "share-upload-cancelled";
        public const string SHARE_SAVE_TO_DISK = "share-save-to-disk";
        public const string SHARE_GIF_ENABLE = "share-gif-enabled";
        public const string SHARE_GIF_DISABLE = "share-gif-disabled";

        /// <summary>
        /// Fetched from GameServices by getSnapshotService on first use and then cached.
        /// </summary>
        private SnapshotService _snapshotService;
        /// <summary>
        /// Highest unlocked story venue as 1 to 6, or -1 if none, from getLatestProgress; zero
        /// means it has not been computed yet.
        /// </summary>
        private int latestProgress;
        /// <summary>
        /// Screenshot and share counters only grow during a session and are summed into one
        /// screenshot event in OnQuit.
        /// </summary>
        private int screenshotPress;
        private int screenshotClick;
        private int sharedTwitter;
        private int sharedFacebook;
        /// <summary>
        /// gifCount and pngCount split screenshots by whether the snapshot service was recording a
        /// GIF at that moment; a screenshot taken while the service is missing counts in neither.
        /// </summary>
        private int gifCount;
        private int pngCount;
        /// <summary>
        /// Rounded seconds since application start at which the current attempt began; zero means
        /// no attempt is running, and it is set back to zero after a win, a loss or a level-leave
        /// event.
        /// </summary>
        private int level_start_time;
        private int level_last_duration;
        /// <summary>
        /// Seconds added up over restarts of the same level, so win and leave events can report all
        /// the time spent there and not just the last attempt.
        /// </summary>
        private int total_level_time;
        /// <summary>
        /// Venues in progression order, filled in OnGameLoaded by walking from FirstVenue through
        /// GetNextVenue; getLatestUnlockForMode relies on this order.
        /// </summary>
        private List<LTVenue?> levelVenues;
        private string lastLevel;
        /// <summary>
        /// Created only in OnGameLoaded, so it is null until progress has loaded.
        /// </summary>
        private RestartCountTracker restartCounter;
        private AnalyticsProviderS3 m_serviceProvider;
        /// <summary>
        /// Takes the process-wide EventStateManager, which loads its saved event record the first
        /// time it is accessed.
        /// </summary>
        private EventStateManager _esm = EventStateManager.Instance;

        /// <summary>
        /// Level events are wired at once. Work that needs saved progress waits for
        /// LTProgress.Loaded, or runs straight away when progress is already loaded so that the
        /// event is not missed.
        /// </summary>
        public AnalyticsService(AnalyticsProviderS3 serviceProvider) {
            m_serviceProvider = serviceProvider;
            LTGame.Events.AddListener(GameEvents.LevelStarted, OnLevelStarted);
            LTGame.Events.AddListener(GameEvents.LevelWon, OnLevelWon);
            LTGame.Events.AddListener(GameEvents.LevelFailed, OnLevelLeave);
            LTProgress.Loaded += OnGameLoaded;
            if (LTProgress.IsLoaded) {
                OnGameLoaded();
            }
        }

        /// <summary>
        /// Sets up the restart tracker, the venue list and the provider identity. It then reports a
        /// session start, a daily story-progress event, and an unlocks event only if the unlock
        /// summary differs from the stored one. levelVenues must be filled before
        /// createProgressPayload runs, because getLatestUnlockForMode iterates over it.
        /// </summary>
        private void OnGameLoaded() {
            restartCounter = new RestartCountTracker(this);
            LTGame.ListenForSignal<RestartLevelSignal>(OnRestartLevel);
            levelVenues = new List<LTVenue?>();
            for (LTVenue? venue = LTProgress.FirstVenue; venue.HasValue; venue = LTProgress.GetNextVenue(venue.Value)) {
                levelVenues.Add(venue);
            }
            // The provider is tagged with the 32-bit Steam account id and the game version before
            // this method sends any event.
            m_serviceProvider.SteamId = SteamUser.GetSteamID().GetAccountID().m_AccountID;
            m_serviceProvider.Version = LTGame.Instance.Version.CurrentVersion.ToString();
            GameManager.Instance.OnUnityQuit += OnQuit;
            if (latestProgress == 0) {
                latestProgress = getLatestProgress(LTGameMode.Story);
            }
            SendSessionStartEvent();
            var progressPayload = new Dictionary<string, string>();
            progressPayload.Add("level-story-unlocks", latestProgress.ToString());
            // Sends at most one level-progress event per calendar day; isEventSentToday checks the
            // day stored by the last sendEventForToday call.
            if (!_esm.isEventSentToday()) {
                _esm.sendEventForToday("level-progress", progressPayload);
            }
            var unlocksPayload = createProgressPayload();
            _esm.sendEventOnPayloadChange("level-unlocks", unlocksPayload);
        }

        /// <summary>
        /// Venue and mode are passed as their enum names; the tracker adds the restart both to the
        /// per-level counter and to the per-mode total.
        /// </summary>
        private void OnRestartLevel(RestartLevelSignal signal) {
            string venue = LTGame.Instance.Levels.Current.Venue.ToString();
            string mode = LTGame.Instance.CurrentLevel.GameMode.ToString();
            restartCounter.IncrementRestart(venue, mode);
        }

        /// <summary>
        /// Sends the level-leave event for any level still tracked, then the session totals and one
        /// screenshot summary. SendPendingEvent runs first so that the restarts it moves into
        /// allRestarts are included in the totals.
        /// </summary>
        private void OnQuit() {
            restartCounter.SendPendingEvent();
            var sessionPayload = new Dictionary<string, string>();
            sessionPayload.Add("average-restarts", restartCounter.getAverageRestarts());
            sessionPayload.Add("total-restarts", restartCounter.allRestarts.ToString());
            sessionPayload.Add("level-changes", restartCounter.levelChange.ToString());
            // Adds one key per mode that had restarts; for example, a mode named Story with 3
            // restarts adds restarts-Story with the value 3.
            foreach (string mode in restartCounter.restartsByMode.Keys) {
                sessionPayload.Add("restarts-" + mode, restartCounter.restartsByMode[mode].ToString());
            }
            // Session length is seconds since application start, rounded half away from zero, so
            // 12.5 becomes 13.
            double sessionTime = Math.Round(Time.realtimeSinceStartup, 0, MidpointRounding.AwayFromZero);
            sessionPayload.Add("time", sessionTime.ToString());
            Bossalytics.SendEvent("end-session", sessionPayload);

            var screenshotPayload = new Dictionary<string, string>();
            // Exactly one of three events is sent: screenshot-none when no screenshots were taken,
            // screenshot-noshare when screenshots were taken but none shared, and
            // screenshot-uploaded when at least one Twitter or Facebook share was counted.
            if (screenshotPress == 0 && screenshotClick == 0) {
                Bossalytics.SendEvent("screenshot-none", null);
            } else if (screenshotClick + screenshotPress > 0 && sharedTwitter == 0 && sharedFacebook == 0) {
                screenshotPayload.Add("click", screenshotClick.ToString());
                screenshotPayload.Add("key", screenshotPress.ToString());
                screenshotPayload.Add("gif", gifCount.ToString());
                screenshotPayload.Add("png", pngCount.ToString());
                Bossalytics.SendEvent("screenshot-noshare", screenshotPayload);
            } else if (screenshotClick + screenshotPress > 0) {
                if (sharedTwitter > 0 || sharedFacebook > 0) {
                    screenshotPayload.Add("click", screenshotClick.ToString());
                    screenshotPayload.Add("key", screenshotPress.ToString());
                    screenshotPayload.Add("fb", sharedFacebook.ToString());
                    screenshotPayload.Add("twitter", sharedTwitter.ToString());
                    screenshotPayload.Add("gif", gifCount.ToString());
                    screenshotPayload.Add("png", pngCount.ToString());
                    Bossalytics.SendEvent("screenshot-uploaded", screenshotPayload);
                }
            }
        }

        /// <summary>
        /// Runs on every start, including restarts of the same level. It sends
        /// level-started-&lt;mode&gt; with the level, the controls and a cleared flag, refreshes
        /// the unlock summary, and updates the timing and the restart tracker.
        /// </summary>
        public void OnLevelStarted(GameEvents id, Dictionary<string, object> parameters = null) {
            ControlSchemes controls = LTGame.Instance.Player.ControlSelection.ActiveScheme;
            LevelAsset level = LTGame.Instance.Levels.Current;
            LTGameMode mode = LTGame.Instance.CurrentLevel.GameMode;
            var analyticsPayload = new AnalyticsPayload(level, controls);
            // The mode name is lowercased; for example, Story gives level-started-story.
            string eventName = "level-started-" + mode.ToString().ToLower();
            Dictionary<string, string> payload = analyticsPayload.getPayloadDictionary();
            if (LTProgress.HasLevelBeenCleared(LTGame.Instance.Levels.Current.Venue, LTGame.Instance.CurrentLevel.GameMode)) {
                payload.Add("cleared-already", "1");
            } else {
                payload.Add("cleared-already", "0");
            }
            Bossalytics.SendEvent(eventName, payload);
            var unlocksPayload = createProgressPayload();
            _esm.sendEventOnPayloadChange("level-unlocks", unlocksPayload);
            // On a switch to a different venue or mode, the previous level's pending leave event
            // is sent before the total is cleared, because SendLevelEndEvent reports
            // total_level_time. isCurrentLevel returns true when nothing is tracked, so the first
            // level after a win or after loading counts no level change.
            if (!restartCounter.isCurrentLevel(level.Venue.ToString(), mode.ToString())) {
                restartCounter.SendPendingEvent();
                restartCounter.IncrementLevelChange(level.Venue.ToString(), mode.ToString());
                total_level_time = 0;
            }
            restartCounter.Start(level.Venue, mode);
            // A nonzero start time means the previous attempt ended without a win or loss, such as
            // a restart, so its length is added to the total. Example: started at 100 s and
            // restarted at 160 s, the total grows by 60 and the new start is 160.
            if (level_start_time != 0) {
                level_last_duration = getTimeSinceSessionStartSecs() - level_start_time;
                total_level_time += level_last_duration;
            }
            level_start_time = getTimeSinceSessionStartSecs();
        }

        /// <summary>
        /// Sends level-complete-&lt;mode&gt; with the restarts, optional grade, cheat and score
        /// values from parameters, the attempt time and mode-specific values. It then clears all
        /// level timing.
        /// </summary>
        public void OnLevelWon(GameEvents id, Dictionary<string, object> parameters = null) {
            ControlSchemes controls = LTGame.Instance.Player.ControlSelection.ActiveScheme;
            var analyticsPayload = new AnalyticsPayload(LTGame.Instance.Levels.Current, controls);
            // Reading the count and then resetting clears the tracked level, so a later
            // SendPendingEvent sends no leave event for a level already reported as won; reset
            // also moves the count into allRestarts.
            if (restartCounter != null) {
                int restarts = restartCounter.GetValue();
                restartCounter.reset();
                analyticsPayload.AddPayloadValue("restarts", restarts.ToString());
                restartCounter.reset();
            }
            string eventName = "level-complete-" + LTGame.Instance.CurrentLevel.GameMode.ToString().ToLower();
            int now = getTimeSinceSessionStartSecs();
            int duration = now - level_start_time;
            Dictionary<string, string> payload = analyticsPayload.getPayloadDictionary();
            if (LTProgress.HasLevelBeenCleared(LTGame.Instance.Levels.Current.Venue, LTGame.Instance.CurrentLevel.GameMode)) {
                payload.Add("cleared-already", "1");
            } else {
                payload.Add("cleared-already", "0");
            }
            if (parameters.ContainsKey("grade")) {
                // The grade arrives boxed as an int and is reported by its EGrades name.
                EGrades grade = (EGrades)(int)parameters["grade"];
                payload.Add("grade", grade.ToString());
            }
            if (parameters.ContainsKey("cheat")) {
                payload.Add("cheat", parameters["cheat"].ToString());
            }
            // Example: started at 160 s with 60 s already added up, won at 200 s; time is 40 and
            // time-session-win is 100. A zero duration adds neither key.
            if (duration > 0) {
                payload.Add("time", duration.ToString());
                total_level_time += duration;
                payload.Add("time-session-win", total_level_time.ToString());
            }
            // Story reads edibility from the game's bread health. ZeroGravity expects float fuel
            // and edibility entries in parameters, and unboxing any other type throws
            // InvalidCastException. Both values are rounded to whole numbers.
            if (LTGame.Instance.CurrentLevel.GameMode == LTGameMode.Story) {
                int edibility = (int)Math.Round(GameManager.Instance.breadHealth.edibility, 0);
                payload.Add("edibility", edibility.ToString());
            } else if (LTGame.Instance.CurrentLevel.GameMode == LTGameMode.ZeroGravity) {
                int fuel = (int)Math.Round((float)parameters["fuel"], 0);
                payload.Add("fuel", fuel.ToString());
                int edibility = (int)Math.Round((float)parameters["edibility"], 0);
                payload.Add("edibility", edibility.ToString());
            }
            if (parameters.ContainsKey("score")) {
                int score = (int)parameters["score"];
                payload.Add("score", score.ToString());
            }
            Bossalytics.SendEvent(eventName, payload);
            var unlocksPayload = createProgressPayload();
            _esm.sendEventOnPayloadChange("level-unlocks", unlocksPayload);
            total_level_time = 0;
            level_last_duration = 0;
            level_start_time = 0;
        }

        /// <summary>
        /// Wired to LevelFailed. It sends level-lost-&lt;mode&gt; with this attempt's time, the
        /// running total and the position if one is given. total_level_time and the restart tracker
        /// are left as they are, so a later win or leave event on the same level still includes
        /// this attempt's time and restarts.
        /// </summary>
        public void OnLevelLeave(GameEvents id, Dictionary<string, object> parameters = null) {
            ControlSchemes controls = LTGame.Instance.Player.ControlSelection.ActiveScheme;
            var analyticsPayload = new AnalyticsPayload(LTGame.Instance.Levels.Current, controls);
            string eventName = "level-lost-" + LTGame.Instance.CurrentLevel.GameMode.ToString().ToLower();
            int now = getTimeSinceSessionStartSecs();
            int duration = 0;
            // With no recorded start the duration stays zero, so no time keys are added.
            if (level_start_time > 0) {
                duration = now - level_start_time;
            }
            Dictionary<string, string> payload = analyticsPayload.getPayloadDictionary();
            if (LTProgress.HasLevelBeenCleared(LTGame.Instance.Levels.Current.Venue, LTGame.Instance.CurrentLevel.GameMode)) {
                payload.Add("cleared-already", "1");
            } else {
                payload.Add("cleared-already", "0");
            }
            if (duration > 0) {
                payload.Add("time", duration.ToString());
                total_level_time += duration;
                payload.Add("time-session-lose", total_level_time.ToString());
            }
            if (level_start_time != 0) {
                level_last_duration = getTimeSinceSessionStartSecs() - level_start_time;
            }
            if (parameters.ContainsKey("pos")) {
                payload.Add("pos", parameters["pos"].ToString());
            }
            Bossalytics.SendEvent(eventName, payload);
            level_last_duration = 0;
            level_start_time = 0;
        }

        /// <summary>
        /// Called by RestartCountTracker.SendPendingEvent when a tracked level is left. level_id
        /// here is the lowercased enum name, not the AnalyticsPayload label. time is the added-up
        /// total including any running attempt: with 100 s added up and an attempt running since
        /// 300 s, sending at 330 s gives 130. All level timing is cleared afterwards.
        /// </summary>
        public void SendLevelEndEvent(LTGameMode mode, LTVenue level, int restartCount) {
            var payload = new Dictionary<string, string>();
            string eventName = "level-leave-" + mode.ToString().ToLower();
            payload.Add("level_id", level.ToString().ToLower());
            payload.Add("restarts", restartCount.ToString());
            if (LTProgress.HasLevelBeenCleared(level, mode)) {
                payload.Add("cleared-already", "1");
            } else {
                payload.Add("cleared-already", "0");
            }
            // With no recorded start the duration stays zero.
            int duration = level_start_time > 0 ? getTimeSinceSessionStartSecs() - level_start_time : 0;
            if (duration > 0) {
                total_level_time += duration;
                payload.Add("time", total_level_time.ToString());
            }
            Bossalytics.SendEvent(eventName, payload);
            total_level_time = 0;
            level_last_duration = 0;
            level_start_time = 0;
        }

        public void SendSessionStartEvent() {
            Bossalytics.StartSession(null, null);
        }

        /// <summary>
        /// A key press and a click are counted separately, but both add to gifCount or pngCount
        /// according to the snapshot service's recording mode at that moment.
        /// </summary>
        public void countScreenshotKey() {
            screenshotPress++;
            SnapshotService snapshotService = getSnapshotService();
            if (snapshotService != null) {
                if (snapshotService.GifRecording) {
                    gifCount++;
                } else {
                    pngCount++;
                }
            }
        }

        public void countScreenshotClick() {
            screenshotClick++;
            SnapshotService snapshotService = getSnapshotService();
            if (snapshotService != null) {
                if (snapshotService.GifRecording) {
                    gifCount++;
                } else {
                    pngCount++;
                }
            }
        }

        public void countTwitterShare() {
            sharedTwitter++;
        }

        public void countFacebookShare() {
            sharedFacebook++;
        }

        /// <summary>
        /// Only a non-null result is kept, so a failed lookup is tried again on the next call.
        /// </summary>
        private SnapshotService getSnapshotService() {
            if (_snapshotService == null) {
                _snapshotService = GameServices.Get<SnapshotService>();
            }
            return _snapshotService;
        }

        /// <summary>
        /// Sends an event as a direct HTTP request instead of through Bossalytics. Nothing is sent
        /// while Steamworks is not initialised, because the user id comes from the Steam account.
        /// </summary>
        public void SendEvent(string eventName) {
            if (!SteamworksDotNet.Initialized) {
                return;
            }
            uint steamId = SteamUser.GetSteamID().GetAccountID().m_AccountID;
            string eventUrl = buildEventURL(eventName, steamId);
            sendRequest(HOST_URL, eventUrl);
        }

        /// <summary>
        /// A response counts as success only when it is HTTP 200 with a JSON object whose ok member
        /// equals true; anything else is logged. Exceptions inside the callback, such as a body
        /// that is not a JSON object, are logged instead of escaping.
        /// </summary>
        private void sendRequest(string hostUrl, string eventUrl) {
            UserService.OnResponseHandler handler = (resp, code) => {
                try {
                    if (code == 200) {
                        Hashtable result = (Hashtable)MiniJSON.jsonDecode(resp);
                        if (!result.Contains("ok") || !result["ok"].Equals(true)) {
                            Debug.Log("Analytics failed");
                        }
                    } else {
                        Debug.Log("Analytics HTTP error: " + code + " : " + resp);
                    }
                }
                catch (Exception e) {
                    Debug.LogException(e);
                }
            };
            UserService.Get(hostUrl, eventUrl, handler, false);
        }

        /// <summary>
        /// Example output: /iab-analytics/ev?ev_type=share-twitter&amp;uid= followed by 40 hex
        /// digits, then &amp;gid=iab. The event type is inserted exactly as given.
        /// </summary>
        private string buildEventURL(string eventType, uint steamId) {
            string hashedUserId = getHashedUserId(steamId);
            return string.Format("{0}?ev_type={1}&uid={2}&gid={3}", ANALYTICS_ENDPOINT, eventType, hashedUserId, GAME_ID_VALUE);
        }

        /// <summary>
        /// BitConverter gives the 4 bytes of the id in machine byte order. SHA-1 turns them into 20
        /// bytes, written as 40 lowercase hex digits, so the raw account id does not appear in the
        /// URL.
        /// </summary>
        private string getHashedUserId(uint steamnumericid) {
            byte[] idBytes = BitConverter.GetBytes(steamnumericid);
            var sha1 = new SHA1CryptoServiceProvider();
            byte[] hash = sha1.ComputeHash(idBytes);
            var buffer = new StringBuilder();
            for (int i = 0; i < hash.Length; i++) {
                buffer.Append(hash[i].ToString("x2"));
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Checks story venues from last to first and returns the position of the first unlocked
        /// one, from Garden as 6 down to Kitchen as 1, or -1 if none is unlocked.
        /// </summary>
        private int getLatestProgress(LTGameMode forGameMode) {
            if (LTProgress.IsLevelUnlocked(LTVenue.Garden, LTGameMode.Story)) {
                return 6;
            }
            if (LTProgress.IsLevelUnlocked(LTVenue.Garage, LTGameMode.Story)) {
                return 5;
            }
            if (LTProgress.IsLevelUnlocked(LTVenue.Bathroom, LTGameMode.Story)) {
                return 4;
            }
            if (LTProgress.IsLevelUnlocked(LTVenue.Bedroom, LTGameMode.Story)) {
                return 3;
            }
            if (LTProgress.IsLevelUnlocked(LTVenue.Lounge, LTGameMode.Story)) {
                return 2;
            }
            if (LTProgress.IsLevelUnlocked(LTVenue.Kitchen, LTGameMode.Story)) {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Story is always reported; other modes appear only once unlocked. The key set therefore
        /// grows as play goes on, and sendEventOnPayloadChange treats that growth as a change.
        /// </summary>
        private Dictionary<string, string> createProgressPayload() {
            var payload = new Dictionary<string, string>();
            payload.Add("story", getLatestUnlockForMode(LTGameMode.Story).ToString());
            if (LTProgress.HasUnlockedMode(LTGameMode.CheeseHunt)) {
                payload.Add("cheese", getLatestUnlockForMode(LTGameMode.CheeseHunt).ToString());
            }
            if (LTProgress.HasUnlockedMode(LTGameMode.Demolish)) {
                payload.Add("rampage", getLatestUnlockForMode(LTGameMode.Demolish).ToString());
            }
            if (LTProgress.HasUnlockedMode(LTGameMode.Circuit)) {
                payload.Add("circuit", getLatestUnlockForMode(LTGameMode.Circuit).ToString());
            }
            if (LTProgress.HasUnlockedMode(LTGameMode.ZeroGravity)) {
                payload.Add("zerog", getLatestUnlockForMode(LTGameMode.ZeroGravity).ToString());
            }
            return payload;
        }

        /// <summary>
        /// Walks venues in progression order and keeps the last cleared one, so a gap does not stop
        /// the scan: clearing the first and third venues reports the third. Returns none when
        /// nothing is cleared. Every entry in levelVenues has a value, because OnGameLoaded only
        /// adds values with HasValue.
        /// </summary>
        private string getLatestUnlockForMode(LTGameMode mode) {
            string latest = "none";
            foreach (LTVenue? levelVenue in levelVenues) {
                LTVenue venue = levelVenue.Value;
                if (LTProgress.HasLevelBeenCleared(venue, mode)) {
                    latest = venue.ToString();
                }
            }
            return latest;
        }

        /// <summary>
        /// Rounds real time since startup to whole seconds using decimal round-half-to-even, so
        /// 12.5 gives 12 and 13.5 gives 14. Every level time in this class is a difference of two
        /// such values.
        /// </summary>
        private int getTimeSinceSessionStartSecs() {
            return (int)Math.Round((decimal)Time.realtimeSinceStartup, 0);
        }
    }

    /**
     * Tracks how many restarts each player takes between various levels, so that the total count can be posted for
     * each level when they either win or leave.
     */
    internal class RestartCountTracker {
        /// <summary>
        /// Restarts since the current level was started or last reset; reset moves this count into
        /// allRestarts.
        /// </summary>
        private int counter;
        /// <summary>
        /// A level counts as tracked while levelId and modeId are both non-null; reset clears both.
        /// </summary>
        private string levelId;
        private string modeId;
        private LTVenue venue;
        private LTGameMode gameMode;
        private AnalyticsService service;

        public RestartCountTracker(AnalyticsService analyticsService) {
            allRestarts = 0;
            levelChange = 0;
            restartsByMode = new Dictionary<string, int>();
            service = analyticsService;
        }

        public int levelChange { get; private set; }

        public int allRestarts { get; private set; }

        public Dictionary<string, int> restartsByMode { get; private set; }

        /// <summary>
        /// Adds the current count to the session total and stops tracking the level. venue and
        /// gameMode keep their old values but are only read while a level is tracked.
        /// </summary>
        public void reset() {
            allRestarts += counter;
            counter = 0;
            levelId = null;
            modeId = null;
        }

        public void IncrementRestart(string levelId, string mode) {
            counter++;
            IncrementModeRestart(mode);
        }

        /// <summary>
        /// levelChange counts switches between levels over the session and is the divisor in
        /// getAverageRestarts.
        /// </summary>
        public void IncrementLevelChange(string levelId, string mode) {
            this.levelId = levelId;
            modeId = mode;
            levelChange++;
        }

        private void IncrementModeRestart(string mode) {
            if (!restartsByMode.ContainsKey(mode)) {
                restartsByMode[mode] = 1;
            } else {
                restartsByMode[mode]++;
            }
        }

        public void Start(LTVenue venue, LTGameMode mode) {
            levelId = venue.ToString();
            modeId = mode.ToString();
            this.venue = venue;
            gameMode = mode;
        }

        public int GetValue() {
            return counter;
        }

        public string GetId() {
            return levelId;
        }

        /// <summary>
        /// Compares names ignoring case. With no tracked level it returns true, so callers treat
        /// the untracked state as the same level.
        /// </summary>
        public bool isCurrentLevel(string level, string mode) {
            if (levelId != null && modeId != null) {
                return levelId.ToLower().Equals(level.ToLower()) && modeId.ToLower().Equals(mode.ToLower());
            }
            return true;
        }

        /// <summary>
        /// Example: 7 restarts over 2 level changes gives 3.5, written with one decimal place. With
        /// no level changes the plain total is returned, such as 7; with level changes but no
        /// restarts the result is 0.
        /// </summary>
        public string getAverageRestarts() {
            if (levelChange == 0) {
                return allRestarts.ToString();
            }
            if (allRestarts != 0 && levelChange != 0) {
                decimal average = (decimal)allRestarts / levelChange;
                average = Math.Round(average, 1, MidpointRounding.AwayFromZero);
                return average.ToString("0.0");
            }
            return "0";
        }

        /// <summary>
        /// Sends at most once per tracked level, because reset clears the tracked ids.
        /// </summary>
        public void SendPendingEvent() {
            if (modeId != null && levelId != null) {
                service.SendLevelEndEvent(gameMode, venue, counter);
                reset();
            }
        }
    }

    /** Wraps the important game context attributes in a dictionary to make it easier to
     * create analytics payloads.
     */
    public class AnalyticsPayload {
        /// <summary>
        /// Created on first use and returned on every later call, so values added with
        /// AddPayloadValue appear in the dictionary that getPayloadDictionary returns.
        /// </summary>
        protected Dictionary<string, string> payload;

        /// <summary>
        /// Venue and mode are mapped to lowercase labels, with undefined for any value not listed.
        /// With a null level both stay null and level_id is left out. The mode is read from the
        /// current game, not from the level passed in.
        /// </summary>
        public AnalyticsPayload(LevelAsset currentLevel, ControlSchemes activeControls) {
            levelId = null;
            gameMode = null;
            controlScheme = activeControls;
            if (currentLevel != null) {
                switch (currentLevel.Venue) {
                    case LTVenue.Kitchen:
                        levelId = "kitchen";
                        break;
                    case LTVenue.Lounge:
                        levelId = "lounge";
                        break;
                    case LTVenue.Bedroom:
                        levelId = "bedroom";
                        break;
                    case LTVenue.Bathroom:
                        levelId = "bathroom";
                        break;
                    case LTVenue.Garage:
                        levelId = "garage";
                        break;
                    case LTVenue.Garden:
                        levelId = "garden";
                        break;
                    case LTVenue.PetrolStation:
                        levelId = "petrolstation";
                        break;
                    case LTVenue.Epilogue:
                        levelId = "epilogue";
                        break;
                    default:
                        levelId = "undefined";
                        break;
                }
                switch (LTGame.Instance.CurrentLevel.GameMode) {
                    case LTGameMode.Story:
                        gameMode = "story";
                        break;
                    case LTGameMode.FreeRoam:
                        gameMode = "free-roam";
                        break;
                    case LTGameMode.CheeseHunt:
                        gameMode = "cheese";
                        break;
                    case LTGameMode.Demolish:
                        gameMode = "rampage";
                        break;
                    default:
                        gameMode = "undefined";
                        break;
                }
            }
        }

        protected string levelId { get; private set; }

        protected string gameMode { get; private set; }

        protected ControlSchemes controlScheme { get; private set; }

        /// <summary>
        /// Adds level_id and control to the shared dictionary and returns that same dictionary, not
        /// a copy. Dictionary.Add throws on a key that already exists, so a second call on the same
        /// instance throws; each instance yields one payload.
        /// </summary>
        public Dictionary<string, string> getPayloadDictionary() {
            Dictionary<string, string> dict = getOrCreatePayloadDict();
            if (levelId != null) {
                dict.Add("level_id", levelId);
            }
            dict.Add("control", controlScheme.ToString());
            return dict;
        }

        public void AddPayloadValue(string key, string value) {
            getOrCreatePayloadDict().Add(key, value);
        }

        private Dictionary<string, string> getOrCreatePayloadDict() {
            if (payload == null) {
                payload = new Dictionary<string, string>();
            }
            return payload;
        }
    }
}

/// <summary>
/// Keeps a JSON-backed record of sent events: a ts entry holding the day of the last daily event,
/// and one _payload-&lt;name&gt; entry per change-tracked event holding its last sent payload.
/// Every change is written to disk at once.
/// </summary>
public class EventStateManager
{
    private Engine.Storage.LocalFileStore _eventStore;
    private static EventStateManager _instance;
    private string dataFileName;
    private Hashtable _eventDataHt;
    /// <summary>
    /// Private so that only Instance creates it. A missing file leaves the record empty, and file
    /// content that does not decode to a JSON object is replaced by an empty record.
    /// </summary>
    private EventStateManager(string dataFile)
    {
        dataFileName = dataFile;
        _eventStore = new Engine.Storage.LocalFileStore(
            System.IO.Path.Combine(ZenriVik.LTGame.LocalStorageRoot, "events"));
        _eventDataHt = new Hashtable();
        if (_eventStore.FileExists(dataFile))
        {
            var fileSize =  _eventStore.GetFileSize(dataFile);
            byte[] dataBytes = new byte[fileSize];
            int read = _eventStore.FileRead(dataFile, dataBytes, fileSize);
            string data = System.Text.Encoding.UTF8.GetString(dataBytes);
            _eventDataHt = MiniJSON.jsonDecode(data) as Hashtable ?? new Hashtable();
        }
    }
    private static string EVENT_DATA_FILE = "eventdata";
    public static EventStateManager Instance
    {
        get
        {
            // Created the first time it is accessed and reused after that.
            return _instance ?? (_instance = new EventStateManager(EVENT_DATA_FILE));
        }
    }

    /// <summary>
    /// Both timestamps are midnight of some day, so the gap is 0 for today and 86400 for yesterday;
    /// only a stamp from today or later counts as sent.
    /// </summary>
    public bool isEventSentToday()
    {
        if (_eventDataHt != null && _eventDataHt.ContainsKey("ts"))
        {
            long timestamp = Convert.ToInt64(_eventDataHt["ts"]);
            long todayAsTimestamp = ToUnixTime(DateTime.Today);
            if (todayAsTimestamp - timestamp < 86400) return true;
        }
        return false;
    }

    private void persistData()
    {
        string serialised = MiniJSON.jsonEncode(_eventDataHt);
        byte[] data = System.Text.Encoding.UTF8.GetBytes(serialised);
        _eventStore.FileWrite(dataFileName, data, data.Length);
    }

    /// <summary>
    /// The day is stored before sending and saved to disk afterwards, so isEventSentToday returns
    /// true for the rest of that day, including later in this session.
    /// </summary>
    public void sendEventForToday(string eventName, Dictionary<string, string> payload)
    {
        long todayAsTimestamp = ToUnixTime(DateTime.Today);
        _eventDataHt["ts"] = todayAsTimestamp;
        Bossalytics.SendEvent(eventName, payload);
        persistData();
    }

    /// <summary>
    /// Sends only when nothing is stored for this event name or the payload differs from the stored
    /// one. Both sides are sorted by key and turned into text before comparing, so key order does
    /// not matter. A null or empty payload throws.
    /// </summary>
    public void sendEventOnPayloadChange(string eventName, Dictionary<string, string> payload)
    {
        if (payload == null || payload.Count < 1)
        {
            throw new InvalidOperationException("This method cannot be called without a payload");
        }

 
        var payloadSorted = new SortedDictionary<string, string>(payload);
        bool sendEvent = true;
        string existingData = null;
        string otherData = null;
        string eventCrossRef = "_payload-" + eventName;
        if (_eventDataHt != null && _eventDataHt.ContainsKey(eventCrossRef))
        {
            //HashTable get boxed on deserialisation, so the SortedDictionary<string, string> we'd stored originally
            //is now a HashTable<string,Object>, which it turn means our key-value pairs are all boxed Objects too.
            //We have to do this horrid mapping to get them back to strongly-typed.
            var hashTable = (Hashtable) _eventDataHt[eventCrossRef];
            var retrievedPayloadSorted = HashtableToDictionary<string,string>(hashTable);
            existingData = getSortedKeyValuePairsAsText(retrievedPayloadSorted);
      
            // Example: story=Lounge and cheese=none become cheese:none followed by story:Lounge,
            // each ending in a newline.
            otherData = getSortedKeyValuePairsAsText(payloadSorted);
            if (otherData.Equals(existingData))
            {
                sendEvent = false;
            }
        }

        if (sendEvent)
        {
            Bossalytics.SendEvent(eventName, payload);
            // The new payload replaces the stored one and is written to disk, so the comparison
            // still works after the game restarts.
            var hashtableOfPayload = new Hashtable(payload);
            _eventDataHt[eventCrossRef] = hashtableOfPayload;
            persistData();
        }
    }

    public static SortedDictionary<K, V> HashtableToDictionary<K, V>(Hashtable table)
    {
        // Each key and value is cast to K and V; an entry of any other type throws
        // InvalidCastException.
        return new SortedDictionary<K, V>(table.Cast<DictionaryEntry>().ToDictionary(kvp => (K)kvp.Key, kvp => (V)kvp.Value));
    }

    /// <summary>
    /// A null value is written as the key and a colon only, so a null value and an empty string
    /// compare as equal.
    /// </summary>
    static string getSortedKeyValuePairsAsText(SortedDictionary<string,string> sortedDict)
    {
        var buffer = new StringBuilder();
        foreach (var key in sortedDict.Keys)
        {
            buffer.Append(key).Append(":");
            var o = sortedDict[key];

            //Stupid but proven solution to handle lack of nullability enforcement in Dictionary generics.
            if (o != null) buffer.Append(o);
            buffer.Append("\n");
        }
        return buffer.ToString();
    }

    /// <summary>
    /// Subtraction ignores DateTime.Kind, so a local DateTime.Today gives local midnight counted as
    /// if it were UTC. isEventSentToday only compares the result with another value from this
    /// method.
    /// </summary>
    public static long ToUnixTime(DateTime date)
    {
        var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return Convert.ToInt64((date - epoch).TotalSeconds);
    }

    /// <summary>
    /// Inverse of ToUnixTime; returns a UTC DateTime.
    /// </summary>
    public static DateTime FromUnixTime(long unixTime)
    {
        var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return epoch.AddSeconds(unixTime);
    }
}

namespace ZenriVik.Server {
	
    /** Returns the URL of the latest report from the noticeboard service.
     */
    public class NoticeboardService : IRemoteService {
        
        public NoticeboardService() {
        }
        
        /// <summary>
        /// Requests the latest noticeboard entry and passes its url to onResult. Success depends
        /// only on whether the body parses as LatestResponse. A parse failure, or an exception
        /// thrown by onResult, is logged and then onFail is called if one was given.
        /// </summary>
        public void GetLatest(Action<string> onResult, Action onFail=null) {
            UserService.OnResponseHandler handler = (response, code) => {
                try {
                    LatestResponse data = Newtonsoft.Json.JsonConvert.DeserializeObject<LatestResponse>(response);
                    if (onResult != null) {
                        onResult(data.url);
                    }
                }
                catch (Exception e) {
                    Debug.LogException(e);
                    if (onFail != null) {
                        onFail();
                    }
                }
            };
            UserService.Get("/noticeboard/latest", handler, false);
        }
        
        /// <summary>
        /// Fields match the JSON members of the response by name; only url is read here.
        /// </summary>
        public class LatestResponse {
            public string name;
            public string url;
            public string modified;
            public string token;
            public string content_type;
            public int size;
        }
    }
}
