/// <summary>
/// The calendar's days, in order; each day holds one venue of the selected mode.
/// </summary>
public enum CalendarWeekdays
{
    Monday,
    Tuesday,
    Wednesday,
    Thursday,
    Friday,
    Saturday,
    Sunday,
    NextMonday,
}
