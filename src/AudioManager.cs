using UnityEngine;

public class AudioManager : MonoBehaviour 
{
	public static AudioManager instance = null;
  	
	void OnEnable() {
		GameEventManager.AudioPlaySound += OnPlaySound;
	}
	
	void OnDisable() {
		GameEventManager.AudioPlaySound -= OnPlaySound;
	}
  	
	/// <summary>
	/// The first AudioManager becomes instance and survives scene loads; a later one destroys itself.
	/// </summary>
	void Awake()  {
		if(instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
    	    
    		// set this to not be destroyed when reloading scene
    	DontDestroyOnLoad(instance);
    	
    	audio.Stop();
  	}
	
	public void OnPlaySound(AudioClip clip, bool loop) {
		// Stops the previous clip, so only one sound plays at a time.
		audio.Stop();
		audio.clip = null;
		audio.clip = clip;
		audio.loop = loop;
		audio.Play();
	}
}
