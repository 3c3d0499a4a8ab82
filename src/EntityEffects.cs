using UnityEngine;
using System.Collections;

public class EntityEffects : MonoBehaviour {

    public GameObject deathFX;                          // An effect to play upon death
    public GameObject deathFXTarget;                    // The target area to play the death effect
    public bool fadeObject;                             // The death effect fades the object out

    private MeshRenderer mRenderer;                     // This entities renderer
    public int fxPercentChance = 50;                    // The percent chance to spawn a FX

    void Start()
    {
        mRenderer = GetComponent<MeshRenderer>();

        if (!mRenderer)
            mRenderer = GetComponentInChildren<MeshRenderer>();
    }

    // Play the death effect
    public void OnPlayEnemyDeathEffect()
    {
        // The effect is not parented, so it outlives the destroyed enemy.
        Instantiate(deathFX, deathFXTarget.transform.position, Quaternion.identity); 

        // Fade it out if needed
        if (fadeObject)
        {
            StartCoroutine(FadeOutObject());
        }

        // Otherwise destroy it
        else
        {
            Destroy(gameObject);
        }
    }

    // Fade the object out
    IEnumerator FadeOutObject()
    {
        iTween.FadeTo(gameObject, 0.0f, 4.0f);
        // The wait matches the 4-second fade, so the object is removed once it is fully
        // transparent.
        yield return new WaitForSeconds(4.0f);
        Destroy(gameObject);
        yield return null;
    } 
}
