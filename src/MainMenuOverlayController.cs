using System;
using UnityEngine;

/// <summary>
/// The main menu's overlay: Show opens it at an option, highlighting that option and showing only
/// its page (whose IUIScreen parts are initialised), and Hide closes it.
/// </summary>
public class MainMenuOverlayController : MonoBehaviour
{
    [Serializable]
    public class Page
    {
        public OverlayMenuOptions Option;
        public GameObject Screen;
    }

    /// <summary>
    /// Active while the overlay is open.
    /// </summary>
    public GameObject Overlay;
    public MainMenuOptionUI Options;
    public Page[] Pages = new Page[0];

    public bool IsOpen { get; private set; }

    public void Show(OverlayMenuOptions option)
    {
        IsOpen = true;
        Overlay.SetActive(true);
        if (Options != null)
        {
            Options.Selection = option;
        }
        ShowPage(Pages, page => page.Screen, page => page.Option == option);
    }

    public void Hide()
    {
        IsOpen = false;
        Overlay.SetActive(false);
    }

    /// <summary>
    /// Shows the pages that match and hides the rest; each page shown has its screens initialised.
    /// </summary>
    public static void ShowPage<T>(T[] pages, Func<T, GameObject> screen, Func<T, bool> match)
    {
        foreach (var page in pages)
        {
            bool shown = match(page);
            screen(page).SetActive(shown);
            if (shown)
            {
                foreach (var part in screen(page).GetComponentsInChildren<IUIScreen>(true))
                {
                    part.InitScreen();
                }
            }
        }
    }
}
