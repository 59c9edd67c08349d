using UnityEngine;

/// <summary>
/// Attached to background audio gameobject, which holds the music track for hammer time
/// </summary>
public class BackgroundAudio : MonoBehaviour 
{
	AudioSource source;
	
	// Use this for initialization
	void Start () 
	{
		source = GetComponent<AudioSource>();
		Settings.OnMusicToggled += SetAudio;
		SetAudio();
	}
	
	void OnDestroy()
	{
		Settings.OnMusicToggled -= SetAudio;
	}
	
	void SetAudio()
	{
		if (Settings.Music > 0.01f) 
		{
			source.volume = Settings.Music;
			if(!source.isPlaying)
				source.Play();
		} 
		else 
		{
			if(source.isPlaying && source.isPlaying)
				source.Stop();
		}
	}

}
