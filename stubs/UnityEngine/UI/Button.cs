// Part of the stand-in for Unity's scripting API: Button, whose onClick a click runs.
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        // Serializable, as in Unity: a copy made by Instantiate gets its own event, without the
        // listeners added at run time.
        [System.Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
