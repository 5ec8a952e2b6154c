using System;
using Engine.Messaging;
using UnityEngine;

namespace ZenriVik
{
    /// <summary>
    /// The game's root component in the core scene: it holds the game's parts, carries the
    /// game-wide signals and updates the service providers and contexts each frame.
    /// </summary>
    public class LTGame : MonoBehaviour
    {
        private static LTGame m_instance;

        private static readonly SignalHandling m_signals = new SignalHandling();

        /// <summary>
        /// Found in the loaded scenes on first use, so it resolves from any Awake.
        /// </summary>
        public static LTGame Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = FindObjectOfType<LTGame>();
                }

                return m_instance;
            }
        }

        public GameLogic GameLogic;

        public Camera MainCamera;

        public Camera HUDCamera;

        public IntroUI IntroUI;

        /// <summary>
        /// The main menu's screens; set by MainMenuNavigation's Awake.
        /// </summary>
        public static UI.MainMenuNavigation MainMenuLogic;

        public Players Players = new Players();

        /// <summary>
        /// The first player.
        /// </summary>
        public Player Player
        {
            get { return Players[0]; }
        }

        /// <summary>
        /// The mode of the level being played.
        /// </summary>
        public LTGameMode CurrentMode;

        /// <summary>
        /// The session of the level being played, if any.
        /// </summary>
        public GameSession Session = new GameSession();

        /// <summary>
        /// The bread the player controls in the running level.
        /// </summary>
        public BreadControl Bread;

        /// <summary>
        /// The score of the running level.
        /// </summary>
        public LTScore Score
        {
            get { return Session.Level != null ? Session.Level.Score : null; }
        }

        /// <summary>
        /// The red overlay shown while the bread is hurt.
        /// </summary>
        public HurtOverlay HurtOverlay;

        /// <summary>
        /// What the depth of field focuses on.
        /// </summary>
        public DoFTarget DoFTarget;

        /// <summary>
        /// Where the game keeps its own files on this machine (logs, event data).
        /// </summary>
        public static string LocalStorageRoot
        {
            get { return Application.persistentDataPath; }
        }

        private void Awake()
        {
            LTProgress.ListenForSteam();
        }

        public static void Broadcast<T>(T signal) where T : ISignal
        {
            m_signals.Broadcast(signal);
        }

        public static void ListenForSignals(Action<ISignal> listener, out object deletionHandle)
        {
            m_signals.ListenForSignals(listener, out deletionHandle);
        }

        public static void StopListeningForSignals(object deletionHandle)
        {
            m_signals.StopListeningForSignals(deletionHandle);
        }

        public static void ListenForSignal<T>(Action<T> listener) where T : ISignal
        {
            m_signals.ListenForSignal(listener);
        }

        public static void UnListenForSignal<T>(Action<T> listener) where T : ISignal
        {
            m_signals.UnListenForSignal(listener);
        }

        public SceneManager SceneManager;

        public GameModes GameModes;

        private Level m_currentLevel;

        /// <summary>
        /// The level scene loaded now; set by the SceneManager. Its bread becomes the game's bread, and its mode the current mode.
        /// </summary>
        public Level CurrentLevel
        {
            get { return m_currentLevel; }
            set
            {
                m_currentLevel = value;
                Bread = value != null ? value.Bread : null;
                CurrentMode = value != null ? value.GameMode : LTGameMode.Undefined;
            }
        }

        public Levels Levels
        {
            get { return SceneManager.Levels; }
        }

        public static readonly Engine.Core.EventSystem<GameEvents> Events = new Engine.Core.EventSystem<GameEvents>();

        public Engine.CameraDirector MasterCamera;

        public HUDView HUDView;

        public LevelIntroSequence IntroSequence;

        public SplashScreenUI SplashScreenUI;

        public MainMenuOverlayController MainSettingsMenu;

        public PauseMenuController InGamePauseMenu;

        public GameCursor Cursor = new GameCursor();

        public BuildVersion Version;

        public StoryEndLevelController StoryEndLevelController;

        public CheeseEndLevelController CheeseEndLevelController;

        public SnapshotController SnapshotController;

        /// <summary>
        /// The in-world leaderboard of the main menu's community screen.
        /// </summary>
        public LeaderboardController Leaderboard;

        /// <summary>
        /// The orbit camera the mouse steers in a level.
        /// </summary>
        public OrbitCamera GameOrbitCamera;

        /// <summary>
        /// Whether the bread is toasted enough to be presented on the plate.
        /// </summary>
        public bool HasMinimumCoverageToEndLevel
        {
            get { return GameManager.Instance.breadHealth.HasMinimumCoverageToFinishLevel; }
        }

        private void OnApplicationQuit()
        {
            GameManager.Instance.Quit();
        }

        private void Update()
        {
            Game.Update();
            GameManager.Instance.Update();
        }
    }
}
