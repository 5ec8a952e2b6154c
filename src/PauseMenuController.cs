using System;
using UnityEngine;

/// <summary>
/// The in-game pause overlay: Show opens it at the pause list or at a page, and Hide closes it.
/// </summary>
public class PauseMenuController : MonoBehaviour
{
    public enum PauseMenuFocus
    {
        None,
        PauseMenu,
    }

    [Serializable]
    public class Page
    {
        public PauseMenuOptions Option;
        public GameObject Screen;
    }

    /// <summary>
    /// Active while the overlay is open; the pause list shows when no page is asked for.
    /// </summary>
    public GameObject Overlay;
    public GameObject PauseList;
    public Page[] Pages = new Page[0];

    public bool IsOpen { get; private set; }

    public PauseMenuFocus CurrentFocus
    {
        get { return IsOpen ? PauseMenuFocus.PauseMenu : PauseMenuFocus.None; }
    }

    public void Show()
    {
        Open(null);
    }

    public void Show(PauseMenuOptions option)
    {
        Open(option);
    }

    public void Hide()
    {
        IsOpen = false;
        Overlay.SetActive(false);
    }

    void Open(PauseMenuOptions? option)
    {
        IsOpen = true;
        Overlay.SetActive(true);
        if (PauseList != null)
        {
            PauseList.SetActive(option == null);
        }
        MainMenuOverlayController.ShowPage(Pages, page => page.Screen, page => page.Option == option);
        // The menu cursor starts on the first choice shown.
        var first = Overlay.GetComponentInChildren<UnityEngine.UI.Selectable>();
        if (first != null)
        {
            first.Select();
        }
    }
}
