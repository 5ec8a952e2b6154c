/*
 * Owns the game's top-level state machine. Awake registers every state assigned in the inspector
 * under its enum id, gives each the game instance and declares the named transitions. It then
 * subscribes SendSignal to the game's signal stream. Start runs the machine, Update ticks it each
 * frame, and OnDestroy ends the subscription with the handle kept from Awake.
 */
using Engine.Systems.FSM;
using Engine.Messaging;
using UnityEngine;

// Top-level meta state machine of the game. This knows about all the game states.

public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Awake registers a state for every value listed here.
    /// </summary>
    public enum States
    {
        RunGame,
        MainMenu,
        GameStart,
        LevelIntro,
        GamePlay,
        GameEnd,
        HuntModeIntro,
        HuntModePlay,
        HuntModeEnd,
        DemolishModeIntro,
        DemolishModePlay,
        DemolishModeEnd,
        CircuitModeIntro,
        CircuitModeCountdown,
        CircuitModePlay,
        CircuitModeEnd,
        ZeroGravityModeIntro,
        ZeroGravityModePlay,
        ZeroGravityModeEnd,
        FreeRoamIntro,
        FreeRoamPlay,
        TutorialPlay,
		EpilogueCarCrash,
        TutorialEnd,
    }

    /// <summary>
    /// When set, OnGUI prints the current state's name in the screen's top left corner.
    /// </summary>
    [SerializeField]
    private bool _debug;

    public StateMachine<States, IState<States>> StateMachine
    {
        get { return m_gameStates; }
    }
    /// <summary>
    /// These are assigned in the inspector. AddState writes to each one, so an empty field throws
    /// during Awake.
    /// </summary>
    public ZenriVik.GameState StartState;
    public ZenriVik.GameState MainMenuState;
    public ZenriVik.GameState GameStartState;
    public ZenriVik.GameState LevelIntroState;
    public ZenriVik.GameState GamePlayState;
    public ZenriVik.GameState GameEndState;

    public ZenriVik.GameState HuntModeIntro;
    public ZenriVik.GameState HuntModePlayState;
    public ZenriVik.GameState HuntModeEndState;

    public ZenriVik.GameState DemolishModeIntro;
    public ZenriVik.GameState DemolishModePlayState;
    public ZenriVik.GameState DemolishModeEndState;

    public ZenriVik.GameState CircuitModeIntro;
    public ZenriVik.GameState CircuitModePlay;
    public ZenriVik.GameState CircuitModeEnd;

    public ZenriVik.GameState ZeroGravityModeIntro;
    public ZenriVik.GameState ZeroGravityModePlay;
    public ZenriVik.GameState ZeroGravityModeEnd;

    public ZenriVik.GameState FreeRoamIntroState;
    public ZenriVik.GameState FreeRoamPlayState;

    public ZenriVik.GameState CircuitModeCountdown;

    public ZenriVik.GameState TutorialPlayState;

    public ZenriVik.GameState TutorialEndState;

	public ZenriVik.GameState EpilogueCarCrashState;

    /// <summary>
    /// This handle comes from ListenForSignals in Awake and is handed back to
    /// StopListeningForSignals in OnDestroy.
    /// </summary>
    private object SignalListenDeletionHandler;

    // Game State Transitions
    private readonly StateMachine<States, IState<States>> m_gameStates = new StateMachine<States, IState<States>>();

    private void OnGUI()
    {
        if (_debug) GUI.TextField(new Rect(0, 0, 100, 100), m_gameStates.CurrentState.ToString());
    }

    public void SendSignal(ISignal signal)
    {
        // Every signal from the game passes through here to the state machine.
        StateMachine.SendSignal( signal );
    }

    void Awake()
    {
        AddState( States.RunGame, StartState );
        AddState( States.MainMenu, MainMenuState );
        AddState( States.GameStart, GameStartState );
        AddState( States.LevelIntro, LevelIntroState );
        AddState( States.GamePlay, GamePlayState );
        AddState( States.GameEnd, GameEndState );

        AddState( States.HuntModeIntro, HuntModeIntro );
        AddState( States.HuntModePlay, HuntModePlayState );
        AddState( States.HuntModeEnd, HuntModeEndState );

        AddState( States.DemolishModeIntro, DemolishModeIntro );
        AddState( States.DemolishModePlay, DemolishModePlayState );
        AddState( States.DemolishModeEnd, DemolishModeEndState );

        AddState( States.CircuitModeIntro, CircuitModeIntro );
        AddState( States.CircuitModeCountdown, CircuitModeCountdown );
        AddState( States.CircuitModePlay, CircuitModePlay );
        AddState( States.CircuitModeEnd, CircuitModeEnd );
        AddState( States.ZeroGravityModeIntro, ZeroGravityModeIntro );
        AddState( States.ZeroGravityModePlay, ZeroGravityModePlay );
        AddState( States.ZeroGravityModeEnd, ZeroGravityModeEnd );
        AddState( States.FreeRoamIntro, FreeRoamIntroState );
        AddState( States.FreeRoamPlay, FreeRoamPlayState );
        AddState( States.TutorialPlay, TutorialPlayState );
        AddState( States.EpilogueCarCrash, EpilogueCarCrashState );
        AddState( States.TutorialEnd, TutorialEndState);

        // A transition name is resolved against the current state, so "Play" leads to different
        // targets. Here it swaps free roam between intro and play in both directions.
        AddTransition( "Play", States.FreeRoamIntro, States.FreeRoamPlay );
        AddTransition( "Play", States.FreeRoamPlay, States.FreeRoamIntro );

        // this makes it so restart never goes through the intro state
		AddTransition("Intro", States.HuntModeEnd, States.HuntModeIntro);
		// A restart from the hunt end screen goes straight to play.
		AddTransition("Play", States.HuntModeEnd, States.HuntModePlay);
		AddTransition("Play", States.HuntModePlay, States.HuntModeIntro);
		AddTransition("Play", States.HuntModeIntro, States.HuntModePlay);
		AddTransition("Intro", States.HuntModePlay, States.HuntModeIntro);

        AddTransition("Intro", States.CircuitModeEnd, States.CircuitModeIntro);
		// In circuit mode restart, intro and replay all go through the countdown rather than
		// straight to play.
		AddTransition("Play", States.CircuitModeEnd, States.CircuitModeCountdown);
		AddTransition("Play", States.CircuitModeIntro, States.CircuitModeCountdown);
		AddTransition("Play", States.CircuitModePlay, States.CircuitModeCountdown);
		AddTransition("End", States.CircuitModePlay, States.CircuitModeEnd);

		AddTransition("Intro", States.ZeroGravityModeEnd, States.ZeroGravityModeIntro);
		AddTransition("Play", States.ZeroGravityModeEnd, States.ZeroGravityModePlay);
		AddTransition("Play", States.ZeroGravityModeIntro, States.ZeroGravityModePlay);
		// "Play" maps zero gravity play onto itself so that a restart stays in the play state;
		// GamePlay and TutorialPlay are set up the same way below.
		AddTransition("Play", States.ZeroGravityModePlay, States.ZeroGravityModePlay);
		AddTransition("End", States.ZeroGravityModePlay, States.ZeroGravityModeEnd);

		AddTransition("Intro", States.DemolishModeEnd, States.DemolishModeIntro);
		// Unlike hunt mode, "Play" from the demolish end screen goes back through the intro.
		AddTransition("Play", States.DemolishModeEnd, States.DemolishModeIntro);
		AddTransition("Play", States.DemolishModeIntro, States.DemolishModePlay);
		AddTransition("Play", States.DemolishModePlay, States.DemolishModeIntro);
		AddTransition("End", States.DemolishModePlay, States.DemolishModeEnd);
		AddTransition("Intro", States.DemolishModePlay, States.DemolishModeIntro);

		// These are the targets of the "Intro" and "Play" transitions fired by BaseGameEndState
		// for story levels.
		AddTransition( "Intro", States.GameEnd, States.LevelIntro );
		AddTransition( "Play", States.GameEnd, States.GamePlay );
		AddTransition( "Play", States.GamePlay, States.GamePlay );
		AddTransition( "Play", States.LevelIntro, States.GamePlay );
		AddTransition( "Play", States.EpilogueCarCrash, States.GamePlay );
		AddTransition( "End", States.TutorialPlay, States.TutorialEnd );
		AddTransition( "Play", States.TutorialPlay, States.TutorialPlay );
        AddTransition( "Play", States.TutorialEnd, States.TutorialPlay );

        // Start listening for signals and specify the method to call to send a signal
        ZenriVik.LTGame.ListenForSignals( SendSignal, out SignalListenDeletionHandler );
    }

    protected void OnDestroy()
    {
        // The null check stops a second OnDestroy, or one before Awake, from unsubscribing twice.
        if( SignalListenDeletionHandler != null )
        {
            ZenriVik.LTGame.StopListeningForSignals( SignalListenDeletionHandler );
            SignalListenDeletionHandler = null;
        }
        else
        {
            Debug.LogWarning( "GameLogic: OnDestroy is either being called multiple times or before awake (SignalListenDeletionHandler is null)" );
        }
    }

    private void AddTransition(string name, States from, States to)
    {
        m_gameStates.AddTransition(name, from, to);
    }

    private void AddState(States id, ZenriVik.GameState state)
    {
        // Game is set before registration, so it is available from the state's first hook onward.
        state.Game = ZenriVik.LTGame.Instance;

        m_gameStates.AddState(id, state);
    }

    void Start()
    {
        // Start comes after Awake, so every state and transition is registered before the machine
        // runs.
        m_gameStates.Run();
    }

    void Update()
    {
        m_gameStates.Update();
    }
}
