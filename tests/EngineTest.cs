using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with its own data folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "lt-tests-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        PlayerLoop.Reset();
        // The game's contexts and users are static: each test starts with none declared, as a run of the player does.
        Game.Context = new Engine.GameContext();
        Game.User = new Users();
        // So is the flag that starts the game once per run: set, a boot loads the core scene without
        // starting the game (as a level scene's loader does); the states tests clear it.
        LTCore.IsLoaded = true;
        // And the game manager's: no level runs, nothing is paused and no bread is played.
        GameManager.Instance.Paused = GameManager.Instance.inGame = false;
        GameManager.Instance.breadHealth = null;
        // And the game's signal listeners: a scene's listener does not outlive its test.
        var signals = typeof(ZenriVik.LTGame).GetField("m_signals", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        foreach (var name in new[] { "m_signalHandlersByType", "m_genericSignalHandlers" })
        {
            var listeners = typeof(SignalHandling).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(signals);
            listeners.GetType().GetMethod("Clear").Invoke(listeners, null);
        }
        // And the menu's chosen mode, which outlives a return to the menu.
        MainMenuState.SelectedMode = LTGameMode.Story;
        // And the game server's address: loopback, never the named host; a test that needs the stand-in starts its own.
        UserService.ApiHost = "http://127.0.0.1/";
        Application.persistentDataPath = DataPath;
        PlayerPrefs.Reload();
    }

    /// <summary>Adds a test's own context in place of the one of its type the game declared.</summary>
    protected static void AddContext<T>(T context) where T : Engine.Context
    {
        if (Game.Context.Get<T>() != null) Game.Context.Remove(Game.Context.Get<T>());
        Game.Context.Add(context);
    }

    /// <summary>The game logic's state.</summary>
    protected static GameLogic.States State
    {
        get { return ZenriVik.LTGame.Instance.GameLogic.StateMachine.CurrentState; }
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) PlayerLoop.Step();
    }

    /// <summary>The messages logged while the action runs.</summary>
    protected static System.Collections.Generic.List<string> LogsDuring(Action action)
    {
        var logged = new System.Collections.Generic.List<string>();
        Action<LogType, string> log = (type, text) => logged.Add(text);
        UnityEngine.Debug.Logged += log;
        try { action(); }
        finally { UnityEngine.Debug.Logged -= log; }
        return logged;
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        Steamworks.SteamAPI.TestSignOut();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
