/*
 * Turns hovers and clicks on a calendar day slot into CalendarDayMouseOverSignal and
 * CalendarDayClickedSignal broadcasts for that slot's day, but only while the main-menu input
 * context is valid.
 */
using Engine.Messaging;
using Engine.Systems.FSM;
using ZenriVik;
using UnityEngine;

public class CalendarDayInteraction : MonoBehaviour
{
    private CalendarWeekdays _day;
    private UserInputInterface _input;

    protected void OnMouseDown()
    {
        if (_input.Context<MainMenuInputContext>().IsValid)
        {
            LTGame.Broadcast(new CalendarDayClickedSignal(this._day));
        }
    }

    protected void OnMouseEnter()
    {
        if (_input.Context<MainMenuInputContext>().IsValid)
        {
            LTGame.Broadcast(new CalendarDayMouseOverSignal(this._day));
        }
    }

    public static CalendarDayInteraction Create(GameObject parent, CalendarWeekdays day)
    {
        // On an active object, AddComponent runs Awake before returning, so _input is already set
        // when _day is assigned here.
        var newBehaviour = parent.AddComponent<CalendarDayInteraction>();
        newBehaviour._day = day;
        return newBehaviour;
    }

    private void Awake()
    {
        gameObject.EnsureComponent(ref _input);
    }
}

public class CalendarDayMouseOverSignal : IStateSignal
{
    /// <summary>
    /// Carries the hovered day to whatever listens for the signal.
    /// </summary>
    public CalendarWeekdays Day;

    public CalendarDayMouseOverSignal(CalendarWeekdays day)
    {
        this.Day = day;
    }
}
