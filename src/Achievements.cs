/*
 * Tracks which game achievements the local player has unlocked and reports unlocks and progress
 * through GameService. Each int constant keys one AchievementData in a fixed table.
 * LoadAchievements marks entries unlocked from the service's completed list, and UnlockAchievement
 * reports only entries not yet marked. Calling LoadAchievements first keeps achievements already
 * earned in earlier sessions from being reported again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Achievement data contains all the current achievement ids and whether local player has unlocked them
/// </summary>
public class AchievementData
{
	public string androidId;
	public string iosId;
	public bool unlocked;
	
	public AchievementData(string androidId, string iosId)
	{
		this.androidId = androidId;
		this.iosId = iosId;
		// Starts locked; only SetUnlockStatus changes it, from LoadAchievements or
		// UnlockAchievement.
		this.unlocked = false;

	}

	public string GetPlatformId()
	{
		// Always returns androidId, so reporting and matching loaded results both use the first
		// constructor argument, e.g. "ACHIEVEMENT_ID_OVERKILL".
		return androidId;
	}

	public void SetUnlockStatus(bool isUnlocked)
	{
		unlocked = isUnlocked;
	}
}

/// <summary>
/// this class has reference to all the achievements local players can earn
/// call unlockAchievement with the enum id defined below to unlock the achievement, the achievement wont unlock more than once
/// </summary>
public static class Achievements
{
	public const int A_HAVING_A_BALL = 0;
	public const int A_OVERKILL = 1;
	public const int A_CLASS_ACT = 2;
	public const int A_DEFENDER = 3;
	public const int A_SENDING_A_MESSAGE = 4;
	public const int A_KING_OF_THE_HILL = 5;
	public const int A_LEADING_THE_WAY = 6;
	public const int A_TRIAL_BY_FIRE = 7;
	public const int A_PREPARE_FOR_TROUBLE = 8;
	public const int A_BALL_DESTROYER = 9;
	public const int A_PROFESSIONAL_JUGGLING = 10;
	public const int A_HAMMER_TIME = 11;
	public const int A_VARIETY_PACK = 12;
	public const int A_BIRD_WATCHING = 13;
	public const int A_THATS_NUTS = 14;
	public const int A_GOODBYE_MY_LOVE = 15;
	public const int A_FEELS_BAD_MAN = 16;
	public const int A_SWING_AND_A_MISS = 17;
	public const int A_PAY_ATTENTION = 18;
    

	/// <summary>
	/// Keys are the A_ constants 0 to 18; an id outside this table is ignored by both reporting
	/// methods.
	/// </summary>
	static readonly Dictionary<int, AchievementData> _achievements = new Dictionary<int, AchievementData>() 
	{ 
		{A_HAVING_A_BALL, new AchievementData("ACHIEVEMENT_ID_HAVING_A_BALL", "HavingABall")},
		{A_OVERKILL, new AchievementData("ACHIEVEMENT_ID_OVERKILL", "Overkill")},
		{A_CLASS_ACT, new AchievementData("ACHIEVEMENT_ID_CLASS_ACT", "ClassAct")},
		{A_DEFENDER, new AchievementData("ACHIEVEMENT_ID_DEFENDER", "Defender")},
		{A_SENDING_A_MESSAGE, new AchievementData("ACHIEVEMENT_ID_SENDING_A_MESSAGE", "SendingAMessage")},
		{A_KING_OF_THE_HILL, new AchievementData("ACHIEVEMENT_ID_KING_OF_THE_HILL", "KingOfTheHill")},
		{A_LEADING_THE_WAY, new AchievementData("ACHIEVEMENT_ID_LEADING_THE_WAY", "LeadingTheWay")},
		{A_TRIAL_BY_FIRE, new AchievementData("ACHIEVEMENT_ID_TRIAL_BY_FIRE", "TrialByFire")},
		{A_PREPARE_FOR_TROUBLE, new AchievementData("ACHIEVEMENT_ID_PREPARE_FOR_TROUBLE", "PrepareForTrouble")},
		{A_BALL_DESTROYER, new AchievementData("ACHIEVEMENT_ID_BALL_DESTROYER", "BallDestroyer")},
		{A_PROFESSIONAL_JUGGLING, new AchievementData("ACHIEVEMENT_ID_PROFESSIONAL_JUGGLING", "ProfessionalJuggling")},
		{A_HAMMER_TIME, new AchievementData("ACHIEVEMENT_ID_HAMMER_TIME", "HammerTime")},
		{A_VARIETY_PACK, new AchievementData("ACHIEVEMENT_ID_VARIETY_PACK", "VarietyPack")},
		{A_BIRD_WATCHING, new AchievementData("ACHIEVEMENT_ID_BIRD_WATCHING", "BirdWatching")},
		{A_THATS_NUTS, new AchievementData("ACHIEVEMENT_ID_THATS_NUTS", "ThatsNuts")},
		{A_GOODBYE_MY_LOVE, new AchievementData("ACHIEVEMENT_ID_GOODBYE_MY_LOVE", "GoodbyeMyLove")},
		{A_FEELS_BAD_MAN, new AchievementData("ACHIEVEMENT_ID_FEELS_BAD_MAN", "FeelsBadMan")},		
		{A_SWING_AND_A_MISS, new AchievementData("ACHIEVEMENT_ID_SWING_AND_A_MISS", "SwingAndAMiss")},		
		{A_PAY_ATTENTION, new AchievementData("ACHIEVEMENT_ID_PAY_ATTENTION", "PayAttention")},		
	};
	

	public static void LoadAchievements()
	{
		GameService.LoadAchievements((loaded) => { 
			for (int i = 0; i < loaded.Length; ++i)
			{
				// Incomplete entries are skipped, so this never clears an unlocked flag set
				// earlier.
				if (loaded[i].completed)
				{
					// Scans the whole table for each completed result; every entry whose platform
					// id matches is marked.
					foreach (var entry in _achievements)
					{
						if (entry.Value.GetPlatformId() != loaded[i].id)
						{
							continue;
						}
						// Changes only the stored object, not the dictionary's keys, so the
						// foreach keeps enumerating.
						_achievements[entry.Key].SetUnlockStatus(true);
					}
				}
			}
		});
	}

	public static bool ShowAchievementLogs
	{
		get { return true; }
	}
	
	public static void UnlockAchievement(int id)
	{
		if (!_achievements.ContainsKey(id))
			return;
		// Stops repeat reports, so each achievement is sent at most once while this flag stays
		// set.
		if (_achievements[id].unlocked)
			return;
		GameService.ReportAchievement(_achievements[id].GetPlatformId(), 100);
		// Marked locally right after the report call, without waiting for any result from the
		// service.
		_achievements[id].SetUnlockStatus(true);
		// Logs the iosId and the constant, e.g. id 4 gives "Unlocking Achievement: ID4,
		// SendingAMessage".
		if (ShowAchievementLogs)
			Debug.Log (string.Format("<color=green>Unlocking Achievement: ID{1}, {0}</color>",  _achievements[id].iosId, id));
	}

	public static void SetAchievementProgress (int id, double progress)
	{
		if (!_achievements.ContainsKey(id))
			return;
		if (_achievements[id].unlocked)
			return;	
		// Progress is reported as given and never sets the unlocked flag, so a later
		// UnlockAchievement still reports 100.
		GameService.ReportAchievement(_achievements[id].GetPlatformId(), progress);
	}
}
