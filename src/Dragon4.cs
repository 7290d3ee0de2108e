/*
 * Moves one dragon through three phases from Update: it flies to a point near the player, hovers
 * there attacking every 5 seconds, and dies once its Status hp is 0 or less. Each attack activates
 * particleFlame and takes 10 from the static LevelManager.playerHealth. Status must sit on the
 * same object, because st.hp is read every frame.
 */
using System;
using UnityEngine;

public class Dragon4 : MonoBehaviour
{
    GameObject player;
    public GameObject particleFlame;
    int dragonTranformSpeed;
    bool isDragonDye;
    bool isDragonDyeAnimationPlayed;
    bool isDistanceRemainsMininum;
    float timeCounter;
    bool isdragonDyed;
    Status st;

    public AudioClip attckSound;
    public AudioClip dieSound;
    public AudioClip flapwingSound;
    
	void Awake()
    {
	    gameObject.audio.volume = PlayerPrefs.GetInt("SoundState");
        // The first flap plays one clip length after Awake, then once a second until the dragon is
        // marked dead, when the callback cancels itself.
        InvokeRepeating("PlayDragonFlyingSound", flapwingSound.length, 1);
        st = gameObject.GetComponent<Status>();
        player = GameObject.FindGameObjectWithTag("Player");
        if (particleFlame == null)
        {
            particleFlame = GameObject.FindGameObjectWithTag("Particles");
        }
	}
    
    void Start()
    {
        // Int Range excludes its upper bound, so the speed is 10 to 29 units per second.
        dragonTranformSpeed = UnityEngine.Random.Range(10, 30);
    }
    void PlayDragonFlyingSound()
    {
        if (!isDragonDye)
        {
            gameObject.audio.PlayOneShot(flapwingSound, 0.1f);
        }
        else
            CancelInvoke("PlayDragonFlyingSound");
    }
    void Update()
    {
        if (!isDragonDye && !isDragonDyeAnimationPlayed && !isDistanceRemainsMininum)
        {
            if (player==null)
            {
                player = GameObject.FindGameObjectWithTag("Player");
            }
            transform.LookAt(player.transform);
            animation.CrossFade("Flying");
            // The goal is 80 along x and 100 along z from the player, at the player's height.
            // MoveTowards never overshoots, so the position finally equals it.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x + 80, player.transform.position.y, player.transform.position.z + 100), dragonTranformSpeed * Time.deltaTime);
            if (transform.position == (new Vector3(player.transform.position.x + 80, player.transform.position.y, player.transform.position.z + 100)))
            {
                // After this the goal is never recomputed, so the dragon stays put even if the
                // player moves.
                isDistanceRemainsMininum = true;
            }

        }
        else if (!isDragonDye && !isDragonDyeAnimationPlayed && isDistanceRemainsMininum)
        {
            timeCounter += Time.deltaTime;
            // An attack comes every 5 s of hovering, about 6 in 30 s, which costs the player 60
            // health.
            if (timeCounter >= 5)
            {
                timeCounter = 0;
                PlayAttackingAnimationsAndThrowFlame();
            }

        }
        else if (isDragonDye && !isDragonDyeAnimationPlayed)
        {
            isDragonDyeAnimationPlayed = true;
            DragonDye();
        }
        if ((st.hp <= 0) && !isdragonDyed)
        {
            // isdragonDyed lets this run once, and isDragonDyeAnimationPlayed stops the fly and
            // attack branches from the next frame on.
            isdragonDyed = true;
            isDragonDyeAnimationPlayed = true;
            DragonDye();
        }
    }
    void DragonDye()
    {
        
        isDragonDye = true;
        if (PlayerPrefs.GetInt("SoundState") > 0)
        {
            gameObject.audio.PlayOneShot(dieSound, 0.7f);
        }

        animation.CrossFade("Dying");
        // Lerp clamps t to 0..1, so a default clip of 1.1 s or longer drops the dragon straight to
        // the player's height.
        transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, player.transform.position.y, transform.position.z), animation.clip.length-0.1f);
        Destroy(gameObject, dieSound.length);
    }
    void PlayAttackingAnimationsAndThrowFlame()
    {
        if (!isDragonDye)
        {            
            if (PlayerPrefs.GetInt("SoundState") > 0)
            {
                gameObject.audio.PlayOneShot(attckSound, 0.5f);
            }
            particleFlame.SetActive(true);
            LevelManager.playerHealth -= 10;
        }
    }
}
