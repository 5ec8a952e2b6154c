// Stand-in for the Unity player's own loop, which has no scripting API: it keeps the live objects,
// sends the MonoBehaviour messages in Unity's order, runs coroutines and Invoke, destroys objects
// at the end of the frame and loads scenes by name through the builders that the player registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        internal enum Phase { Fixed, Update, EndOfFrame }

        internal sealed class Invocation
        {
            public readonly string Method;
            public float Due;
            public readonly float Repeat;
            public Invocation(string method, float due, float repeat) { Method = method; Due = due; Repeat = repeat; }
        }

        sealed class LoadRequest
        {
            public string Scene;
            public bool Additive;
            public AsyncOperation Operation;
        }

        internal const string DontDestroyScene = "DontDestroyOnLoad";

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly List<string> s_buildOrder = new List<string>();
        static readonly List<string> s_loadedScenes = new List<string>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<LoadRequest> s_loads = new List<LoadRequest>();
        static readonly List<MonoBehaviour> s_deferred = new List<MonoBehaviour>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static int s_deferDepth;
        static float s_fixedAccumulator;
        static string s_building;

        internal static string ActiveScene { get; private set; }
        internal static IEnumerable<string> LoadedScenes { get { return s_loadedScenes; } }
        internal static string SceneForNewObjects { get { return s_building ?? ActiveScene; } }
        internal static bool InFixedUpdate { get; private set; }

        /// <summary>Makes a scene loadable by name; its build index is the order of registration.</summary>
        internal static void RegisterScene(string name, Action build)
        {
            if (!s_builders.ContainsKey(name)) s_buildOrder.Add(name);
            s_builders[name] = build;
        }

        internal static int BuildIndex(string scene) { return s_buildOrder.IndexOf(scene); }
        internal static string SceneAt(int index) { return index >= 0 && index < s_buildOrder.Count ? s_buildOrder[index] : null; }

        internal static void Register(GameObject go) { s_objects.Add(go); }
        internal static void Unregister(GameObject go) { s_objects.Remove(go); }
        internal static IEnumerable<GameObject> AllGameObjects() { return s_objects.Where(g => !g.m_destroyed).ToArray(); }

        /// <summary>Destroys every object and forgets the loaded scenes, for a fresh start.</summary>
        internal static void Reset()
        {
            foreach (var go in s_objects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            s_objects.Clear(); s_loadedScenes.Clear(); s_destroyQueue.Clear(); s_loads.Clear(); s_deferred.Clear();
            ActiveScene = null; RenderTexture.active = null; Application.QuitRequested = false;
            Time.Reset();
        }

        // ---- messages -------------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo method;
            if (s_methods.TryGetValue(key, out method)) return method;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            s_methods[key] = method;
            return method;
        }

        /// <summary>
        /// Calls the named method on the behaviour, if it has one; an IEnumerator result runs as a
        /// coroutine. An exception is logged and the frame goes on.
        /// </summary>
        internal static bool Send(MonoBehaviour mb, string name, object arg = null)
        {
            var method = FindMethod(mb.GetType(), name);
            if (method == null) return false;
            try
            {
                var parameters = method.GetParameters();
                object result = method.Invoke(mb, parameters.Length == 0 ? null : new[] { arg ?? DefaultOf(parameters[0].ParameterType) });
                var routine = result as IEnumerator;
                if (routine != null && !mb.m_destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        static void Awake(MonoBehaviour mb)
        {
            if (s_deferDepth > 0) { if (!s_deferred.Contains(mb)) s_deferred.Add(mb); return; }
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_onEnabled) return;
            mb.m_onEnabled = false;
            Send(mb, "OnDisable");
        }

        sealed class Deferral : IDisposable
        {
            public void Dispose()
            {
                if (--s_deferDepth > 0) return;
                var pending = s_deferred.ToArray();
                s_deferred.Clear();
                foreach (var mb in pending)
                    if (!mb.m_destroyed && mb.gameObject.activeInHierarchy) Awake(mb);
            }
        }

        /// <summary>Holds back Awake and OnEnable until the objects being built are complete.</summary>
        internal static IDisposable DeferAwake()
        {
            s_deferDepth++;
            return new Deferral();
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && c.gameObject.activeInHierarchy) Awake(mb);
        }

        internal static void ComponentRemoved(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            Disable(mb);
            mb.StopAllCoroutines();
            mb.CancelInvoke();
            if (mb.m_awoken) Send(mb, "OnDestroy");
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject root)
        {
            foreach (var c in root.m_components.ToArray())
                if (c is MonoBehaviour) yield return (MonoBehaviour)c;
            foreach (Transform child in root.transform)
                if (child.gameObject.activeSelf)
                    foreach (var mb in Behaviours(child.gameObject)) yield return mb;
        }

        internal static void Activated(GameObject go)
        {
            foreach (var mb in Behaviours(go).ToArray())
                if (!mb.m_destroyed && mb.gameObject.activeInHierarchy) Awake(mb);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var mb in Behaviours(go).ToArray())
            {
                Disable(mb);
                mb.StopAllCoroutines();
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Awake(mb);
            else Disable(mb);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        // ---- the frame ------------------------------------------------------------------------

        static MonoBehaviour[] Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_destroyed && mb.enabled) list.Add(mb);
                }
            }
            return list.ToArray();
        }

        static void Call(string message, bool startedOnly = true)
        {
            foreach (var mb in Running())
                if ((!startedOnly || mb.m_started) && mb.isActiveAndEnabled) Send(mb, message);
        }

        static void StepCoroutines(Phase phase)
        {
            foreach (var go in s_objects.ToArray())
            {
                if (go.m_destroyed) continue;
                foreach (var c in go.m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.m_coroutines.Count == 0) continue;
                    foreach (var co in mb.m_coroutines.ToArray())
                        if (!co.m_done && co.Ready(phase)) co.Step(phase);
                }
            }
        }

        static void RunInvokes()
        {
            foreach (var mb in Running())
            {
                foreach (var inv in mb.m_invokes.ToArray())
                {
                    if (inv.Due > Time.time || !mb.m_invokes.Contains(inv)) continue;
                    if (inv.Repeat > 0f) inv.Due += inv.Repeat;
                    else mb.m_invokes.Remove(inv);
                    Send(mb, inv.Method);
                }
            }
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame.</summary>
        internal static void Step()
        {
            RunLoads();
            Time.Advance();
            Input.BeginFrame();

            foreach (var mb in Running())
            {
                if (mb.m_started || !mb.isActiveAndEnabled) continue;
                mb.m_started = true;
                Send(mb, "Start");
            }

            // Game time per frame here is always 1/60 s times timeScale, and maximumDeltaTime is
            // not applied as Unity applies it. With the default 0.02 s step, FixedUpdate runs
            // about five times every six frames. At timeScale 60 each frame adds 1 s and runs 50
            // fixed steps, where Unity would cap deltaTime at 1/3 s and run about 16.
            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                InFixedUpdate = true;
                Call("FixedUpdate");
                StepCoroutines(Phase.Fixed);
                InFixedUpdate = false;
            }

            Call("Update");
            RunInvokes();
            StepCoroutines(Phase.Update);
            Call("LateUpdate");
            StepCoroutines(Phase.EndOfFrame);

            foreach (var entry in s_destroyQueue.ToArray())
            {
                if (entry.Value > Time.time) continue;
                s_destroyQueue.Remove(entry);
                entry.Key.DestroyNow();
            }
            RunLoads();
            Input.EndFrame();
        }

        // ---- scenes ---------------------------------------------------------------------------

        internal static AsyncOperation LoadScene(string name, bool additive, bool async)
        {
            if (name == null || !s_builders.ContainsKey(name))
            {
                Debug.LogError(string.Format("Scene '{0}' couldn't be loaded because it has not been added to the build settings.", name));
                return null;
            }
            var request = new LoadRequest { Scene = name, Additive = additive, Operation = new AsyncOperation() };
            s_loads.Add(request);
            return request.Operation;
        }

        static void RunLoads()
        {
            while (s_loads.Count > 0)
            {
                var request = s_loads[0];
                if (!request.Operation.allowSceneActivation) return;
                s_loads.RemoveAt(0);
                Load(request.Scene, request.Additive);
                request.Operation.Finish();
            }
        }

        static void Load(string name, bool additive)
        {
            if (!additive)
            {
                foreach (var go in s_objects.ToArray())
                    if (!go.m_destroyed && go.transform.parent == null && go.m_scene != DontDestroyScene) go.DestroyNow();
                s_loadedScenes.Clear();
                ActiveScene = name;
                Time.LevelLoaded();
            }
            if (ActiveScene == null) ActiveScene = name;
            s_loadedScenes.Remove(name);
            s_loadedScenes.Add(name);
            var previous = s_building;
            s_building = name;
            try
            {
                using (DeferAwake()) s_builders[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_building = previous;
            }
            if (!additive)
                foreach (var mb in Running()) Send(mb, "OnLevelWasLoaded", BuildIndex(name));
        }
    }
}
