using System;
using LANTAVAN.Server;
using UnityEngine;

/// <summary>
/// Coins given by gifts, quests and videos, and the waits between gifts and between quests.
/// </summary>
public static class Rewards
{
    /// <summary>
    /// Minutes to the next gift for each gift tier; the last one holds for every later tier.
    /// </summary>
    static readonly int[] _giftMinutes = { 5, 15, 60, 180, 480 };

    public const int GiftAmount = 25;
    public const int QuestAmount = 50;
    public const int EarnAmount = 20;

    public static TimeSpan FreeGiftTimeOut
    {
        get
        {
            int tier = Mathf.Clamp(UserAssistant.LocalUser.freeGiftIndex, 0, _giftMinutes.Length - 1);
            return TimeSpan.FromMinutes(_giftMinutes[tier]);
        }
    }

    public static readonly TimeSpan QuestTimeOut = TimeSpan.FromMinutes(30);
}
