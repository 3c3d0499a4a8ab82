/*
 * Flies a thrown weapon toward targetPos each physics step and reacts to the first nearby collider
 * by its tag. It can stick to the game board, score a target, hurt or kill an enemy, cost score on
 * a victim, or be destroyed or dropped. Dropping detaches the weapon and enables Fall.
 * MouseControl sets targetPos at spawn, and Start tunes spin and speed from the clone's name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class Weapon : MonoBehaviour {

	private Transform tfm;
	
	public Transform target;
	public Vector3 targetPos;
	public float moveSpeed;
	public string targetName;
	public bool hit;
	
	public AudioClip audioHit;
	public AudioClip audioBullseye;

	private Transform gameBoard;
	private GameBoard gameBoardScript;
	private NavMeshEnemy navEnemy;
	private Animation cAnimation;
	/// <summary>
	/// Set to 0.03 in Start; used both for the overlap query and for the editor gizmo.
	/// </summary>
	private float hitRadius;
		
	//DEBUG_VARS
	
	public Vector3 targetScale = new Vector3(0.9f, 0.9f, 0.9f);	
	public float hitDistance = 99999;
	/// <summary>
	/// Seconds a weapon stays put after a hit before it drops; resetLevel cuts this short.
	/// </summary>
	public float fallAfter = 5.0f;
	
	void Awake(){
		tfm = transform;
	}

	void Start () {
		gameBoard = GameObject.FindWithTag("GameBoard").GetComponent<Transform>();
		gameBoardScript = gameBoard.GetComponent<GameBoard>();
		// Looks on children first, then falls back to the object itself.
		cAnimation = GetComponentInChildren<Animation>();
		if (!cAnimation) {
			cAnimation = GetComponent<Animation>();
		}
		hitRadius = 0.03f;
		// Settings key off the spawned object's name, so other names keep the inspector moveSpeed;
		// the saw reuses the AxeSpin clip.
		if (gameObject.name == "Dart(Clone)") {
			cAnimation["DartSpin"].wrapMode = WrapMode.Loop;
			cAnimation["DartSpin"].speed = - 2.0f;		
			moveSpeed = 6.0f;
		}
		if (gameObject.name == "Axe(Clone)") {
			cAnimation["AxeSpin"].wrapMode = WrapMode.Once;
			cAnimation["AxeSpin"].speed = 6.0f;
			moveSpeed = 6.0f;
		}	
		if (gameObject.name == "Saw(Clone)") {
			cAnimation["AxeSpin"].speed = 6.0f;
			moveSpeed = 7.0f;
		}
	}
		
	void OnDrawGizmos(){
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(tfm.position, hitRadius);
	}
	
	/// <summary>
	/// Returns the overlapping collider whose transform position is closest to the weapon, or null
	/// if there is none; the distance is measured to the pivot, not the collider surface.
	/// </summary>
	Transform FindNearestEnemyInSphere(float radius) {

		float closestDistance = Mathf.Infinity;
		Transform trans = null;
		Collider[] objectsInRange = Physics.OverlapSphere(tfm.position, radius);           
		foreach (Collider col in objectsInRange)
		{
		        if (col != null)
		        {
		                // Calculates the distance between the weapon and the collider
		                float distanceToObject = Vector3.Distance(tfm.position, col.transform.position);
		                if (distanceToObject < closestDistance)
		                {
		                        closestDistance = distanceToObject;
		                        trans = col.transform;
		                }
		        }
		}
		return trans;
    }
		
	void FixedUpdate(){
		if (!hit) {
			// MoveTowards never overshoots, so the weapon ends exactly on targetPos, which the
			// zero-distance check below depends on.
			float step = moveSpeed * Time.deltaTime;
			tfm.position = Vector3.MoveTowards(tfm.position, targetPos, step);
			
			Transform nearestTransform = FindNearestEnemyInSphere( hitRadius );
			
			// Setting hit first latches the contact, so CheckHit runs only once per weapon.
			if ( nearestTransform != null && !hit ) {
				hit = true;
				target = nearestTransform;
				targetName = nearestTransform.tag;
				
				cAnimation.Stop();
				CheckHit();
			}else{
				// Reaching targetPos without touching anything drops the weapon.
				if (Vector3.Distance(tfm.position, targetPos) == 0 && target == null) {
					FallOff();
				}
			}
			// Runs in the same step as the contact; for these tags, CheckHit has already queued
			// Destroy, which takes effect at the end of the frame.
			if (targetName == "SewerRoom" || targetName == "RayCastPlane" || targetName == "Untagged") {
				if (gameObject.name == "Axe(Clone)") {
					cAnimation["AxeSpin"].wrapMode = WrapMode.Loop;
					cAnimation["AxeSpin"].speed = 4.0f;
					if (!cAnimation.IsPlaying("AxeSpin")) {
						cAnimation.CrossFade("AxeSpin");
					}
				}
			}
		}else{
			// Counts down the time the weapon stays put; resetLevel zeroes it so the next step
			// drops the weapon.
			if (fallAfter > 0.0f) {
				fallAfter -= Time.deltaTime;
				if (gameBoardScript.resetLevel) {
					fallAfter = 0.0f;
				}
			}else{
				// With 0.02 s steps, fallAfter of 5 goes below zero after about 250 steps, is
				// clamped to zero and drops the weapon; after that, only resetLevel triggers
				// FallOff again.
				if (fallAfter < 0.0f || gameBoardScript.resetLevel) {
					fallAfter = 0.0f;
					FallOff();
				}
			}
		}
	}
	
	//Weapon hit walls or targets
	void CheckHit(){
		// Tags not listed here leave the weapon where it stopped, with hit set, until fallAfter
		// runs out.
		switch (targetName) {
			case "Target": //if we hit the target
				Target targetScript = target.gameObject.GetComponent<Target>();
				// targetHit makes a target score only once; a later weapon gets no parenting or
				// sound but still counts down and drops.
				if(!targetScript.targetHit){
					targetScript.targetHit = true;
					StartCoroutine(targetScript.HitTarget());
					GameEventManager.TriggerAudioSoundPlay(audioBullseye, false);
					// Parenting to the board makes the weapon move with it.
					tfm.parent = gameBoard;
					audio.PlayOneShot(audioHit);
				}
			break;
			case "Victim": //if we hit a victim
				// The hurt sound is chosen by playerScore as read after the score event fires.
				FallOff();
				GameEventManager.TriggerGameScoreUpdate(-1);
				if (GameManager.instance.playerScore != 0) {
					GameEventManager.TriggerEntitySoundPlayRandomHurt();
				}
			break;
			case "Zombie":
				// The enemy component is read from the root of the part that was hit.
				navEnemy = target.root.transform.GetComponent<NavMeshEnemy>();
				navEnemy.state = NavMeshEnemy.State.HURT;
				Destroy(gameObject);
			break;
			case "ZombieHead":				
				navEnemy = target.root.transform.GetComponent<NavMeshEnemy>();
				navEnemy.state = NavMeshEnemy.State.HURT;
				// A dart to the head only hurts; an axe or saw also kills.
				if (gameObject.name == "Dart(Clone)") {
					Destroy(gameObject);
				}else{
					navEnemy.OnSetEntityDeath();
					Destroy(gameObject);
				}
			break;
			case "ZombieLeftArm":			
				navEnemy = target.root.transform.GetComponent<NavMeshEnemy>();
				navEnemy.state = NavMeshEnemy.State.HURT;
				Destroy(gameObject);
			break;
			case "ZombieRightArm":
				navEnemy = target.root.transform.GetComponent<NavMeshEnemy>();
				navEnemy.state = NavMeshEnemy.State.HURT;
				Destroy(gameObject);
			break;
			case "ZombieLeftLeg":
				navEnemy = target.root.transform.GetComponent<NavMeshEnemy>();
				navEnemy.state = NavMeshEnemy.State.HURT;
				Destroy(gameObject);
			break;
			case "ZombieRightLeg":
				navEnemy = target.root.transform.GetComponent<NavMeshEnemy>();
				navEnemy.state = NavMeshEnemy.State.HURT;
				Destroy(gameObject);
			break;
			case "GameBoard": //we hit the wooden poster
				tfm.parent = gameBoard;
				audio.PlayOneShot(audioHit);
			break;			
			case "GameBoardCollider": //we hit the wooden poster
				tfm.parent = gameBoard;
				audio.PlayOneShot(audioHit);
			break;
			case "SewerRoom": //we hit the wall
				Destroy(gameObject);
			break;
			case "Weapon": //we hit another weapon
				FallOff();
			break;			
			case "RayCastPlane":
				Destroy(gameObject);
			break;			
			case "Untagged":
				Destroy(gameObject);
			break;
		}
	}
	
	//Weapon actions when hitting an target
	void WeaponAction(string wName){
		// Darts drop, while axes and saws are parented to the target so they move with it.
		switch (wName) {
			case "Dart(Clone)":
				FallOff();
			break;
			
			case "Axe(Clone)":
				tfm.parent = target.transform;
			break;

			case "Saw(Clone)":
				tfm.parent = target.transform;
			break;
		}		
	}
		
	IEnumerator YieldBeforeFallOff(){
		yield return new WaitForSeconds(0.04f);
		// Drops the weapon 0.04 s later only if nothing was hit: no target and an empty
		// targetName.
		if(target == null && targetName == string.Empty)
		{
			FallOff();
		}
		yield return null;
	}

	public void FallOff(){
		// Detaching first makes Fall move the weapon in world space rather than with a board or
		// target.
		tfm.parent = null;
		tfm.GetComponent<Fall>().enabled = true;
	}
}
