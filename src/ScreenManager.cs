/*
 * Plays the start-up splash sequence and serves screen fades and a blood effect on
 * GameEventManager events. One instance is kept across scene loads through the static instance
 * slot. The splash coroutine cross-fades a full-screen cover sprite between black and clear with
 * TweenColor, swapping which screen is active while the cover is black, and then raises the menu
 * event. The camera fades use iTween's camera-fade overlay.
 */
using UnityEngine;
using System.Collections;

public class ScreenManager : MonoBehaviour 
{
	public GameObject logoScreen;
	public GameObject lanlaZaScreen;
	public GameObject creditScreen;
	public GameObject coverScreen;
	public GameObject bloodFX;
	
	public float yieldStart = 7.0f;
	public float yieldBetweenScreens = 5.0f;
	
	
    public static ScreenManager instance = null;
	
	void OnEnable() 
	{
		GameEventManager.ScreenLoadScreens += OnLoadScreens;
		GameEventManager.ScreenFadeIn += OnCoverFadeIn;
		GameEventManager.ScreenFadeOut += OnCoverFadeOut;
		GameEventManager.ScreenFadeDestroy += OnCoverFadeDestroy;
		GameEventManager.EffectsScreenBlood += OnMakeBloodSplat;
		GameEventManager.UISpriteTweenColor += OnUISpriteTweenColor;
	}
	
	void OnDisable() 
	{
		GameEventManager.ScreenLoadScreens -= OnLoadScreens;
		GameEventManager.ScreenFadeIn -= OnCoverFadeIn;
		GameEventManager.ScreenFadeOut -= OnCoverFadeOut;
		GameEventManager.ScreenFadeDestroy -= OnCoverFadeDestroy;
		GameEventManager.EffectsScreenBlood -= OnMakeBloodSplat;
		GameEventManager.UISpriteTweenColor -= OnUISpriteTweenColor;
		iTween.CameraFadeDestroy();
	}		
	
	/// <summary>
	/// The first instance claims the slot and persists; any later copy destroys its own object.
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
	}
	
	void Start()
	{
		// Initialize the images
		logoScreen.active = true;
		creditScreen.active = false;
		lanlaZaScreen.active = false;
	}
	
	// Opening sequence for game start up sequence
	public void OnLoadScreens()
	{
		StartCoroutine(OnOpenLoadScreens());
	}
	
	/// <summary>
	/// Timeline: reveal the logo over 3 s and hold until 6 s, fade to black in 1 s, swap to the
	/// second screen, reveal and hold 5 s, go black, swap to credits, reveal and hold 5 s, go
	/// black, and 2 s later hide the credits and open the menu, about 20 s in all.
	/// </summary>
	public IEnumerator OnOpenLoadScreens()
	{		

		GameEventManager.TriggerUISpriteColor(coverScreen, 3.0f, Color.black, Color.clear);		
		yield return new WaitForSeconds(6);		
		GameEventManager.TriggerUISpriteColor(coverScreen, 1.0f, Color.clear, Color.black);		
		yield return new WaitForSeconds(1f);
		// Screens change only while the cover is black, one second after each fade-out starts.
		logoScreen.active = false;
		lanlaZaScreen.active = true;
		GameEventManager.TriggerUISpriteColor(coverScreen, 1.0f, Color.black, Color.clear);
		yield return new WaitForSeconds(5f);
		GameEventManager.TriggerUISpriteColor(coverScreen, 1.0f, Color.clear, Color.black);
		yield return new WaitForSeconds(1f);
		creditScreen.active = true;
		lanlaZaScreen.active = false;
		GameEventManager.TriggerUISpriteColor(coverScreen, 1.0f, Color.black, Color.clear);
		yield return new WaitForSeconds(5f);
		GameEventManager.TriggerUISpriteColor(coverScreen, 1.0f, Color.clear, Color.black);
		yield return new WaitForSeconds(2f);
		creditScreen.active = false;		
		GameEventManager.TriggerGameMenu();
		
		iTween.CameraFadeDestroy();
		
		yield return null;
	}	
	
	public void OnCoverFadeIn()
	{
		StartCoroutine(CoverFadeIn());
	}
	
	public void OnCoverFadeOut()
	{
		StartCoroutine(CoverFadeOut());
	}
	
	public void OnCoverFadeDestroy()
	{
		iTween.CameraFadeDestroy();
	}
	
	IEnumerator CoverFadeIn()
	{
		// Waits yieldStart seconds, then fades the camera overlay to full (1) over 3 seconds; the
		// overlay is left in place.
		yield return new WaitForSeconds(yieldStart);
		iTween.CameraFadeAdd();
		
        iTween.CameraFadeTo(1, 3);
		
		yield return new WaitForSeconds(yieldBetweenScreens);	
	}	
	
	IEnumerator CoverFadeOut()
	{
		yield return new WaitForSeconds(yieldStart);
		iTween.CameraFadeAdd();
		
        iTween.CameraFadeTo(0, 3);
		
		yield return new WaitForSeconds(yieldBetweenScreens);	
		
		iTween.CameraFadeDestroy();
		
		yield return null;
	}	
	
	public void OnMakeBloodSplat()
	{
		Instantiate(bloodFX, Vector3.zero, Quaternion.identity);
	}
	
	public void OnUISpriteTweenColor(GameObject uiSpriteGO, float fadeTime, Color fromColor, Color toColor)
	{
		// Sprites without a TweenColor are ignored.
		TweenColor uiTweenColor = uiSpriteGO.GetComponent<TweenColor>();
		if(uiTweenColor !=null)
		{
			uiTweenColor.from = fromColor;
			uiTweenColor.to = toColor;
			uiTweenColor.duration = fadeTime;
			uiTweenColor.Reset();
			uiTweenColor.Play(true);
		}
	}
}
