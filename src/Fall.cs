/*
 * Tosses its object slightly upward with random sideways drift, lowers the vertical speed by a
 * fixed step each frame, and destroys it after removeAfter seconds.
 */
using UnityEngine;

public class Fall : MonoBehaviour {
		
	private Transform tfm;
	public Vector3 fallSpeed;
	public float removeAfter = 3.0f;
	private float gravity = - 0.05f;
	
	void Start(){
		tfm=transform;
		fallSpeed=new Vector3(Random.Range(-0.05f,0.05f), Random.Range(0.05f,0.1f),-0.2f);
		Destroy(gameObject,removeAfter);
	}
	void Update(){
		tfm.Translate(fallSpeed * Time.deltaTime,Space.World);
		fallSpeed.y += gravity;
	}
}
