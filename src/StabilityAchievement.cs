/*
 * Unlocks one of two achievements when the score passes a threshold without any camera shake
 * having happened. Score updates and camera shakes arrive through static events, which are
 * subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;

public class StabilityAchievement : MonoBehaviour
{
    public StabilityAchievements type;

    bool shaken;
    public int amount = 25;

    void Start()
    {
        Subscribe();
    }

    void OnDestroy()
    {
        Unsubscribe();
    }

    void Subscribe()
    {
        MainCamera.OnCameraShake += Shake;
        ScoreKeeper.OnScoreUpdated += CheckAchievement;
    }

    void CheckAchievement(int num)
    {
        // The comparison is strict, so with amount 25 the unlock needs a score of 26. A single
        // shake blocks the unlock for the rest of this object's life.
        if (num > amount && !shaken)
        {
            Achievements.UnlockAchievement(GetAchievement());
        }
    }

    void Unsubscribe()
    {
        MainCamera.OnCameraShake -= Shake;
        ScoreKeeper.OnScoreUpdated -= CheckAchievement;
    }

    void Shake(float duration)
    {
        shaken = true;
    }

    public int GetAchievement()
    {
        switch (type)
        {
            case StabilityAchievements.BirdWatching:
                return Achievements.A_BIRD_WATCHING;

            case StabilityAchievements.Coconuts:
                return Achievements.A_THATS_NUTS;
        }

        // Returns -1 for any type the switch does not match.
        return -1;
    }
}
