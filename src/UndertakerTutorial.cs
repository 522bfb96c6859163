/*
 * Tutorial portal: on contact with the player it moves them to the guider, the second child of
 * this object's parent, and isGoingUnderworld picks which of the two tracks stays unmuted. While
 * TutorialPlayerSCR's UIState is neither "UI NOT SHOWN" nor "Turbo", both tracks are muted every
 * frame.
 */
using UnityEngine;

public class UndertakerTutorial : MonoBehaviour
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

        BGMusic.GetComponent<AudioSource>().mute = false;
        underworldMusic.GetComponent<AudioSource>().mute = true;
    }

    // Update is called once per frame
    void Update()
    {
        // This uses mute rather than volume, so both tracks stay muted after the overlay closes
        // until a portal contact sets them again.
        if (player.GetComponent<TutorialPlayerSCR>().UIState != "UI NOT SHOWN" && player.GetComponent<TutorialPlayerSCR>().UIState != "Turbo")
        {
            BGMusic.GetComponent<AudioSource>().mute = true;
            underworldMusic.GetComponent<AudioSource>().mute = true;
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
