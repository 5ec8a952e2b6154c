// Stand-in for the HOTween tweening library (Holoville.HOTween 1.x), written from the game's calls: its enums, event and callback type.
namespace Holoville.HOTween
{
    /// <summary>The shape of a tween. The default, as in HOTween, is EaseOutQuad.</summary>
    public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic }

    /// <summary>NormalUpdate follows Time.deltaTime; TimeScaleIndependentUpdate follows Time.unscaledDeltaTime.</summary>
    public enum UpdateType { NormalUpdate, TimeScaleIndependentUpdate }

    /// <summary>What a callback receives: it stands for the tween that raised it.</summary>
    public class TweenEvent
    {
        internal readonly Tweener m_tween;
        internal TweenEvent(Tweener tween) { m_tween = tween; }
    }
}

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}
