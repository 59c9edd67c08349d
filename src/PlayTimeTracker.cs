/*
 * Reports time since the latest tracker woke; the start time is static, so every instance shares
 * it.
 */
using UnityEngine;
using System;

public class PlayTimeTracker : MonoBehaviour {
    private static DateTime _startTime;

    public static TimeSpan TotalSessionPlayTime { get { return DateTime.UtcNow - _startTime; } }

    private void Awake() {
        _startTime = DateTime.UtcNow;
    }
}
