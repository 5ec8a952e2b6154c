// Part of the stand-in for Unity's scripting API: CanvasRenderer, which keeps a graphic's alpha.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        float m_alpha = 1f;

        public void SetAlpha(float alpha) { m_alpha = alpha; }
        public float GetAlpha() { return m_alpha; }
    }
}
