/*
 * Keeps one persistent game controller that holds the player's counters and weapon state, restores
 * level-lock flags from saved preferences, and loads scenes. It talks to the rest of the game
 * almost entirely through GameEventManager: OnEnable adds its handlers, OnDisable removes them,
 * and it replies by raising events such as GameOver, GameTriesUpdate, and the audio and
 * weapon-lock events. Awake keeps the first instance across scene loads and destroys any later
 * one. Scene changes run as coroutines that wait one second before loading. The level to load and
 * its lock state come from static fields on MenuManager.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the first instance; a later GameManager destroys itself.
	/// </summary>
	public static GameManager instance = null;
	
	/// <summary>
	/// When true, Start clears the saved initial-state flag, so the first-run block runs again and
	/// relocks levels 2 to 8 unless unlockAllLevels then unlocks them.
	/// </summary>
	public bool resetGameState;
	
	// gameZone
	public int gameZone = 0;
	
	//General
	public bool simulateTouch = false;
	public bool skipLoadScreens = true; 
	public bool allowAllWeapons = true;
	public bool unlockAllLevels = true;
	
	// ScoreKeeping
	public int playerScore = 15;
	/// <summary>
	/// Handlers clamp score, lives and tries to 0–15, 0–10 and 0–15. OnGameRestart resets them to
	/// these same starting values, so change both places together.
	/// </summary>
	public int playerLives = 10;
	public int playerTries = 15;	
	
	// Weapon Info
	public int dartThrows = 99;
	/// <summary>
	/// Handlers give axe and saw throws a floor of 0. No handler here changes dartThrows;
	/// OnWeaponSet only reads it and OnGameRestart resets it.
	/// </summary>
	public int axeThrows = 60;
	public int sawThrows = 40;	
	public int weaponType = 1; //1 = dart, 2 = axe, 3 = saw

	/// <summary>
	/// Each addition here must stay paired with a removal in OnDisable, or a destroyed instance
	/// stays on a static event.
	/// </summary>
	void OnEnable ()
	{
		GameEventManager.GameStart += OnLoadGame;
		GameEventManager.GameRestart += OnGameRestart;
		GameEventManager.GameLivesUpdate += OnLivesUpdate;
		GameEventManager.GameScoreUpdate += OnScoreUpdate;
		GameEventManager.GameWeaponAxeThrowsUpdate += OnWeaponAxeThrowsUpdate;
		GameEventManager.GameWeaponSawThrowsUpdate += OnWeaponSawThrowsUpdate;
		GameEventManager.GameZonesUpdate += OnZonesUpdate;
		GameEventManager.GameMenu += OnLoadMenu;
		GameEventManager.WeaponSet += OnWeaponSet;
		GameEventManager.GameTriesUpdate += OnTriesUpdate;
	}
	
	void OnDisable ()
	{
		GameEventManager.GameStart -= OnLoadGame;
		GameEventManager.GameRestart -= OnGameRestart;
		GameEventManager.GameLivesUpdate -= OnLivesUpdate;
		GameEventManager.GameScoreUpdate -= OnScoreUpdate;
		GameEventManager.GameWeaponAxeThrowsUpdate -= OnWeaponAxeThrowsUpdate;
		GameEventManager.GameWeaponSawThrowsUpdate -= OnWeaponSawThrowsUpdate;
		GameEventManager.GameZonesUpdate -= OnZonesUpdate;
		GameEventManager.GameMenu -= OnLoadMenu;
		GameEventManager.WeaponSet -= OnWeaponSet;
		GameEventManager.GameTriesUpdate -= OnTriesUpdate;
	}

	/// <summary>
	/// A second GameManager is destroyed and returns early, so instance keeps pointing at the first
	/// one.
	/// </summary>
	void Awake ()
	{
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		// Keeps this object through the Application.LoadLevel calls below, so its counters and
		// handlers carry over between scenes.
		DontDestroyOnLoad (instance);
	}

	void Start ()
	{
		// With skipLoadScreens set, audio stops and GameMenu fires, and this same object handles
		// GameMenu by starting LoadMenu.
		if (skipLoadScreens) {
			GameEventManager.TriggerAudioStop ();
			GameEventManager.TriggerGameMenu ();
		} else {
			GameEventManager.TriggerScreenLoadScreens ();
		}
		
		// Must run before the read below, so that the following GetBool sees the cleared flag and
		// the first-run block runs.
		if (resetGameState) {
			PlayerPrefsX.setInitialState = false;
			PlayerPrefsX.SetBool ("iniState", PlayerPrefsX.setInitialState);
		}
	
		// First-run block: if the saved flag is false, levels 2 to 8 are marked locked and the
		// flag is saved true, so later starts skip this block.
		PlayerPrefsX.setInitialState = PlayerPrefsX.GetBool ("iniState");
		if (!PlayerPrefsX.setInitialState) {
		
			PlayerPrefsX.SetBool ("iniState", true);
			
			MenuManager.level2Locked = true;
			PlayerPrefsX.SetBool ("level2IsLocked", MenuManager.level2Locked);	

			MenuManager.level3Locked = true;
			PlayerPrefsX.SetBool ("level3IsLocked", MenuManager.level3Locked);	

			MenuManager.level4Locked = true;
			PlayerPrefsX.SetBool ("level4IsLocked", MenuManager.level4Locked);
			
			MenuManager.level5Locked = true;
			PlayerPrefsX.SetBool ("level5IsLocked", MenuManager.level5Locked);	

			MenuManager.level6Locked = true;
			PlayerPrefsX.SetBool ("level6IsLocked", MenuManager.level6Locked);

			MenuManager.level7Locked = true;
			PlayerPrefsX.SetBool ("level7IsLocked", MenuManager.level7Locked);	

			MenuManager.level8Locked = true;
			PlayerPrefsX.SetBool ("level8IsLocked", MenuManager.level8Locked);	
		}
		
		// Runs after the first-run block and overrides it. On a first run with unlockAllLevels
		// true, each level is written locked and then at once unlocked.
		if (unlockAllLevels) {
		
			MenuManager.level2Locked = false;
			PlayerPrefsX.SetBool ("level2IsLocked", MenuManager.level2Locked);	

			MenuManager.level3Locked = false;
			PlayerPrefsX.SetBool ("level3IsLocked", MenuManager.level3Locked);	

			MenuManager.level4Locked = false;
			PlayerPrefsX.SetBool ("level4IsLocked", MenuManager.level4Locked);
			
			MenuManager.level5Locked = false;
			PlayerPrefsX.SetBool ("level5IsLocked", MenuManager.level5Locked);	

			MenuManager.level6Locked = false;
			PlayerPrefsX.SetBool ("level6IsLocked", MenuManager.level6Locked);

			MenuManager.level7Locked = false;
			PlayerPrefsX.SetBool ("level7IsLocked", MenuManager.level7Locked);	

			MenuManager.level8Locked = false;
			PlayerPrefsX.SetBool ("level8IsLocked", MenuManager.level8Locked);	
		}
		
		// Reloads every flag from preferences, so MenuManager matches what was saved whichever of
		// the blocks above ran.
		MenuManager.level2Locked = PlayerPrefsX.GetBool ("level2IsLocked");
		MenuManager.level3Locked = PlayerPrefsX.GetBool ("level3IsLocked");
		MenuManager.level4Locked = PlayerPrefsX.GetBool ("level4IsLocked");		
		MenuManager.level5Locked = PlayerPrefsX.GetBool ("level5IsLocked");
		MenuManager.level6Locked = PlayerPrefsX.GetBool ("level6IsLocked");
		MenuManager.level7Locked = PlayerPrefsX.GetBool ("level7IsLocked");
		MenuManager.level8Locked = PlayerPrefsX.GetBool ("level8IsLocked");	

		// Applied on every start, in windowed mode because the last argument is false.
		Screen.SetResolution (1136, 640, false);
	}
	
	public void OnLoadGame ()
	{
		StartCoroutine (LoadGame ());
	}

	/// <summary>
	/// Stops audio and waits one second, then starts game music at volume 0.1 and loads a scene.
	/// Level 1 always loads; levels 2 to 8 load only when unlocked. Example: menuLevelSelect 3 with
	/// level3Locked true starts the music but loads no scene, and any value outside 1 to 8 does the
	/// same.
	/// </summary>
	IEnumerator LoadGame ()
	{
		GameEventManager.TriggerScreenFadeDestroy ();
		GameEventManager.TriggerAudioStop ();
		MusicManager.instance.loopFromLoad = false;
		yield return new WaitForSeconds (1);
		GameEventManager.TriggerAudioMusicPlay (MusicManager.instance.gameMusic, 0.1f, true);
		GameEventManager.TriggerButtonRelease ();

		if (MenuManager.menuLevelSelect == 1) {
			Application.LoadLevel ("SewerDay");
		}

		if (MenuManager.menuLevelSelect == 2 && !MenuManager.level2Locked) {
			Application.LoadLevel ("SewerNight");
		}

		if (MenuManager.menuLevelSelect == 3 && !MenuManager.level3Locked) {
			Application.LoadLevel ("AlleyWay_Day");
		}

		if (MenuManager.menuLevelSelect == 4 && !MenuManager.level4Locked) {
			Application.LoadLevel ("AlleyWay_Night");
		}
		
		if (MenuManager.menuLevelSelect == 5 && !MenuManager.level5Locked) {
			Application.LoadLevel ("City_Day");
		}

		if (MenuManager.menuLevelSelect == 6 && !MenuManager.level6Locked) {
			Application.LoadLevel ("City_Night");
		}

		if (MenuManager.menuLevelSelect == 7 && !MenuManager.level7Locked) {
			Application.LoadLevel ("Warehouse");
		}

		if (MenuManager.menuLevelSelect == 8 && !MenuManager.level8Locked) {
			Application.LoadLevel ("Industrial_Room");
		}		
			
		yield return null;
	}
	
	public void OnLoadMenu ()
	{
		StartCoroutine (LoadMenu ());
	}
	
	/// <summary>
	/// Uses the same one-second delay as LoadGame, then plays menu music at volume 0.9 and loads
	/// _Menu with no lock check.
	/// </summary>
	IEnumerator LoadMenu ()
	{
		yield return new WaitForSeconds (1);
		GameEventManager.TriggerAudioMusicPlay (MusicManager.instance.menuMusic, 0.9f, true);
		Application.LoadLevel ("_Menu");
		yield return null;
	}

	/// <summary>
	/// Reads the weapon from GameButtons.weaponNumber (0, 1 or 2; any other value does nothing) and
	/// raises its select event. It then sends that weapon's remaining throws as the new tries
	/// count, which OnTriesUpdate clamps to 15, so dart's 99 is stored as 15.
	/// </summary>
	public void OnWeaponSet ()
	{
		switch (GameButtons.weaponNumber) {
		case 0:
			GameEventManager.TriggerWeaponLockIconOff ();		
			GameEventManager.TriggerWeaponSelectDart ();
			GameEventManager.TriggerGameTriesUpdate (dartThrows);
			weaponType = 1;
			break;
		case 1:
			GameEventManager.TriggerWeaponSelectAxe ();
			GameEventManager.TriggerGameTriesUpdate (axeThrows);
			
			// For axe and saw, the level picks the lock icon and weaponType. Levels 3–4 give 2,
			// levels 5 and up give 3, and levels below 3 show the lock and set 1. Example: an axe
			// on level 6 sets weaponType 3.
			if (MenuManager.menuLevelSelect > 2 && MenuManager.menuLevelSelect < 5) {
				GameEventManager.TriggerWeaponLockIconOff ();		
				weaponType = 2;
			} else if (MenuManager.menuLevelSelect > 4) {
				GameEventManager.TriggerWeaponLockIconOff ();		
				weaponType = 3;
			} else if (MenuManager.menuLevelSelect < 3) {
				GameEventManager.TriggerWeaponLockIconOn ();
				weaponType = 1;
			}
			
			// allowAllWeapons overrides the level choice: the icon is turned off and weaponType
			// becomes 2. On levels below 3, the lock icon is raised and then cleared within the
			// same call.
			if (allowAllWeapons) {	
				GameEventManager.TriggerWeaponLockIconOff ();		
				weaponType = 2;
			}
			break;
		case 2:		
			GameEventManager.TriggerWeaponSelectSaw ();
			GameEventManager.TriggerGameTriesUpdate (sawThrows);
			if (MenuManager.menuLevelSelect > 2 && MenuManager.menuLevelSelect < 5) {
				GameEventManager.TriggerWeaponLockIconOff ();		
				weaponType = 2;
			} else if (MenuManager.menuLevelSelect > 4) {
				GameEventManager.TriggerWeaponLockIconOff ();		
				weaponType = 3;
			}  else if (MenuManager.menuLevelSelect < 3) {
				GameEventManager.TriggerWeaponLockIconOn ();
				weaponType = 1;
			}
			
			// The same override for the saw, ending with weaponType 3.
			if (allowAllWeapons) {	
				GameEventManager.TriggerWeaponLockIconOff ();		
				weaponType = 3;
			}
			break;			
		}
	}

	/// <summary>
	/// Restores the field initialisers' starting values. It leaves level-lock flags and saved
	/// preferences untouched.
	/// </summary>
	public void OnGameRestart ()
	{
		playerScore = 15;
		playerLives = 10;
		playerTries = 15;
		gameZone = 0;
		
		weaponType = 1;
		dartThrows = 99;
		axeThrows = 60;
		sawThrows = 40;
	}
	
	public void OnTriesUpdate (int amount)
	{ 
		// Replaces the count instead of adding to it. Example: 60 axe throws arrive as 60 and are
		// stored as 15.
		playerTries = amount;	
		playerTries = Mathf.Clamp (playerTries, 0, 15);
	}	
	
	public void OnLivesUpdate (int amount)
	{ 
		// Lives change by a delta. Example: 2 lives plus -5 gives -3, which is clamped to 0 and
		// raises GameOver. An update of 0 while lives are already 0 raises GameOver again.
		playerLives += amount;	
		playerLives = Mathf.Clamp (playerLives, 0, 10);

		if (playerLives == 0) {
			GameEventManager.TriggerGameOver ();
		}
	}
	
	public void OnWeaponAxeThrowsUpdate (int amount)
	{ 
		// A delta with a floor of 0 and no ceiling. The result is then sent as GameTriesUpdate,
		// which this object also handles, so playerTries becomes that count capped at 15 before
		// this method returns.
		axeThrows += amount;
		
		if (axeThrows <= 0) {
			axeThrows = 0;
		}
		GameEventManager.TriggerGameTriesUpdate (axeThrows);
	}	
	
	public void OnWeaponSawThrowsUpdate (int amount)
	{ 
		sawThrows += amount;
		
		if (sawThrows <= 0) {
			sawThrows = 0;
		}
		
		GameEventManager.TriggerGameTriesUpdate (sawThrows);
	}		
	
	public void OnScoreUpdate (int amount)
	{ 
		// Example: score 14 plus 5 clamps to 15, and 3 plus -7 clamps to 0.
		playerScore = Mathf.Clamp (playerScore + amount, 0, 15);
	}	
	
	public void OnZonesUpdate (int amount)
	{ 
		// The zone moves by the delta and stays within 0 to 8. Example: zone 7 plus 3 clamps to 8.
		gameZone = Mathf.Clamp (gameZone + amount, 0, 8);
	}
	
// LINKS	
	
	public void ClickedLanlaZaGames ()
	{
		// Each of these methods opens a fixed web address through Application.OpenURL, which hands
		// it to the platform.
		Application.OpenURL ("http://www.studio-one.example");
	}
	
	public void ClickedJaldevia ()
	{
		Application.OpenURL ("http://www.publisher-two.example");
	}

	public void ClickedObtaVik ()
	{
		Application.OpenURL ("http://www.developer-three.example");
	}	
	
	public void ClickedITunesStoreLink ()
	{
		Application.OpenURL ("https://itunes.apple.com/us/app/zombdart-2/id000000000?mt=8");
	}
	
	public void ClickedBratalin ()
	{
		Application.OpenURL ("http://www.partner-four.example");
	}
}
