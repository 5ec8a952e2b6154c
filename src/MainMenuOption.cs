using UnityEngine;

/// <summary>
/// One entry of the main menu's option list: its highlight follows Select, and it names the
/// options above and below it.
/// </summary>
public class MainMenuOption : MonoBehaviour
{
    public OverlayMenuOptions Option;
    public OverlayMenuOptions NextOption;
    public OverlayMenuOptions PreviousOption;

    /// <summary>
    /// Shown while this option is selected.
    /// </summary>
    public GameObject Highlight;

    public bool Select
    {
        set
        {
            if (Highlight != null)
            {
                Highlight.SetActive(value);
            }
        }
    }
}
