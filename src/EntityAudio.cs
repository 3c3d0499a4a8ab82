using UnityEngine;

public class EntityAudio : MonoBehaviour {

    public float sndDelayMin = 6f;              // The minimum amount of delay before playing the ambient sound
    public float sndDelayMax = 10f;             // The maximum amount of delay before playing the ambient sound
    private float sndDelay;                     // The amount of delay before playing the ambient sound
    private float nextSoundPlay;                // The amount of delay before playing the ambient sound
    private bool isPaused;                      // Game is Pause
    public AudioClip[] ambientSounds;           // Entity ambient sounds
    public AudioClip[] hurtSounds;              // Entity hurt sounds
    public AudioClip hitSound;                  // Entity attack sound
    public AudioClip deathSound;                // Entity death sound



    // Add event listeners
    private void OnEnable()
    {
        GameEventManager.GamePause += OnPauseGame;
        GameEventManager.GameUnPause += OnUnPauseGame;
    }

    // Remove event listeners
    private void OnDisable()
    {
        GameEventManager.GamePause -= OnPauseGame;
        GameEventManager.GameUnPause -= OnUnPauseGame;
    }

    void Start()
    {
        // sndDelay is an absolute Time.time deadline, not a duration.
        sndDelay = Time.time + Random.Range(sndDelayMin, sndDelayMax);

        // If the component is not attached add it
        if (GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
    }

    void Update()
    {
        // Turn off sounds and reset the next time to play if the game is paused
        if (isPaused)
        {
            audio.Stop();
            // This is re-rolled every paused frame, so ambient sound resumes no sooner than
            // sndDelayMin seconds after unpausing.
            sndDelay = Time.time + Random.Range(sndDelayMin, sndDelayMax);
        }

        // When the correct amount of time lapses play the ambient sound
        else if (Time.time > sndDelay && !audio.isPlaying)
        {
            // Waiting for !isPlaying keeps an ambient sound from cutting off a hit or hurt sound
            // that is still playing.
            sndDelay = Time.time + Random.Range(sndDelayMin, sndDelayMax);
            // This throws if ambientSounds is empty.
            audio.clip = ambientSounds[Random.Range(0, ambientSounds.Length)];
            audio.Stop();
            audio.Play();
        }
    }

    // Play enemy attack sound
    public void OnPlayEnemyHitSound()
    {
        // Hit and hurt sounds replace the clip and cut off whatever this source is playing.
        audio.clip = hitSound;
        audio.Stop();
        audio.Play();
    }

    // Play enemy death sound
    public void OnPlayEnemyDeathSound()
    {
        // This plays through the game event rather than this source, which EntityEffects may
        // destroy together with the object.
        GameEventManager.TriggerAudioSoundPlay(deathSound, false);
    }

    // Play enemy hurt sound
    public void OnPlayEnemyRandomHurtSound()
    {
        audio.clip = hurtSounds[Random.Range(0, hurtSounds.Length)];
        audio.Stop();
        audio.Play();
    }

    // Behavior on pausing the game
    public void OnPauseGame()
    {
        isPaused = true;
    }

    // Behavior on unpausing the game
    public void OnUnPauseGame()
    {
        isPaused = false;
    }
}
