using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Attached to the audiomanager gameobject, this script controls which audio files are played and when.
/// </summary>
public class AudioManager : MonoBehaviour 
{
	/// <summary>
	/// Amount of audio sources available to put sounds on. more sources must mean more overlapping sounds. The higher the number the more noises we can play A LOT AT ONCE!!!
	/// </summary>
	const int SourceAmount = 10;
	//singleton pattern so we can access the sound effects at anytime around the game.
	static AudioManager _instance;
	
	Dictionary<SoundFX, AudioClip> _soundRegister;
	
	/// <summary>
	/// /all the sources
	/// </summary>
	List<AudioSource> _sources;

	static AudioManager Instance
	{
		get{
			if(_instance == null)
			{
				GameObject o = new GameObject("AudioManager");
				_instance = o.AddComponent<AudioManager>();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Awake this instance of the audio manager, called before game is started.
	/// </summary>
	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(this);
		LoadSounds();
		CreateSources();
	}
	
	/// <summary>
	/// Creates the sound sources. so that we can play multiple sounds at one time instead of blocking and forcing just one to play at a time.
	/// </summary>
	void CreateSources()
	{
		//Create a list of objects
		_sources = new List<AudioSource>();
		for(int i = 0; i < SourceAmount; i++)
		{
			//Adds an audio source component to this gameobject (AudioManager) and adds it to the list
			_sources.Add(this.gameObject.AddComponent<AudioSource>());
		}
	}
	
	/// <summary>
	/// Loads the current sound assets available to to the AudioManager
	/// </summary>
	void LoadSounds()
	{
		_soundRegister = new Dictionary<SoundFX, AudioClip>()
		{
			{SoundFX.Button, Resources.Load<AudioClip>("button")},
			{SoundFX.BallLand, Resources.Load<AudioClip>("ballLand")},
			{SoundFX.ScoreUpdated, Resources.Load<AudioClip>("ScoreUpdated")},
			{SoundFX.Whoosh, Resources.Load<AudioClip>("whoosh")},
			{SoundFX.HammerLift, Resources.Load<AudioClip>("hammerLift")},
			{SoundFX.BallGroan, Resources.Load<AudioClip>("BallGroan")},
			{SoundFX.CartRoll, Resources.Load<AudioClip>("cartRoll")},
			{SoundFX.CoinUpdated, Resources.Load<AudioClip>("coinsUpdated")},
			{SoundFX.CastleHit1, Resources.Load<AudioClip>("castleHit1")},
			{SoundFX.CastleHit2, Resources.Load<AudioClip>("castleHit2")},
			{SoundFX.CastleHit3, Resources.Load<AudioClip>("castleHit3")},
			{SoundFX.CartDestroy, Resources.Load<AudioClip>("cartDestroy")},
			{SoundFX.CrateHit1, Resources.Load<AudioClip>("CrateHit1")},
			{SoundFX.CrateHit2, Resources.Load<AudioClip>("CrateHit2")},
			{SoundFX.CrateHit3, Resources.Load<AudioClip>("CrateHit3")},
			{SoundFX.FanFare, Resources.Load<AudioClip>("fanfare")},
			{SoundFX.GameOver, Resources.Load<AudioClip>("GameOver")},
			{SoundFX.CashRegister, Resources.Load<AudioClip>("CashRegister")},
			{SoundFX.FlagRemove, Resources.Load<AudioClip>("FlagRemoved")},
			{SoundFX.DrumRoll, Resources.Load<AudioClip>("drumRoll")},
			{SoundFX.Present, Resources.Load<AudioClip>("present")},
			{SoundFX.Choir, Resources.Load<AudioClip>("choir")},
			{SoundFX.WhooshIn, Resources.Load<AudioClip>("wooshIn")},
			{SoundFX.WhooshOut, Resources.Load<AudioClip>("WooshOut")},
			{SoundFX.Pause, Resources.Load<AudioClip>("Pause")},
			{SoundFX.UnPause, Resources.Load<AudioClip>("UnPause")},
			{SoundFX.Highscore, Resources.Load<AudioClip>("NewHighscore")},
			{SoundFX.HighscoreIG, Resources.Load<AudioClip>("highscoreIG")},
			{SoundFX.QuestComplete, Resources.Load<AudioClip>("QuestComplete")},
			{SoundFX.HammerClick, Resources.Load<AudioClip>("HammerClick")},
			{SoundFX.HammerTime1, Resources.Load<AudioClip>("hammertime1")},
			{SoundFX.HammerTime2, Resources.Load<AudioClip>("hammertime2")},
			{SoundFX.HammerTime3, Resources.Load<AudioClip>("hammertime3")},
			{SoundFX.HammerTime4, Resources.Load<AudioClip>("hammertime4")},
		};
	}
	
	/// <summary>
	/// Menu's the beep.
	/// </summary>
	public static void MenuBeep()
	{
		PlaySound(SoundFX.Button, 1);
	}
	
	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="sound">Sound.</param>
	/// <param name="volume">Volume.</param>
	public static AudioSource PlaySound(SoundFX sound, float volume = 1)
	{
		return PlaySound(sound, volume, 1);
	}
	
	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="sound">Sound.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	public static AudioSource PlaySound(SoundFX sound, bool loop)
	{
		return PlaySound(sound, 1, 1, loop);
	}
	
	/// <summary>
	/// Plays the sound with delay.
	/// </summary>
	/// <param name="sound">Sound.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="pitch">Pitch.</param>
	/// <param name="delay">Delay.</param>
	public static void PlaySoundWithDelay(SoundFX sound, float volume, float pitch, float delay)
	{
		Instance.DelayAction(delay, ()=>{
			PlaySound(sound, volume, pitch, false);
		});
	}
	
	/// <summary>
	/// Plays the sound with volume adjustment.
	/// </summary>
	/// <param name="sound">Sound.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="pitch">Pitch.</param>
	public static AudioSource PlaySound(SoundFX sound, float volume, float pitch, bool loop = false)
	{
		AudioClip clip = Instance._soundRegister[sound];
		return PlaySound(clip, volume, pitch, loop);
	}

	public static AudioSource PlaySound(AudioClip clip, float volume = 1, float pitch = 1, bool loop = false)
	{
		if(Settings.SoundEffects < 0.01f)
			return null;

		volume *= Settings.SoundEffects;
		AudioSource s = FindAvailableSource();
		if(s == null)
		{
			Debug.Log("No available audio source for sound " + clip.name);
			return null;
		}

		s.volume = volume;
		s.pitch = pitch;
		s.clip = clip;
		s.loop = loop;
		s.Play();
		return s;
	}
	
	static AudioSource FindAvailableSource()
	{
		List<AudioSource> sources = Instance._sources;
		for(int i = 0; i < sources.Count; i++)
		{
			if(sources[i].isPlaying == false)
			{
				return sources[i];
			}
		}
		return null;
	}
	
	void DelayAction(float time, System.Action action)
	{
		StartCoroutine(WaitThenAction(time, action));
	}
	
	IEnumerator WaitThenAction(float time, System.Action action)
	{
		yield return new WaitForSeconds(time);
		if(action != null)
			action();
	}
	
	public static void StopAll()
	{
		for(int i = 0; i < Instance._sources.Count; i++)
		{
			Instance._sources[i].Stop();
		}
	}
}
