/*
 * Puts its object at initSpeed on start, waits moveDelay seconds, then eases it toward targetPos
 * in x and y by a share of the remaining gap each frame.
 */
using UnityEngine;

public class Move : MonoBehaviour {
		
	public Vector3 initSpeed;
	public Vector3 targetPos;
	
	public float moveDelay;
	public float moveSpeed;
	
	private Transform tfm;

	void Start(){
		tfm = transform;
		tfm.position = initSpeed;
	}
	
	void Update(){
		if (moveDelay > 0) {
			moveDelay -= Time.deltaTime;
		}else{
			// Each frame closes moveSpeed*deltaTime of the gap: a gap of 2 with speed 5 and dt
			// 0.02 moves 0.2. Inside 0.001 on both axes, the object snaps to targetPos, z
			// included.
			if (Mathf.Abs(tfm.position.x - targetPos.x) > 0.001f || Mathf.Abs(tfm.position.y - targetPos.y) > 0.001f) {
				Vector3 newPosition = tfm.position;
				newPosition.x -= (tfm.position.x - targetPos.x) * moveSpeed * Time.deltaTime;
				newPosition.y -= (tfm.position.y - targetPos.y) * moveSpeed * Time.deltaTime;
				tfm.position = newPosition;
			}else{
				if (tfm.position != targetPos) {
					tfm.position = targetPos;
				}
			}
		}
	}
}
