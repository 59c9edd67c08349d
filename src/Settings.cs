/*
 * Keeps player settings in static fields that load lazily from PlayerPrefs (ObscuredPrefs for the
 * no-ads flag) and write straight back on every set. Each backing field starts at -1, meaning "not
 * read yet", so storage is read once per run. Setters for music, sound effects and reminders also
 * raise a notification so listeners can react to the change.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Settings
{
	/// <summary>
	/// Any negative value sends the getter back to storage; once a saved or default value is
	/// loaded, it is served from memory.
	/// </summary>
	static float _music = -1;
	static float _soundEffects = -1;
	static ObscuredInt _noAds = -1;
	static int _reminders = -1;
	static float _flourishes = -1f;
	static int _completedTutorial = -1;

	public static Notification OnMusicToggled;
	public static Notification OnSoundEffectsToggled;
	public static Notification OnRemindersToggled;

	public static float Music
	{
		get
		{
			if (_music < 0)
			{
				// With no saved key, music starts at half volume (0.5), while sound effects and
				// flourishes default to 1.
				_music = PlayerPrefs.HasKey("music") ? PlayerPrefs.GetFloat("music") : .5f;
			}
			
			return _music;      
		}
		set
		{
			_music = value;
			PlayerPrefs.SetFloat("music", _music);

			if (OnMusicToggled != null)
			{
				OnMusicToggled();
			}
		}
	}

	public static float SoundEffects
	{
		get
		{
			if (_soundEffects < 0)
			{
				_soundEffects = PlayerPrefs.HasKey("soundFX") ? PlayerPrefs.GetFloat("soundFX") : 1f;
			}
			
			return _soundEffects;      
		}
		set
		{
			_soundEffects = value;
			PlayerPrefs.SetFloat("soundFX", _soundEffects);

			if (OnSoundEffectsToggled != null)
			{
				OnSoundEffectsToggled();
			}
		}
	}

	public static bool NoAds
	{
		get
		{
			if (_noAds < 0)
			{
				_noAds = ObscuredPrefs.GetInt("noAds");
			}

			return _noAds == 1;
		}
		set
		{
			_noAds = value ? 1 : 0;
			ObscuredPrefs.SetInt("noAds", _noAds);
		}
	}

	public static bool Reminders
	{
		get
		{
			if (_reminders < 0)
			{
				// PlayerPrefs.GetInt returns 0 for a missing key, so reminders read as off until
				// they are first set to true.
				_reminders = PlayerPrefs.GetInt("reminders");               
			}  

			return _reminders == 1;
		}
		set
		{
			_reminders = value ? 1 : 0;
			PlayerPrefs.SetInt("reminders", _reminders);

			if (OnRemindersToggled != null)
			{
				OnRemindersToggled();
			}

			// Turning reminders off cancels local notifications. Turning them on schedules the
			// gift notification for the "NextGift" time, or for a default DateTime if no such
			// entry is saved.
			if (!value)
			{
				NotificationManager.CancelLocalNotifcations();
			}
			else
			{
				NotificationManager.SetGiftNotification(TimeKeeper.UnlockTime("NextGift"));
			}
		}
	}

	public static float Flourishes
	{
		get
		{
			if (_flourishes < 0)
			{
				_flourishes = PlayerPrefs.HasKey("flourishes") ? PlayerPrefs.GetFloat("flourishes") : 1f;
			}
			return _flourishes;
		}
		set
		{
			_flourishes = value;
			PlayerPrefs.SetFloat("flourishes", _flourishes);
		}
	}

	public static bool CompletedTutorial
	{
		get
		{
			if (_completedTutorial < 0)
			{
				_completedTutorial = PlayerPrefs.GetInt("completedTutorial");               
			}  

			return _completedTutorial == 1;
		}
		set
		{
			_completedTutorial = value ? 1 : 0;
			PlayerPrefs.SetInt("completedTutorial", _completedTutorial);
		}
	}
}
