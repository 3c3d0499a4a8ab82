using UnityEngine;

// Utility class for fading out spawned objects.
public class FadeOut : MonoBehaviour 
{
    public float fadeTime = 1.0f;
    public Vector3 speed = new Vector3(0, .1f, 0);
    public float speedDecay = .8f;

    private Transform tfm;
    private float initFadeTime;

    // Use this for initialization
    void Start()
    {
        this.tfm = this.transform;
        // The starting time is stored so that alpha can run from 1 down to 0 as fadeTime counts
        // down.
        this.initFadeTime = this.fadeTime;

        Destroy(this.gameObject, this.fadeTime);
    }

    // Update is called once per frame
    void Update()
    {
        this.fadeTime -= Time.deltaTime;
        this.renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, this.fadeTime / this.initFadeTime);
        this.tfm.position += this.speed * Time.deltaTime;
        // Decay is per frame, not per second, so the drift slows faster at higher frame rates.
        this.speed *= this.speedDecay;
    }
}
