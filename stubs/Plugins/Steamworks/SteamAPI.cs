// Stand-in for Steamworks.NET: SteamAPI's start-up and callback pump, the client check, and the
// callbacks and call results it delivers. There is no Steam client here: the machine has no signed-in
// Steam user, so Init answers false, unless a test's own call has signed a stand-in user in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

[assembly: InternalsVisibleTo("Tests")]

namespace Steamworks
{
    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    public static class SteamAPI
    {
        /// <summary>True between a successful Init and Shutdown, while the user stays signed in.</summary>
        internal static bool Initialized { get; private set; }

        /// <summary>The signed-in stand-in user's name; null when no one is signed in.</summary>
        internal static string UserName { get; private set; }

        /// <summary>The game was started from the Steam client; nothing to relaunch.</summary>
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return false; }

        public static bool Init()
        {
            Initialized = UserName != null;
            return Initialized;
        }

        public static void Shutdown() { Initialized = false; }

        /// <summary>Delivers the callbacks and call results raised since the last call.</summary>
        public static void RunCallbacks()
        {
            InteropHelp.TestIfAvailableClient();
            Dispatcher.Run();
        }

        /// <summary>Test only: signs a stand-in user in, with no stats, scores or pending callbacks.</summary>
        internal static void TestSignIn(string userName)
        {
            UserName = userName;
            Dispatcher.Clear();
            SteamFriends.Reset();
            SteamUserStats.Reset();
        }

        /// <summary>Test only: the Steam client closes; the API is no longer available.</summary>
        internal static void TestSignOut()
        {
            UserName = null;
            Initialized = false;
        }
    }

    public static class SteamClient
    {
        static SteamAPIWarningMessageHook_t s_hook;

        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { s_hook = pFunction; }
    }

    public static class InteropHelp
    {
        /// <summary>Throws when the API is not initialised, as every Steam call does then.</summary>
        public static void TestIfAvailableClient()
        {
            if (!SteamAPI.Initialized) throw new InvalidOperationException("Steamworks is not initialized.");
        }
    }

    /// <summary>Holds what Steam has raised until RunCallbacks delivers it.</summary>
    internal static class Dispatcher
    {
        static readonly Queue<Action> s_pending = new Queue<Action>();
        static ulong s_lastCall;

        internal static void Post<T>(T data) { s_pending.Enqueue(() => Callback<T>.Dispatch(data)); }

        internal static SteamAPICall_t Call<T>(T result)
        {
            var call = new SteamAPICall_t(++s_lastCall);
            s_pending.Enqueue(() => CallResult<T>.Dispatch(call, result));
            return call;
        }

        internal static void Run()
        {
            for (int n = s_pending.Count; n > 0; n--) s_pending.Dequeue()();
        }

        internal static void Clear() { s_pending.Clear(); }
    }

    /// <summary>A handler for every callback of type T that Steam raises.</summary>
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> s_registered = new List<Callback<T>>();
        DispatchDelegate m_func;

        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>();
            callback.Register(func);
            return callback;
        }

        public void Register(DispatchDelegate func)
        {
            m_func = func;
            if (!s_registered.Contains(this)) s_registered.Add(this);
        }

        internal static void Dispatch(T data)
        {
            foreach (var callback in s_registered.ToArray()) callback.m_func(data);
        }
    }

    /// <summary>A handler for the result of one API call, set with the call's handle.</summary>
    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        static readonly List<CallResult<T>> s_waiting = new List<CallResult<T>>();
        APIDispatchDelegate m_func;
        SteamAPICall_t m_call;

        public static CallResult<T> Create(APIDispatchDelegate func) { return new CallResult<T> { m_func = func }; }

        public void Set(SteamAPICall_t hAPICall)
        {
            m_call = hAPICall;
            if (!s_waiting.Contains(this)) s_waiting.Add(this);
        }

        internal static void Dispatch(SteamAPICall_t call, T result)
        {
            foreach (var waiting in s_waiting.Where(w => w.m_call.m_SteamAPICall == call.m_SteamAPICall).ToArray())
            {
                s_waiting.Remove(waiting);
                waiting.m_func(result, false);
            }
        }
    }
}
