/*
 * Runs the main menu. Child 0 holds the menu and child 1 the settings panel; Settings and Escape
 * switch between them and track the view in viewState. Music volume is saved in PlayerPrefs on the
 * slider's 0–10 scale and applied as a 0–1 AudioSource volume. StartGame opens the tutorial until
 * the tutorial flag is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    private int tutorialCompleted;

    private float musicVolume;
    private Slider musicVolumeSlider;
    private AudioSource mainMenuMusic;

    private string viewState = "MainMenu";

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = true;

        // Fixed child-index path into the settings panel, so reordering that hierarchy breaks this
        // lookup.
        musicVolumeSlider = transform.GetChild(1).GetChild(1).GetChild(0).GetChild(0).GetComponent<Slider>();

        mainMenuMusic = GameObject.Find("MainMenuMusic").GetComponent<AudioSource>();

        transform.GetChild(1).gameObject.SetActive(false);

        tutorialCompleted = PlayerPrefs.GetInt("TutorialCompleted", 0);

        musicVolume = PlayerPrefs.GetFloat("MusicVolume", 5f);
        // Example: the default of 5 gives an AudioSource volume of 0.5.
        mainMenuMusic.volume = musicVolume / 10;
        musicVolumeSlider.value = musicVolume;
    }

    // Update is called once per frame
    void Update()
    {
        if (viewState == "Settings")
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                transform.GetChild(1).gameObject.SetActive(false);
                transform.GetChild(0).gameObject.SetActive(true);
                viewState = "MainMenu";
            }
        }

        // Reads the saved value every frame, so a slider move stored by OnMusicVolumeChanged is
        // heard on the next frame.
        mainMenuMusic.volume = PlayerPrefs.GetFloat("MusicVolume") / 10;
    }

    public void OnMusicVolumeChanged()
    {
        PlayerPrefs.SetFloat("MusicVolume", musicVolumeSlider.value);
    }

    /// <summary>
    /// A missing TutorialCompleted key reads as 0, so a first run goes to the tutorial.
    /// </summary>
    public void StartGame()
    {
        if (GameData.tutorialCompleted == 0)
        {
            SceneManager.LoadScene("Tutorial");
        }

        else
        {
            SceneManager.LoadScene("Level1");
        }
    }

    public void Settings()
    {
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(false);
        viewState = "Settings";
    }

    public void Exit()
    {
        Application.Quit();
    }
}
