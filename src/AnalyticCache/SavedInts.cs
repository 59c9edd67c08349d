/*
 * Integer counters kept in PlayerPrefs by key; a key never set reads 0, so the first Increment
 * stores 1.
 */
using UnityEngine;

namespace AnalyticCache
{
    /// <summary>
    /// Counters kept in PlayerPrefs.
    /// </summary>
    public static class SavedInts
    {
        public static void Increment(string key)
        {
            PlayerPrefs.SetInt(key, Get(key) + 1);
        }

        public static int Get(string key)
        {
            return PlayerPrefs.GetInt(key);
        }
    }
}
