using UnityEngine;

// Class for destroying an instantiated object after a few seconds
public class DestroyAfterSeconds : MonoBehaviour 
{
	public float aliveTime = 5.0f;
	public bool disableRenderer = true;
	public bool disableCollider = true;
	
	// Use this for initialization
	void Start() 
	{		
		// Hides and stops the object right away, but keeps it alive until the timed Destroy.
		if (disableRenderer) 
		{
			MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer mrs in renderers)
				mrs.enabled = false;
		}
		
		if (disableCollider) 
		{
			Collider[] colliders = GetComponentsInChildren<Collider>();
			foreach(Collider cls in colliders)
				cls.enabled = false;
		}
			
		Destroy (gameObject, aliveTime);
    }
}
