// Plays Unity's part for the scripts in src/: builds the three scenes in code the way Unity would
// load them, runs the frames, reads a phone's input from standard input, one command a line, and
// prints the screen after each.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start must run before Command, because Command's frames rely on the scenes that Start registers
/// and the menu it loads; Main and the tests both call Start first.
/// </summary>
public static class Program
{
    /// <summary>
    /// At 60 frames a second, "wait 1.6" runs Math.Round(1.6 / (1/60f)) = 96 frames. A frame of
    /// 1/60 s is shorter than the engine's fixed step of 0.02 s, so each frame holds zero or one
    /// fixed step.
    /// </summary>
    const float FrameTime = 1 / 60f;

    public static void Main()
    {
        // A tick-count seed gives new random spawns on each run; the tests pass 1 to make every
        // run the same.
        Start(Environment.TickCount);
        Console.WriteLine(Player.Screen());
        // Reading stops at the end of input; each line prints either the refusal from Command or
        // the screen after its frames.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Command(line) ?? Player.Screen());
    }

    // Starts afresh with the scenes registered and the menu loaded, as the player does at launch.
    public static void Start(int seed)
    {
        // Reset destroys every object, so a second Start leaves nothing from the first; Register
        // then replaces each scene by name.
        Player.Reset(seed);
        Player.Register("Menu", Menu);
        Player.Register("Game", Game);
        Player.Register("Ending", Ending);
        SceneManager.LoadScene("Menu");
        // LoadScene only marks the scene, and the menu is built at the end of this frame; without
        // it the first screen would be empty.
        Player.Frame(FrameTime);
    }

    // Carries out one command and runs its frames; null when done, else the line that says what is wrong.
    public static string Command(string line)
    {
        // An empty line gives no words, so words[0] throws IndexOutOfRangeException and the
        // command answers "cannot read".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture reads "0.5" with a point whatever the machine's locale; a missing
        // word or a bad number throws an exception that the catch below turns into the refusal.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // Every command but wait runs one frame, so Update sees a finger in phase Began or Ended
        // before the next frame changes it.
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "wait":
                    // "wait 0.1" gives 6 frames; "wait 0" or a negative time gives none, since the
                    // loop below needs frames > 0.
                    frames = (int)Math.Round(Number(1) / FrameTime);
                    break;
                case "down":
                    Input.FingerDown(new Vector2(Number(1), Number(2)));
                    break;
                case "up":
                    if (!Input.FingerUp(new Vector2(Number(1), Number(2))))
                        return "no finger is down";
                    break;
                case "tilt":
                    Input.acceleration = new Vector3(Number(1), Number(2), Number(3));
                    break;
                case "key":
                    Input.horizontal = Math.Clamp(Number(1), -1, 1);
                    break;
                case "tap":
                    // Find sees only active objects, so a hidden button, or an active object
                    // without a Button, gives null here.
                    var button = GameObject.Find(words[1])?.GetComponent<Button>();
                    if (button == null)
                        return "no active button " + words[1];
                    button.onClick();
                    break;
                case "enter":
                case "exit":
                case "hit":
                    var surfer = GameObject.Find("Surfer");
                    var other = GameObject.Find(words[1]);
                    if (surfer == null || other?.GetComponent<Collider2D>() == null)
                        return "no surfer, or no active collider " + words[1];
                    var message = words[0] == "hit" ? "OnCollisionEnter2D" : words[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                    // As the physics engine does, each side gets the other: a hit passes a
                    // Collision2D naming the other object, and a trigger passes the other object's
                    // Collider2D.
                    object Touching(GameObject o) => words[0] == "hit" ? new Collision2D(o) : o.GetComponent<Collider2D>();
                    // Both objects are told, the surfer first.
                    surfer.SendMessage(message, Touching(other));
                    other.SendMessage(message, Touching(surfer));
                    break;
                default:
                    return "no command " + words[0];
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "cannot read: " + line;
        }
        for (; frames > 0; frames--)
            Player.Frame(FrameTime);
        return null;
    }

    /// <summary>
    /// With no parent the object is a root. An inactive object, and all its children, are missed by
    /// GameObject.Find and by Update until it is shown.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.SetActive(active);
        return o;
    }

    static Text Label(string name, GameObject parent = null) => Make(name, parent).AddComponent<Text>();

    /// <summary>
    /// The "MainCamera" tag is what lets Camera.main find this camera.
    /// </summary>
    static void MainCamera() => Make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";

    static void Menu()
    {
        MainCamera();
        var data = Make("GameData").AddComponent<GameData>();
        var canvas = Make("Canvas");
        canvas.AddComponent<DontDestroy>();
        var panel = Make("MenuPanel", canvas);
        var play = Make("Play", panel);
        var game = play.AddComponent<ChangeScene>();
        game.sceneName = "Game";
        // The panel is hidden before the scene changes, so the game scene does not show it;
        // MenuOpensTheGameAndIsKeptForTheReturn checks this.
        play.AddComponent<Button>().onClick = () =>
        {
            panel.SetActive(false);
            game.DoChangeScene();
        };
        Make("Tutorial", panel).AddComponent<Button>().onClick = data.ToggleTutorial;
    }

    /// <summary>
    /// AddComponent calls Awake at once, so each component's Awake runs before the fields below are
    /// set. Start runs at the first frame, after the whole scene is wired.
    /// </summary>
    static void Game()
    {
        MainCamera();
        var logic = Make("GameLogic");
        var tutorial = logic.AddComponent<GameLogic>();
        var paddle = logic.AddComponent<PaddleLogic>();
        paddle.surfer = Make("Surfer");
        paddle.waterAnimator = Make("Water").AddComponent<Animator>();
        paddle.timer_text = Label("Timer");
        paddle.message_text = Label("Message");
        // With 3000 the timer shows 29xx m after a second of play, as
        // TimerCountsAndTheSwellEndsTheGame expects.
        paddle.initialDistance = 3000;
        var surfer = paddle.surfer;
        surfer.AddComponent<Rigidbody2D>();
        surfer.AddComponent<Collider2D>();
        surfer.AddComponent<AudioSource>();
        surfer.AddComponent<SurfLogic>();
        Make("sprite1", surfer);
        // sprite2 starts hidden; the strokes swap it with sprite1.
        Make("sprite2", surfer, false);
        Make("InnerBounds").AddComponent<Collider2D>();
        Make("OuterBounds").AddComponent<Collider2D>();
        var collisions = surfer.AddComponent<CollisionManager>();
        collisions.countdown_text = Label("Countdown");
        // These panels are built hidden at the root, so Find misses them until they are shown.
        tutorial.panelTutorialStep1 = Make("TutorialStep1", null, false);
        tutorial.panelTutorialStep2 = Make("TutorialStep2", null, false);
        collisions.borders = Make("Borders", null, false);
        collisions.dontbail = Make("DontBail", null, false);
        collisions.clash = Make("Clash", null, false);
        var accelerometer = Label("Accelerometer");
        accelerometer.gameObject.AddComponent<AccelerometerDebug>().accelerometervalues = accelerometer;
        var touches = Label("Touches");
        touches.gameObject.AddComponent<TouchDebug>().touchvalues = touches;
        var locals = Make("Locals").AddComponent<AI_SpawnLocals>();
        // The holder is inactive, so its prefab locals neither run nor can be found. Their own
        // activeSelf is true, so copies made from them start active.
        var prefabs = Make("Prefabs", null, false);
        locals.PrefabLocal1 = Local("Longboarder", prefabs, new Color(1, 0.85f, 0.3f), new Color(0.2f, 0.1f, 0));
        locals.PrefabLocal2 = Local("Shortboarder", prefabs, new Color(0.6f, 0.2f, 0), new Color(0, 0, 0));
        // With these settings the tests expect Local1 to be present after 1.6 seconds.
        locals.interval = 1;
        locals.interval_tolerance = 0.5f;
        locals.speechbubbles = new[] { new Sprite { name = "Bubble1" }, new Sprite { name = "Bubble2" } };
    }

    // A local's prefab, with its hair in two paddle frames and a hidden speech bubble.
    static GameObject Local(string name, GameObject holder, params Color[] hairColors)
    {
        var local = Make(name, holder);
        local.tag = "bayboy";
        local.AddComponent<Rigidbody2D>();
        local.AddComponent<Collider2D>();
        var hair = local.AddComponent<HairColor>();
        hair.hairColors = hairColors;
        hair.hair1 = Make("hair", Make("sprite1", local)).AddComponent<SpriteRenderer>();
        hair.hair2 = Make("hair", Make("sprite2", local, false)).AddComponent<SpriteRenderer>();
        // Both paddle frames share one Sprite object.
        hair.hair1.sprite = hair.hair2.sprite = new Sprite { name = "Hair" };
        local.AddComponent<AI_LocalSurfer>().bubble = Make("bubble", local, false).AddComponent<SpriteRenderer>();
        return local;
    }

    /// <summary>
    /// Each of the two fail panels has a label named "Distance". Find gives the first active one,
    /// so only the label of the shown panel is reachable.
    /// </summary>
    static void Ending()
    {
        MainCamera();
        var end = Make("EndScreen").AddComponent<EndScreen>();
        end.panelSuccess = Make("Success", end.gameObject, false);
        end.panelFailBrawl = Make("FailBrawl", end.gameObject, false);
        end.remainingDistanceTextbox1 = Label("Distance", end.panelFailBrawl);
        end.panelFailWipe = Make("FailWipe", end.gameObject, false);
        end.remainingDistanceTextbox2 = Label("Distance", end.panelFailWipe);
        var menu = Make("Menu", end.gameObject);
        var change = menu.AddComponent<ChangeScene>();
        change.sceneName = "Menu";
        menu.AddComponent<Button>().onClick = change.DoChangeScene;
    }
}
