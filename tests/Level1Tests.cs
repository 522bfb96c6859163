/*
 * Plays Level1 through typed host commands and checks the player's running, jumping, gliding,
 * sprinting, swimming, deaths, screens, door, teleports, camera and background. Each test calls
 * Game.Start, which resets the engine's static state, so the tests do not depend on each other.
 * Within a test, the step counts of each hold and wait place the player at a given spot, so later
 * asserts depend on the commands before them. Results are read from transforms, components, engine
 * statics and, through reflection, private script fields.
 */
using UnityEngine;
using Xunit;

public class Level1Tests
{
    /// <summary>
    /// Lets one step pass after loading, then returns the first PlayerSCR found, inactive objects
    /// included.
    /// </summary>
    private static PlayerSCR Start()
    {
        Game.Start("Level1");
        Game.Type("wait 1");
        return Game.Script<PlayerSCR>();
    }

    /// <summary>
    /// Looks up Player on each read, so every assert sees the position after the last typed
    /// command.
    /// </summary>
    private static Vector3 Position => Game.Find("Player").transform.position;

    private static Vector2 Velocity => Game.Find("Player").GetComponent<Rigidbody2D>().velocity;

    [Fact]
    public void ArrowsRunAndFlipAndSpaceJumpsOnlyFromTheGround()
    {
        Start();
        Game.Type("hold LeftArrow 10");
        // Ten steps of LeftArrow must carry the player past x -1.5 and set flipX; two steps of
        // RightArrow then clear it.
        Assert.True(Position.x < -1.5f);
        Assert.True(Game.Find("Player").GetComponent<SpriteRenderer>().flipX);
        Game.Type("hold RightArrow 2");
        Assert.False(Game.Find("Player").GetComponent<SpriteRenderer>().flipX);
        Game.Type("hold Space 1", "wait 20");
        Assert.True(Position.y > 2);
        // The velocity is read before a second Space press in mid-air. Because jumping works only
        // from the ground, gravity alone acts, and one step later velocity.y is lower.
        float rising = Velocity.y;
        Game.Type("hold Space 1", "wait 1");
        Assert.True(Velocity.y < rising);
        Game.Type("wait 100");
        // After 100 more steps the player has landed again, at y 0.5 to two decimals.
        Assert.Equal(0.5f, Position.y, 2);
    }

    [Fact]
    public void ControlGlidesOnlyWhileHeldAndFalling()
    {
        Start();
        // Ctrl held on the ground leaves gravity at -10, because gliding needs a fall.
        Game.Type("hold LeftControl 1");
        Assert.Equal(-10f, Physics2D.gravity.y);
        // Forty-five steps after the jump the player is falling, so holding Ctrl drops gravity to
        // -2 and sets isFloating on the icon. One step after release, both are undone.
        Game.Type("hold Space 1", "wait 45", "hold LeftControl 5");
        Assert.Equal(-2f, Physics2D.gravity.y);
        Assert.True(Game.Find("FloatIcon").GetComponent<Animator>().GetBool("isFloating"));
        Game.Type("wait 1");
        Assert.Equal(-10f, Physics2D.gravity.y);
        Assert.False(Game.Find("FloatIcon").GetComponent<Animator>().GetBool("isFloating"));
    }

    [Fact]
    public void ShiftSprintsOnceOrTwiceThenCoolsDown()
    {
        PlayerSCR player = Start();
        Game.Type("hold LeftShift 1");
        // A first press raises speed from 10 to 13, and speed is back at 10 after 250 steps.
        Assert.Equal(13, player.speed);
        Assert.True(Game.Find("SprintIcon").GetComponent<Animator>().GetBool("isSprinting"));
        Game.Type("wait 250");
        Assert.Equal(10, player.speed);
        Game.Type("hold LeftShift 1");
        // A press right after the sprint ends is refused during the cooldown.
        Assert.Equal(10, player.speed);
        Game.Type("wait 650", "hold LeftShift 1", "wait 100", "hold LeftShift 1");
        // After the cooldown, a second press 100 steps into a sprint gives 27, not 13. That speed
        // lasts past 740 further steps and is gone by 750, and the next press is refused again.
        Assert.Equal(27, player.speed);
        Game.Type("wait 740");
        Assert.Equal(27, player.speed);
        Game.Type("wait 10");
        Assert.Equal(10, player.speed);
        Game.Type("hold LeftShift 1");
        Assert.Equal(10, player.speed);
    }

    [Fact]
    public void WaterSwimsAndDrownsAndLeavingRefillsTheBubbles()
    {
        PlayerSCR player = Start();
        // Seventy-six steps right reach the water, where Space gives upward speed.
        Game.Type("hold RightArrow 76", "hold Space 5");
        Assert.True(Velocity.y > 0);
        Game.Type("hold LeftControl 1");
        // canSwim3 is private, so Game.Field reads it through reflection.
        Assert.True(Game.Field<bool>(player, "canSwim3"));
        Game.Type("wait 100");
        // The bubbles fall below 5 after 100 steps in the water, and by 300 the player has
        // drowned. Respawning with Space refills the count to 5.
        Assert.True(Game.Field<int>(player, "bubblesCount") < 5);
        Game.Type("wait 200");
        Assert.True(Game.Find("RespawnScreen").activeSelf);
        Game.Type("hold Space 1", "wait 1");
        Assert.Equal(5, Game.Field<int>(player, "bubblesCount"));
    }

    /// <summary>
    /// Each InlineData is a different route to a deadly object, taken by the same commands.
    /// </summary>
    [Theory]
    [InlineData("hold RightArrow 270")]
    [InlineData("hold RightArrow 210", "hold Space 1", "wait 20")]
    public void KillerAndSpinnerOpenTheRespawnScreenAndSpaceRespawns(params string[] way)
    {
        PlayerSCR player = Start();
        Game.Type(way);
        Assert.Equal("Respawn", player.UIState);
        Assert.True(Game.Find("RespawnScreen").activeSelf);
        // The respawn screen freezes time and shows the cursor. Space restores x 0, health 10 and
        // time scale 1.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Game.Type("hold Space 1", "wait 1");
        Assert.Equal(0, Position.x);
        Assert.Equal(10, player.health);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Find("RespawnScreen").activeSelf);
    }

    [Fact]
    public void EachBatTouchCostsOneHealthAndNoneLeftOpensTheRespawnScreen()
    {
        PlayerSCR player = Start();
        Game.Type("hold RightArrow 130");
        // One touch on the way right costs one health, from 10 to 9.
        Assert.Equal(9, player.health);
        Game.Type("hold LeftArrow 130");
        // Health is set to 1 so that the next touch leaves none. Escape on the respawn screen then
        // loads UIScene.
        player.health = 1;
        Game.Type("hold RightArrow 130");
        Assert.Equal("Respawn", player.UIState);
        Game.Type("hold Escape 1");
        Assert.Equal("UIScene", Engine.sceneName);
    }

    [Fact]
    public void TheAutomaticDoorOpensWhileThePlayerIsInItsTrigger()
    {
        Start();
        Game.Type("hold RightArrow 30");
        // Thirty steps in, the player is inside the door's trigger: the collider is off and
        // playerLeft is false. Thirty steps more take the player past x 10, and both switch back.
        Assert.False(Game.Find("Door").GetComponent<BoxCollider2D>().enabled);
        Assert.False(Game.Find("AutomaticDoor").GetComponent<Animator>().GetBool("playerLeft"));
        Game.Type("hold RightArrow 30");
        Assert.True(Position.x > 10);
        Assert.True(Game.Find("Door").GetComponent<BoxCollider2D>().enabled);
        Assert.True(Game.Find("AutomaticDoor").GetComponent<Animator>().GetBool("playerLeft"));
    }

    [Fact]
    public void TheBouncePadThrowsThePlayerToTheFinishWhoseTextsFollowInRealTime()
    {
        PlayerSCR player = Start();
        // Space is held together with RightArrow for one step to jump onto the pad. After 100 more
        // steps the player is thrown upward at over 5 units a second.
        Game.Type("hold RightArrow 230", "hold RightArrow+Space 1", "hold RightArrow 100");
        Assert.True(Velocity.y > 5);
        Game.Type("hold RightArrow 80");
        Assert.Equal("Finish", player.UIState);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.Find("FinishScreen").activeSelf);
        // The finish texts keep appearing while the time scale is 0: FinishText1 shows after 150
        // steps and FinishText2 not yet.
        Game.Type("wait 150");
        Assert.True(Game.Find("FinishText1").activeSelf);
        Assert.False(Game.Find("FinishText2").activeSelf);
        // Escape is ignored until FinishText2 shows, so the scene stays Level1. After 250 more
        // steps the same key loads UIScene.
        Game.Type("hold Escape 1");
        Assert.Equal("Level1", Engine.sceneName);
        Game.Type("wait 250");
        Assert.True(Game.Find("FinishText2").activeSelf);
        Game.Type("hold Escape 1");
        Assert.Equal("UIScene", Engine.sceneName);
    }

    [Fact]
    public void EscapePausesAndResumesAndTheButtonsWork()
    {
        PlayerSCR player = Start();
        Game.Type("hold Escape 1");
        Assert.True(Game.Find("PauseScreen").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Game.Type("hold RightArrow 5");
        // With the time scale at 0, five steps of RightArrow leave x at 0.
        Assert.Equal(0, Position.x);
        Game.Type("hold Escape 1");
        Assert.False(Game.Find("PauseScreen").activeSelf);
        Assert.Equal(1, Time.timeScale);
        // GetKeyDown needs the key to be absent from the previous set of held keys, so a wait step
        // separates two Escape presses in a row.
        Game.Type("wait 1", "hold Escape 1");
        Assert.Equal("Pause", player.UIState);
        // The Return button resumes with time scale 1, as Escape does.
        Game.Type("click OnReturnClicked");
        Assert.Equal("UI NOT SHOWN", player.UIState);
        Assert.Equal(1, Time.timeScale);
        Game.Type("hold Escape 1");
        Assert.Equal("Pause", player.UIState);
        Game.Type("click OnMainMenuClicked");
        Assert.Equal("UIScene", Engine.sceneName);
    }

    [Fact]
    public void UndertakersTeleportBothWaysAndSwitchTheMusic()
    {
        Start();
        AudioSource overworld = Game.Find("BGMusic").GetComponent<AudioSource>();
        AudioSource underworld = Game.Find("UnderworldMusic").GetComponent<AudioSource>();
        Game.Type("hold RightArrow 160");
        Assert.True(Position.y < -19);
        Assert.True(overworld.mute);
        Assert.False(underworld.mute);
        // The teleport below y -19 mutes the overworld music and plays the underworld music at
        // volume 0.5. Thirty steps later the player is back at y 0.5 past x 35, and the music is
        // swapped back.
        Assert.Equal(0.5f, underworld.volume);
        Game.Type("hold RightArrow 30");
        Assert.Equal(0.5f, Position.y, 2);
        Assert.True(Position.x > 35);
        Assert.False(overworld.mute);
        Assert.True(underworld.mute);
        Game.Type("hold Escape 1");
        // Pausing sets both volumes to 0.
        Assert.Equal(0, overworld.volume);
        Assert.Equal(0, underworld.volume);
    }

    [Fact]
    public void TheCameraFollowsAndTheBackgroundLoops()
    {
        Start();
        Game.Type("hold RightArrow 220");
        Transform cam = Game.Find("Main Camera").transform;
        // The camera sits exactly on the player's x and y, at z -10.
        Assert.Equal(new Vector3(Position.x, Position.y, -10), cam.position);
        MovingBG background = Game.Script<MovingBG>();
        Assert.Equal(20f, Game.Field<float>(background, "startPos"));
        // The background starts at x 20 and follows half the camera's x, allowing up to 0.2
        // behind. For example, a camera at x 30 puts it between 34.8 and 35.
        Assert.InRange(background.transform.position.x - (20 + cam.position.x * 0.5f), -0.2f, 0);
    }
}
