/*
 * Drives a 2D platform character. Each frame, Update turns horizontal input into Rigidbody2D
 * velocity and pushes the health and bubble counts to HUD animators. It then runs the jump,
 * ground, glide, sprint and health checks in that order. Collision and trigger callbacks set
 * shared flags such as respawnScreenOn, canSwim and the UIState string, and Update and Respawn act
 * on those flags in later frames. Swimming is split in two: Update records the input in
 * canSwim2/canSwim3, and FixedUpdate applies the forces. Sprinting runs as a chain of coroutines
 * that restore speed to 10 and then lock sprint during a cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class PlayerSCR : MonoBehaviour
{
    [Header("General Player Properties")]
    public float speed;
    public float jumpForce;
    public float waterJumpForce;
    public float floatForce;
    public float bounceForce;
    /// <summary>
    /// Air left underwater. Drown counts it down, and leaving water puts it back to 5.
    /// </summary>
    int bubblesCount = 5;
    /// <summary>
    /// GroundCheck rewrites this every frame, and OnTriggerStay2D forces it false in water. Jump
    /// and Glide read it.
    /// </summary>
    bool isGrounded = true;

    /// <summary>
    /// Set by hazards, by zero health or by drowning. While it is true, Update calls Respawn every
    /// frame until Space or Escape is pressed.
    /// </summary>
    [HideInInspector] public bool respawnScreenOn = false;
    /// <summary>
    /// While true, Update zeroes velocity each frame and Escape loads the menu scene. Within this
    /// class only Start writes it, and only to false.
    /// </summary>
    [HideInInspector] public bool canRespawn;
    [HideInInspector] public bool playerRespawned = false;

    public int health;
    Transform spawnPoint;
    /// <summary>
    /// canSwim is true while inside a WaterEffect trigger. canSwim2 (up stroke) and canSwim3 (down
    /// stroke) stay true until StillSwimming clears them.
    /// </summary>
    bool canSwim = false;
    bool canSwim2 = false;
    bool canSwim3 = false;
    /// <summary>
    /// The values this class uses are "UI NOT SHOWN", "Pause", "Respawn" and "Finish". A screen
    /// controller compares the exact strings.
    /// </summary>
    [HideInInspector] public string UIState;
    /// <summary>
    /// Counts Shift presses within one sprint. A value of 1 starts the first stage and 2 starts the
    /// boosted stage; the coroutines reset it to 0.
    /// </summary>
    int spr = 0;
    /// <summary>
    /// Blocks Shift presses. Duration and CoolDown set it, and only CoolDown clears it, after its
    /// wait.
    /// </summary>
    bool coolingDown = false;

    [Header("Sprint Functionality")]
    public float coolDown = 7;
    public float coolOff = 4;
    public float duration = 15;

    [Header("Player References")]
    Rigidbody2D rb;
    SpriteRenderer sp;
    AudioSource audSrc;
    Animator anim;

    [Header("UI References")]
    Transform can;
    GameObject YLTex;
    Transform finishScreen;
    GameObject HUD;
    Animator floatIcon;
    Animator sprintIcon;
    Animator bubbles;
    Animator healthHUD;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sp = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        audSrc = GetComponentInChildren<AudioSource>();

        // Find returns null when no object is named "SpawnPoint", so .transform would throw. The
        // cached point is reused by Respawn.
        spawnPoint = GameObject.Find("SpawnPoint").transform;
        transform.position = spawnPoint.position;

        health = 10;
        bubblesCount = 5;
        UIState = "UI NOT SHOWN";

        canRespawn = false;

        can = GameObject.Find("Canvas").transform;
        HUD = GameObject.Find("HUD");
        // These lookups go by child index, so reordering the Canvas or HUD children in the
        // hierarchy silently wires the wrong objects.
        finishScreen = can.GetChild(2).transform;
        YLTex = can.GetChild(0).gameObject;
        floatIcon = HUD.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Animator>();
        sprintIcon = HUD.transform.GetChild(2).GetChild(1).gameObject.GetComponent<Animator>();
        bubbles = HUD.transform.GetChild(0).gameObject.GetComponent<Animator>();
        healthHUD = HUD.transform.GetChild(1).gameObject.GetComponent<Animator>();


        YLTex.SetActive(false);
        finishScreen.gameObject.SetActive(false);
        finishScreen.gameObject.transform.GetChild(1).gameObject.SetActive(false);
        finishScreen.gameObject.transform.GetChild(2).gameObject.SetActive(false);

        anim.SetBool("isFloating", false);

        anim.SetBool("isSprinting", false);
        anim.SetBool("isDone", true);
    }

    // Update is called once per frame
    void Update()
    {
        float hori = Input.GetAxis("Horizontal");

        // Only x is replaced, so gravity and jump momentum in y carry through. Example: axis 0.5
        // with speed 10 gives 5 units/s.
        rb.velocity = new Vector2(hori * speed, rb.velocity.y);

        // With zero input neither branch runs, so the sprite keeps its last facing.
        if(Input.GetAxis("Horizontal") > 0)
        {
            sp.flipX = false;
        }
        if(Input.GetAxis("Horizontal") < 0)
        {
            sp.flipX = true;
        }

        healthHUD.SetInteger("Health", health);
        bubbles.SetInteger("Bubbles", bubblesCount);

        if (canRespawn)
        {
            rb.velocity = new Vector2(0,0);
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                SceneManager.LoadScene("UIScene");
            }
        }

        if (UIState == "Pause")
        {
            rb.velocity = new Vector2(0, 0);
        } 

        // Jump runs before GroundCheck, so it reads the isGrounded value from the previous frame's
        // check.
        Jump();
        GroundCheck();
        Glide();
        Sprint();
        HealthCheck();
        
        if (respawnScreenOn)
        {
            Respawn();
        }
        
        // Holding Space keeps stroking up, while LeftControl strokes down once per press. Each
        // stroke restarts StillSwimming, so the flag stays true while input continues and clears
        // 0.025 s after the last restart.
        if (canSwim)
        {
            if (Input.GetKey(KeyCode.Space))
            {
                canSwim2 = true;
                StopCoroutine("StillSwimming");
                StartCoroutine("StillSwimming");
            }
            if(Input.GetKeyDown(KeyCode.LeftControl))
            {
                canSwim3 = true;
                StopCoroutine("StillSwimming");
                StartCoroutine("StillSwimming");
            }
        }
    }

    private void FixedUpdate()
    {
        if (canSwim2)
        {
            // Continuous force is applied per physics step. The down stroke is a quarter of the up
            // stroke: waterJumpForce 20 gives 20 up and 5 down.
            rb.AddForce(transform.up * waterJumpForce, ForceMode2D.Force);
        }
        if(canSwim3)
        {
            rb.AddForce(-transform.up * (waterJumpForce / 4), ForceMode2D.Force);
        }
    }

    /// <summary>
    /// It is started and stopped by its string name, which StopCoroutine(string) needs to cancel
    /// the pending instance.
    /// </summary>
    IEnumerator StillSwimming()
    {
        yield return new WaitForSeconds(0.025f);

        canSwim2 = false;
        canSwim3 = false;
    }

    void Jump()
    {
        // Jumping is off in water, where Space drives the swim stroke instead.
        if (!canSwim)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (isGrounded)
                {
                    rb.AddForce(transform.up * jumpForce, ForceMode2D.Impulse);
                    audSrc.Play();
                }
            }
        }
    }

    /// <summary>
    /// Casts three 0.1-unit rays downward from the first three child transforms, against the
    /// "Collider" layer only. A hit on any one of them counts as grounded. The player needs at
    /// least three children.
    /// </summary>
    void GroundCheck()
    {
        //Create 3 rays with each the same length

        LayerMask colliderLayerMask = LayerMask.GetMask("Collider");
        
        RaycastHit2D ray1 = Physics2D.Raycast(transform.GetChild(0).position, -transform.GetChild(0).up, 0.1f, colliderLayerMask);
        RaycastHit2D ray2 = Physics2D.Raycast(transform.GetChild(1).position, -transform.GetChild(0).up, 0.1f, colliderLayerMask);
        RaycastHit2D ray3 = Physics2D.Raycast(transform.GetChild(2).position, -transform.GetChild(0).up, 0.1f, colliderLayerMask);

        if(ray1.collider != null || ray2.collider != null || ray3.collider != null)
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }
    }

    /// <summary>
    /// Physics2D.gravity is global, so gliding changes gravity for every rigidbody in the scene.
    /// Each frame writes either floatForce or -10, so -10 is the effective default.
    /// </summary>
    void Glide()
    {
        if(Input.GetKey(KeyCode.LeftControl))
        {
            
            if (!isGrounded && rb.velocity.y < 0 && !canSwim)
            {
                // floatForce becomes gravity's y directly. For example, -2 gives a slow fall
                // instead of -10.
                Physics2D.gravity = new Vector2(Physics2D.gravity.x, floatForce);
                anim.SetBool("isFloating", true);
                floatIcon.SetBool("isFloating", true);
            }
            else
            {
                Physics2D.gravity = new Vector2(Physics2D.gravity.x, -10);
                anim.SetBool("isFloating", false);
                floatIcon.SetBool("isFloating", false);
            }
        }
        else
        {
            Physics2D.gravity = new Vector2(Physics2D.gravity.x, -10);
            anim.SetBool("isFloating", false);
            floatIcon.SetBool("isFloating", false);
        }
    }

    /// <summary>
    /// The first press sets speed 13 and starts CoolSomething, which after 5 s restores speed 10. A
    /// second press inside those 5 s cancels it, sets speed 27 and starts Duration for 15 s. Both
    /// paths end in CoolDown.
    /// </summary>
    void Sprint()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift) && !coolingDown)
        {
            spr++;
            if(spr == 1)
            {
                anim.SetBool("isSprinting", true);
                sprintIcon.SetBool("isSprinting", true);
                anim.SetBool("isDone", false);
                StartCoroutine("CoolSomething");
                speed = 13;
            }
            if (spr == 2)
            {
                StopCoroutine("CoolSomething");
                speed = 27;
                StartCoroutine("Duration");
            }
        }
    }

    void HealthCheck()
    {
        // Using <= catches health that has dropped below zero.
        if(health <= 0)
        {
            respawnScreenOn = true;
        }
    }

    

    /// <summary>
    /// Each Watchful contact removes 1 health per collision start, so 10 hits from full health lead
    /// HealthCheck to open the respawn screen.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Killer")
        {
            respawnScreenOn = true;
        }
        if (collision.gameObject.tag == "Spinner")
        {
            respawnScreenOn = true;
        }
        if(collision.gameObject.tag == "Bounce")
        {
            rb.AddForce(transform.up * bounceForce, ForceMode2D.Impulse);
            audSrc.Play();
        }
        if(collision.gameObject.tag == "Watchful")
        {
            health--;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Automatic")
        {
            // Entering an Automatic trigger disables the first child's BoxCollider2D on its parent
            // and clears playerLeft. OnTriggerExit2D reverses both.
            collision.gameObject.transform.parent.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            collision.gameObject.transform.parent.GetComponent<Animator>().SetBool("playerLeft", false);
        }
        if(collision.gameObject.tag == "WaterEffect")
        {
            // StartCoroutine runs on each entry, and exiting the water stops it by name.
            StartCoroutine("Drown");
        }
        if (collision.gameObject.tag == "Killer")
        {
            respawnScreenOn = true;
        }
        if (collision.gameObject.tag == "FinishTag")
        {
            UIState = "Finish";
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "WaterEffect")
        {
            // This runs on every physics step while overlapping the water, so canSwim stays set
            // the whole time.
            isGrounded = false;
            canSwim = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Automatic")
        {
            collision.gameObject.transform.parent.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            collision.gameObject.transform.parent.GetComponent<Animator>().SetBool("playerLeft", true);
        }
        if (collision.gameObject.tag == "WaterEffect")
        {
            canSwim = false;
            canSwim2 = false;
            canSwim3 = false;
            StopCoroutine("Drown");
            // The HUD is updated here as well as in Update, so the refill shows at once.
            bubblesCount = 5;
            bubbles.SetInteger("Bubbles", bubblesCount);
        }
        if (collision.gameObject.tag == "FinishTag")
        {
            UIState = "UI NOT SHOWN";

        }
    }

    /// <summary>
    /// Velocity is zeroed each frame while waiting. Space returns the player to the spawn point
    /// with 10 health and clears the flag; Escape leaves for the menu scene.
    /// </summary>
    private void Respawn()
    {
        UIState = "Respawn";

        rb.velocity = new Vector2(0,0);

        if(Input.GetKeyDown(KeyCode.Space))
        {
            transform.position = spawnPoint.position;
            health = 10;

            UIState = "UI NOT SHOWN";

            respawnScreenOn = false;
        }
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            UIState = "UI NOT SHOWN";

            SceneManager.LoadScene("UIScene");
        }
    }

    /// <summary>
    /// Post-decrement passes the old value, so the HUD shows 5, 4, 3, 2 and bubblesCount ends at 1.
    /// After four 1-second waits, about 4 s underwater, the respawn screen opens.
    /// </summary>
    IEnumerator Drown()
    {
        for (int i = 0; i < 4; i++)
        {
            bubbles.SetInteger("Bubbles", bubblesCount--);

            yield return new WaitForSeconds(1f);
        }
        respawnScreenOn = true;
        StopCoroutine("Drown");
    }

    /// <summary>
    /// Ends the first sprint stage after 5 s, unless a second Shift press cancels it first.
    /// </summary>
    IEnumerator CoolSomething()
    {
        yield return new WaitForSeconds(5);
        anim.SetBool("isDone", true);
        sprintIcon.SetBool("isSprinting", false);
        anim.SetBool("isSprinting", false);
        spr = 0;
        speed = 10;
        StartCoroutine("CoolDown");
        
    }

    /// <summary>
    /// coolingDown is set at once, so no further press counts during the 15 s boost.
    /// </summary>
    IEnumerator Duration()
    {
        coolingDown = true;
        sprintIcon.SetBool("isSprinting", true);
        yield return new WaitForSeconds(15);
        anim.SetBool("isDone", true);
        sprintIcon.SetBool("isSprinting", false);
        anim.SetBool("isSprinting", false);
        spr = 0;
        speed = 10;
        StartCoroutine("CoolDown");
    }

    /// <summary>
    /// Locks sprinting for 13 s, then allows it again.
    /// </summary>
    IEnumerator CoolDown()
    {
        anim.SetBool("isDone", true);
        coolingDown = true;
        sprintIcon.SetBool("isCooling", true);
        yield return new WaitForSeconds(13);
        sprintIcon.SetBool("isCooling", false);
        coolingDown = false;
    }
}
