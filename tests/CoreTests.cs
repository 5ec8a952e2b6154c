/*
 * Checks core engine behaviour on the reset engine that EngineTest provides. It covers booting the
 * core scene and stepping scripted frames, looking up services by their registered type and
 * updating them each frame, and broadcasting signals to generic and typed listeners until they
 * unregister. It also checks that a state machine follows named transitions and hands signals to
 * its current state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Messaging;
using Engine.Systems.FSM;
using UnityEngine;
using Xunit;
using ZenriVik;

public class CoreTests : EngineTest
{
    [Fact]
    public void BootLoadsTheCoreSceneAndRunsItsFrames()
    {
        Program.Start(Program.BootScene);
        Frames(1);
        Assert.Equal(Scenes.Core, SceneManagerOf());
        // The instance passes through its implicit bool conversion, so this holds only while the
        // game object exists.
        Assert.True(LTGame.Instance);
        Assert.NotNull(LTGame.Instance.MainCamera);

        var output = new StringWriter();
        int before = Time.frameCount;
        Program.Run(new StringReader("wait 1\nscreen\n"), output);
        // The script's "wait 1" must step exactly 60 frames, which is one second at the runner's
        // rate, and "screen" must step none.
        Assert.Equal(before + 60, Time.frameCount);
        // The game is not started here (the core counts as loaded), so its pad prompt stays hidden.
        Assert.Equal("", output.ToString());
    }

    static string SceneManagerOf() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }

    class Counter : IUpdatableService, IGameService
    {
        public int Updates;
        public void UpdateService() { Updates++; }
    }

    [Fact]
    public void ServicesAreFoundByTheirRegisteredTypeAndUpdatedEachFrame()
    {
        var counter = new Counter();
        GameServices.Register(counter);
        Assert.Same(counter, GameServices.Get<Counter>());
        // Lookup is by the exact type the counter was registered under, so asking for the
        // interface it implements yields null.
        Assert.Null(GameServices.Get<IGameService>());

        Program.Start(Program.BootScene);
        // Read after the boot so that only the three stepped frames count, each giving one
        // UpdateService call.
        int before = counter.Updates;
        Frames(3);
        Assert.Equal(before + 3, counter.Updates);
        GameServices.UnRegister(counter);
        Assert.Null(GameServices.Get<Counter>());
    }

    class Ping : IStateSignal { }
    class Pong : IStateSignal { }

    [Fact]
    public void BroadcastReachesGenericAndTypedListenersUntilTheyStop()
    {
        var generic = new List<ISignal>();
        var typed = new List<Ping>();
        object handle;
        // The generic listener is removed through this handle. Typed listeners are removed by
        // passing back the same delegate instance, which is why onPing is kept in a variable.
        LTGame.ListenForSignals(generic.Add, out handle);
        Action<Ping> onPing = typed.Add;
        LTGame.ListenForSignal(onPing);
        // Broadcast must not let this listener's exception escape, or the Ping below would fail
        // the test.
        Action<Ping> throwing = p => { throw new InvalidOperationException("listener failed"); };
        LTGame.ListenForSignal(throwing);

        LTGame.Broadcast(new Ping());
        LTGame.Broadcast(new Pong());
        // The generic listener sees both Ping and Pong, giving 2, while the typed one sees only
        // the Ping, giving 1.
        Assert.Equal(2, generic.Count);
        Assert.Single(typed);

        LTGame.StopListeningForSignals(handle);
        LTGame.UnListenForSignal(onPing);
        LTGame.UnListenForSignal(throwing);
        LTGame.Broadcast(new Ping());
        Assert.Equal(2, generic.Count);
        Assert.Single(typed);
    }

    enum Key { Idle, Walk, Run }

    class Recording : State<Key>
    {
        public readonly List<string> Log = new List<string>();
        readonly string m_name;
        public Recording(string name)
        {
            m_name = name;
            AddSignalHandler<Ping>(s => Log.Add(m_name + ":ping"));
        }
        protected override void OnInit() { Log.Add(m_name + ":init"); }
        protected override void OnEnter() { Log.Add(m_name + ":enter"); }
        protected override void OnExit() { Log.Add(m_name + ":exit"); }
    }

    [Fact]
    public void StateMachineFollowsNamedTransitionsOfTheCurrentStateAndHandsItSignals()
    {
        var machine = new StateMachine<Key, IState<Key>>();
        var idle = new Recording("idle");
        var walk = new Recording("walk");
        var run = new Recording("run");
        machine.AddState(Key.Idle, idle);
        machine.AddState(Key.Walk, walk);
        machine.AddState(Key.Run, run);
        Assert.Throws<ArgumentException>(() => machine.AddState(Key.Run, run));
        machine.AddTransition("Go", Key.Idle, Key.Walk);
        machine.AddTransition("Go", Key.Walk, Key.Run);
        // After Run, idle's log holds only its init, because no state is entered until Goto.
        machine.Run();
        Assert.Equal(new[] { "idle:init" }, idle.Log);

        machine.Goto(Key.Idle);
        // Transition names match regardless of case, and a state can ask its own machine to
        // transition.
        Assert.True(idle.AttemptTransition("GO"));
        Assert.Equal(Key.Walk, machine.CurrentState);
        Assert.True(machine.AttemptTransition("go"));
        Assert.Equal(Key.Run, machine.CurrentState);
        Assert.False(machine.AttemptTransition("go"));

        // Goto to the current state does nothing, while passing true forces an exit and then an
        // enter. Run's log traces init, then enter from the "go" transition, then exit and enter
        // from the forced Goto.
        machine.Goto(Key.Run);
        machine.Goto(Key.Run, true);
        Assert.Equal(new[] { "run:init", "run:enter", "run:exit", "run:enter" }, run.Log);

        // Only the current state receives signals. Pong has no handler, so Run's last entry stays
        // its ping.
        machine.SendSignal(new Ping());
        machine.SendSignal(new Pong());
        Assert.Equal("run:ping", run.Log[run.Log.Count - 1]);
        Assert.DoesNotContain("walk:ping", walk.Log);
    }
}
