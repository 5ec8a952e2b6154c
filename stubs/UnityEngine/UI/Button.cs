// Part of the stand-in for Unity's scripting API: Button, whose onClick a click runs.
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
