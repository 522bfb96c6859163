/*
 * Portal between the overworld and the underworld. When the player collides with it, the player is
 * moved to the guider, the second child of this object's parent. isGoingUnderworld then picks
 * which of the two music tracks stays unmuted. Each frame both tracks are set to volume 0 while
 * the player's UIState shows any overlay, and back to 0.5 otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Undertaker : MonoBehaviour
{
    private Transform guider;
    private Transform player;

    public Transform BGMusic;
    public Transform underworldMusic;

    public bool isGoingUnderworld;

    // Start is called before the first frame update
    void Start()
    {
        guider = transform.parent.GetChild(1).transform;
        player = GameObject.FindWithTag("Player").transform;

        // At start the overworld music is audible and the underworld music is silent.
        BGMusic.GetComponent<AudioSource>().mute = false;
        underworldMusic.GetComponent<AudioSource>().mute = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Volume and mute are separate settings, so the portal's choice of track survives an
        // overlay opening and closing.
        if (player.GetComponent<PlayerSCR>().UIState != "UI NOT SHOWN")
        {
            BGMusic.GetComponent<AudioSource>().volume = 0;
            underworldMusic.GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            BGMusic.GetComponent<AudioSource>().volume = 0.5f;
            underworldMusic.GetComponent<AudioSource>().volume = 0.5f;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            collision.gameObject.transform.position = guider.position;
            if(isGoingUnderworld == true)
            {
                BGMusic.GetComponent<AudioSource>().mute = true;
                underworldMusic.GetComponent<AudioSource>().mute = false;
            }
            if(isGoingUnderworld == false)
            {
                BGMusic.GetComponent<AudioSource>().mute = false;
                underworldMusic.GetComponent<AudioSource>().mute = true;
            }
        }
    }
}
