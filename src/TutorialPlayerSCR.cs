/*
 * Player controller for the tutorial scene. Update skips movement in tutorialStage 0 and 2, where
 * TutorialStagesChecks freezes the body and hides the HUD. Abilities unlock by counter: jump for
 * any nonzero value, sprint once it is also not 1, glide once it is also not 2. Hazards, water and
 * triggers set respawnScreenOn or the shared UIState string. Timed effects such as drowning and
 * the sprint phases run as coroutines started and stopped by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class TutorialPlayerSCR : MonoBehaviour
{
    #region General Player Properties

    [Header("General Player Properties")]
    public float speed;
    public float jumpForce;
    public float waterJumpForce;
    public float floatForce;
    public float bounceForce;

    [Header("Sprint Functionality")]
    public float coolDown = 7f;
    public float coolOff = 4f;
    public float duration = 15f;


    public int health;
    public Vector2 spawnPoint;
    /// <summary>
    /// Set by hazards, drowning and zero health; while true, Update calls Respawn every frame until
    /// Space or Escape is pressed.
    /// </summary>
    [HideInInspector] public bool respawnScreenOn;
    /// <summary>
    /// While true, Update holds the body still and waits for Space to respawn or Escape to return
    /// to the menu scene.
    /// </summary>
    [HideInInspector] public bool canRespawn;

    [HideInInspector] public bool playerRespawned;

    private bool canSwim;
    [HideInInspector] public bool paused;

    /// <summary>
    /// 0 and 2 freeze the player and hide the HUD, and 1 frees movement except rotation; this class
    /// never sets it.
    /// </summary>
    [HideInInspector] public int tutorialStage;
    [HideInInspector] public int counter;
    private bool isGrounded = true;

    /// <summary>
    /// Counts Shift presses in the current sprint: 1 starts the first boost, 2 the stronger one. A
    /// phase end resets it to 0.
    /// </summary>
    private int spr;
    /// <summary>
    /// While true, Sprint ignores Shift; only the end of CoolDown clears it.
    /// </summary>
    private bool coolingDown;
    #endregion

    #region Player References

    [Header("Player References")]
    private Rigidbody2D rb;
    private SpriteRenderer sp;
    private AudioSource audSrc;
    private Animator anim;


    #endregion

    #region UI References

    [Header("UI References")]
    private GameObject HUD;
    private Animator floatIcon;
    private Animator sprintIcon;
    private Animator bubbles;
    private Animator healthHUD;

    [HideInInspector] public string UIState = "UI NOT SHOWN";

    #endregion


    #region Non Monobehaviour Methods
    /// <summary>
    /// Counts the bubble HUD down through 5, 4, 3 and 2 a second apart, then raises
    /// respawnScreenOn; leaving the water stops it and refills the HUD to 5.
    /// </summary>
    private IEnumerator Drown() //Controls the breathing UI and player health in breathable liquids.
    {
        for (int i = 0; i < 4; i++)
        {
            bubbles.SetInteger("Bubbles", 5 - i);
            yield return new WaitForSeconds(1f);
        }
        respawnScreenOn = true;
        StopCoroutine("Drown");
    }

    /// <summary>
    /// First sprint phase: after 5 s at speed 13 it returns to speed 10, resets spr and starts
    /// CoolDown. A second Shift before then stops it and hands over to Duration.
    /// </summary>
    private IEnumerator CoolSomething() //Controls the cooldown of sprint functionality.
    {
        yield return new WaitForSeconds(5f);
        anim.SetBool("isDone", true);
        sprintIcon.SetBool("isSprinting", false);
        anim.SetBool("isSprinting", false);
        spr = 0;
        speed = 10f;
        StartCoroutine("CoolDown");
    }

    /// <summary>
    /// Second phase: 15 s at speed 27, then the same reset. coolingDown is set at once, so no
    /// further presses count.
    /// </summary>
    private IEnumerator Duration()  //Sprint duration.
    {
        coolingDown = true;
        sprintIcon.SetBool("isSprinting", true);
        yield return new WaitForSeconds(15f);
        anim.SetBool("isDone", true);
        sprintIcon.SetBool("isSprinting", false);
        anim.SetBool("isSprinting", false);
        spr = 0;
        speed = 10f;
        StartCoroutine("CoolDown");
    }

    /// <summary>
    /// Keeps sprint locked for 13 s with the cooling icon showing.
    /// </summary>
    private IEnumerator CoolDown() // Initial sprint cooldown UI.
    {
        anim.SetBool("isDone", true);
        coolingDown = true;
        sprintIcon.SetBool("isCooling", true);
        yield return new WaitForSeconds(13f);
        sprintIcon.SetBool("isCooling", false);
        coolingDown = false;
    }
    #endregion

    #region Monobehaviour Methods
    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sp = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        audSrc = GetComponentInChildren<AudioSource>();
        transform.position = spawnPoint;
        // 10 is also the value both respawn paths restore.
        health = 10;

        HUD = GameObject.Find("HUD");
        // The HUD layout is fixed by child index: 0 bubbles, 1 health, 2 ability icons with float
        // at 0 and sprint at 1.
        floatIcon = HUD.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Animator>();
        sprintIcon = HUD.transform.GetChild(2).GetChild(1).gameObject.GetComponent<Animator>();
        bubbles = HUD.transform.GetChild(0).gameObject.GetComponent<Animator>();
        healthHUD = HUD.transform.GetChild(1).gameObject.GetComponent<Animator>();

        anim.SetBool("isFloating", false);
        anim.SetBool("isSprinting", false);
        anim.SetBool("isDone", true);
        bubbles.SetInteger("Bubbles", 5);
    }

    private void Update()
    {
        if (tutorialStage != 0 && tutorialStage != 2)
        {
            float hor = Input.GetAxis("Horizontal");
            // Sets horizontal velocity directly each frame and keeps the vertical velocity from
            // physics.
            rb.velocity = new Vector2(hor * speed, rb.velocity.y);

            if (Input.GetAxis("Horizontal") > 0)
            {
                sp.flipX = false;
            }
            if (Input.GetAxis("Horizontal") < 0)
            {
                sp.flipX = true;
            }

            if (counter != 0)
            {
                Jump();
            }
            if (counter != 0 && counter != 1)
            {
                Sprint();
            }
            if (counter != 0 && counter != 1 && counter != 2)
            {
                Glide();
            }

            Health();
        }
        // The health display updates in every stage, frozen ones included.
        healthHUD.SetInteger("Health", health);

        if (canRespawn == true)
        {
            rb.velocity = new Vector2(0f, 0f);
            if (Input.GetKeyDown(KeyCode.Space))
            {
                rb.velocity = new Vector2(0f, 0f);
                transform.position = spawnPoint;
                health = 10;
                UIState = "UI NOT SHOWN";
                canRespawn = false;
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                UIState = "UI NOT SHOWN";
                SceneManager.LoadScene("UIScene");
            }
        }
        if (paused)
        {
            rb.velocity = new Vector2(0f, 0f);
        }

        if (respawnScreenOn)
        {
            Respawn();
        }

        // Swimming is a steady force while Space is held in water, unlike the single impulse of a
        // land jump.
        if (canSwim && Input.GetKey(KeyCode.Space))
        {
            rb.AddForce(transform.up * waterJumpForce, ForceMode2D.Force);
        }

        // Runs after the other checks, so in stages 0 and 2 the zeroed velocity and frozen
        // position override anything set earlier this frame.
        TutorialStagesChecks();
    }
    #endregion

    #region Player Functions

    private void Jump()
    {
        // Three 0.1-unit rays go down along child 0's up axis from the first three children. A hit
        // from any of them counts as grounded, and water counts as ground too.
        LayerMask colliderLayerMask = LayerMask.GetMask("Collider", "Water");

        RaycastHit2D left = Physics2D.Raycast(transform.GetChild(0).position, -transform.GetChild(0).up, 0.1f, colliderLayerMask);
        RaycastHit2D center = Physics2D.Raycast(transform.GetChild(1).position, -transform.GetChild(0).up, 0.1f, colliderLayerMask);
        RaycastHit2D right = Physics2D.Raycast(transform.GetChild(2).position, -transform.GetChild(0).up, 0.1f, colliderLayerMask);

        if (left.collider != null || center.collider != null || right.collider != null)
        {
            isGrounded = true;
            // No land jump while swimming; the force in Update handles Space instead.
            if (!canSwim && Input.GetKeyDown(KeyCode.Space))
            {
                rb.AddForce(transform.up * jumpForce, ForceMode2D.Impulse);
                audSrc.Play();
            }
        }
        else
        {
            isGrounded = false;
        }
    }

    private void Glide()
    {
        if(Input.GetKey(KeyCode.LeftControl))
        {
            // Glides only while falling and off the ground.
            if (!isGrounded && rb.velocity.y < 0)
            {
                // Physics2D.gravity is global, so gliding changes gravity for every body in the
                // scene; all other cases reset its y to -10.
                Physics2D.gravity = new Vector2(Physics2D.gravity.x, floatForce);
                anim.SetBool("isFloating", true);
                floatIcon.SetBool("isFloating", true);
            }
            else
            {
                Physics2D.gravity = new Vector2(Physics2D.gravity.x, -10f);
                anim.SetBool("isFloating", false);
                floatIcon.SetBool("isFloating", false);
            }
        }
        else
        {
            Physics2D.gravity = new Vector2(Physics2D.gravity.x, -10f);

            anim.SetBool("isFloating", false);
            floatIcon.SetBool("isFloating", false);
        }
    }

    private void Sprint()
    {
        // Example: the first Shift gives speed 13 for up to 5 s. A second Shift within that time
        // gives 27 for 15 s. Either path ends at speed 10, followed by a 13 s cooldown.
        if(Input.GetKeyDown(KeyCode.LeftShift) && !coolingDown)
        {
            spr++;

            if(spr == 1)
            {
                anim.SetBool("isSprinting", true);
                sprintIcon.SetBool("isSprinting", true);
                anim.SetBool("isDone", false);
                StartCoroutine("CoolSomething");
                speed = 13f;
            }
            if(spr == 2)
            {
                StopCoroutine("CoolSomething");
                speed = 27f;
                StartCoroutine("Duration");
            }
        }
    }

    private void Health()
    {
        if(health <= 0)
        {
            respawnScreenOn = true;
        }
    }

    /// <summary>
    /// Killer and Spinner contacts start the respawn flow and Bounce gives an upward impulse. Each
    /// Watchful contact costs one health, which Health turns into a respawn at 0.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Killer")
        {
            respawnScreenOn = true;
        }
        if(collision.gameObject.tag == "Spinner")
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
            health -= 1;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Automatic")
        {
            // An Automatic trigger disables the box collider on its parent's first child and sets
            // playerLeft to false; exit reverses both.
            collision.gameObject.transform.parent.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            collision.gameObject.transform.parent.GetComponent<Animator>().SetBool("playerLeft", false);
        }
        if(collision.gameObject.tag == "WaterEffect")
        {
            StartCoroutine("Drown");
        }

        if(collision.gameObject.tag == "Killer")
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
            // Staying in water keeps isGrounded false and swimming enabled.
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
        if(collision.gameObject.tag == "WaterEffect")
        {
            canSwim = false;
            // Stopping by name cancels the countdown started on entry.
            StopCoroutine("Drown");
            bubbles.SetInteger("Bubbles", 5);
        }

        if (collision.gameObject.tag == "FinishTag")
        {
            UIState = "UI NOT SHOWN";
        }
    }

    /// <summary>
    /// Runs every frame while respawnScreenOn is set. It holds the body still until Space returns
    /// the player to spawnPoint with full health or Escape loads the menu scene.
    /// </summary>
    private void Respawn()
    {
        UIState = "Respawn";
        rb.velocity = new Vector2(0f, 0f);

        if (Input.GetKeyDown(KeyCode.Space))
        {
            transform.position = spawnPoint;
            health = 10;
            respawnScreenOn = false;
            UIState = "UI NOT SHOWN";
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIState = "UI NOT SHOWN";
            SceneManager.LoadScene("UIScene");
        }
    }
    #endregion

    #region Tutorial Specific Functions

    private void TutorialStagesChecks()
    {
        if (tutorialStage == 0 || tutorialStage == 2)
        {
            rb.velocity = new Vector2(0f, 0f);
            // Freezes position and rotation until stage 1 lifts all but the rotation lock.
            rb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
            HUD.SetActive(false);
        }
        if(tutorialStage == 1)
        {
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }

    #endregion
}
