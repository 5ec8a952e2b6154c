/*
 * Defines the state-machine signals for a calendar day click, a level start request and a
 * level-started notice, plus the level select screen. The screen wraps a venue and mode in a
 * StartLevelSignal sent through the game logic, and calls ReturnToMenu when Escape is pressed.
 */
using UnityEngine;
using Engine.Systems;
using Engine.Systems.FSM;
using Engine.Messaging;

public class CalendarDayClickedSignal : IStateSignal
{
    public readonly CalendarWeekdays Day;

	public CalendarDayClickedSignal(CalendarWeekdays day)
	{
		Day = day;
	}
}

public class StartLevelSignal : IStateSignal
{
	public readonly LTVenue Venue;
    public readonly LTGameMode Mode;

	public StartLevelSignal(LTVenue venue, LTGameMode mode)
	{
		this.Venue = venue;
        Mode = mode;
	}
}

public class LevelStartedSignal : IStateSignal {}

public class LevelSelectScreen : MonoBehaviour, IUIScreen
{
    public void InitScreen()
    {
    }

    public void ReturnToMenu()
    {
        Debug.Log("Not Implemented.");
    }

    // Starts level when the play button is clicked with the selected level
	public void StartLevel(LTVenue venue, LTGameMode mode)
	{
		ZenriVik.LTGame.Instance.GameLogic.SendSignal(new StartLevelSignal(venue, mode));
	}

    private void Update()
    {
        // GetKeyDown is true only on the frame of the press, so holding Escape calls ReturnToMenu
        // once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ReturnToMenu();
        }
    }
}
