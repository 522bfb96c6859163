// The scenes, built in code as the Unity editor would have saved them: names, tags, layers, children
// and the Inspector's values that the scripts of src/ look up.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder only creates objects. Engine.Load clears the previous scene before calling it, and
/// the scripts' Start runs on the next frame, so every field set here is in place by then.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names are the ones Engine.Load and Host.Start accept. Registering a name again
        // replaces its builder.
        Engine.Register("UIScene", UIScene);
        Engine.Register("Level1", Level1);
        Engine.Register("Tutorial", Tutorial);
    }

    private static void UIScene()
    {
        GameObject canvas = Make("Canvas", 0, 0);
        Make("MainPanel", 0, 0, canvas);
        GameObject settings = Make("SettingsPanel", 0, 0, canvas);
        Make("SettingsTitle", 0, 0, settings);
        GameObject row = Make("MusicVolume", 0, 0, Make("SettingsContent", 0, 0, settings));
        Slider slider = Make("MusicSlider", 0, 0, row).AddComponent<Slider>();
        MainMenu menu = canvas.AddComponent<MainMenu>();
        // The lambda ignores the slider's new value and calls OnMusicVolumeChanged with no
        // argument.
        slider.onValueChanged = value => menu.OnMusicVolumeChanged();
        Music("MainMenuMusic", "MainMenuTheme");
    }

    private static void Level1()
    {
        // Centred at x 30 and 140 wide, this ground spans x -40 to 100, with its top at y 0.
        Ground(30, 140);
        GameObject player = Player();
        PlayerSCR script = player.AddComponent<PlayerSCR>();
        (script.speed, script.jumpForce, script.waterJumpForce, script.floatForce, script.bounceForce) = (10, 8, 25, -2, 15);
        // This sits exactly where Player() places the player, at (0, 0.5).
        Make("SpawnPoint", 0, 0.5f);
        Hud();
        GameObject canvas = Make("Canvas", 0, 0);
        canvas.AddComponent<Screens>().player = script;
        Make("YLTex", 0, 0, canvas);
        Make("RespawnScreen", 0, 0, canvas);
        GameObject finish = Make("FinishScreen", 0, 0, canvas);
        Make("FinishTitle", 0, 0, finish);
        Make("FinishText1", 0, 0, finish);
        Make("FinishText2", 0, 0, finish);
        Make("WeirdosTradeMenu", 0, 0, canvas);
        Make("PauseScreen", 0, 0, canvas);
        GameObject cam = Make("Main Camera", 0, 0);
        cam.AddComponent<Camera>().player = player.transform;
        // The 20 by 10 sprite centred at (0, 5) covers y 0 to 10.
        GameObject background = Make("Background", 0, 5);
        background.AddComponent<SpriteRenderer>().size = new Vector2(20, 10);
        MovingBG parallax = background.AddComponent<MovingBG>();
        (parallax.cam, parallax.parallaxEffect) = (cam, 0.5f);

        // Along the way to the right: door, water, bat, teleporters, spinner, killer (jumped from x 45),
        // pike, bounce pad and the finish; to the left: the barrier, then TheWeirdo's pen.
        GameObject door = Make("AutomaticDoor", 6, 0);
        door.AddComponent<Animator>();
        // The solid door is 0.5 wide and 4 tall, centred at y 2, so it stands on the ground from y
        // 0 to 4 and its face is at x 5.75.
        Box(Make("Door", 6, 2, door), 0.5f, 4);
        // The 4 by 4 trigger spans x 4 to 8. The player's box starts touching it at centre x 3.5,
        // well before reaching the door's face at centre x 5.25.
        Box(Make("DoorSensor", 6, 2, door, "Automatic"), 4, 4, true);
        // The Water trigger covers x 12 to 18 at ground level.
        Water(15);
        Bat("Watchful", 26, 2.5f, player);
        // Both teleporters get these same two music objects.
        Transform[] music = { Music("BGMusic", "Overworld"), Music("UnderworldMusic", "Underworld") };
        // The floor spans x 25 to 45 with its top at y -20.
        Box(Make("Underworld", 35, -20.5f, null, "Untagged", "Collider"), 20, 1);
        // The destination is 0.5 above the underworld floor's top, so a 1 by 1 player lands
        // resting on it.
        Undertaker down = Teleporter("Down", 32, 1, 32, -19.5f).AddComponent<Undertaker>();
        (down.BGMusic, down.underworldMusic, down.isGoingUnderworld) = (music[0], music[1], true);
        // This box, from y -20 to -18, stands on the underworld floor. It sends the player back to
        // (35, 0.5) on the ground, and isGoingUnderworld keeps its default value.
        Undertaker up = Teleporter("Up", 38, -19, 35, 0.5f).AddComponent<Undertaker>();
        (up.BGMusic, up.underworldMusic) = (music[0], music[1]);
        // At y 2.2 the 1 by 1 box spans y 1.7 to 2.7, above a standing player whose top is at 1. A
        // gravityScale of 0 keeps it there.
        GameObject spinner = Make("Spinner", 41, 2.2f, null, "Spinner");
        Box(spinner, 1, 1);
        spinner.AddComponent<Rigidbody2D>().gravityScale = 0;
        spinner.AddComponent<Spin>();
        Box(Make("Killer", 50, 0.5f, null, "Killer"), 1, 1);
        GameObject pike = Make("Pike", 56, 6);
        pike.AddComponent<PolygonCollider2D>();
        pike.AddComponent<Rigidbody2D>().gravityScale = 0;
        pike.AddComponent<AudioSource>();
        Pike stab = pike.AddComponent<Pike>();
        (stab.MoveDist, stab.audClips, stab.player) = (0.5f, new[] { Clip("PikeCharge"), Clip("PikeStab") }, player.transform);
        // Centred at y -0.25 and 0.5 tall, the pad spans y -0.5 to 0, so its top is flush with the
        // ground.
        Box(Make("BouncePad", 64, -0.25f, null, "Bounce"), 2, 0.5f);
        // The 2 by 40 trigger spans y -10 to 30 over x 79 to 81, so the player crosses it at any
        // height on the way.
        Box(Make("FinishTag", 80, 10, null, "FinishTag"), 2, 40, true);
        GameObject turret = Make("LaserTurret", 70, 25);
        Make("LaserBase", 70, 25, turret).AddComponent<Laser>().speed = 3;
        Make("LaserNozzle", 70, 24, turret);
        // The beam trigger spans y 16 to 24, hanging from the nozzle at 24 and ending well above
        // the ground.
        Box(Make("LaserBeam", 70, 20, turret), 0.5f, 8, true);

        GameObject barrier = Make("Barrier", -6, 1.5f);
        // The 1 by 3 barrier spans y 0 to 3 across the way at x -6.
        Box(barrier, 1, 3);
        barrier.AddComponent<SpriteRenderer>();
        barrier.AddComponent<Animator>();
        barrier.AddComponent<Barrier>();
        // The pen's walls stand at x -10 (y 0 to 10) and x -34 (y 0 to 6), with TheWeirdo between
        // them.
        Box(Make("PenWallRight", -10, 5, null, "Untagged", "Collider"), 1, 10);
        Box(Make("PenWallLeft", -34, 3, null, "Untagged", "Collider"), 1, 6);
        GameObject weirdo = Make("TheWeirdo", -26, 1, null, "Killer");
        Box(weirdo, 1, 2);
        weirdo.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        weirdo.AddComponent<SpriteRenderer>();
        weirdo.AddComponent<TheWeirdo>().jumpForce = 7;
        Make("Orientation", -26, 1, weirdo);
        // Bat has already given this object a solid 1 by 1 box, so it now holds two colliders.
        // GetComponent<BoxCollider2D> returns the solid one. The 2 by 5 trigger spans x -29 to -27
        // and y 0.5 to 5.5.
        Box(Bat("WatchfulPen", -28, 3, player), 2, 5, true);

        // Out of the player's way.
        Make("TheWALL", 0, 100).AddComponent<TheWALL>();
        // With a gravityScale of 0, nothing but the script moves it from y 100.
        GameObject mover = Make("MovePosition", 10, 100);
        mover.AddComponent<Rigidbody2D>().gravityScale = 0;
        mover.AddComponent<MovePosition>();
        GameObject fader = Make("Coroutines", 20, 100);
        fader.AddComponent<SpriteRenderer>();
        fader.AddComponent<Coroutines>();
        Make("Toggle", 30, 100).AddComponent<Toggle>();
    }

    private static void Tutorial()
    {
        // This ground spans x -40 to 80.
        Ground(20, 120);
        GameObject player = Player();
        TutorialPlayerSCR script = player.AddComponent<TutorialPlayerSCR>();
        (script.speed, script.jumpForce, script.waterJumpForce, script.floatForce, script.bounceForce) = (10, 8, 25, -2, 15);
        // The tutorial player takes its spawn point as a value, while Level1 places a SpawnPoint
        // object instead.
        script.spawnPoint = new Vector2(0, 0.5f);
        Hud();
        GameObject canvas = Make("Canvas", 0, 0);
        canvas.AddComponent<ScreensTutorial>().player = script;
        Make("RespawnScreen", 0, 0, canvas);
        Make("WeirdosTradeMenu", 0, 0, canvas);
        GameObject finish = Make("FinishScreen", 0, 0, canvas);
        foreach (string part in new[] { "FinishTitle", "FinishScore", "FinishText1", "FinishText2", "FinishHint" })
        {
            Make(part, 0, 0, finish);
        }
        Make("PauseScreen", 0, 0, canvas);
        Make("TurboLetters", 0, 0, Make("TurboText", 0, 0, canvas)).AddComponent<TextMeshProUGUI>();

        GameObject guide = Make("Turbo", 6, 1);
        guide.AddComponent<Animator>();
        // The 4 by 4 trigger spans x 4 to 8 and y -1 to 3.
        Box(guide, 4, 4, true);
        Turbo turbo = guide.AddComponent<Turbo>();
        (turbo.player, turbo.questionLine) = (script, "Need help? Walk on and try each key.");
        // This private field is set by reflection, as the Inspector would set it. If the field is
        // renamed, GetField returns null and SetValue throws.
        typeof(Turbo).GetField("lines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(turbo, new Turbo.TutorialLines
        {
            introLines = new[] { "Hi, I am Turbo.", "Let me show you around." },
            controlLines = new[] { "Arrows move you. Press E.", "Space jumps. Press E.", "Shift sprints. Press E.", "Ctrl glides. Press E." },
            mechanicLine = "Water drowns you and Killers kill you.",
            outroLine = "Now off to Level 1!"
        });
        Water(15);
        Transform[] music = { Music("BGMusic", "Overworld"), Music("UnderworldMusic", "Underworld") };
        Box(Make("Underworld", 25, -20.5f, null, "Untagged", "Collider"), 20, 1);
        // The player goes to (22, -19.5), resting on the underworld floor, which spans x 15 to 35
        // with its top at -20.
        UndertakerTutorial down = Teleporter("Down", 22, 1, 22, -19.5f).AddComponent<UndertakerTutorial>();
        (down.BGMusic, down.underworldMusic, down.isGoingUnderworld) = (music[0], music[1], true);
        // The player returns to (25, 0.5) on the ground.
        UndertakerTutorial up = Teleporter("Up", 28, -19, 25, 0.5f).AddComponent<UndertakerTutorial>();
        (up.BGMusic, up.underworldMusic) = (music[0], music[1]);
        Box(Make("Killer", 32, 0.5f, null, "Killer"), 1, 1);
        // The finish trigger spans x 43 to 45, inside the ground's right end at 80.
        Box(Make("FinishTag", 44, 10, null, "FinishTag"), 2, 40, true);
    }

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates, not offsets from
    /// the parent. A layer name missing from LayerMask's list gives layer -1.
    /// </summary>
    private static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged", string layer = "Default")
    {
        GameObject made = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        made.transform.parent = parent?.transform;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>
    /// Each call adds another collider, so an owner can end up with more than one.
    /// </summary>
    private static BoxCollider2D Box(GameObject owner, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
        (box.size, box.isTrigger) = (new Vector2(width, height), trigger);
        return box;
    }

    private static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// The source is given its clip but is not played here.
    /// </summary>
    private static Transform Music(string name, string clip)
    {
        GameObject source = Make(name, 0, 0);
        source.AddComponent<AudioSource>().clip = Clip(clip);
        return source.transform;
    }

    /// <summary>Ground on the Collider layer, its top at y 0.</summary>
    private static void Ground(float centre, float width) => Box(Make("Ground", centre, -0.5f, null, "Untagged", "Collider"), width, 1);

    /// <summary>
    /// The 6 wide, 3 deep trigger spans y 0 to 3 and is centred on x. For example, Water(15) covers
    /// x 12 to 18.
    /// </summary>
    private static void Water(float x) => Box(Make("Water", x, 1.5f, null, "WaterEffect", "Water"), 6, 3, true);

    /// <summary>A 1 by 1 body; children 0 to 2 are the feet along the box's bottom.</summary>
    private static GameObject Player()
    {
        GameObject player = Make("Player", 0, 0.5f, null, "Player");
        player.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        Box(player, 1, 1);
        player.AddComponent<AudioSource>().clip = Clip("Jump");
        // These world coordinates become local offsets under the player at (0, 0.5). FootLeft ends
        // up at local (-0.45, -0.5), on the box's bottom edge.
        Make("FootLeft", -0.45f, 0, player);
        Make("FootCentre", 0, 0, player);
        Make("FootRight", 0.45f, 0, player);
        return player;
    }

    private static void Hud()
    {
        GameObject hud = Make("HUD", 0, 0);
        Make("Bubbles", 0, 0, hud).AddComponent<Animator>();
        Make("Health", 0, 0, hud).AddComponent<Animator>();
        GameObject icons = Make("Abilities", 0, 0, hud);
        Make("FloatIcon", 0, 0, icons).AddComponent<Animator>();
        Make("SprintIcon", 0, 0, icons).AddComponent<Animator>();
    }

    private static GameObject Bat(string name, float x, float y, GameObject player)
    {
        GameObject bat = Make(name, x, y, null, "Watchful");
        Box(bat, 1, 1);
        bat.AddComponent<Rigidbody2D>().gravityScale = 0;
        bat.AddComponent<Watchful>().Player = player.transform;
        return bat;
    }

    /// <summary>Child 0 the teleporter's box, which gets the script; child 1 where it sends the player.</summary>
    private static GameObject Teleporter(string way, float x, float y, float toX, float toY)
    {
        // The teleporter box is created before the guider, so the box is child 0 and the guider
        // child 1. The box is returned, which puts the caller's script on child 0.
        GameObject pair = Make("Undertaker" + way, x, y);
        GameObject box = Make("Teleporter" + way, x, y, pair);
        Box(box, 1, 2);
        Make("Guider" + way, toX, toY, pair);
        return box;
    }
}
