/*
 * Keeps the on-screen HUD in step with game state. It subscribes its handlers to GameEventManager
 * events while enabled and drops them when disabled, so it changes only through those event calls.
 * Private counters for level, zones, lives, score and axe and saw throws add up the deltas the
 * events carry, clamp them, and write the result into labels or switch icon and heart objects on
 * and off. OnGameRestart zeroes the counters and takes the life count from the number of hearts,
 * so it has to run before a round's delta updates. Weapon selection cycles an index over the icon
 * array, and the icon handlers show the matching stored throw count.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// The restart and icon handlers read slots 0, 1 and 2 directly, for darts, axes and saws in
	/// that order.
	/// </summary>
	public GameObject[] weaponIcon;
	public GameObject weaponLockedIcon;
	public GameObject resetButton;
	public UILabel txtTries;
	public UILabel txtScore;
	public UILabel txtLevel;
	public UILabel txtLives;
	public UILabel txtZonesMessage;
	public UILabel txtWeaponTitle;
	public GameObject[] zonesComplete;
	/// <summary>
	/// The length of this array sets the starting life count in OnGameRestart.
	/// </summary>
	public GameObject[] heartLives;
	
	/// <summary>
	/// Running totals built by adding event deltas, not values copied from the game.
	/// </summary>
	private int gLevel, gZones, gLives, gScore;
	private int weaponNumSelect;
	private int weaponAxeThrows;
	private int weaponSawThrows;

	/// <summary>
	/// Subscribing here and removing the same handlers in OnDisable means a disabled or destroyed
	/// HUD gets no more event calls.
	/// </summary>
	void OnEnable() {
		GameEventManager.GameRestart += OnGameRestart;
		GameEventManager.GameReset += OnGameReset;
		
		GameEventManager.GameScoreUpdate += OnScoreUpdate;
		GameEventManager.GameLevelUpdate += OnLevelUpdate;
		GameEventManager.GameLivesUpdate += OnLivesUpdate;
		GameEventManager.GameTriesUpdate += OnTriesUpdate;
		GameEventManager.GameZonesUpdate += OnZonesUpdate;
		
		GameEventManager.UILabelGameZoneMessage += OnUILabelZonesText;
		GameEventManager.UIObjectTweenPosition += OnUILabelZonesTweenPosition;
		
		GameEventManager.WeaponSelect += OnWeaponSelect;			
		GameEventManager.GameWeaponAxeThrowsUpdate += OnWeaponAxeThrowsUpdate;		
		GameEventManager.GameWeaponSawThrowsUpdate += OnWeaponSawThrowsUpdate;
		
		GameEventManager.WeaponLockOn += OnWeaponLockedIconOn;
		GameEventManager.WeaponLockOff += OnWeaponLockedIconOff;			
		GameEventManager.WeaponSetDart += OnWeaponDartIconOn;
		GameEventManager.WeaponSetAxe += OnWeaponAxeIconOn;			
		GameEventManager.WeaponSetSaw += OnWeaponSawIconOn;				
	}
	
	void OnDisable() {
		GameEventManager.GameRestart -= OnGameRestart;
		GameEventManager.GameReset -= OnGameReset;
		
		GameEventManager.GameScoreUpdate -= OnScoreUpdate;
		GameEventManager.GameLevelUpdate -= OnLevelUpdate;
		GameEventManager.GameLivesUpdate -= OnLivesUpdate;
		GameEventManager.GameTriesUpdate -= OnTriesUpdate;
		GameEventManager.GameZonesUpdate -= OnZonesUpdate;
		
		GameEventManager.UILabelGameZoneMessage -= OnUILabelZonesText;
		GameEventManager.UIObjectTweenPosition -= OnUILabelZonesTweenPosition;
		
		GameEventManager.WeaponSelect -= OnWeaponSelect;			
		GameEventManager.GameWeaponAxeThrowsUpdate -= OnWeaponAxeThrowsUpdate;	
		GameEventManager.GameWeaponSawThrowsUpdate -= OnWeaponSawThrowsUpdate;
		
		GameEventManager.WeaponLockOn -= OnWeaponLockedIconOn;
		GameEventManager.WeaponLockOff -= OnWeaponLockedIconOff;
		GameEventManager.WeaponSetDart -= OnWeaponDartIconOn;
		GameEventManager.WeaponSetAxe -= OnWeaponAxeIconOn;			
		GameEventManager.WeaponSetSaw -= OnWeaponSawIconOn;		
	}
	
	public void OnGameRestart() {
		resetButton.SetActiveRecursively(false);
		if(weaponIcon.Length > 0) {
			weaponIcon[0].active = true;
			weaponIcon[1].active = false;
			weaponIcon[2].active = false;
		}
		
		// gLives is set to zero here and then replaced by the heart count below.
		gLevel = 0; gZones = 0; gLives = 0; gScore = 0;
		weaponNumSelect = 0; weaponAxeThrows = 0; weaponSawThrows = 0;

		if(zonesComplete.Length > 0) {
			for(var i=0; i < zonesComplete.Length; i++) {
				zonesComplete[i].active = false;
			}
		}
		
		if(heartLives.Length > 0) {
			// With five hearts, gLives becomes 5, every heart is shown and the lives label reads
			// "5".
			gLives = heartLives.Length;
			for(var i=0; i < heartLives.Length; i++) {
				heartLives[i].active = true;
			}
		}
		
		if(txtScore != null)			
			txtScore.text = "0";
			
		if(txtLives != null)			
			txtLives.text = gLives.ToString();	
		
		if(txtLevel != null) 		
			txtLevel.text = "0";
		
		if(txtTries != null)
			txtTries.text = "0";
		
		if(txtWeaponTitle != null)
			txtWeaponTitle.text = "Darts:";
	}	
	
	// 1 == addition
	// -1 == subtract
	public void OnScoreUpdate(int amount) {
		// For example, a score of 30 with amount -50 gives -20, which the check below turns into
		// 0.
		gScore += amount;

		// if score less than 0
		// set to 0 permanantly
		if(gScore <= 0) {
			gScore = 0;
		}
		
		// set the actual ammount
		txtScore.text = gScore.ToString();
	}
	
	public void OnLevelUpdate(int amount) {
		// After a restart zeroes gLevel, an update of 3 shows level 3. A total of 0 or below shows
		// 1.
		gLevel += amount;
		
		if(gLevel <= 0) {
			gLevel = 1;
		}
		
		txtLevel.text = gLevel.ToString();
	}

	public void OnZonesUpdate(int amount) {
		gZones += amount;
		
		if(gZones <= 0) {
			gZones = 0;
		}		
		
		// A total of n lights marker n - 1, so clearing the third zone lights zonesComplete[2].
		// The check allows totals up to the array length.
		if(gZones < zonesComplete.Length + 1) {
			zonesComplete[gZones-1].active = true;
		}
	}
	
	public void OnLivesUpdate(int amount) {
		gLives += amount;
		// A gain lights heart gLives - 1 and a loss puts out heart gLives, so ten hearts cover the
		// clamped range.
		gLives = Mathf.Clamp(gLives, 0, 10);
		
		// From 3 lives, -1 gives 2 and turns off heart 2, while +1 gives 4 and turns on heart 3.
		heartLives[(amount > 0) ? gLives - 1 : gLives].active = (amount > 0) ? true : false;
		
		if(txtLives) {
			txtLives.text = gLives.ToString();
		}
	}

	public void OnTriesUpdate(int amount) {
		// Shows the value passed in as it is, not a running total.
		txtTries.text = amount.ToString();
	}

	public void OnWeaponAxeThrowsUpdate(int amount) {
		// The total is only stored here. The label shows it when the axe icon handler runs next.
		weaponAxeThrows += amount;
		if(weaponAxeThrows <= 0)
			weaponAxeThrows = 0;
	}
	
	public void OnWeaponSawThrowsUpdate(int amount) {
		weaponSawThrows += amount;
		if(weaponSawThrows <= 0)
			weaponSawThrows = 0;		
	}
	
	public int OnWeaponSelect() {
		// Adds one and then wraps. With three icons the index goes 0, 1, 2, 0.
		weaponNumSelect = ++weaponNumSelect % weaponIcon.Length;
		return weaponNumSelect;
	}
	
	public void OnWeaponLockedIconOn() {
		if(weaponLockedIcon) {
			weaponLockedIcon.active = true;
		}
	}
	
	public void OnWeaponLockedIconOff() {
		if(weaponLockedIcon) {
			weaponLockedIcon.active = false;
		}
	}
	
	public void OnWeaponDartIconOn() {
		weaponIcon[0].active = true;
		weaponIcon[1].active = false;
		weaponIcon[2].active = false;
		
		txtWeaponTitle.text = "Darts:";
		// Darts show a fixed "99" rather than a stored count.
		txtTries.text = "99";	
	}
	
	public void OnWeaponAxeIconOn() {
		weaponIcon[0].active = false;
		weaponIcon[1].active = true;
		weaponIcon[2].active = false;
		
		txtWeaponTitle.text = "Axes:";
		// Shows the stored total at the moment of switching. Later throw updates do not refresh
		// this label.
		txtTries.text = weaponAxeThrows.ToString();		
	}
	
	public void OnWeaponSawIconOn() {
		weaponIcon[0].active = false;
		weaponIcon[1].active = false;
		weaponIcon[2].active = true;
		
		txtWeaponTitle.text = "Saws:";
		txtTries.text = weaponSawThrows.ToString();				
	}	
	
	public void OnUILabelZonesText(string message) {
		txtZonesMessage.text = message;
	}
	
	/// <summary>
	/// Lifts the 2D positions to z = 0 and resets the tween before playing it forward, so it starts
	/// again from fromPos. An object with no TweenPosition is ignored.
	/// </summary>
	public void OnUILabelZonesTweenPosition(GameObject uiLabelGO, Vector2 fromPos, Vector2 toPos) {
		TweenPosition tPos = uiLabelGO.GetComponent<TweenPosition>();
		
		if(tPos != null) {
			tPos.from = new Vector3(fromPos.x, fromPos.y, 0);
			tPos.to = new Vector3(toPos.x, toPos.y, 0);
			tPos.Reset ();
			tPos.Play (true);
		}
	}
	
	public void OnGameReset() {
		// Shows the reset button. OnGameRestart hides it again.
		resetButton.SetActiveRecursively(true);
	}
}
