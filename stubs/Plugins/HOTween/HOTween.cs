// Stand-in for the HOTween tweening library (Holoville.HOTween 1.x), written from the game's calls: the entry point and its frame driver.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Makes and runs tweens. A driver behaviour on a hidden object, kept across scene loads, moves
    /// every tween once a frame.
    /// </summary>
    public static class HOTween
    {
        static readonly List<Tweener> s_tweens = new List<Tweener>();
        static HOTweenDriver s_driver;
        static bool s_overwriteAllowed, s_overwriteEnabled;

        /// <summary>Sets up the driver. Only the third flag matters here: without it EnableOverwriteManager does nothing.</summary>
        public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager)
        {
            s_overwriteAllowed = p_allowOverwriteManager;
            EnsureDriver();
        }

        /// <summary>When on, a tween that starts replaces the running tweens of the same property on the same target.</summary>
        public static void EnableOverwriteManager(bool p_enable) { s_overwriteEnabled = p_enable; }

        /// <summary>Starts a tween of the target's named fields or properties; null if none of them can be tweened.</summary>
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            if (p_target == null || p_parms == null)
            {
                Debug.LogWarning("HOTween : To needs a target and parameters");
                return null;
            }
            var tweener = new Tweener(p_target, p_duration, p_parms);
            if (tweener.m_props.Count == 0) return null;
            EnsureDriver();
            s_tweens.Add(tweener);
            return tweener;
        }

        /// <summary>Stops every tween, without their OnComplete.</summary>
        public static void Kill()
        {
            foreach (var t in s_tweens) t.m_killed = true;
            s_tweens.Clear();
        }

        /// <summary>Stops the tweens whose target is this object, without their OnComplete; returns how many.</summary>
        public static int Kill(object p_target)
        {
            int killed = 0;
            foreach (var t in s_tweens.ToArray())
                if (ReferenceEquals(t.m_target, p_target)) { Remove(t); killed++; }
            return killed;
        }

        /// <summary>True while a live tween whose target is this object is not paused.</summary>
        public static bool IsTweening(object p_target)
        {
            return s_tweens.Exists(t => !t.m_killed && !t.m_paused && ReferenceEquals(t.m_target, p_target));
        }

        /// <summary>Halts the tweens whose target is this object, where they stand.</summary>
        public static void Pause(object p_target)
        {
            foreach (var t in s_tweens)
                if (ReferenceEquals(t.m_target, p_target)) t.m_paused = true;
        }

        static void EnsureDriver()
        {
            if (s_driver) return;
            var go = new GameObject("HOTween");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_driver = go.AddComponent<HOTweenDriver>();
        }

        static void Remove(Tweener t)
        {
            t.m_killed = true;
            s_tweens.Remove(t);
        }

        /// <summary>Called as a tween starts: other started tweens on its target lose its properties, and die if left with none.</summary>
        internal static void Overwrite(Tweener tweener)
        {
            if (!s_overwriteAllowed || !s_overwriteEnabled) return;
            foreach (var other in s_tweens.ToArray())
            {
                if (other == tweener || other.m_killed || !other.m_started || !ReferenceEquals(other.m_target, tweener.m_target)) continue;
                other.m_props.RemoveAll(p => tweener.m_props.Exists(q => q.Name == p.Name));
                if (other.m_props.Count == 0) Remove(other);
            }
        }

        /// <summary>One frame: each live, unpaused tween moves on by its kind of delta time.</summary>
        internal static void Update()
        {
            float scaled = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            foreach (var t in s_tweens.ToArray())
            {
                if (t.m_killed) continue;
                if (t.TargetDestroyed) { Remove(t); continue; }
                if (t.m_paused) continue;
                bool done;
                try
                {
                    done = t.Advance(t.m_updateType == UpdateType.TimeScaleIndependentUpdate ? unscaled : scaled);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                    Remove(t);
                    continue;
                }
                if (!done || t.m_killed) continue;
                Remove(t);
                try { t.Complete(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    /// <summary>The hidden behaviour whose Update runs the tweens.</summary>
    internal sealed class HOTweenDriver : MonoBehaviour
    {
        void Update() { HOTween.Update(); }
    }
}
