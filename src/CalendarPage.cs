/*
 * Maps each calendar weekday to a serialized anchor transform, under which CalendarController
 * parents its day UIs and overlays.
 */
using System.Collections.Generic;
using UnityEngine;

public class CalendarPage : MonoBehaviour
{
    [SerializeField] private Transform _mondayPosition;
    [SerializeField] private Transform _tuesdayPosition;
    [SerializeField] private Transform _wednesdayPosition;
    [SerializeField] private Transform _thursdayPosition;
    [SerializeField] private Transform _fridayPosition;
    [SerializeField] private Transform _saturdayPosition;
    [SerializeField] private Transform _sundayPosition;
    [SerializeField] private Transform _nextMondayPosition;

    private readonly Dictionary<CalendarWeekdays, Transform> dic = new Dictionary<CalendarWeekdays, Transform>();

    /// <summary>
    /// The map is filled in Awake, so GetParentTransformForDay throws KeyNotFoundException if
    /// called earlier. Instantiate runs Awake on an active prefab before returning, so the map is
    /// ready right after the page is created.
    /// </summary>
    protected void Awake()
    {
        dic.Add(CalendarWeekdays.Monday, _mondayPosition);
        dic.Add(CalendarWeekdays.Tuesday, _tuesdayPosition);
        dic.Add(CalendarWeekdays.Wednesday, _wednesdayPosition);
        dic.Add(CalendarWeekdays.Thursday, _thursdayPosition);
        dic.Add(CalendarWeekdays.Friday, _fridayPosition);
        dic.Add(CalendarWeekdays.Saturday, _saturdayPosition);
        dic.Add(CalendarWeekdays.Sunday, _sundayPosition);
        dic.Add(CalendarWeekdays.NextMonday, _nextMondayPosition);
    }

    public Transform GetParentTransformForDay(CalendarWeekdays day)
    {
        return dic[day];
    }
}
