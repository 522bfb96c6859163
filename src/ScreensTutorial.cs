/*
 * Shows the tutorial scene's overlay screens by polling the player's paused flag and UIState
 * string every frame. Escape toggles the pause screen and sets player.paused, and while paused the
 * other screens stay hidden. While unpaused, each UIState value turns its screen on. Every value
 * except "UI NOT SHOWN" and "Turbo" also stops time. The finish screen reveals its parts on a
 * real-time delay and then sets player.canRespawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class ScreensTutorial : MonoBehaviour
{
    public TutorialPlayerSCR player;

    GameObject respawnScreen;
    GameObject weirdoTradeMenu;
    GameObject finishScreen;
    GameObject pauseScreen;
    GameObject turboText;

    /// <summary>
    /// A value of 1 means the next Escape pauses and 2 means it resumes. OnReturnClicked resets it
    /// to 1 so a button resume keeps Escape in step.
    /// </summary>
    int counter = 1;

    /// <summary>
    /// Realtime waits are needed because the Finish state sets timeScale to 0, which would stall
    /// scaled waits. Child 2 appears after 3 s, and children 3 and 4 appear 5 s later.
    /// </summary>
    private IEnumerator SuspensefulWait()
    {
        finishScreen.transform.GetChild(2).gameObject.SetActive(false);
        finishScreen.transform.GetChild(3).gameObject.SetActive(false);
        finishScreen.transform.GetChild(4).gameObject.SetActive(false);
        yield return new WaitForSecondsRealtime(3);
        finishScreen.transform.GetChild(2).gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(5);
        finishScreen.transform.GetChild(3).gameObject.SetActive(true);
        finishScreen.transform.GetChild(4).gameObject.SetActive(true);

        player.canRespawn = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        respawnScreen = transform.Find("RespawnScreen").gameObject;
        weirdoTradeMenu = transform.Find("WeirdosTradeMenu").gameObject;
        finishScreen = transform.Find("FinishScreen").gameObject;
        pauseScreen = transform.Find("PauseScreen").gameObject;
        turboText = transform.Find("TurboText").gameObject;

        pauseScreen.SetActive(false);
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(counter == 1)
            {
                pauseScreen.SetActive(true);
                // With timeScale at 0, physics and scaled time stop, but Update keeps running, so
                // Escape still works.
                Time.timeScale = 0f;
                Cursor.visible = true;
                player.paused = true;

                counter = counter + 1;
            }
            else if(counter == 2)
            {
                pauseScreen.SetActive(false);
                Time.timeScale = 1f;
                Cursor.visible = false;
                player.paused = false;

                counter = counter - 1;
            }
            
        }
        if(!player.paused)
        {
            if (player.UIState == "Finish")
            {
                // Started as the finish screen shows, not again each frame while it stays up.
                if (!finishScreen.activeSelf)
                {
                    finishScreen.SetActive(true);
                    StartCoroutine("SuspensefulWait");
                }
            }
            if (player.UIState == "Respawn")
            {
                respawnScreen.SetActive(true);
            }
            if (player.UIState == "Turbo")
            {
                turboText.SetActive(true);
                // Time keeps running during Turbo, so the game moves while the dialogue shows.
                Time.timeScale = 1f;
                Cursor.visible = true;
            }
            if (player.UIState == "UI NOT SHOWN") //Turn shops off as well
            {
                Time.timeScale = 1f;
                Cursor.visible = false;

                respawnScreen.SetActive(false);
                weirdoTradeMenu.SetActive(false);
                finishScreen.SetActive(false);
                pauseScreen.SetActive(false);
                turboText.SetActive(false);
            }

            // This runs after the branches above, so Finish, Respawn and any unrecognised state
            // all end the frame with time stopped.
            if (player.UIState != "UI NOT SHOWN" && player.UIState != "Turbo")
            {
                Time.timeScale = 0;
                Cursor.visible = true;
            }
        }
        else
        {
            respawnScreen.SetActive(false);
            weirdoTradeMenu.SetActive(false);
            finishScreen.SetActive(false);
            turboText.SetActive(false);
        }
    }

    public void OnReturnClicked()
    {
        pauseScreen.SetActive(false);
        Time.timeScale = 1f;
        Cursor.visible = false;
        player.paused = false;
        // Resets to 1 to match the unpaused state set above.
        counter = 1;
    }

    public void OnMainMenuClicked()
    {
        player.UIState = "UI NOT SHOWN";
        player.paused = false;

        SceneManager.LoadScene("UIScene");
    }
}
