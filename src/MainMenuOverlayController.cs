using System;
using UnityEngine;

/// <summary>
/// The main menu's overlay: Show opens it at an option, highlighting that option and showing only
/// its page (whose IUIScreen parts are initialised) with the cursor on its first choice, and Hide
/// closes it, giving the cursor back.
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

    /// <summary>
    /// The event system's selection before the overlay opened, given back when it closes.
    /// </summary>
    private GameObject m_menuSelection;

    public void Show(OverlayMenuOptions option)
    {
        if (!IsOpen && UnityEngine.EventSystems.EventSystem.current != null)
        {
            m_menuSelection = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        }
        IsOpen = true;
        Overlay.SetActive(true);
        if (Options != null)
        {
            Options.Selection = option;
        }
        ShowPage(Pages, page => page.Screen, page => page.Option == option);
        // The menu cursor starts on the first choice shown.
        var first = Overlay.GetComponentInChildren<UnityEngine.UI.Selectable>();
        if (first != null)
        {
            first.Select();
        }
    }

    public void Hide()
    {
        if (IsOpen && m_menuSelection != null)
        {
            m_menuSelection.GetComponent<UnityEngine.UI.Selectable>().Select();
        }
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
