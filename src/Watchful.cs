/*
 * Moves a hovering enemy toward a target Transform while it is within 5 units, adding random
 * pushes. Update recomputes the offset every frame and FixedUpdate follows it. Position stays
 * frozen while the target is out of range. Any collision sets playerHit, which makes the next
 * follow step start BatRetreat: the body freezes and stops for 2 s before chasing again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Watchful : MonoBehaviour
{
    Rigidbody2D rb;
    public Transform Player;
    bool playerSensed;
    bool playerHit;
    bool isJittering;
    float detectDistance = 5f;
    public float speed = 3;
    public float slowSpeed = 1;
    Vector2 playerDist;
    public float id = 1;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Position stays frozen until detection releases it in FollowPlayer.
        rb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
    }

    // Update is called once per frame
    void Update()
    {
        DetectsPlayer();
    }
    private void FixedUpdate() 
    {
        if(playerSensed){FollowPlayer(playerDist);}
    }
    void DetectsPlayer()
    {
        
        playerDist = (Player.position - transform.position);
        // Compares squared lengths to skip a square root: 5 units becomes 25.
        if(playerDist.sqrMagnitude < detectDistance * detectDistance)
        {
            playerSensed = true;
            return;
        }
        rb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        playerSensed = false;
    }

    void FollowPlayer(Vector2 playerDist)
    {
        if(!playerHit){
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        // The step scales with distance. Example: an offset of 4 units, speed 3 and a 0.02 s step
        // move 0.24 units, and the steps shrink as it closes in.
        rb.MovePosition(new Vector2(transform.position.x, transform.position.y) + playerDist * Time.deltaTime * speed );
        }
        // One random push every half second; after a hit, BatRetreat still starts at once.
        if (!isJittering || playerHit)
        {
            StartCoroutine("BatMovement");
        }
    }
    IEnumerator BatMovement()
    {
        if(playerHit)
        {
            StartCoroutine("BatRetreat");
        }
        else
        {
            isJittering = true;
            // The integer overload excludes the max, so 1 to 4 each pick one of the four push
            // directions.
            float rand = Random.Range(1, 5);
        if(rand == 1)
        {
            rb.AddForce(Vector2.up * 10);
        }
        if(rand == 2)
        {
            rb.AddForce(Vector2.left * 10);
        }
        if(rand == 3)
        {
            rb.AddForce(Vector2.down * 10);
        }
        if(rand == 4)
        {
            rb.AddForce(Vector2.right * 10);
        }
        yield return new WaitForSeconds(0.5f);
        isJittering = false;
        StopCoroutine("BatMovement");
        }
        
    }

    IEnumerator BatRetreat()
    { 
        // The integer overload returns -1 or 0, and the value only tilts the debug ray.
        float modif = Random.Range(-1, 1);

        Debug.DrawRay(transform.position, new Vector2(modif*1, 1));

        rb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        rb.velocity = new Vector2(0, 0);
        
        yield return new WaitForSeconds(2f);
        StopCoroutine("BatRetreat");
        playerHit = false;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision counts, whatever the other object is.
        playerHit = true;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Killer")
        {
            // Objects tagged Killer that enter this trigger need a TheWeirdo component, or
            // GetComponent returns null here.
            collision.gameObject.GetComponent<TheWeirdo>().isAlerted = true;
        }
    }
}
