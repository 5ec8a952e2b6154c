// Part of the stand-in for Unity's scripting API: Text. The player's `screen` command prints the
// text of every active, enabled Text.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
