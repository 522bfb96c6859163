/*
 * Drives the in-game overlays from the player's UIState string. Each frame it shows the pause,
 * respawn or finish screen that matches, and for any other state than "UI NOT SHOWN" it stops time
 * and shows the cursor. Escape toggles pause through counter, except on the finish screen. Finish
 * starts SuspensefulWait, which waits in real time because timeScale is 0 then, and finally allows
 * a respawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Screens : MonoBehaviour
{
    public PlayerSCR player;

    private GameObject respawnScreen;
    private GameObject weirdoTradeMenu;
    private GameObject finishScreen;
    private GameObject pauseScreen;

    /// <summary>
    /// 1 means the next Escape pauses and 2 means it resumes; OnReturnClicked resets it to 1 so the
    /// next press pauses again.
    /// </summary>
    private int counter = 1;

    IEnumerator SuspensefulWait()
    {
        yield return new WaitForSecondsRealtime(3f);
        finishScreen.transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(5f);
        finishScreen.transform.GetChild(2).gameObject.SetActive(true);
        player.canRespawn = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        respawnScreen = transform.Find("RespawnScreen").gameObject;
        weirdoTradeMenu = transform.Find("WeirdosTradeMenu").gameObject;
        finishScreen = transform.Find("FinishScreen").gameObject;
        pauseScreen = transform.Find("PauseScreen").gameObject;

        pauseScreen.SetActive(false);
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Ignored on the finish screen so that the finish sequence can't be paused over.
        if (Input.GetKeyDown(KeyCode.Escape) && player.UIState != "Finish")
        {
            if (counter == 1)
            {
                player.UIState = "Pause";
                counter++;
            }
            else if (counter == 2)
            {
                player.UIState = "UI NOT SHOWN";
                counter--;
            }
        }

        if (player.UIState == "Finish")
        {
            // Started as the finish screen shows, not again each frame while it stays up.
            if (!finishScreen.activeSelf)
            {
                finishScreen.SetActive(true);
                StartCoroutine("SuspensefulWait");
            }
        }

        if (player.UIState == "Pause")
        {
            pauseScreen.SetActive(true);
        }
        if (player.UIState == "Respawn")
        {
            respawnScreen.SetActive(true);
        }
        // Hiding every screen here also deactivates the finish screen, so a later Finish starts
        // SuspensefulWait again.
        if (player.UIState == "UI NOT SHOWN")
        {
            Time.timeScale = 1f;
            Cursor.visible = false;
            respawnScreen.SetActive(false);
            weirdoTradeMenu.SetActive(false);
            finishScreen.SetActive(false);
            pauseScreen.SetActive(false);
        }

        // Reapplied every frame, so any overlay state keeps the game frozen until the state
        // returns to hidden.
        if (player.UIState != "UI NOT SHOWN")
        {
            Time.timeScale = 0f;
            Cursor.visible = true;
        }
    }

    public void OnReturnClicked()
    {
        player.UIState = "UI NOT SHOWN";
        counter = 1;
    }

    public void OnMainMenuClicked()
    {
        player.UIState = "UI NOT SHOWN";
        SceneManager.LoadScene("UIScene");
    }
}
