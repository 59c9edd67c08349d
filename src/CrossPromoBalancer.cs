using UnityEngine;

/// <summary>
/// Shows a cross promotion every few launches, taking the promotions in turn.
/// </summary>
public static class CrossPromoBalancer
{
    const string LaunchesKey = "CrossPromoLaunches";
    const int LaunchesPerPromotion = 3;

    static int Launches
    {
        get { return PlayerPrefs.GetInt(LaunchesKey); }
    }

    public static void Increment()
    {
        PlayerPrefs.SetInt(LaunchesKey, Launches + 1);
    }

    /// <summary>
    /// Due on every third launch, never the first.
    /// </summary>
    public static void SpawnIfReady()
    {
        int launches = Launches;
        if (launches == 0 || launches % LaunchesPerPromotion != 0)
        {
            return;
        }

        int index = (launches / LaunchesPerPromotion - 1) % CrossPromotions.GetAvailableAmount();
        Debug.Log("Cross promotion due, showing " + index);
        CrossPromotions.Show(index);
    }
}
