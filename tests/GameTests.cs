// One test for each thing the game does, each playing example/'s scenes, then the rules they rest on.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All tests share the static engine, so each one starts by loading a scene with Engine.Load to
/// clear what the last test left.
/// </summary>
public class GameTests
{
    readonly StringWriter log = new();

    public GameTests()
    {
        // PlayOneShot and Debug.Log write to the console, so the tests read the sounds and logs
        // from this writer. xUnit makes a new instance for each test, so each test gets an empty
        // log and a fresh prefab and build settings.
        Console.SetOut(log);
        Game.Setup();
    }

    static PlayerMovement Player => Object.FindObjectOfType<PlayerMovement>();
    static int ActiveScene => SceneManager.GetActiveScene().buildIndex;

    static void Frames(int count, float horizontal = 0, float vertical = 0)
    {
        // The axes stay held for every frame of the call. Engine.Frame clears keyDown at each
        // frame's end.
        Input.axes["Horizontal"] = horizontal;
        Input.axes["Vertical"] = vertical;
        for (int frame = 0; frame < count; frame++) Engine.Frame();
    }

    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 0.05f, $"{actual} is not {expected}");

    [Fact]
    public void MenuPlayOpensSceneOneAndQuitEndsTheGame()
    {
        Engine.Load(0);
        var quit = false;
        Application.quitting += () => quit = true;
        Object.FindObjectOfType<LevelManager>().OnQuitClick();
        Assert.True(quit);
        Object.FindObjectOfType<LevelManager>().OnPlayClick();
        Frames(1);
        Assert.Equal(1, ActiveScene);
    }

    [Fact]
    public void LevelStartSpawnsThePlayerAtTheSpawnPoint()
    {
        Engine.Load(1);
        Frames(1);
        Near(Game.Spawn, Player.transform.position);
    }

    [Fact]
    public void WalkingDiagonallyIsNormalized()
    {
        Engine.Load(1);
        Frames(1);
        // Eleven frames give ten steps with the input (1, 1). Normalizing keeps the walk to one
        // unit in total, about 0.707 on each axis.
        Frames(11, 1, 1); // the first of these physics steps still has the last frame's input
        Near(Game.Spawn + new Vector3(0.707f, 0.707f), Player.transform.position);
    }

    [Fact]
    public void StandingKeepsTheLastFacingAndTheQuoteKeyLogsTransitions()
    {
        Engine.Load(1);
        Frames(3, -1);
        Frames(2);
        var animator = Player.animator;
        Assert.Equal((-1f, 0f, 0f), (animator.GetFloat("Horizontal"), animator.GetFloat("Vertical"), animator.GetFloat("Speed")));
        Assert.DoesNotContain("Exiting", log.ToString());
        // The host sets the key before the frame, and Engine.Frame clears it afterwards, so only
        // this one frame sees it.
        Input.keyDown = KeyCode.Quote;
        Frames(1, 0, 1);
        Assert.Contains("Exiting : STANDING to WALKING", log.ToString());
    }

    [Fact]
    public void FootstepsPlayOnlyWhileMovingEveryHalfSecondOrSo()
    {
        Engine.Load(1);
        // At Time.deltaTime 0.02, 100 frames are 2 s of standing.
        Frames(100);
        Assert.DoesNotContain("plays step", log.ToString());
        Frames(100, 0, -1); // the first step sounds at once, the next 0.5 to 0.6 s apart
        Assert.Equal(4, log.ToString().Split('\n').Count(line => line.StartsWith("Player(Clone) plays step")));
    }

    [Fact]
    public void EnemyWalksToEachWaypointInTurnAndStartsOver()
    {
        Engine.Load(1);
        var enemy = Object.FindObjectOfType<Enemy>();
        foreach (var waypoint in new[] { 0, 1, 0 })
        {
            Frames(50);
            Near(enemy.waypoints[waypoint].position, enemy.transform.position);
        }
    }

    [Fact]
    public void TrapSwitchesOnAndOffEveryTwoSecondsWithItsSound()
    {
        Engine.Load(1);
        var animator = Object.FindObjectOfType<TrapBehavior>().GetComponent<Animator>();
        // Counting from the load, 95 frames are 1.9 s, just before the trap's first switch at 2 s.
        // 105 are 2.1 s, when it is on. 205 are 4.1 s, when it is off again. That gives two
        // switches, and trapAudio plays at each one.
        Frames(95);
        Assert.False(animator.GetBool("isActivated"));
        Frames(10);
        Assert.True(animator.GetBool("isActivated"));
        Frames(100);
        Assert.False(animator.GetBool("isActivated"));
        Assert.Equal(2, log.ToString().Split('\n').Count(line => line.StartsWith("Trap plays trapAudio")));
    }

    [Fact]
    public void StandingOnTheTrapLosesOnlyWhileItIsOn()
    {
        Engine.Load(1);
        // The player walks right until its box touches the trap's, half a unit short of its
        // centre. Both boxes are one unit wide, so they overlap under one unit apart. The player
        // then stands until frame 95 (1.9 s) while the trap is still off.
        Frames(25, 1);
        Frames(70);
        var player = Player;
        Near(Game.Trap - new Vector3(0.5f, 0), player.transform.position);
        Frames(10);
        // The player was replaced by a new clone, so the old reference is no longer the one found.
        Assert.NotSame(player, Player);
        Near(Game.Spawn, Player.transform.position);
    }

    [Fact]
    public void EndZoneOpensTheNextLevelThenTheMenuAfterTheLast()
    {
        Engine.Load(1);
        // The end zone lies three units left of the spawn, and the boxes overlap from two units
        // apart. Scene 2 is built by the same Level builder, and leaving it, as the last build
        // index, goes back to scene 0.
        Frames(30, -1);
        Assert.Equal(2, ActiveScene);
        Frames(30, -1);
        Assert.Equal(0, ActiveScene);
    }

    [Fact]
    public void CloudsShowARandomSpriteAndHideThePlayerWhileItOverlapsOne()
    {
        Engine.Load(1);
        Frames(25, 0, 1);
        var sprite = Player.GetComponent<SpriteRenderer>();
        Assert.False(sprite.enabled);
        Frames(25, 0, -1);
        Assert.True(sprite.enabled);
        Assert.StartsWith("cloud", Object.FindObjectOfType<RandomNuage>().GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void CollidersNotTaggedPlayerOrHitBoxNuagesChangeNothing()
    {
        Engine.Load(1);
        Frames(1);
        var player = Player;
        // The rock is made after the load, so the constructor puts it in the active scene. It is
        // untagged, which lets it test that other colliders change nothing.
        var rock = new GameObject("Rock");
        rock.AddComponent<BoxCollider2D>();
        foreach (var place in new[] { Game.EndZone, Game.Trap, Game.Spawn }) // the trap is on from about 2 s
        {
            rock.transform.position = place;
            Frames(60);
        }
        Assert.Equal(1, ActiveScene);
        Assert.Same(player, Player);
        Assert.True(player.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void FrameRateIsCappedAtSixtyAndPacesTheFrames()
    {
        // targetFrameRate is static and may hold 60 from an earlier test, so it is reset so that
        // the menu scene's setting shows.
        Application.targetFrameRate = -1;
        Engine.Load(0);
        var clock = Stopwatch.StartNew();
        Game.Run(30);
        Assert.Equal(60, Application.targetFrameRate);
        // Run makes frame 30 wait until 30/60 = 0.5 s have passed. The 0.01 s of slack absorbs
        // timer rounding.
        Assert.True(clock.Elapsed.TotalSeconds >= 0.49);
    }
}
