// Part of the stand-in for Unity's scripting API: RectTransform. No layout runs: the anchored
// position is the local position, and the size is kept as given.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 m_sizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        internal void CopyRect(RectTransform other)
        {
            m_sizeDelta = other.m_sizeDelta;
        }
    }
}
