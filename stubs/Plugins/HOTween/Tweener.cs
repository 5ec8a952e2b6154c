// Stand-in for the HOTween tweening library (Holoville.HOTween 1.x), written from the game's calls: one running tween.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Moves named fields or properties of one target from their values at its start (after the
    /// delay) to their end values. Types: float, int, Vector2, Vector3, Quaternion, Color.
    /// </summary>
    public class Tweener
    {
        internal sealed class PropTween
        {
            public string Name;
            public MemberInfo Member;
            public Type Type;
            public object Value, Start, End;
            public bool Relative;

            public object Get(object target)
            {
                var f = Member as FieldInfo;
                return f != null ? f.GetValue(target) : ((PropertyInfo)Member).GetValue(target, null);
            }

            public void Set(object target, object value)
            {
                var f = Member as FieldInfo;
                if (f != null) f.SetValue(target, value);
                else ((PropertyInfo)Member).SetValue(target, value, null);
            }
        }

        internal readonly object m_target;
        internal readonly List<PropTween> m_props = new List<PropTween>();
        readonly float m_duration;
        readonly EaseType m_ease;
        readonly AnimationCurve m_curve;
        readonly int m_loops;
        readonly Core.TweenDelegate.TweenCallbackWParms m_onComplete;
        internal readonly UpdateType m_updateType;
        float m_delayLeft;
        double m_time;
        internal bool m_started, m_paused, m_killed;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            m_target = target;
            m_duration = duration;
            m_ease = parms.m_ease;
            m_curve = parms.m_curve;
            m_loops = parms.m_loops == 0 ? 1 : parms.m_loops;
            m_onComplete = parms.m_onComplete;
            m_updateType = parms.m_updateType;
            m_delayLeft = parms.m_delay;
            foreach (var spec in parms.m_props)
            {
                var member = FindMember(target.GetType(), spec.Name);
                Type type = member is FieldInfo ? ((FieldInfo)member).FieldType : member is PropertyInfo ? ((PropertyInfo)member).PropertyType : null;
                object value = type == null ? null : Convert(spec.Value, type);
                if (value == null)
                {
                    Debug.LogWarning(string.Format("HOTween : no tweenable field or property '{0}' of {1} for {2}", spec.Name, target.GetType().Name, spec.Value));
                    continue;
                }
                m_props.Add(new PropTween { Name = spec.Name, Member = member, Type = type, Value = value, Relative = spec.Relative });
            }
        }

        internal bool TargetDestroyed
        {
            get { return m_target is UnityEngine.Object && !(UnityEngine.Object)m_target; }
        }

        static MemberInfo FindMember(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && name != null; t = t.BaseType)
            {
                var field = t.GetField(name, flags);
                if (field != null && !field.IsInitOnly) return field;
                var prop = t.GetProperty(name, flags);
                if (prop != null && prop.CanRead && prop.CanWrite && prop.GetIndexParameters().Length == 0) return prop;
            }
            return null;
        }

        /// <summary>The end value as the member's type, or null if that type can't be tweened.</summary>
        static object Convert(object value, Type type)
        {
            if (value == null) return null;
            if (type == typeof(float) || type == typeof(int))
            {
                try { return System.Convert.ChangeType(value, type); }
                catch (Exception) { return null; }
            }
            // Only float, int, Vector2, Vector3, Quaternion and Color members are tweened in this
            // stub, and any other type gives a warning and is skipped; HOTween itself also tweens
            // types such as Vector4, Rect and string through its plugins.
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Quaternion) || type == typeof(Color))
                return value.GetType() == type ? value : null;
            return null;
        }

        static object Add(object a, object b)
        {
            if (a is float) return (float)a + (float)b;
            if (a is int) return (int)a + (int)b;
            if (a is Vector2) return (Vector2)a + (Vector2)b;
            if (a is Vector3) return (Vector3)a + (Vector3)b;
            if (a is Quaternion) return (Quaternion)a * (Quaternion)b;
            return (Color)a + (Color)b;
        }

        /// <summary>Unclamped interpolation, so curves that overshoot do; rotations slerp.</summary>
        static object Interpolate(object a, object b, float e)
        {
            if (a is float) return (float)a + ((float)b - (float)a) * e;
            if (a is int) return (int)Math.Round((int)a + ((int)b - (int)a) * (double)e);
            if (a is Vector2) return (Vector2)a + ((Vector2)b - (Vector2)a) * e;
            if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * e;
            if (a is Quaternion) return Quaternion.Slerp((Quaternion)a, (Quaternion)b, e);
            return (Color)a + ((Color)b - (Color)a) * e;
        }

        float Ease(float t)
        {
            if (m_curve != null) return m_curve.Evaluate(t);
            switch (m_ease)
            {
                case EaseType.EaseInQuad: return t * t;
                case EaseType.EaseOutQuad: return t * (2f - t);
                case EaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case EaseType.EaseInCubic: return t * t * t;
                case EaseType.EaseOutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case EaseType.EaseInOutCubic: { float u = 2f * t - 2f; return t < 0.5f ? 4f * t * t * t : 0.5f * u * u * u + 1f; }
                // Any ease type other than these six runs linear in this stub, whereas HOTween
                // gives each of its ease types its own curve.
                default: return t;
            }
        }

        void Begin()
        {
            m_started = true;
            foreach (var p in m_props)
            {
                p.Start = p.Get(m_target);
                p.End = p.Relative ? Add(p.Start, p.Value) : p.Value;
            }
            HOTween.Overwrite(this);
        }

        /// <summary>Moves the tween on by dt seconds; true once its last loop has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!m_started)
            {
                m_delayLeft -= dt;
                if (m_delayLeft > 0f) return false;
                dt = -m_delayLeft;
                Begin();
            }
            m_time += dt;
            bool done = m_duration <= 0f || (m_loops > 0 && m_time >= (double)m_duration * m_loops - 1e-5);
            float t = done ? 1f : (float)((m_time % m_duration) / m_duration);
            foreach (var p in m_props.ToArray())
                p.Set(m_target, done ? p.End : Interpolate(p.Start, p.End, Ease(t)));
            return done && m_loops > 0;
        }

        internal void Complete()
        {
            if (m_onComplete != null) m_onComplete(new TweenEvent(this));
        }
    }
}
