/*
 * Runs UIScene and checks where Start Game leads, that the music volume setting is stored and
 * restored, and that Exit asks to quit. Game.Start runs each test's setting callback after
 * Engine.Reset and before the host starts the scene, so values set there are what the scene finds
 * when it starts.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    [Theory]
    [InlineData(null, "Tutorial")]
    [InlineData(0, "Tutorial")]
    [InlineData(1, "Level1")]
    public void StartGameLoadsTheTutorialUntilItIsCompleted(int? completed, string scene)
    {
        Game.Start("UIScene", () =>
        {
            // With null the key is never set, and GetInt falls back to 0, so both null and 0 lead
            // to Tutorial; only 1 leads to Level1.
            if (completed.HasValue)
            {
                PlayerPrefs.SetInt("TutorialCompleted", completed.Value);
            }
        });
        Game.Type("click StartGame");
        Assert.Equal(scene, Engine.sceneName);
        // The host also writes a "scene" line for each load to Output.
        Assert.Contains("scene " + scene, Game.Output.ToString());
    }

    [Fact]
    public void SettingsStoreTheMusicVolumeAndEscapeGoesBack()
    {
        string file = Path.GetTempFileName();
        // GetTempFileName creates the file, so deleting it leaves a fresh path with no stored
        // preferences.
        File.Delete(file);
        Game.Start("UIScene", () => Engine.UsePrefsFile(file));
        Game.Type("wait 1");
        AudioSource music = Game.Find("MainMenuMusic").GetComponent<AudioSource>();
        Assert.Equal(0.5f, music.volume);
        Game.Type("click Settings");
        Assert.True(Game.Find("SettingsPanel").activeSelf);
        Assert.False(Game.Find("MainPanel").activeSelf);
        Game.Type("slide 8");
        Assert.Equal(8f, PlayerPrefs.GetFloat("MusicVolume"));
        // Slider value 8 is stored as-is and sets the volume to 8 / 10 = 0.8.
        Assert.Equal(0.8f, music.volume, 3);
        Game.Type("hold Escape 1");
        Assert.False(Game.Find("SettingsPanel").activeSelf);
        Assert.True(Game.Find("MainPanel").activeSelf);

        // The second run uses the same file, so the slider and volume must come back from the
        // values stored in it.
        Game.Start("UIScene", () => Engine.UsePrefsFile(file));
        Game.Type("wait 1");
        Assert.Equal(8f, Game.Find("MusicSlider").GetComponent<UnityEngine.UI.Slider>().value);
        Assert.Equal(0.8f, Game.Find("MainMenuMusic").GetComponent<AudioSource>().volume, 3);
        File.Delete(file);
    }

    [Fact]
    public void ExitQuits()
    {
        Game.Start("UIScene");
        Game.Type("click Exit");
        // The Exit button ends up in Application.Quit, which in the stub only sets this flag.
        Assert.True(Engine.quitRequested);
    }
}
