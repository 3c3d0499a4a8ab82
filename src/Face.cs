using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the face animation. A hurt or laugh face overrides the idle cycle for hurtTime seconds,
/// and then the idle clips resume.
/// </summary>
public class Face : MonoBehaviour {

    // Animation
    public AnimationClip[] faces;                   // Face animation containing all looks
    public AnimationClip idleClip1;                 // The idle animation
    public AnimationClip idleClip2;                 // The idle animation
    public AnimationClip idleClip3;                 // The idle animation
    public AnimationClip theFace;                   // Face animation texture

    // Audio
    public AudioClip evilLaugh;                     // An evil laugh sound
    public AudioClip[] audioOuch;                   // Array containing hurt sound

    // Timers
    public float idleTime = 10f;                    // Time in seconds between the next clip
    public float hurtTime;                          // Time in seconds that a clip should play

    // General
    private GameBoard lev;
    public int ran;                                 // Random number value
    private int random = 999999;                    // Random number value from clip list
    private string idle1;                           // Retains the name of every clip in the idle animation
    private string idle2;                           // Retains the name of every clip in the idle animation
    private string idle3;                           // Retains the name of every clip in the idle animation
    private float nextIdleTime;                     // The time in seconds until the next animation clip

	
    // Add event listeners
    private void OnEnable()
    {
        GameEventManager.EntitySoundPlayRandomHurt += OnPlayRandomHurtEvent;
        GameEventManager.EntityPlayLaugh += OnPlayLaughEvent;
    }

    // Remove event listeners
    private void OnDisable()
    {
        GameEventManager.EntitySoundPlayRandomHurt -= OnPlayRandomHurtEvent;
        GameEventManager.EntityPlayLaugh -= OnPlayLaughEvent;
    }

    void Start()
    {
        // Store clip info.
        idle1 = idleClip1.name;
        idle2 = idleClip2.name;
        idle3 = idleClip3.name;

        // Set the animation speed
        for (int i = 0; i < faces.Length; i++)
        {
            animation[faces[i].name].speed = 0.5f;
        }

        // Start the idle timer
        nextIdleTime = idleTime;
    }


    void Update()
    {
        // Play the current face while hurt
        if (hurtTime > 0f)
        {
            hurtTime -= Time.deltaTime;
            animation.CrossFade(theFace.name);
        }

        // Continue idle animation
        else if (nextIdleTime > 0f)
        {
            // The idle countdown only runs while no hurt face is showing, so a hurt pauses the
            // idle cycle.
            nextIdleTime -= Time.deltaTime;

            // Cases 0 and 1 behave alike, so idle1 or idle2 is chosen two times in three.
            // playerTries decides which one: below 3 gives idle2.
            switch (ran)
            {
                case 0:
                    if (GameManager.instance.playerTries < 3)
                    {
                        animation.CrossFade(idle2);
                    }
                    else
                    {
                        animation.CrossFade(idle1);
                    }
                    break;
                case 1:
                    if (GameManager.instance.playerTries < 3)
                    {
                        animation.CrossFade(idle2);
                    }
                    else
                    {
                        animation.CrossFade(idle1);
                    }
                    break;
                case 2:
                    animation.CrossFade(idle3);
                    break;
            }
        }

        // Select the next idle animation
        else
        {
            // Random.Range with ints excludes the upper bound, so ran is 0, 1 or 2.
            ran = Random.Range(0, 3);
            switch (ran)
            {
                case 0:
                    nextIdleTime = idleTime;
                    break;
                case 1:
                    nextIdleTime = idleTime;
                    break;
                case 2:
                    // idle3 holds for exactly its own clip length. The other idles hold for
                    // idleTime.
                    nextIdleTime = animation[idle3].length;
                    break;
            }
        }
    }

    // Play a random hurt sound
    public void OnPlayRandomHurtEvent()
    {
        // The upper bound is exclusive, so the last face is never picked here because it is kept
        // for the laugh. With 5 faces, random is 0 to 3.
        random = Random.Range(0, faces.Length - 1);
        theFace = faces[random];
        hurtTime = theFace.length;
        // The same index picks the sound, so audioOuch needs at least faces.Length - 1 entries,
        // paired with the faces.
        audio.PlayOneShot(audioOuch[random]);
        random = 999999;
    }

    // Play an evil laugh gasp
    public void OnPlayLaughEvent()
    {
        theFace = faces[faces.Length - 1];
        hurtTime = theFace.length;
        StartCoroutine(OnShowEvilLaugh());
    }
	
    // Play the evil laugh gasp
    IEnumerator OnShowEvilLaugh()
    {
        // The laugh sound starts half a second after the laugh face.
        yield return new WaitForSeconds(0.5f);
        audio.PlayOneShot(evilLaugh);
    }
}
