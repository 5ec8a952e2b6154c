/*
 * A blend factor whose weight stays at whatever was set, because Update ignores elapsed time. Full
 * is a shared instance with weight 1.
 */
namespace Engine
{
    public class StaticBlendFactor : IBlendFactor
    {
        public static readonly StaticBlendFactor Full = new StaticBlendFactor(1f);
        
        private float m_blendWeight;

        public float BlendWeight
        {
            get { return m_blendWeight; }
            set { m_blendWeight = value; }
        }

        public StaticBlendFactor(float _weight)
        {
            BlendWeight = _weight;
        }

        #region IBlendFactor implementation

        public void Update(float _deltaTime)
        {
        }

        #endregion
    }
}
