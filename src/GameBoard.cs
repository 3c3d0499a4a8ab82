/*
 * Runs one round on a rotating board. Update rolls the board about its forward axis at a speed
 * that eases toward a target rising with each zone. On some levels and zones it also adds a timed
 * full flip about the up or right axis. Targets report hits through CheckTargets. When all are
 * hit, it advances the zone, reverses direction, raises speed and plays a timed sequence of
 * messages and tweens through GameEventManager. GameIsOver and GameIsWon set resetGame, which
 * halts Update's motion and blocks further zone checks. The win path unlocks and saves the next
 * level, then starts it or returns to the menu.
 */
using System.Collections;
using UnityEngine;

public class GameBoard : MonoBehaviour
{
	public GameObject goMessage;
	/// <summary>
	/// Its delayCount is held at zero each frame while the reset delay runs.
	/// </summary>
	public MouseControl mControl;
	public float speed;
	/// <summary>
	/// Start overwrites the inspector values of speed, speedTarget and speedIncrement.
	/// </summary>
	public float speedTarget = 10.0f;
	public float speedIncrement = 10.0f;
	public float gameOverDelay = 6;
	public Transform[] targets;
	/// <summary>
	/// Sign of the roll. It flips on each cleared zone and on a win.
	/// </summary>
	public int direction = 1;
	public bool resetLevel = false;
	public float resetDelay = 1.0f;
	public bool resetGame = false;
	public AudioClip unlockAudio;
	
	Transform tfm;
	Vector3 flatVectorToTarget;
	Quaternion newRotation;
	int targetsHit;
	float resetDelayCount;
	/// <summary>
	/// Starts at 1 and gains 1 per cleared zone. It drops to 0 when the round ends, which also
	/// stops the score-based game-over check from firing twice.
	/// </summary>
	int wheelSpeed = 1;
	float spinDelay = 6f;
	public float nextSpinDelay;
	bool flagSpin = false;
	/// <summary>
	/// Degrees turned in the current flip. A nonzero value keeps the flip going even after the zone
	/// condition stops holding.
	/// </summary>
	public float spinAmount = 0f;
	/// <summary>
	/// Rotation taken before a flip starts and restored when the flip ends.
	/// </summary>
	Quaternion tempRotation;
	string gOverMessage;
	/// <summary>
	/// Swaps the flip axis between up and right on each completed flip.
	/// </summary>
	bool spinToggle;
	
	
	void OnEnable() {
		GameEventManager.GameOver += OnGameOver;
		GameEventManager.GameReset += OnGameReset;			
		GameEventManager.GameWin += OnGameWin;			
	}
	
	void OnDisable() {
		GameEventManager.GameOver -= OnGameOver;
		GameEventManager.GameReset -= OnGameReset;			
		GameEventManager.GameWin -= OnGameWin;
	}
	
	// Use this for initialization
	void Start () {
		tfm = transform;
		resetGame = false;
		flagSpin = false;
		spinToggle = false;
			
		wheelSpeed = 1;
		targetsHit = 0;
		
		speed = 0.0f;
		speedTarget = 10.0f;
		speedIncrement = 10.0f;
		
		// The restart resets the HUD counters before the score and level deltas are added, so the
		// level label ends up showing menuLevelSelect. Play stays paused until
		// InitializeGameStartup unpauses it.
		GameEventManager.TriggerGameRestart();
		GameEventManager.TriggerWeaponLockIconOff();
		GameEventManager.TriggerGameTriesUpdate(GameManager.instance.dartThrows);
		GameEventManager.TriggerGameScoreUpdate(GameManager.instance.playerScore);	
		GameEventManager.TriggerGameLevelUpdate(MenuManager.menuLevelSelect);
		GameEventManager.TriggerEntitySpawn();
		GameEventManager.TriggerGamePause();
		StartCoroutine(InitializeGameStartup());
		nextSpinDelay = Time.time + spinDelay;
	}
	
	// Update is called once per frame
	void Update () {
		if(!resetGame) {
			if(!flagSpin) {
				tfm.Rotate(Vector3.forward * speed * Time.deltaTime, Space.World);
				tempRotation = tfm.rotation;
				// Closes 2.5% of the gap to (speedTarget + (wheelSpeed - 1) * speedIncrement) *
				// direction on each frame. From speed 0 at wheelSpeed 1 and direction 1, the
				// target is 10 and the first frame gives 0.25. At wheelSpeed 3 with direction -1,
				// the target is -30. The easing counts frames, not seconds.
				speed -= (speed - ((speedTarget + (wheelSpeed - 1) * speedIncrement) * direction)) * 0.025f;
			}
				
			// Even zones keep pushing the deadline forward, so a flip can start only about six
			// seconds into an odd zone.
			if(GameManager.instance.gameZone == 0
			|| GameManager.instance.gameZone == 2
			|| GameManager.instance.gameZone == 4
			|| GameManager.instance.gameZone == 6
			|| GameManager.instance.gameZone == 8 ) {
				nextSpinDelay = Time.time + spinDelay;
			}
			
			// Reads as (even level or level 7, during an odd zone) or a flip already under way.
			// The second part lets a started flip finish after the zone changes.
			if(		((MenuManager.menuLevelSelect % 2 == 0)||(MenuManager.menuLevelSelect == 7))
			&& 		((GameManager.instance.gameZone == 1) 
			||	 	(GameManager.instance.gameZone == 3) 
			||	 	(GameManager.instance.gameZone == 5) 
			||	 	(GameManager.instance.gameZone == 7)) 
			|| 		(spinAmount != 0f))
			{
				
				if(Time.time > nextSpinDelay) {
					flagSpin = true;
				}
				
				if(flagSpin) {
					if(!spinToggle)
						tfm.Rotate(Vector3.up * ((speed*2) + (wheelSpeed - 1)) * Time.deltaTime, Space.World);
					else
						tfm.Rotate(Vector3.right * ((speed*2) + (wheelSpeed - 1)) * Time.deltaTime, Space.World);
					
					// Uses the absolute rate so a negative speed still moves the count up. At
					// speed -20 and wheelSpeed 3, the rate is 38 degrees a second, so a flip lasts
					// about 9.3 seconds.
					spinAmount +=  (Mathf.Abs((speed*2) + (wheelSpeed - 1)) * Time.deltaTime);
					
					// tempRotation is not updated during a flip, because the roll branch is
					// skipped, so restoring it puts the board back where the flip began.
					if(spinAmount > 355) {
						tfm.rotation = tempRotation;
						nextSpinDelay = Time.time + spinDelay;
						spinAmount = 0f;
						flagSpin = false;
						spinToggle = !spinToggle;
					}
				}
			}
		}
		
		// resetDelayCount starts at zero, so this hold also applies at round start, not only after
		// a zone is cleared.
		if(resetDelayCount < resetDelay) {
			resetDelayCount += Time.deltaTime;
			mControl.delayCount = 0;
		}
		
		if(GameManager.instance.playerScore <= 0 && wheelSpeed != 0) {
			wheelSpeed = 0;
			gOverMessage = "Game Over!";
			StartCoroutine(GameIsOver());
		}
	}
	
	public IEnumerator CheckTargets() {
		// Clamped so the count never goes past the number of targets.
		targetsHit = Mathf.Clamp(targetsHit + 1, 0,  targets.Length);
		
		// The resetGame check stops zones from completing after a game over or a win.
		if(targetsHit == targets.Length && !resetGame) {
			targetsHit = 0;
			resetDelayCount = 0;
			GameEventManager.TriggerGameZonesUpdate(1);
			

			// Checks zone 8 right after the zone update event is fired.
			if (GameManager.instance.gameZone == 8) {
				GameEventManager.TriggerGameWin();
				yield return true;
			} else {
				GameEventManager.TriggerGamePause();
				// Raises the roll target by speedIncrement for the next zone.
				wheelSpeed++;
				GameEventManager.TriggerEntityDeath();
				direction *= -1;
				GameEventManager.TriggerUILabelGameZonesMessage("Zone: " + GameManager.instance.gameZone + " Complete!");
			
				// Message tweens move the panel between y 50 and y -400. Each move is followed by
				// a wait long enough for the text to be read.
				GameEventManager.TriggerUITweenPosition(goMessage, new Vector2(0, 50), new Vector2(0, -400));
				yield return new WaitForSeconds(2f);
			
				GameEventManager.TriggerUITweenPosition(goMessage, new Vector2(0, -400), new Vector2(0, 50));
				yield return new WaitForSeconds(1f);
			
				GameEventManager.TriggerUILabelGameZonesMessage("Get Ready");
				GameEventManager.TriggerUITweenPosition(goMessage, new Vector2(0, 50), new Vector2(0, -400));
				GameEventManager.TriggerEntityScaleTargetUp();
				yield return new WaitForSeconds(2f);
			
				GameEventManager.TriggerGameUnPause();
				GameEventManager.TriggerUILabelGameZonesMessage("Go!");
				GameEventManager.TriggerEntitySpawn();
				GameEventManager.TriggerGameUnPause();
				yield return new WaitForSeconds(1f);
			
				GameEventManager.TriggerUITweenPosition(goMessage, new Vector2(0, -400), new Vector2(0, 50));
				resetLevel = false;
			}
		}
		yield return true;
	}
	
	IEnumerator InitializeGameStartup() {
		GameEventManager.TriggerUILabelGameZonesMessage("Get Ready!");
		GameEventManager.TriggerUITweenPosition(goMessage, new Vector2(0, 50), new Vector2(0, -400));
		yield return new WaitForSeconds(2f);
		
		GameEventManager.TriggerUILabelGameZonesMessage("Go!");			
		GameEventManager.TriggerGameUnPause();		
		yield return new WaitForSeconds(2f);			
		GameEventManager.TriggerUITweenPosition(goMessage, new Vector2(0, -400), new Vector2(0, 50));
		
		yield return null;
	}
	
	/// <summary>
	/// Skipped if a game over or a win has already set resetGame.
	/// </summary>
	public void OnGameOver() {
		if(!resetGame) {
			gOverMessage = "Your Dead!";
			StartCoroutine(GameIsOver());
		}
	}
	
	public void OnGameReset() {
		resetGame = true;
	}
	
	IEnumerator GameIsOver() {
		// Set first so that Update's motion, zone checks and OnGameOver stop at once.
		resetGame = true;
		wheelSpeed = 0;
		GameEventManager.TriggerEntityLaugh();
		GameEventManager.TriggerEntityBehaviorSetIdle();
		yield return new WaitForSeconds(0.1f);
		GameEventManager.TriggerGamePause();
		GameEventManager.TriggerUILabelGameZonesMessage(gOverMessage);
		GameEventManager.TriggerUITweenPosition(goMessage, new Vector2(0, 50), new Vector2(0, -400));
		// Turns the board to a fixed orientation over three seconds while the message shows.
		iTween.RotateTo(this.gameObject, new Vector3 (270, 180, 0), 3.0f);
		
		yield return new WaitForSeconds(4f);
		// The GUI shows its reset button on this event, and OnGameReset here sets resetGame again.
		GameEventManager.TriggerGameReset();
		yield return null;
	}	
	
	void OnGameWin() {
		StartCoroutine(GameIsWon());
	}
	
	
	IEnumerator GameIsWon() {
		resetGame = true;
		wheelSpeed = 0;
		direction *= -1;
		
		GameEventManager.TriggerGamePause();
		GameEventManager.TriggerEntityDeath();
		GameEventManager.TriggerUILabelGameZonesMessage("Zone: " + GameManager.instance.gameZone + " Complete!");
		
		GameEventManager.TriggerUITweenPosition(goMessage, new Vector2(0, 50), new Vector2(0, -165));
		iTween.RotateTo(this.gameObject, new Vector3 (270, 180, 0), 3.0f);
		// Incremented before the checks below, so they see the next level. Winning level 3 makes
		// it 4. Values 2 to 8 mean a next level exists, and 9 means the last level was cleared.
		MenuManager.menuLevelSelect++;
		yield return new WaitForSeconds(3f);
		
		if (MenuManager.menuLevelSelect > 1 && MenuManager.menuLevelSelect < 9) {			
			GameEventManager.TriggerUILabelGameZonesMessage("You Have Survived!");
			yield return new WaitForSeconds(2f);
		} 
		
	
		// Unlocks and saves the level just reached. Winning level 4 stores level5IsLocked as
		// false. A value of 9 matches no case.
		switch (MenuManager.menuLevelSelect) {
			case 2: 
				MenuManager.level2Locked = false;
				PlayerPrefsX.SetBool("level2IsLocked", MenuManager.level2Locked);
				break;
			
			
			case 3: 
				MenuManager.level3Locked = false;
				PlayerPrefsX.SetBool("level3IsLocked", MenuManager.level3Locked);
				break;
			
			
			case 4: 
				MenuManager.level4Locked = false;
				PlayerPrefsX.SetBool("level4IsLocked", MenuManager.level4Locked);
				break;
			
			
			case 5: 
				MenuManager.level5Locked = false;
				PlayerPrefsX.SetBool("level5IsLocked", MenuManager.level5Locked);
				break;
		
			
			case 6: 
				MenuManager.level6Locked = false;
				PlayerPrefsX.SetBool("level6IsLocked", MenuManager.level6Locked);
				break;
			
			
			case 7: 
				MenuManager.level7Locked = false;
				PlayerPrefsX.SetBool("level7IsLocked", MenuManager.level7Locked);
				break;
			
			
			case 8: 
				MenuManager.level8Locked = false;
				PlayerPrefsX.SetBool("level8IsLocked", MenuManager.level8Locked);
				break;
		}
		
		
		GameEventManager.TriggerAudioStop();	
		
		if (MenuManager.menuLevelSelect > 1 && MenuManager.menuLevelSelect < 9) {			
			yield return new WaitForSeconds(0.3f);
			GameEventManager.TriggerAudioSoundPlay(unlockAudio, false);
			GameEventManager.TriggerUILabelGameZonesMessage("Next Level Unlocked!");	
			
			yield return new WaitForSeconds(0.3f);
			// Setting the sprite colour between white and clear in turns makes the message flash.
			GameEventManager.TriggerUISpriteColor(goMessage, 0.2f, Color.white, Color.clear);
			
			yield return new WaitForSeconds(0.3f);
			GameEventManager.TriggerUISpriteColor(goMessage, 0.2f, Color.clear, Color.white);
			yield return new WaitForSeconds(2f);
		} else if (MenuManager.menuLevelSelect == 9) {
			yield return new WaitForSeconds(0.3f);
			GameEventManager.TriggerAudioSoundPlay(unlockAudio, false);
			GameEventManager.TriggerUILabelGameZonesMessage("You may have Survived,\nbut tommorrow is another day...");	
			
			yield return new WaitForSeconds(0.5f);
			GameEventManager.TriggerUISpriteColor(goMessage, 0.5f, Color.white, Color.clear);
			
			yield return new WaitForSeconds(0.5f);
			GameEventManager.TriggerUISpriteColor(goMessage, 0.5f, Color.clear, Color.white);
			
			yield return new WaitForSeconds(0.5f);
			GameEventManager.TriggerUISpriteColor(goMessage, 0.5f, Color.white, Color.clear);
			
			yield return new WaitForSeconds(0.5f);
			GameEventManager.TriggerUISpriteColor(goMessage, 0.5f, Color.clear, Color.white);
			
			yield return new WaitForSeconds(0.5f);
			GameEventManager.TriggerUISpriteColor(goMessage, 0.5f, Color.white, Color.clear);
			
			yield return new WaitForSeconds(0.5f);
			GameEventManager.TriggerUISpriteColor(goMessage, 0.5f, Color.clear, Color.white);
			
			yield return new WaitForSeconds(0.5f);
			GameEventManager.TriggerUISpriteColor(goMessage, 0.5f, Color.white, Color.clear);
			
			yield return new WaitForSeconds(0.5f);
			GameEventManager.TriggerUISpriteColor(goMessage, 0.5f, Color.clear, Color.white);
			
			yield return new WaitForSeconds(4f);
		}
		
		GameEventManager.TriggerUITweenPosition(goMessage, new Vector2(0, -165), new Vector2(0, 50));
		yield return new WaitForSeconds(3f);
		
		// The cover screen is found by tag and faded to black before the next level starts or the
		// menu opens.
		GameObject cScreen = GameObject.FindGameObjectWithTag("CoverScreen");
		GameEventManager.TriggerUISpriteColor(cScreen, 2f, Color.clear, Color.black);		
		yield return new WaitForSeconds(3f);
		
		if (MenuManager.menuLevelSelect > 1 && MenuManager.menuLevelSelect < 9) {
			GameEventManager.TriggerGameStart();
		} else if (MenuManager.menuLevelSelect == 9) {
			// After the last level, the selection goes back to 1 before the menu event fires.
			MenuManager.menuLevelSelect = 1;
			GameEventManager.TriggerGameMenu();
		}
		
		yield return null;
	}
}
