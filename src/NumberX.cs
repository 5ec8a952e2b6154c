using System;
using System.Globalization;

/// <summary>
/// Formats numbers of seconds for display.
/// </summary>
public static class NumberX
{
    /// <summary>
    /// Minutes and whole seconds: 75.9 gives "01:15".
    /// </summary>
    public static string ToShortTimeString(float seconds)
    {
        TimeSpan ts = TimeSpan.FromSeconds(seconds);
        return ((int)ts.TotalMinutes).ToString("D2") + ":" + ts.Seconds.ToString("D2");
    }

    /// <summary>
    /// Minutes, seconds and hundredths: 75.25 gives "01:15.25". The whole milliseconds are taken
    /// before the hundredths, as the float 0.35 lies just under 350 ms.
    /// </summary>
    public static string ToTimeString(this float seconds)
    {
        TimeSpan ts = TimeSpan.FromMilliseconds(Math.Round(seconds * 1000.0));
        return ToShortTimeString(seconds) + "." + (ts.Milliseconds / 10).ToString("D2", CultureInfo.InvariantCulture);
    }
}
