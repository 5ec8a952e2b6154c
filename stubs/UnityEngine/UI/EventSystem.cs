// Part of the stand-in for Unity's scripting API: EventSystem, the current one and its selection;
// as the standalone input module does, the arrows move the selection by its navigation and Return submits
// the selected button, or flips the selected toggle; as a slider's OnMove does, left and right step the
// selected slider by a tenth of its range (1 if it takes whole numbers).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        GameObject m_selected;

        public GameObject currentSelectedGameObject { get { return m_selected; } }

        public void SetSelectedGameObject(GameObject selected) { m_selected = selected; }

        void Update()
        {
            var selectable = m_selected != null ? m_selected.GetComponent<UI.Selectable>() : null;
            var next = selectable == null ? null : Input.GetKeyDown(KeyCode.UpArrow) ? selectable.navigation.selectOnUp : Input.GetKeyDown(KeyCode.DownArrow) ? selectable.navigation.selectOnDown : null;
            if (next != null && next.gameObject.activeInHierarchy) next.Select();
            var slider = selectable as UI.Slider;
            if (slider != null && slider.interactable && m_selected.activeInHierarchy)
            {
                float step = slider.wholeNumbers ? 1f : (slider.maxValue - slider.minValue) * 0.1f;
                if (Input.GetKeyDown(KeyCode.LeftArrow)) slider.value -= step;
                if (Input.GetKeyDown(KeyCode.RightArrow)) slider.value += step;
            }
            var submitted = m_selected != null && m_selected.activeInHierarchy && Input.GetKeyDown(KeyCode.Return) ? m_selected.GetComponent<UI.Selectable>() : null;
            if (submitted == null || !submitted.interactable) return;
            if (submitted is UI.Button) ((UI.Button)submitted).onClick.Invoke();
            if (submitted is UI.Toggle) ((UI.Toggle)submitted).isOn = !((UI.Toggle)submitted).isOn;
        }

        void OnEnable() { current = this; }

        void OnDisable() { if (current == this) current = null; }
    }
}
