using System;

public static class Formating
{
    /// <summary>
    /// Time left as hours:minutes:seconds, e.g. 26:05:09; a past time shows 00:00:00.
    /// </summary>
    public static string FormatDateTime(TimeSpan time)
    {
        if (time < TimeSpan.Zero)
        {
            time = TimeSpan.Zero;
        }

        return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }
}
