/*
 * Spike trap on a repeating 2.5-second cycle. After 1.5 s it plays the first clip. After another
 * 0.5 s it plays the second clip and shifts the collider out by MoveDist, and 0.5 s later the
 * collider returns. Its sound is muted while the player is 24 units or more away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pike : MonoBehaviour
{
    public float MoveDist;
    private Rigidbody2D rb;
    private PolygonCollider2D coll;

    private AudioSource aud;
    public AudioClip[] audClips;


    public Transform player;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        coll = GetComponent<PolygonCollider2D>();
        aud = transform.GetComponentInChildren<AudioSource>();

        StartCoroutine("CycleStab");
    }

    // Update is called once per frame
    void Update()
    {
        // Zeroed every frame so physics can't push the pike away.
        rb.velocity = new Vector2(0f, 0f);

        if (PlayerTooFar() == true)
        {
            aud.mute = true;
        }

        else
        {
            aud.mute = false;
        }
    }

    private IEnumerator CycleStab()
    {
        yield return new WaitForSeconds(1.5f);
        aud.clip = audClips[0];
        aud.Play();

        yield return new WaitForSeconds(0.5f);
        aud.clip = audClips[1];
        aud.Play();

        coll.offset = new Vector2(MoveDist, coll.offset.y);
        
        yield return new WaitForSeconds(0.5f);
        coll.offset = new Vector2(0f, coll.offset.y);

        // Repeats by starting a fresh CycleStab rather than looping.
        StartCoroutine("CycleStab");
    }

    private bool PlayerTooFar()
    {
        // Compares squared distance against 576 to avoid a square root; the cast drops z.
        if(((Vector2)(player.position - transform.position)).sqrMagnitude < 24f * 24f)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

}
