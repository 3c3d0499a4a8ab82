/*
 * Drives the level-select menu: eight level panels slide along x with their TweenPosition, parked
 * at x = 1500 and shown at x = 0. Select, next, previous and help events from GameEventManager
 * reach the handlers subscribed in OnEnable. Next and previous step the static menuLevelSelect and
 * call the matching OnInitialize method, which slides the chosen panel in and its shown neighbours
 * out. Each step first disables the touch colliders gathered from parentUI, and levels 2 to 8 read
 * a saved lock flag to show either a padlock or the level button.
 */
using UnityEngine;
using System.Collections;

public class MenuManager : MonoBehaviour 
{
	public GameObject levelButton;
	public GameObject goButton;
	public GameObject helpButton;
	public GameObject helpScreen;
	public GameObject backButton;
	public GameObject nextButton;
	/// <summary>
	/// One panel per level, index = level number minus 1; indices up to 7 are used, so eight are
	/// needed.
	/// </summary>
	public GameObject[] levelObjects;
	/// <summary>
	/// Padlocks for levels 2 to 8, index = level minus 2, e.g. level 8 uses 6.
	/// </summary>
	public GameObject[] lockedObjects;
	public GameObject parentUI;
	/// <summary>
	/// Static, so the chosen level outlives this object; values run from 0 to 8.
	/// </summary>
	public static int menuLevelSelect;
	private TweenPosition[] levelTweens;
	public Collider[] touchColliders;
	
	// Unlockable level booleans
	public static bool level2Locked = true; 
	public static bool level3Locked = true; 
	public static bool level4Locked = true; 
	public static bool level5Locked = true; 
	public static bool level6Locked = true; 
	public static bool level7Locked = true; 
	public static bool level8Locked = true; 
	
#region MENU START

	/// <summary>
	/// Paired with the removals in OnDisable so the static events stop calling a disabled or
	/// destroyed menu.
	/// </summary>
	void OnEnable()
	{
		GameEventManager.GameLevelSelect += OnLevelSelect;
		GameEventManager.GameLevelNext += OnLevelNext;
		GameEventManager.GameLevelPrevious += OnLevelPrevious;
		GameEventManager.GameHelp += OnGameHelp;		
	}
	
	void OnDisable()
	{
		GameEventManager.GameLevelSelect -= OnLevelSelect;
		GameEventManager.GameLevelNext -= OnLevelNext;
		GameEventManager.GameLevelPrevious -= OnLevelPrevious;
		GameEventManager.GameHelp -= OnGameHelp;		
	}

	void Start()
	{
		// Replaces any inspector value and only collects colliders on objects active now, before
		// InitializeStartMenu hides the buttons.
		touchColliders = parentUI.GetComponentsInChildren<Collider>();
		InitializeStartMenu();
	}
		
	// Initialize start menu buttons and interface
	public void InitializeStartMenu()
	{	
		// Always show the go button
		goButton.SetActiveRecursively(true);
		levelButton.SetActiveRecursively(false);
		helpButton.SetActiveRecursively(false);
		backButton.SetActiveRecursively(false);
		nextButton.SetActiveRecursively(false);
		
		// Initial level tween components
		levelTweens = new TweenPosition[levelObjects.Length];
		// Parks every panel at x = 1500, both tween ends included, so no to.x == 0 check passes
		// until a panel has been slid in.
		for (int i = 0; i < levelObjects.Length; i++)
		{
			levelTweens[i] = levelObjects[i].GetComponent<TweenPosition>();
			levelTweens[i].from = new Vector3(1500,0,1);
			levelTweens[i].to = new Vector3(1500,0,1);
			levelObjects[i].transform.position = new Vector3(1500,0,1);
		}
	}
	
#endregion	

#region MENU NEXT & PREVIOUS

	void OnLevelSelect()
	{
		// Select always lands on level 1, which has no lock check.
		menuLevelSelect = 1;
		OnInitializeSewerDay();
	}
	
	void OnLevelNext()
	{
		// First call this to disable the colliders while menu is moving
		SetCollidersDisabled();
		
		// Increment Menu
		menuLevelSelect++;
		// At the cap, Next on level 8 re-runs case 8, replaying both of its slides.
		if (menuLevelSelect > 8)
		{
			// Never go above the level length
			menuLevelSelect = 8;
		}
		
		// Levels 2 to 8 reload their lock flag on each visit; a missing key reads as false, so a
		// level with no saved flag shows as unlocked despite the static true default.
		switch (menuLevelSelect)
		{
		case 1: // Sewer Day
			OnInitializeSewerDay();
			break;
		case 2: // Sewer Night
			OnInitializeSewerNight();
			level2Locked = PlayerPrefsX.GetBool("level2IsLocked");
			CheckLevelLocked(level2Locked, 0);
			break;
		case 3: // Alley Day
			OnInitializeAlleyDay();
			level3Locked = PlayerPrefsX.GetBool("level3IsLocked");
			CheckLevelLocked(level3Locked, 1);
			break;
		case 4: // Alley Night
			OnInitializeAlleyNight();
			level4Locked = PlayerPrefsX.GetBool("level4IsLocked");
			CheckLevelLocked(level4Locked, 2);
			break;
		case 5: // City Day
			OnInitializeCityDay();
			level5Locked = PlayerPrefsX.GetBool("level5IsLocked");
			CheckLevelLocked(level5Locked, 3);
			break;
		case 6: // City Night
			OnInitializeCityNight();
			level6Locked = PlayerPrefsX.GetBool("level6IsLocked");
			CheckLevelLocked(level6Locked, 4);
			break;
		case 7: // Warehouse
			OnInitializeWarehouse();
			level7Locked = PlayerPrefsX.GetBool("level7IsLocked");
			CheckLevelLocked(level7Locked, 5);
			break;
		case 8: // Industrial
			OnInitializeIndustrial();
			level8Locked = PlayerPrefsX.GetBool("level8IsLocked");
			CheckLevelLocked(level8Locked, 6);
			break;
		}
	}
	
	void OnLevelPrevious()
	{
		// First call this to disable the colliders while menu is moving
		SetCollidersDisabled();
		// Decrement Menu
		menuLevelSelect--;
		// The floor is 0 and no case matches it, so Previous from level 1 only disables the
		// colliders and leaves panel 0 shown.
		if (menuLevelSelect < 0)
		{
			menuLevelSelect = 0;
		}
		
		// Same table as OnLevelNext, chosen by the new value: going back from 4 to 3 runs
		// OnInitializeAlleyDay, which slides panel 2 in and panels 1 and 3 out.
		switch (menuLevelSelect)
		{
		case 1: // Sewer Day
			OnInitializeSewerDay();
			break;
		case 2: // Sewer Night
			OnInitializeSewerNight();
			level2Locked = PlayerPrefsX.GetBool("level2IsLocked");
			CheckLevelLocked(level2Locked, 0);
			break;
		case 3: // Alley Day
			OnInitializeAlleyDay();
			level3Locked = PlayerPrefsX.GetBool("level3IsLocked");
			CheckLevelLocked(level3Locked, 1);
			break;
		case 4: // Alley Night
			OnInitializeAlleyNight();
			level4Locked = PlayerPrefsX.GetBool("level4IsLocked");
			CheckLevelLocked(level4Locked, 2);
			break;
		case 5: // City Day
			OnInitializeCityDay();
			level5Locked = PlayerPrefsX.GetBool("level5IsLocked");
			CheckLevelLocked(level5Locked, 3);
			break;
		case 6: // City Night
			OnInitializeCityNight();
			level6Locked = PlayerPrefsX.GetBool("level6IsLocked");
			CheckLevelLocked(level6Locked, 4);
			break;
		case 7: // Warehouse
			OnInitializeWarehouse();
			level7Locked = PlayerPrefsX.GetBool("level7IsLocked");
			CheckLevelLocked(level7Locked, 5);
			break;
		case 8: // Industrial
			OnInitializeIndustrial();
			level8Locked = PlayerPrefsX.GetBool("level8IsLocked");
			CheckLevelLocked(level8Locked, 6);
			break;
		}
	}
	
	/// <summary>
	/// Start view: next and back are shrunk to 0.01 and hidden, help is hidden, and panel 0 slides
	/// out only if it is shown.
	/// </summary>
	void OnInitializeStartMenu()
	{
		// Trigger the UI objects to move to their start points. (hide UI)
		nextButton.transform.localScale = new Vector3(0.01f,0.01f,1);
		backButton.transform.localScale = new Vector3(0.01f,0.01f,1);
		
		nextButton.SetActiveRecursively(false);
		backButton.SetActiveRecursively(false);
		helpButton.SetActiveRecursively(false);
		
		SetCollidersDisabled();
		
		if (levelTweens[0].to.x ==0)
		{
			levelTweens[0].from.x = 0;
			levelTweens[0].to.x = 1500;
			levelTweens[0].Reset();
			levelTweens[0].Play(true);
		}
		
		goButton.SetActiveRecursively(true);		
	}
// Sewer Day
	void OnInitializeSewerDay()
	{
		SetCollidersDisabled();
		
		// True when arriving from the start view or from level 2; otherwise next is already shown
		// and back is hidden.
		if (!nextButton.active || backButton.active)
		{
			nextButton.SetActiveRecursively(true);
			OnUIImageTweenScale(nextButton, new Vector3(0.01f, 0.01f, 1), new Vector3(1,1,1));
			backButton.SetActiveRecursively(false);
			helpButton.SetActiveRecursively(true);
		}
		
		goButton.SetActiveRecursively(false);
		levelButton.SetActiveRecursively(true);
		
		// Only panel 1 can be a shown neighbour, since level 1 is reached from the start view or
		// from level 2.
		if (levelTweens[1].to.x ==0)
		{
			levelTweens[1].from.x = 0;
			levelTweens[1].to.x = 1500;
			levelTweens[1].Reset();
			levelTweens[1].Play(true);
		}
		
		// Initialize selected
		levelTweens[0].from.x = 1500;
		// Reset then Play(true) replays the slide from 1500 to 0, even if the panel was already
		// shown.
		levelTweens[0].to.x = 0;
		levelTweens[0].Reset();
		levelTweens[0].Play(true);		
	}
	// Sewer Night
	void OnInitializeSewerNight()
	{
		SetCollidersDisabled();
		
		if (!backButton.active)
		{
			backButton.SetActiveRecursively(true);
			helpButton.SetActiveRecursively(false);
			OnUIImageTweenScale(backButton, new Vector3(0.01f, 0.01f, 1), new Vector3(1,1,1));
		}
		
		// Only the neighbours of the chosen level are checked; to.x == 0 marks a panel that is
		// shown or sliding in.
		if (levelTweens[0].to.x == 0)
		{
			// Clear out last one
			levelTweens[0].from.x = 0;
			levelTweens[0].to.x = 1500;
			levelTweens[0].Reset();
			levelTweens[0].Play(true);
		}
		
		if (levelTweens[2].to.x == 0)
		{
			// Clear out connecting one
			levelTweens[2].from.x = 0;
			levelTweens[2].to.x = 1500;
			levelTweens[2].Reset();
			levelTweens[2].Play(true);
		}
		
		// Initialize selected
		levelTweens[1].from.x = 1500;
		levelTweens[1].to.x = 0;
		levelTweens[1].Reset();
		levelTweens[1].Play(true);		
	}
	// Alley Day
	void OnInitializeAlleyDay()
	{
		// Levels 3 to 7 share one pattern: for level n, panels n-2 and n slide out if shown and
		// panel n-1 slides in.
		SetCollidersDisabled();
		
		if (levelTweens[1].to.x == 0)
		{
			// Clear out last one
			levelTweens[1].from.x = 0;
			levelTweens[1].to.x = 1500;
			levelTweens[1].Reset();
			levelTweens[1].Play(true);
		}
		
		if (levelTweens[3].to.x == 0)
		{
			// Clear out connecting one
			levelTweens[3].from.x = 0;
			levelTweens[3].to.x = 1500;
			levelTweens[3].Reset();
			levelTweens[3].Play(true);
		}
		
		// Initialize selected
		levelTweens[2].from.x = 1500;
		levelTweens[2].to.x = 0;
		levelTweens[2].Reset();
		levelTweens[2].Play(true);		
	}
	// Alley Night
	void OnInitializeAlleyNight()
	{
		SetCollidersDisabled();
		
		if (levelTweens[2].to.x == 0)
		{
			// Clear out last one
			levelTweens[2].from.x = 0;
			levelTweens[2].to.x = 1500;
			levelTweens[2].Reset();
			levelTweens[2].Play(true);
		}
		
		if (levelTweens[4].to.x == 0)
		{
			// Clear out connecting one
			levelTweens[4].from.x = 0;
			levelTweens[4].to.x = 1500;
			levelTweens[4].Reset();
			levelTweens[4].Play(true);
		}
		
		// Initialize selected
		levelTweens[3].from.x = 1500;
		levelTweens[3].to.x = 0;
		levelTweens[3].Reset();
		levelTweens[3].Play(true);		
	}
	// City Day
	void OnInitializeCityDay()
	{
		SetCollidersDisabled();
		
		if (levelTweens[3].to.x == 0)
		{
			// Clear out last one
			levelTweens[3].from.x = 0;
			levelTweens[3].to.x = 1500;
			levelTweens[3].Reset();
			levelTweens[3].Play(true);
		}
		
		if (levelTweens[5].to.x == 0)
		{
			// Clear out connecting one
			levelTweens[5].from.x = 0;
			levelTweens[5].to.x = 1500;
			levelTweens[5].Reset();
			levelTweens[5].Play(true);
		}
		
		// Initialize selected
		levelTweens[4].from.x = 1500;
		levelTweens[4].to.x = 0;
		levelTweens[4].Reset();
		levelTweens[4].Play(true);		
		nextButton.SetActiveRecursively(true);
	}
	// City Night
	void OnInitializeCityNight()
	{
		SetCollidersDisabled();
		
		if (levelTweens[4].to.x == 0)
		{
			// Clear out last one
			levelTweens[4].from.x = 0;
			levelTweens[4].to.x = 1500;
			levelTweens[4].Reset();
			levelTweens[4].Play(true);
		}
		
		if (levelTweens[6].to.x == 0)
		{
			// Clear out connecting one
			levelTweens[6].from.x = 0;
			levelTweens[6].to.x = 1500;
			levelTweens[6].Reset();
			levelTweens[6].Play(true);
		}
		
		// Initialize selected
		levelTweens[5].from.x = 1500;
		levelTweens[5].to.x = 0;
		levelTweens[5].Reset();
		levelTweens[5].Play(true);	
		nextButton.SetActiveRecursively(true);
	}
	// Warehouse
	void OnInitializeWarehouse()
	{
		SetCollidersDisabled();
		
		// Clear out last one
		if (levelTweens[5].to.x == 0)
		{
			levelTweens[5].from.x = 0;
			levelTweens[5].to.x = 1500;
			levelTweens[5].Reset();
			levelTweens[5].Play(true);
		}
		
		// Clear out connecting one
		if (levelTweens[7].to.x == 0)
		{
			levelTweens[7].from.x = 0;
			levelTweens[7].to.x = 1500;
			levelTweens[7].Reset();
			levelTweens[7].Play(true);
		}
		
		// Initialize selected
		levelTweens[6].from.x = 1500;
		levelTweens[6].to.x = 0;
		levelTweens[6].Reset();
		levelTweens[6].Play(true);	
		// Levels 5 to 7 re-activate next, so stepping back from level 8 restores the button that
		// OnInitializeIndustrial hid.
		nextButton.SetActiveRecursively(true);
	}
	// Industrial
	void OnInitializeIndustrial()
	{
		SetCollidersDisabled();

		// Panel 6 slides out unconditionally because level 8 is only reached from level 7 or by
		// re-running this case.
		nextButton.SetActiveRecursively(false);
		
		// Clear out last one
		levelTweens[6].from.x = 0;
		levelTweens[6].to.x = 1500;
		levelTweens[6].Reset();
		levelTweens[6].Play(true);
		
		// Initialize selected
		levelTweens[7].from.x = 1500;
		levelTweens[7].to.x = 0;
		levelTweens[7].Reset();
		levelTweens[7].Play(true);	
	}
#endregion	
#region MENU COLLIDERS

	/// <summary>
	/// Every menu step only disables touchColliders; this method is the one in this class that
	/// turns them back on.
	/// </summary>
	public void SetCollidersEnabled()
	{
		for (int i = 0; i < touchColliders.Length; i++)
		{
			touchColliders[i].enabled = true;
		}
	}
	
	public void SetCollidersDisabled()
	{
		for (int i = 0; i < touchColliders.Length; i++)
		{
			touchColliders[i].enabled = false;
		}		
	}

#endregion

#region MENU LOCKED

	// So if it IS locked it activates the padlock image, notifying the player they need to find a secret item to unlock
	public void CheckLevelLocked(bool isLocked, int levelIndex)
	{
		// Padlock and level button are set opposite each other, e.g. level 4 locked turns
		// lockedObjects[2] on and levelButton off.
		if (isLocked)
		{
			lockedObjects[levelIndex].SetActiveRecursively(true);
			levelButton.SetActiveRecursively(false);
		}
		else 
		{
			lockedObjects[levelIndex].SetActiveRecursively(false);
			levelButton.SetActiveRecursively(true);
		}
	}

#endregion
#region MENU HELP

	public void OnGameHelp()
	{
		// Each call starts its own coroutine, so pressing Help twice within 10 s runs two
		// overlapping slide sequences.
		StartCoroutine(OnHelp());
	}
	
	IEnumerator OnHelp()
	{
		TweenPosition uiTweenPos = helpScreen.GetComponent<TweenPosition>();
		if(uiTweenPos !=null)
		{
			// With a TweenPosition present, this slides the help screen from y = 1000 to 0 at z =
			// -3, holds it for 10 s, then slides it back; otherwise nothing moves.
			uiTweenPos.from = new Vector3(0,1000,-3);
			uiTweenPos.to = new Vector3(0,0,-3);
			uiTweenPos.Reset();
			uiTweenPos.Play(true);
			
			yield return new WaitForSeconds(10f);
			
			uiTweenPos.from = new Vector3(0,0,-3);
			uiTweenPos.to = new Vector3(0,1000,-3);
			uiTweenPos.Reset();
			uiTweenPos.Play(true);	
		}
	}

#endregion

#region HELPER FUNCTIONS
	public void OnUIImageTweenScale(GameObject uiImage, Vector3 fromScale, Vector3 toScale)
	{
		TweenScale uiScale = uiImage.GetComponent<TweenScale>();
		// Buttons without TweenScale are left unchanged; only x and y of the given scales are
		// used, with z fixed at 1.
		if(uiScale !=null)
		{
			uiScale.from = new Vector3(fromScale.x, fromScale.y, 1);
			uiScale.to = new Vector3(toScale.x, toScale.y, 1);
			uiScale.Reset();
			uiScale.Play(true);
		}
	}
	
#endregion
}
