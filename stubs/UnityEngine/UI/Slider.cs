// Part of the stand-in for Unity's scripting API: Slider; a change of value (clamped to its range)
// runs onValueChanged.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : Events.UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
