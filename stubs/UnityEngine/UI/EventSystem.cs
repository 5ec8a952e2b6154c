// Part of the stand-in for Unity's scripting API: EventSystem, the current one and its selection.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        GameObject m_selected;

        public GameObject currentSelectedGameObject { get { return m_selected; } }

        public void SetSelectedGameObject(GameObject selected) { m_selected = selected; }

        void OnEnable() { current = this; }

        void OnDisable() { if (current == this) current = null; }
    }
}
