/*
 * Wraps the local user's saved timestamps, keyed by name and compared against UTC now, and holds a
 * global time scale with a paused flag built on it. SaveTime hands storage to UserAssistant.
 */
using System;
using LANTAVAN.Server;
using UnityEngine;

public static class TimeKeeper
{
    static float _scale = 1f;

	public static bool PastSavedDate(string entry)
	{
        if (!UserAssistant.LocalUser.savedTimes.ContainsKey(entry))
        {
            // A missing entry counts as already past, so anything gated on it is available.
            return true;
        }

        return UserAssistant.LocalUser.savedTimes[entry] < DateTime.UtcNow;
	}

    public static bool HasEntry(string entry)
    {
        return UserAssistant.LocalUser.savedTimes.ContainsKey(entry);
    }

	public static TimeSpan TimeRemaining(string entry)
	{
        if (!UserAssistant.LocalUser.savedTimes.ContainsKey(entry))
        {
            Debug.LogWarning("No entry for " + entry);
            // Missing entries give a zero span, or the default DateTime in UnlockTime below, after
            // a logged warning.
            return new TimeSpan();
        }

        return UserAssistant.LocalUser.savedTimes[entry] - DateTime.UtcNow;
    }

    public static DateTime UnlockTime(string entry)
    {
        if (!UserAssistant.LocalUser.savedTimes.ContainsKey(entry))
        {
            Debug.LogWarning("No entry for " + entry);
            return new DateTime();
        }

        return UserAssistant.LocalUser.savedTimes[entry];
    }
	
	public static void SaveTime(string entry, DateTime time)
	{
        UserAssistant.SetTime(entry, time, null);
	}

    public static bool Paused
    {
        get { return Scale == 0f; }
        // Unpausing always sets the scale to 1, replacing any other scale set earlier.
        set { Scale = value ? 0 : 1; }
    }

    public static float Scale
    {
        get { return _scale; }
        set { _scale = value; }
    }
}
