// Part of the stand-in for Unity's scripting API: Selectable, with its up and down links, its
// highlight sprite and Select, which makes it the event system's selection.
namespace UnityEngine.UI
{
    public struct Navigation
    {
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public Navigation navigation;
        public SpriteState spriteState;
        public Image image;
        public bool interactable = true;

        public virtual void Select()
        {
            if (EventSystems.EventSystem.current != null) EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
