/*
 * Serializable blend settings: a duration of 0.2 by default, and a blend function left at its enum
 * default unless one is given.
 */
namespace Engine
{
    [System.Serializable]
    public class BlendParams
    {
        /// <summary>
        /// One shared zero-duration instance; its fields are public, so changing them affects every
        /// user.
        /// </summary>
        public static BlendParams Immediate = new BlendParams(0);

        public float Duration = 0.2f;
        public BlendFunctions BlendFunction;

        public BlendParams()
        {
        }

        public BlendParams(float _duration)
        {
            this.Duration = _duration;
        }

        public BlendParams(float _duration, BlendFunctions _blendFunc)
        {
            this.Duration = _duration;
            this.BlendFunction = _blendFunc;
        }
    }
}
