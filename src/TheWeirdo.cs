using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Patrol enemy: walks along its current direction, reverses every five seconds and jumps when
/// something blocks the way while grounded.
/// </summary>
public class TheWeirdo : MonoBehaviour
{
    [SerializeField] public bool isAlerted;
    public float speed = 2f;                                                    //The Speed
    public float jumpForce = 25f;
    private bool isGrounded = true;
    private Rigidbody2D rb;                                                     //Rigidbody
    private SpriteRenderer sp;                                                  //Sprite Renderer
    private Transform orientation;                                              //Transform of a child
    private float horizontalInput;                                              //Horizontal Input
    private RaycastHit2D hit;                                                   //The RayCast for the collision
    private LayerMask coll;
    /// <summary>
    /// Sets horizontal velocity from the current direction and keeps vertical velocity so gravity
    /// and jumps are not cancelled.
    /// </summary>
    IEnumerator WalkAroundAI()
    {
        
            rb.velocity = new Vector2(horizontalInput * speed, rb.velocity.y);  //Movement of the AI
            yield return new WaitForSeconds(2f);
            StartCoroutine("WalkAroundAI");
    }
    /// <summary>
    /// Flips horizontalInput between -1 and 1 every five seconds; i only counts up from zero, so
    /// the loop runs for the object's lifetime.
    /// </summary>
    IEnumerator WhichDirection()
    {
        float i = 0f;
        while (i>=0)
        {
            yield return new WaitForSeconds(5f);
            if (horizontalInput == 1)
            {
                horizontalInput = -1f;
            }
            else
            {
                horizontalInput = 1f;
            }
            
                i+=1f;


        }
        
        
    }
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sp = GetComponent<SpriteRenderer>();
        orientation = transform.GetChild(0);
        // Starts moving left; with input -1 the sprite is left unflipped.
        horizontalInput = -1f;
        StartCoroutine("WhichDirection");

        isAlerted = false;

        coll = LayerMask.GetMask("Collider");
        hit = Physics2D.Raycast(transform.position, -transform.up, 1.1f, coll);

       

    }
    
    void Update()
    {
        // Grounded means something on the "Collider" layer lies within 1.1 units directly below
        // the pivot.
        hit = Physics2D.Raycast(transform.position, -transform.up, 1.1f, coll);
        if (horizontalInput < 0)
        {
            sp.flipX = false;
        }
        if (horizontalInput > 0)
        {
            sp.flipX = true;
        }
        if (hit.collider != null)
        {
            isGrounded = true;
        }
        if (hit.collider ==null)
        {
            isGrounded = false;
        }
        print(isGrounded);
        print(horizontalInput);
        
       
    }

    void FixedUpdate()
    {
        DetectObstacle();
        // Runs every physics step, so obstacle checks and velocity updates track the fixed
        // timestep; the previous WalkAroundAI is stopped so that only one runs.
        StopCoroutine("WalkAroundAI");
        StartCoroutine("WalkAroundAI");
    }

    void DetectObstacle()
    {
        Debug.DrawRay(orientation.position, orientation.right * 1 * horizontalInput, Color.blue);   //Creates Debug for Visualization
        // Box 1 by 0.5 swept 1 unit ahead of the child transform in the travel direction.
        RaycastHit2D hit2D = Physics2D.BoxCast(orientation.position, new Vector2(1f, .5f), 180, orientation.right* horizontalInput,1f,this.coll);   //Creates a 2d Hit
        Debug.DrawRay(transform.position, -transform.up*1.1f, Color.red);
        //This check is to make sure that their is a hit
        if (hit2D.collider != null)
        {
           Jump();
        }
    }

    void Jump()
    {
        // Jumps only from the ground, so blocked contact mid-air adds no extra impulse.
        if (isGrounded==true)
        {
            this.rb.AddForce(transform.up * this.jumpForce, ForceMode2D.Impulse);
        }
    }

    void PlayerSeen()
    {

    }
}
