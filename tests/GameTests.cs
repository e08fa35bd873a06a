// One test for each job of the game, through the example's scenes and commands, then the rules
// that the jobs rest on. The engine's state is static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so each test starts from a fresh menu with seed 1 and
/// the same spawns.
/// </summary>
public class GameTests
{
    public GameTests() => Program.Start(1);

    /// <summary>
    /// Command returns null on success, so any refused command fails the test at once.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (var command in commands)
            Assert.Null(Program.Command(command));
    }

    // Opens the game from the menu, with the tutorial turned off unless it is asked for.
    static void Play(bool tutorial = false)
    {
        if (!tutorial)
            Do("tap Tutorial");
        Do("tap Play");
    }

    static bool Shown(string name) => GameObject.Find(name) != null;
    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static bool SurferShows(string sprite) => GameObject.Find("Surfer").transform.Find(sprite).gameObject.activeSelf;
    /// <summary>
    /// A root object prints unindented, so this counts roots of exactly that name. A root that
    /// prints extra text, such as a position or a label, or a hidden root, is not counted.
    /// </summary>
    static int Count(string root) => Player.Screen().Split('\n').Count(line => line == root);

    [Fact]
    public void MenuOpensTheGameAndIsKeptForTheReturn()
    {
        Play();
        Assert.False(Shown("MenuPanel"));
        Assert.True(Shown("Surfer"));
        Assert.Equal(1, Count("Canvas"));
        // "wait 1.6" lets Local1 spawn, and "wait 2.6" lets the wipe-out reach the end screen,
        // whose Menu button is then tapped.
        Do("wait 1.6", "hit Local1", "wait 2.6", "tap Menu");
        Assert.True(Shown("Play"));
        Assert.Equal(1, Count("Canvas"));
        Assert.Equal(1, Count("GameData"));
    }

    [Fact]
    public void TutorialPausesForALeftThenARightStrokeAndCanBeTurnedOff()
    {
        Play(tutorial: true);
        Do("wait 1");
        Assert.True(Shown("TutorialStep1"));
        // A timeScale of 0 makes each frame's deltaTime 0, so no fixed steps or timed coroutines
        // run while the step is shown.
        Assert.Equal(0, Time.timeScale);
        // On the 720 px wide screen, x = 100 lies left of the middle at 360. Going from y 700 to
        // 600 is a 100 px stroke, and "wait 0.1" is 6 frames.
        Do("down 100 700", "up 100 600", "wait 0.1");
        Assert.False(Shown("TutorialStep1"));
        Do("wait 0.3");
        Assert.True(Shown("TutorialStep2"));
        Do("down 600 700", "up 600 600", "wait 0.1");
        Assert.False(Shown("TutorialStep2"));
        Assert.False(GameLogic.instance.tutorialIsRunning);

        // A second Start inside the test resets everything, including GameData and its tutorial
        // flag.
        Program.Start(1);
        Play();
        Do("wait 1");
        Assert.False(Shown("TutorialStep1"));
    }

    [Fact]
    public void TutorialRefusesAStrokeOnTheWrongSide()
    {
        Play(tutorial: true);
        // A right stroke while step one wants a left one leaves step one shown.
        Do("wait 1", "down 600 700", "up 600 600", "wait 0.1");
        Assert.True(Shown("TutorialStep1"));
        Do("down 100 700", "up 100 600", "wait 0.5", "down 100 700", "up 100 600", "wait 0.1");
        Assert.True(Shown("TutorialStep2"));
    }

    [Fact]
    public void StrokesPushTheSurferAgainstAGrowingPull()
    {
        Play();
        var body = GameObject.Find("Surfer").GetComponent<Rigidbody2D>();
        var water = GameObject.Find("Water").GetComponent<Animator>();
        Do("down 100 700", "up 100 600");
        float velocity = body.velocity.y, speed = water.speed;
        Do("wait 0.1");
        Assert.True(body.velocity.y > velocity + 0.25f);
        Assert.Equal(0, body.velocity.x);
        Assert.True(water.speed > speed);
        Assert.False(SurferShows("sprite1"));
        Assert.True(SurferShows("sprite2"));
        Do("down 600 700", "up 600 600", "wait 0.1");
        Assert.True(SurferShows("sprite1"));
    }

    [Fact]
    public void BoostRulesAndStrokeStrength()
    {
        Play();
        // CalculateBoost is private, so it is reached through reflection and called on the live
        // PaddleLogic.
        var calculate = typeof(PaddleLogic).GetMethod("CalculateBoost", BindingFlags.Instance | BindingFlags.NonPublic);
        // The stroke runs from (0, length) to the origin, so its length is the given number of
        // pixels.
        PaddleLogic.Stroke Stroke(bool right, float length) => new PaddleLogic.Stroke(new Vector2(0, length), right) { stop = Vector2.zero };
        void Boost(float x, float y, PaddleLogic.Stroke current, PaddleLogic.Stroke last)
        {
            var boost = (Vector2)calculate.Invoke(PaddleLogic.instance, new object[] { current, last });
            Assert.Equal(x, boost.x, 3);
            Assert.Equal(y, boost.y, 3);
        }
        // The expected boosts: a first stroke pushes 0.5 up; the same side twice pushes 1 to the
        // left; a left stroke shorter than the last pushes 0.5 to the right; a side change pushes
        // 0.5 up.
        Boost(0, 0.5f, Stroke(false, 300), null);
        Boost(-1, 0, Stroke(true, 100), Stroke(true, 100));
        Boost(0.5f, 0, Stroke(false, 50), Stroke(false, 100));
        Boost(0, 0.5f, Stroke(true, 50), Stroke(false, 100));
    }

    [Fact]
    public void TimerCountsAndTheSwellEndsTheGame()
    {
        // 75.25 seconds is 1 minute, 15 seconds and 250 milliseconds.
        Assert.Equal("01:15.250", GameData.GetTimeAsText(75.25f));
        Play();
        Do("wait 1");
        Assert.Matches(@"^00:0[01]\.\d{3} - 29\d\dm$", TextOf("Timer"));
        // With no growing pull and the required speed set to 1, the game's movement is held still,
        // so the distances set below decide the messages.
        PaddleLogic.instance.speed_increase = 0;
        PaddleLogic.instance.speed_required = 1;
        GameData.instance.distanceRemaining = 100.1f;
        Do("wait 0.5");
        Assert.Equal("Almost there, brah! Paddle hard!!", TextOf("Message"));
        Do("wait 2");
        Assert.Equal("", TextOf("Message"));
        GameData.instance.distanceRemaining = 0.005f;
        Do("wait 0.1");
        Assert.Equal("You reached the swell, brah!", TextOf("Message"));
        Do("wait 2");
        Assert.True(Shown("Success"));
    }

    [Fact]
    public void LeavingTheBoundsWarnsAndCountsDownToTheEnd()
    {
        Play();
        Do("enter OuterBounds");
        Assert.True(Shown("Borders"));
        Do("exit OuterBounds", "exit InnerBounds");
        Assert.False(Shown("Borders"));
        Assert.True(Shown("DontBail"));
        Do("wait 1.5");
        Assert.Equal("4", TextOf("Countdown"));
        Do("wait 3.6");
        Assert.Equal("0", TextOf("Countdown"));
        Do("wait 1");
        Assert.True(Shown("FailWipe"));
    }

    [Fact]
    public void ReenteringTheInnerBoundsStopsTheCountdown()
    {
        Play();
        Do("exit InnerBounds", "wait 2", "enter InnerBounds");
        Assert.False(Shown("DontBail"));
        Assert.Equal("", TextOf("Countdown"));
        Do("wait 5");
        Assert.True(Shown("Surfer"));
    }

    [Fact]
    public void HittingALocalWipesTheSurferOut()
    {
        Play();
        Do("wait 1.6", "hit Local1");
        Assert.True(Shown("Clash"));
        Assert.False(PaddleLogic.instance.enabled);
        Assert.True(GameObject.Find("Surfer").GetComponent<AudioSource>().isPlaying);
        Do("wait 2.6");
        Assert.Equal(GameData.Outcome.Fail_wiped, GameData.instance.outcome);
        Assert.True(Shown("EndScreen"));
    }

    [Fact]
    public void OnlyAFirstHitOfALocalClashes()
    {
        Play();
        Do("wait 1.6", "hit OuterBounds");
        Assert.False(Shown("Clash"));
        Do("hit Local1");
        var sound = GameObject.Find("Surfer").GetComponent<AudioSource>();
        sound.isPlaying = false;
        Do("hit Local1");
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void LocalsSpawnDriftDownAndLeave()
    {
        Play();
        Do("wait 1.6");
        var first = GameObject.Find("Local1");
        var hair = first.GetComponent<HairColor>();
        Assert.Equal("Locals", first.transform.parent.name);
        Assert.Contains(hair.hair1.color, hair.hairColors);
        Assert.Equal(hair.hair1.color, hair.hair2.color);
        float y = first.transform.position.y;
        Do("wait 1");
        Assert.True(first.transform.position.y < y);
        // Each "wait 0.01" rounds to one frame, so the loop waits at most 600 frames, which is 10
        // seconds of play.
        for (int frame = 0; frame < 600 && !Shown("bubble"); frame++)
            Do("wait 0.01");
        Assert.Equal("Local3", GameObject.Find("bubble").transform.parent.name);
        Assert.True(GameObject.Find("Local3").transform.position.y < 1);
        // The stub's == treats a destroyed object as null, so this checks that Local1 has left.
        Assert.True(first == null);
    }

    [Fact]
    public void SpawnDelayDropsASecondPerTwentySpawnsDownToOne()
    {
        Play();
        Do("wait 0.1");
        var locals = GameObject.Find("Locals").GetComponent<AI_SpawnLocals>();
        locals.interval = 3;
        locals.interval_tolerance = 0;
        // With a 3 second interval, 25 spawns cut the delay to 2 seconds and 65 spawns cut it to
        // 1.
        foreach (var (amount, delay) in new[] { (25, 2), (65, 1) })
        {
            locals.interval_counter = 0;
            // The spawn count is private, so it is set through reflection before each spawn.
            typeof(AI_SpawnLocals).GetField("amount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(locals, amount);
            Do("wait 0.01");
            Assert.True(Shown("Local" + (amount + 1)));
            Assert.Equal(delay, locals.interval_counter, 3);
        }
    }

    [Fact]
    public void HairKeepsThePrefabColourWithoutColours()
    {
        // Debug.LogError writes to standard error, and the engine logs a script's exceptions
        // there, so empty output means no script threw.
        var errors = new StringWriter();
        Console.SetError(errors);
        Play();
        var locals = GameObject.Find("Locals").GetComponent<AI_SpawnLocals>();
        locals.PrefabLocal1.GetComponent<HairColor>().hairColors = locals.PrefabLocal2.GetComponent<HairColor>().hairColors = new Color[0];
        Do("wait 1.6");
        // White is SpriteRenderer's default colour, so the hair keeps the prefab's colour.
        Assert.Equal(new Color(1, 1, 1), GameObject.Find("Local1").GetComponent<HairColor>().hair1.color);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void EndScreenShowsThePanelOfTheOutcomeAndTheDistanceLeft()
    {
        var panels = new[] { "Success", "FailBrawl", "FailWipe" };
        // GameData.instance lives from the menu, so the outcome and distance can be set before the
        // Ending scene loads.
        GameData.instance.distanceRemaining = 12.9f;
        foreach (var outcome in new[] { GameData.Outcome.Success, GameData.Outcome.Fail_wiped, GameData.Outcome.Fail_out_of_bounds })
        {
            GameData.instance.outcome = outcome;
            SceneManager.LoadScene("Ending");
            // The scene loads at the end of the first of these 3 frames.
            Do("wait 0.05");
            // The outcome's int picks the one panel expected to be shown: 2 gives Success, 0 gives
            // FailWipe, and 1 gives FailBrawl.
            Assert.Equal(new[] { panels[(int)outcome == 2 ? 0 : 2 - (int)outcome] }, panels.Where(Shown));
        }
        // 12.9 shows as 12. Only the label in the last outcome's panel is active, so Find reads
        // that one.
        Assert.Equal("you were 12 meters from the swell", TextOf("Distance"));
    }

    [Fact]
    public void TiltAndTheHorizontalKeyTurnTheSurfer()
    {
        Play();
        Do("tilt 1 0 0", "wait 1", "tilt 0 0 0", "key -0.5", "wait 1");
        // The surfer's turn is expected between 5.0 and 5.9 degrees.
        Assert.Matches(@"\nSurfer at .* turned 5\.\d\n", Player.Screen());
    }

    [Fact]
    public void DebugTextsShowTiltAndTouches()
    {
        Play();
        Do("tilt 0.5 0.25 -1", "down 100 200");
        Assert.Equal("x=0.5\ny=0.25\nz=-1", TextOf("Accelerometer"));
        // The first finger down gets id 0, and the stub prints positions to two decimals.
        Assert.Equal("touch=0 pos=(100.00, 200.00)\n", TextOf("Touches"));
    }
}
