// Stand-in for the HOTween tweening library (Holoville.HOTween 1.x), written from the game's calls: the chained tween settings.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// The settings of a tween, chained. A tween copies them when it is made, so one TweenParms may
    /// start many tweens.
    /// </summary>
    public class TweenParms
    {
        internal struct PropSpec
        {
            public string Name;
            public object Value;
            public bool Relative;
        }

        internal readonly List<PropSpec> m_props = new List<PropSpec>();
        internal EaseType m_ease = EaseType.EaseOutQuad;
        internal AnimationCurve m_curve;
        internal float m_delay;
        internal int m_loops = 1;
        internal Holoville.HOTween.UpdateType m_updateType = Holoville.HOTween.UpdateType.NormalUpdate;
        internal TweenDelegate.TweenCallbackWParms m_onComplete;

        /// <summary>Tweens the target's field or property of that name to endValue (or by it, if relative).</summary>
        public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }

        public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
        {
            m_props.Add(new PropSpec { Name = p_propName, Value = p_endVal, Relative = p_isRelative });
            return this;
        }

        public TweenParms Ease(EaseType p_easeType) { m_ease = p_easeType; m_curve = null; return this; }

        /// <summary>Shapes the tween by the curve, evaluated at the normalized time; a missing curve is linear.</summary>
        public TweenParms Ease(AnimationCurve p_animationCurve)
        {
            m_curve = p_animationCurve;
            if (p_animationCurve == null) m_ease = EaseType.Linear;
            return this;
        }

        /// <summary>Seconds before the tween starts; its start values are read when it does.</summary>
        public TweenParms Delay(float p_delay) { m_delay = p_delay; return this; }

        /// <summary>How many times it plays, each from the start values; -1 repeats forever.</summary>
        public TweenParms Loops(int p_loops) { m_loops = p_loops; return this; }

        public TweenParms UpdateType(Holoville.HOTween.UpdateType p_updateType) { m_updateType = p_updateType; return this; }

        /// <summary>Called once, when the last loop ends (not when the tween is killed or overwritten).</summary>
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function) { m_onComplete = p_function; return this; }
    }
}
