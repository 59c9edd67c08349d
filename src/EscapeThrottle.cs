using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used to ensure that polling the escape key will only return once.
/// </summary>
public static class EscapeThrottle
{
    private static DateTime _lastEscapeTime = DateTime.MinValue;
    private static TimeSpan _minimumEscapeBuffer = new TimeSpan(0, 0, 1);

    /// <summary>
    /// Polls escape and checks if it is escape and the time is less than the minimum escape buffer time.
    /// </summary>
    /// <returns></returns>
    public static bool IsEscape()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return false;

        DateTime now = DateTime.UtcNow;
        if (now > _lastEscapeTime + _minimumEscapeBuffer)
        {
            _lastEscapeTime = now;
            return true;
        }
        return false;
    }
}
