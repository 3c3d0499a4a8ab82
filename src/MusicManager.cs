using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour 
{
	public AudioClip logoMusic;
	public AudioClip menuMusic;
	public AudioClip gameMusic;
	private AudioClip playClip;
	[HideInInspector]
	public bool loopFromLoad = true;
	
    public static MusicManager instance = null;
	
	void OnEnable() 
	{
		GameEventManager.AudioStop += OnAudioStop;
		GameEventManager.AudioPlayMusic += OnPlayMusic;
	}
	
	void OnDisable() 
	{
		GameEventManager.AudioStop -= OnAudioStop;
		GameEventManager.AudioPlayMusic -= OnPlayMusic;
	}	
	
	/// <summary>
	/// The first instance takes the static slot, and the object is kept across scene loads; a later
	/// one destroys itself.
	/// </summary>
	void Awake() 
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	    DontDestroyOnLoad(instance);
		
		audio.Stop();
	}
	
	// Use this for initialization
	IEnumerator Start() 
	{
		// Initialize the audio for the opening
		audio.playOnAwake = true;
		audio.loop = false;
		audio.volume = 1f;
		audio.Stop();
		audio.clip = logoMusic;
		audio.Play();
		
		// The logo clip gets 12.5 seconds before the menu music starts, looping at a lower volume.
		yield return new WaitForSeconds(12.5f);
		audio.Stop();
		audio.loop = true;
		audio.volume = 0.6f;
		// Play Menu Music	
		audio.clip = menuMusic;
		audio.Play();
	}
	
	public void OnAudioStop()
	{
		audio.Stop();
	}
	
	public void OnPlayMusic(AudioClip clip, float vol, bool loop)
	{
		// Music requests are ignored while loopFromLoad is true, which is its default.
		if(!loopFromLoad)
		{
			audio.volume = vol;
			audio.clip = clip;
			audio.loop = loop;
			audio.Play();
		}
	}
}
