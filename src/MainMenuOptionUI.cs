/*
 * Tracks which main menu option is highlighted, mapping each OverlayMenuOptions value to its
 * MainMenuOption view. Setting Selection clears Select on the old view and sets it on the new one,
 * so through this property only one registered view is highlighted at a time. SelectNext and
 * SelectPrevious follow the neighbour links held by the current option's view. Awake registers the
 * six views and starts on Resume.
 */
using Engine;
using System.Collections.Generic;
using UnityEngine;


public class MainMenuOptionUI : MonoBehaviour
{
	/// <summary>
	/// Main Menu Options
	/// </summary>
    public MainMenuOption StartOption;
    public MainMenuOption TutorialOption;
    public MainMenuOption LeaderboardOption;
    public MainMenuOption SettingsOption;
    public MainMenuOption CreditsOption;
	public MainMenuOption QuitOption;

    public OverlayMenuOptions Selection
    {
        set
        {
            // On the first set m_selection is None, which has no entry, so there is no previous
            // view to clear.
            var previous = Button(m_selection);

            if (previous != null)
            {
                previous.Select = false;
            }

            m_selection = value;

            var next = Button(m_selection);
            if (next != null)
            {
                next.Select = true;
            }
        }

        get
        {
            return m_selection;
        }
    }

    public MainMenuOption Button(OverlayMenuOptions option)
    {
        // Returns null for an option that was never registered, and also for one registered with a
        // null view.
        return m_optionsByType.ContainsKey(option) ? m_optionsByType[option] : null;
    }

    public void SelectNext()
    {
        Selection = Button(Selection).NextOption;
    }
    public void SelectPrevious()
    {
        Selection = Button(Selection).PreviousOption;
    }

	void Awake()
	{
        AddOption(OverlayMenuOptions.Resume, StartOption);
        AddOption(OverlayMenuOptions.Tutorial, TutorialOption);
        AddOption(OverlayMenuOptions.Settings, SettingsOption);
        AddOption(OverlayMenuOptions.Leaderboard, LeaderboardOption);
        AddOption(OverlayMenuOptions.Credits, CreditsOption);
        AddOption(OverlayMenuOptions.Quit, QuitOption);
        Selection = OverlayMenuOptions.Resume;
	}
    void AddOption(OverlayMenuOptions option, MainMenuOption view)
    {
        if (view == null)
        {
            Debug.LogWarning("View was null.  Cannot add menu option.");
        }

        if (view != null)
        {
            view.Select = false;
        }
        m_optionsByType.Add(option, view);
    }

    OverlayMenuOptions m_selection = OverlayMenuOptions.None;


    Dictionary<OverlayMenuOptions, MainMenuOption> m_optionsByType = new Dictionary<OverlayMenuOptions, MainMenuOption>();
}
