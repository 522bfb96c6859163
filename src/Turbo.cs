/*
 * Runs the tutorial dialogue as a chain of coroutines that type text one character at a time into
 * the canvas's TurboText label. After a 5 s delay it sets player.UIState to "Turbo" and plays the
 * intro lines on their own, holding each for 6 s. Control lines then advance one per E press. The
 * mechanic line and the closing line follow automatically, after which PlayerPrefs is written and
 * Level1 loads. The player's counter and tutorialStage fields carry the position in the script
 * between coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class Turbo : MonoBehaviour
{
    [SerializeField] private TutorialLines lines = new TutorialLines();
    public string questionLine;
    /// <summary>
    /// Starts true so the first ControlLines call types a line. Update sets it again on each E
    /// press.
    /// </summary>
    private bool hasSkipped = true;
    /// <summary>
    /// Becomes true only a frame after a control line starts typing. Pressing E then advances.
    /// </summary>
    private bool canSkip;
    /// <summary>
    /// Marks the closing line, so that TypeWriterEffect ends the tutorial once the line finishes.
    /// </summary>
    private bool canHideUI;
    /// <summary>
    /// Marks the mechanic line, so that TypeWriterEffect chains on to ClosingLine.
    /// </summary>
    private bool canMoveOn;

    public TutorialPlayerSCR player;

    /// <summary>
    /// Holds the running control-line typer so the next line can stop it first. Without that, two
    /// lines would interleave in the label.
    /// </summary>
    private Coroutine typeWriter;
    private Animator anim;
    private GameObject turboText;

    [System.Serializable]
    public class TutorialLines
    {
        public string[] introLines;
        public string[] controlLines;
        public string mechanicLine;
        public string outroLine;
    }

    IEnumerator IntroAnimation()
    {
        yield return new WaitForSeconds(5);
        player.UIState = "Turbo";
        turboText.SetActive(true);
        StartCoroutine("Introduction");
    }

    IEnumerator Introduction()
    {
        if(player.counter < lines.introLines.Length)
        {
            string theLetters = lines.introLines[player.counter];

            for(int i = 0; i < theLetters.Length; i++)
            {
                char theLetter = theLetters[i];
                
                yield return new WaitForSeconds(0.03f);

                TextMeshProUGUI lettersText = turboText.transform.GetComponentInChildren<TextMeshProUGUI>();
                lettersText.text += theLetter.ToString();

            }
            yield return new WaitForSeconds(6);
            turboText.transform.GetComponentInChildren<TextMeshProUGUI>().text = null;
            player.counter++;
            StartCoroutine("Introduction");
        }
        else
        {
            player.tutorialStage++;
            player.counter = 0;
            turboText.transform.GetComponentInChildren<TextMeshProUGUI>().text = null;
            StartCoroutine("ControlLines");
        }

       
    }

    IEnumerator ControlLines()
    {
        float speed = 0.03f;
        // Each call types a single line and does not loop. Update restarts it on each E press.
        if(player.counter < lines.controlLines.Length)
        {
            if (hasSkipped)
            {
                if(typeWriter != null)
                {
                    StopCoroutine(typeWriter);
                }
                turboText.transform.GetComponentInChildren<TextMeshProUGUI>().text = null;
                typeWriter = StartCoroutine(TypeWriterEffect(lines.controlLines[player.counter], speed));
                // Update sets canSkip = false right after starting this coroutine. Waiting one
                // frame lets the true below come after that reset instead of being overwritten by
                // it.
                yield return null;
                canSkip = true;
                hasSkipped = false;
            }
        }
        else
        {
            player.tutorialStage++;
            player.counter = 0;
            turboText.transform.GetComponentInChildren<TextMeshProUGUI>().text = null;
            StartCoroutine("MechanicLines");
        }

    }

    IEnumerator MechanicLines()
    {
        canMoveOn = true;
        float speed = 0.01f;

        typeWriter = StartCoroutine(TypeWriterEffect(lines.mechanicLine, speed));

        yield return null;

    }

    IEnumerator ClosingLine()
    {
        canHideUI = true;
        float speed = 0.03f;
        typeWriter = StartCoroutine(TypeWriterEffect(lines.outroLine, speed));

        yield return null;
    }

    IEnumerator OutroAnimation()
    {
        yield return null;
    }

    /// <summary>
    /// Appends one character after each wait. Example: 40 characters at 0.03 s take 1.2 s.
    /// </summary>
    IEnumerator TypeWriterEffect(string line, float speed)
    {
        for (int i = 0; i < line.Length; i++)
        {
            char theLetter = line[i];

            yield return new WaitForSeconds(speed);

            TextMeshProUGUI lettersText = turboText.transform.GetComponentInChildren<TextMeshProUGUI>();
            lettersText.text += theLetter.ToString();
        }
        if (canMoveOn)
        {
            canMoveOn = false;
            yield return new WaitForSeconds(1);
            turboText.transform.GetComponentInChildren<TextMeshProUGUI>().text = null;
            StartCoroutine("ClosingLine");
        }
        else if(canHideUI)
        {
            yield return new WaitForSeconds(1.5f);

            player.UIState = "UI NOT SHOWN";

            PlayerPrefs.SetInt("TutorialCompleted", 0);

            SceneManager.LoadScene("Level1");

            canHideUI = false;

            // LoadScene completes later in the frame, so these lines still run and the stored
            // value ends as 1.
            PlayerPrefs.SetInt("TutorialCompleted", 1);
        }
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        turboText = GameObject.Find("Canvas").transform.Find("TurboText").gameObject;

        turboText.SetActive(false);

        StartCoroutine("IntroAnimation");
    }

    // Update is called once per frame
    void Update()
    {
        // This does not clear the label, so the question is appended to whatever text is already
        // there.
        if (anim.GetBool("playerNear"))
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                turboText.SetActive(true);
                StartCoroutine(TypeWriterEffect(questionLine, 0.03f));
            }
        }
        if(canSkip)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                hasSkipped = true;
                player.counter = player.counter + 1;
                StartCoroutine("ControlLines");
                canSkip = false;
            }
        }

        
        print($"HasSkipped: {hasSkipped}");
        print($"CanSkip: {canSkip}");
        print($"Counter: {player.counter}");

        print($"TutorialCompleted: {PlayerPrefs.GetInt("TutorialCompleted")}");
    }

    /// <summary>
    /// Any collider entering the trigger counts, not only the player.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        anim.SetBool("playerNear", true);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        anim.SetBool("playerNear", false);
    }
}
