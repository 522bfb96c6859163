/*
 * Plays Level1 and checks its props and enemies: the pike, laser, barrier, spinner, moving walls,
 * coroutines, toggle, bat and TheWeirdo. Each test waits or walks a counted number of steps and
 * then reads transforms, components, script fields or the captured log. Game.Start points
 * Console.Error at Game.Log, so Debug output can be searched line by line.
 */
using System;
using UnityEngine;
using Xunit;

public class PropsTests
{
    private static void Start()
    {
        Game.Start("Level1");
        Game.Type("wait 1");
    }

    private static Vector3 Position(string name) => Game.Find(name).transform.position;

    [Fact]
    public void ThePikeStabsEveryTwoAndAHalfSecondsAndIsHeardOnlyNear()
    {
        Start();
        PolygonCollider2D pike = Game.Find("Pike").GetComponent<PolygonCollider2D>();
        AudioSource sound = Game.Find("Pike").GetComponent<AudioSource>();
        // At 75 steps the pike is charging with its collider at rest. By 100 it stabs with offset
        // 0.5, and by 125 it is back at 0.
        Game.Type("wait 75");
        Assert.Equal("PikeCharge", sound.clip.name);
        Assert.Equal(0, pike.offset.x);
        Game.Type("wait 25");
        Assert.Equal("PikeStab", sound.clip.name);
        Assert.Equal(0.5f, pike.offset.x);
        Game.Type("wait 25");
        Assert.Equal(0, pike.offset.x);
        // Far from the player the pike's sound is muted; 190 steps of walking right bring the
        // player near enough to hear it.
        Assert.True(sound.mute);
        Game.Type("hold RightArrow 190");
        Assert.False(sound.mute);
    }

    [Fact]
    public void TheLaserBeamTurnsOnAfterSpeedSecondsForSeven()
    {
        Start();
        GameObject beam = Game.Find("LaserBeam");
        Game.Type("wait 148");
        // The beam is off at 148 steps and on by 150. It stays on at 497 and is off by 500, so it
        // is on for about 350 steps.
        Assert.False(beam.activeSelf);
        Game.Type("wait 2");
        Assert.True(beam.activeSelf);
        Game.Type("wait 347");
        Assert.True(beam.activeSelf);
        Game.Type("wait 3");
        Assert.False(beam.activeSelf);
    }

    [Fact]
    public void TheBarrierShowsWhileTouchedAndHidesAfterTheTouchEndsUnlessTouchedAgain()
    {
        Start();
        SpriteRenderer sprite = Game.Find("Barrier").GetComponent<SpriteRenderer>();
        Animator anim = Game.Find("Barrier").GetComponent<Animator>();
        Assert.False(sprite.enabled);
        Game.Type("hold LeftArrow 30");
        Assert.True(sprite.enabled);
        Assert.True(anim.GetBool("isTouching"));
        // After the player steps away, isTouching clears within 10 steps, but the sprite stays
        // shown for a while.
        Game.Type("hold RightArrow 2", "wait 10");
        Assert.False(anim.GetBool("isTouching"));
        Assert.True(sprite.enabled);
        // Touching again and leaving keeps the sprite shown 34 steps after the first leave, so the
        // hide delay restarts from the new touch. It is gone 10 steps after that.
        Game.Type("hold LeftArrow 5", "hold RightArrow 2", "wait 15");
        Assert.True(sprite.enabled);
        Game.Type("wait 10");
        Assert.False(sprite.enabled);
    }

    [Fact]
    public void TheSpinnerTurnsEachStepOrOnlyAfterFiveSeconds()
    {
        Start();
        Game.Type("wait 10");
        Assert.Equal(55, Game.Find("Spinner").GetComponent<Rigidbody2D>().rotation);
        // The scene is restarted without the wait step, so continuous is set to false before any
        // step runs.
        Game.Start("Level1");
        Game.Script<Spin>().continuous = false;
        Game.Type("wait 250");
        // With continuous off, the spinner stays at 0 through 250 steps and turns by 255.
        Assert.Equal(0, Game.Find("Spinner").GetComponent<Rigidbody2D>().rotation);
        Game.Type("wait 5");
        Assert.True(Game.Find("Spinner").GetComponent<Rigidbody2D>().rotation > 0);
    }

    [Fact]
    public void TheWallMovesRightAndMovePositionDiagonally()
    {
        Start();
        Vector3 wall = Position("TheWALL"), mover = Position("MovePosition");
        Game.Type("wait 50");
        // In 50 steps both move 1 unit right, to three decimals, and MovePosition also moves 1
        // unit up.
        Assert.Equal(wall.x + 1, Position("TheWALL").x, 3);
        Assert.Equal(mover.x + 1, Position("MovePosition").x, 3);
        Assert.Equal(mover.y + 1, Position("MovePosition").y, 3);
    }

    [Fact]
    public void CoroutinesFadeAndPrintInOrder()
    {
        Game.Start("Level1");
        Game.Type("wait 60");
        Assert.True(Game.Find("Coroutines").GetComponent<SpriteRenderer>().color.a < 0.15f);
        Game.Type("wait 200");
        string[] lines = Game.Log.ToString().Split('\n');
        // FindIndex gives -1 for a missing line, so the check on starting, followed by the strict
        // order, also proves that all three lines were logged.
        int starting = Array.FindIndex(lines, l => l.StartsWith("Starting"));
        int waited = Array.FindIndex(lines, l => l.StartsWith("WaitAndPrint5"));
        int done = Array.FindIndex(lines, l => l.StartsWith("Done5"));
        Assert.True(starting >= 0 && starting < waited && waited < done);
    }

    [Fact]
    public void TheToggleLogsItsState()
    {
        Start();
        // Only log text written after this mark is checked, so output from earlier steps cannot
        // match.
        int mark = Game.Log.ToString().Length;
        Game.Type("click OnToggleChanged true");
        // The toggle logs the bool it receives, which prints as True or False.
        Assert.StartsWith("True", Game.Log.ToString().Substring(mark));
        mark = Game.Log.ToString().Length;
        Game.Type("click OnToggleChanged false");
        Assert.StartsWith("False", Game.Log.ToString().Substring(mark));
    }

    [Fact]
    public void TheBatWaitsPinnedThenChasesAndHoldsStillAfterATouch()
    {
        Start();
        Rigidbody2D bat = Game.Find("Watchful").GetComponent<Rigidbody2D>();
        Game.Type("hold RightArrow 100");
        // After 100 steps the bat has not moved from (26, 2.5, 0), exactly.
        Assert.Equal(new Vector3(26, 2.5f, 0), Position("Watchful"));
        Game.Type("hold RightArrow 20");
        Assert.True(Position("Watchful").x < 26);
        Game.Type("wait 10");
        // Ten steps after the chase starts, the bat has touched the player and its body is frozen
        // on every axis. Its position then stays exactly the same for 90 steps.
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, bat.constraints);
        Vector3 held = Position("Watchful");
        Game.Type("wait 90");
        Assert.Equal(held, Position("Watchful"));
        Assert.True(Game.Script<TheWeirdo>().isAlerted);
    }

    [Fact]
    public void TheWeirdoWalksLeftTurnsEveryFiveSecondsAndJumpsAtAWall()
    {
        Start();
        Rigidbody2D body = Game.Find("TheWeirdo").GetComponent<Rigidbody2D>();
        Game.Type("wait 10");
        // TheWeirdo starts walking left at speed 2 without a flip.
        Assert.Equal(-2, body.velocity.x);
        Assert.False(Game.Find("TheWeirdo").GetComponent<SpriteRenderer>().flipX);
        Game.Type("wait 190");
        // By 200 steps it has jumped above y 1.5 at a wall, and by 300 it has turned to +2 with
        // flipX set.
        Assert.True(Position("TheWeirdo").y > 1.5f);
        Game.Type("wait 100");
        Assert.Equal(2, body.velocity.x);
        Assert.True(Game.Find("TheWeirdo").GetComponent<SpriteRenderer>().flipX);
        // Carriage returns are removed so that the two logged lines match with a plain newline on
        // any platform.
        Assert.Contains("True\n1\n", Game.Log.ToString().Replace("\r", ""));
    }
}
