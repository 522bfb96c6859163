/*
 * Plays the Tutorial scene: the guide's typed lines, the stage that unlocks one ability per line,
 * water, pause, finish and the undertaker. StageOne starts the scene, waits 950 steps for the
 * intro lines to end and asserts stage 1, so later tests start where the player can move. Text
 * reads the first TextMeshProUGUI found, which is where the guide types. Tests that change the
 * guide's lines do so right after Game.Start, before any step.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>Starts the tutorial and waits for the intro lines to end: stage 1, the first control line.</summary>
    private static TutorialPlayerSCR StageOne()
    {
        Game.Start("Tutorial");
        Game.Type("wait 950");
        TutorialPlayerSCR player = Game.Script<TutorialPlayerSCR>();
        Assert.Equal(1, player.tutorialStage);
        return player;
    }

    private static Vector3 Position => Game.Find("Player").transform.position;

    private static string Text => Game.Script<TMPro.TextMeshProUGUI>().text;

    [Fact]
    public void TheGuideTypesItsLinesAndSendsThePlayerToLevel1()
    {
        Game.Start("Tutorial");
        TutorialPlayerSCR player = Game.Script<TutorialPlayerSCR>();
        Game.Type("wait 249");
        // TurboText is still hidden at 249 steps. By 261 the guide's UI is up with time running
        // and the cursor shown.
        Assert.False(Game.Find("TurboText").activeSelf);
        Game.Type("wait 2", "wait 10");
        Assert.Equal("Turbo", player.UIState);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Cursor.visible);
        // The text is a non-empty prefix of the first line, longer than one character, so the line
        // is typed letter by letter.
        Assert.True(Text.Length > 1 && "Hi, I am Turbo.".StartsWith(Text));
        Game.Type("wait 600");
        Assert.Equal("Let me show you around.", Text);
        Game.Type("wait 330");
        Assert.Equal("Arrows move you. Press E.", Text);
        foreach (string line in new[] { "Space jumps. Press E.", "Shift sprints. Press E.", "Ctrl glides. Press E." })
        {
            // Each E press, followed by 60 steps, shows the next control line.
            Game.Type("hold E 1", "wait 60");
            Assert.Equal(line, Text);
        }
        Game.Type("hold E 1", "wait 60");
        // The E press after the last control line moves the tutorial to stage 2.
        Assert.Equal(2, player.tutorialStage);
        Assert.Equal("Water drowns you and Killers kill you.", Text);
        Game.Type("wait 120");
        // The outro is typed out whole and stays up 1.5 s before Level1 loads.
        Assert.Equal("Now off to Level 1!", Text);
        Assert.Equal("Tutorial", Engine.sceneName);
        Game.Type("wait 80");
        Assert.Equal("Level1", Engine.sceneName);
        // Completion is stored both in PlayerPrefs and in the static GameData.tutorialCompleted.
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleted"));
        Assert.Equal(1, GameData.tutorialCompleted);
    }

    [Fact]
    public void WithNoIntroLinesTheControlLinesStartAtOnceAndNearTheGuideETypesTheQuestion()
    {
        Game.Start("Tutorial");
        // The private lines field is replaced through reflection before any step, leaving no intro
        // lines.
        Game.Field<Turbo.TutorialLines>(Game.Script<Turbo>(), "lines").introLines = new string[0];
        Game.Type("wait 252");
        // Stage 1 is reached by 252 steps instead of 950.
        Assert.Equal(1, Game.Script<TutorialPlayerSCR>().tutorialStage);
        Game.Type("wait 60", "hold RightArrow 20", "hold E 1", "wait 100");
        // Only lengths are compared: 21 characters plus 36 characters is 57 in all.
        Assert.Equal("Space jumps. Press E.".Length + "Need help? Walk on and try each key.".Length, Text.Length);
    }

    [Fact]
    public void ThePlayerMovesOnlyInStageOneAndEachLineUnlocksOneMoreAbility()
    {
        Game.Start("Tutorial");
        // Before stage 1, 100 steps of RightArrow leave x at 0 and the HUD hidden.
        Game.Type("hold RightArrow 100");
        Assert.Equal(0, Position.x);
        Assert.False(Game.Find("HUD").activeSelf);
        // StageOne starts the scene again, so what follows is a fresh run.
        TutorialPlayerSCR player = StageOne();
        Game.Type("hold RightArrow 10", "hold Space 1", "wait 5");
        Assert.True(Position.x > 1.5f);
        // In stage 1 the arrows move the player past x 1.5, but Space does nothing, and y stays
        // 0.5.
        Assert.Equal(0.5f, Position.y, 2);
        Game.Type("hold E 1", "hold Space 1", "wait 5", "hold LeftShift 1");
        Assert.True(Position.y > 1);
        // After one E, Space jumps but Shift still leaves speed at 10. After the next E, Shift
        // gives 13.
        Assert.Equal(10, player.speed);
        Game.Type("wait 100", "hold E 1", "hold LeftShift 1");
        Assert.Equal(13, player.speed);
        Game.Type("hold Space 1", "wait 45", "hold LeftControl 2");
        // Gliding stays off until one more E unlocks it, and then gravity drops to -2.
        Assert.NotEqual(-2f, Physics2D.gravity.y);
        Game.Type("wait 100", "hold E 1", "hold Space 1", "wait 45", "hold LeftControl 2");
        Assert.Equal(-2f, Physics2D.gravity.y);
    }

    [Fact]
    public void WaterCountsAsGroundAndDrowningOpensTheRespawnScreen()
    {
        TutorialPlayerSCR player = StageOne();
        Game.Type("hold E 1", "hold RightArrow 76", "wait 1");
        Assert.True(Game.Field<bool>(player, "canSwim"));
        // In the water, canSwim and isGrounded are both set, so Space lifts the player.
        Assert.True(Game.Field<bool>(player, "isGrounded"));
        Game.Type("hold Space 5");
        Assert.True(Game.Find("Player").GetComponent<Rigidbody2D>().velocity.y > 0);
        Game.Type("wait 300");
        Assert.Equal("Respawn", player.UIState);
        Assert.True(Game.Find("RespawnScreen").activeSelf);
        // No wait follows Space, yet the respawn has already put the player at (0, 0.5, 0).
        Game.Type("hold Space 1");
        Assert.Equal(new Vector3(0, 0.5f, 0), Position);
        Assert.Equal("UI NOT SHOWN", player.UIState);
    }

    [Fact]
    public void EscapePausesAndTheButtonsResumeOrLeave()
    {
        TutorialPlayerSCR player = StageOne();
        Game.Type("hold Escape 1");
        Assert.True(player.paused);
        Assert.True(Game.Find("PauseScreen").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Game.Type("wait 1", "hold Escape 1");
        Assert.False(player.paused);
        Assert.Equal(1, Time.timeScale);
        // The Return button resumes just as a second Escape does.
        Game.Type("wait 1", "hold Escape 1", "click OnReturnClicked");
        Assert.False(player.paused);
        Assert.False(Game.Find("PauseScreen").activeSelf);
        Game.Type("hold Escape 1");
        Assert.True(player.paused);
        Game.Type("click OnMainMenuClicked");
        Assert.Equal("UIScene", Engine.sceneName);
    }

    [Fact]
    public void TheFinishTextsFollowAndSpaceRespawnsWithTimeRunning()
    {
        TutorialPlayerSCR player = StageOne();
        // Space is held together with RightArrow for one step to jump over on the way to the
        // finish.
        Game.Type("hold E 1", "wait 60", "hold RightArrow 140", "hold RightArrow+Space 1", "hold RightArrow 90");
        Assert.Equal("Finish", player.UIState);
        Assert.Equal(0, Time.timeScale);
        // The finish texts appear while the time scale is 0, as in Level1.
        Game.Type("wait 150");
        Assert.True(Game.Find("FinishText1").activeSelf);
        Assert.False(Game.Find("FinishText2").activeSelf);
        // Space respawns the player only after FinishText2 has shown, 400 steps after the finish.
        Game.Type("wait 250", "hold Space 1", "wait 1");
        Assert.Equal(0, Position.x);
        Assert.Equal("UI NOT SHOWN", player.UIState);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Find("FinishScreen").activeSelf);
        // The finish screen's wait ran once, so nothing holds the player after the respawn.
        Game.Type("hold RightArrow 20");
        Assert.True(Position.x > 1);
    }

    [Fact]
    public void TheUndertakerTeleportsAndSwitchesTheMusicAndTheKillersScreenMutesBoth()
    {
        StageOne();
        AudioSource overworld = Game.Find("BGMusic").GetComponent<AudioSource>();
        AudioSource underworld = Game.Find("UnderworldMusic").GetComponent<AudioSource>();
        Game.Type("hold RightArrow 110");
        // A hundred and ten steps right reach the teleport below y -19 and swap the music. Thirty
        // more steps return the player to y 0.5 with the music swapped back.
        Assert.True(Position.y < -19);
        Assert.True(overworld.mute);
        Assert.False(underworld.mute);
        Game.Type("hold RightArrow 30");
        Assert.Equal(0.5f, Position.y, 2);
        Assert.False(overworld.mute);
        Assert.True(underworld.mute);
        Game.Type("hold RightArrow 40");
        // Forty steps further the killers' screen mutes both tracks.
        Assert.True(overworld.mute);
        Assert.True(underworld.mute);
    }
}
