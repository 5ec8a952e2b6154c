// Part of the stand-in for Unity's scripting API: Selectable, with its navigation links, its
// sprite swaps and Select, which makes it the event system's selection.
namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
        public SpriteState spriteState;
        public Graphic targetGraphic;
        public bool interactable = true;

        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual void Select()
        {
            if (EventSystems.EventSystem.current != null) EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
