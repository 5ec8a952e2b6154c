// Part of the stand-in for Unity's scripting API: Toggle; a change of isOn runs onValueChanged.
namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        // Serializable, as in Unity: a copy made by Instantiate gets its own event, without the
        // listeners added at run time.
        [System.Serializable]
        public class ToggleEvent : Events.UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }
}
