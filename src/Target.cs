/*
 * Each target grows from a tiny scale to a size set by the level, turns its collider on once full
 * size, and shrinks back when hit. Both Start and the EntityScaleTargetUp event run the grow
 * coroutine. HitTarget turns off the collider, shrinks the target, then starts
 * GameBoard.CheckTargets.
 */
using System.Collections;
using UnityEngine;

public class Target : MonoBehaviour
{
	public GameBoard gBoard;	
	public float scaleTarget = 2.5f;
	
	[HideInInspector]
	public bool targetHit;
	
	Transform tfm;
		
	void OnEnable() {
		GameEventManager.EntityScaleTargetUp += OnScaleTargetUp;			
	}
	
	void OnDisable() {
		GameEventManager.EntityScaleTargetUp -= OnScaleTargetUp;
	}
	
	// Use this for initialization
	void Start () {
		tfm = transform;
		// 0.1 matches the size HitTarget shrinks to, so each grow starts from the same point.
		tfm.localScale = new Vector3(0.1f, 0.1f, 1f);
		StartCoroutine(ScaleTargetUp());
	}
	
	public void OnScaleTargetUp() {
		StartCoroutine(ScaleTargetUp());
	}
	
	IEnumerator ScaleTargetUp() {
		targetHit = false;

		// Levels come in pairs, and any other value keeps the current scaleTarget.
		switch (MenuManager.menuLevelSelect) {
			case 1: scaleTarget = 2.5f; break;
			case 2: scaleTarget = 2.5f; break;
			case 3: scaleTarget = 2.25f; break;
			case 4: scaleTarget = 2.25f; break;
			case 5: scaleTarget = 2f; break;
			case 6: scaleTarget = 2f; break;	
			case 7: scaleTarget = 1.75f; break;
			case 8: scaleTarget = 1.75f; break;
		}

		while(true) {
			float step = 20.0f * Time.deltaTime;
			// Grows 20 units a second. MoveTowards lands exactly on the target, so the equality
			// check ends the loop. Going from 0.1 to 2.5 takes about 0.12 seconds.
			tfm.localScale = Vector3.MoveTowards(tfm.localScale, new Vector3(scaleTarget, scaleTarget, 1f) , step);
			
			if(tfm.localScale.x == scaleTarget)
				break;
			
			yield return new WaitForSeconds(0.01f);	
		}
		tfm.collider.enabled = true;	
		yield return null;
	}
	
	public IEnumerator HitTarget() {
		tfm.collider.enabled = false;
		
		while(true) {
			float step = 40.0f * Time.deltaTime;
			tfm.localScale = Vector3.MoveTowards(tfm.localScale, new Vector3(0.1f, 0.1f, 1) , step);
			
			if(tfm.localScale.x == 0.1f)
				break;
			
			yield return new WaitForSeconds(0.01f);	
		}
		// The hit is counted only after the shrink is finished.
		StartCoroutine(gBoard.CheckTargets());		
		yield return null;
	}
}
