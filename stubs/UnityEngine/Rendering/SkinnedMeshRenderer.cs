// Part of the stand-in for Unity's scripting API: UnityEngine.SkinnedMeshRenderer, which keeps its blend shape weights.
using System.Collections.Generic;

namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        internal readonly Dictionary<int, float> m_blendShapeWeights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value) { m_blendShapeWeights[index] = value; }

        public float GetBlendShapeWeight(int index) { float w; m_blendShapeWeights.TryGetValue(index, out w); return w; }
    }
}
