// Part of the stand-in for Unity's scripting API: Button; Press runs its onClick as a click would.
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal void Press() { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }
}
