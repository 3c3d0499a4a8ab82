/*
 * Turns mouse clicks into thrown weapons. After a cooldown of delay seconds, a left click casts a
 * ray from mCamera; on a hit, it spawns a dart, axe or saw to match GameManager's weaponType and
 * aims it at the hit point. Axes and saws each spend one throw through GameEventManager and spawn
 * only while their count is nonzero. Pause events and fingerOverButton suspend input and hold the
 * cooldown at zero.
 */
using UnityEngine;

public class MouseControl : MonoBehaviour {

	public Transform dart;
	public Transform axe;
	public Transform saw;
	
	public Camera mCamera;

	[HideInInspector]
	public float delayCount;
	
	private Transform weapon;
	private bool isPaused;
	private Weapon weaponScript;
	/// <summary>
	/// Static, and set only when a touch ray hits a collider tagged Button.
	/// </summary>
	public static string touchedObject;
	
	private Ray ray;
	private RaycastHit hit;
	private int finalMask;

	public  float rayDistance  = 100f;
	public float delay  = 0.75f;
	
	/// <summary>
	/// Layer indices 2 and 10 are left out of the click raycast through finalMask.
	/// </summary>
	private int layerMask1  = 2;
	private int layerMask2  = 10;
	public static bool fingerOverButton = false;
	
	void OnEnable () {
		GameEventManager.GamePause += OnPauseGame;
		GameEventManager.GameUnPause += OnUnPauseGame;
	}

	
	void OnDisable () {
		GameEventManager.GamePause -= OnPauseGame;
		GameEventManager.GameUnPause -= OnUnPauseGame;
	}
	
	void Update() {
		// The counter is held at zero, so the full delay must pass again after resuming before a
		// click can throw.
		if(isPaused || fingerOverButton)
		{ 
			delayCount = 0;
			return; 
		}
		if(GameManager.instance.simulateTouch)
		{
            foreach(Touch t in Input.touches) 
            { 
				if(t.phase == TouchPhase.Began)
				{
					ray = Camera.main.ScreenPointToRay(t.position);
					if(Physics.Raycast(ray, out hit)) 
					{ 
					    // A touch that begins on a Button-tagged collider records the tag and ends
					    // this frame's update, so the cooldown gets no time added this frame.
					    if(hit.collider.tag == "Button")
						{
							touchedObject = hit.collider.tag;
							return;
					    }
				    }
			    }
		    }
		}
		
		
		// The counter keeps growing past delay until a click comes: with delay 0.75, a click at
		// 0.5 s is ignored and a click at 0.8 s is handled.
		delayCount += Time.deltaTime;
		if (delayCount >= delay) {
			if (Input.GetMouseButtonDown(0)) {
				// The cooldown resets on any click once it has run out, even if the ray then hits
				// nothing or no throws remain.
				delayCount = 0.0f;
				Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				// Clears bits 2 and 10, so the mask is ~(4 | 1024) = ~1028 and colliders on those
				// layers are skipped.
				finalMask = ~((1 << layerMask1) | (1 << layerMask2));
					
				if (Physics.Raycast(ray, out hit, rayDistance, finalMask)) {
				
					if (GameManager.instance.weaponType  == 1) {
						// Weapons spawn at the ray origin's x and y but at a fixed z of -5, and
						// Weapon then flies them to targetPos; darts have no throw limit.
						weapon = (Transform) Instantiate(dart, new Vector3(ray.origin.x, ray.origin.y, - 5), Quaternion.identity);
						weaponScript = weapon.GetComponent<Weapon>();
						weaponScript.targetPos = hit.point;
					}
					
					if (GameManager.instance.weaponType  == 2) {
						// An axe costs one throw; when the count is zero, nothing spawns, although
						// the cooldown was already reset.
						if (GameManager.instance.axeThrows != 0) {
							GameEventManager.TriggerWeaponAxeThrowsUpdate(-1);
							weapon = (Transform) Instantiate(axe, new Vector3(ray.origin.x, ray.origin.y, - 5), Quaternion.identity);
							weaponScript = weapon.GetComponent<Weapon>();
							weaponScript.targetPos = hit.point;	
						}
					}
					
					if (GameManager.instance.weaponType  == 3) {
						if (GameManager.instance.sawThrows != 0) {
							GameEventManager.TriggerWeaponSawThrowsUpdate(-1);
							weapon = (Transform) Instantiate(saw, new Vector3(ray.origin.x, ray.origin.y, - 5), Quaternion.identity);
							weaponScript = weapon.GetComponent<Weapon>();
							weaponScript.targetPos = hit.point;
						}
					}
				}
			}
		}
	}
	
	public void OnPauseGame() {
		isPaused = true;
	}
	
	public void OnUnPauseGame() {
		isPaused = false;
	}		
}
