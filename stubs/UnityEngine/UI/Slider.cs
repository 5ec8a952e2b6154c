// Part of the stand-in for Unity's scripting API: Slider; a value is clamped to the slider's range (and
// rounded if it takes whole numbers), and a change of value runs onValueChanged.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        // Serializable, as in Unity: a copy made by Instantiate gets its own event, without the
        // listeners added at run time.
        [System.Serializable]
        public class SliderEvent : Events.UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_Value;
        public float minValue = 0f;
        public float maxValue = 1f;
        public bool wholeNumbers;

        public float value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) value = (float)System.Math.Round(value);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
