// The start: does the Unity editor's and player's part for the scripts of src/, through the stand-in
// of stubs/UnityEngine. It builds the scenes in code, feeds the keys read from standard input, runs
// the frames and prints what a player would see. The README says what it reads.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Game
{
    public static readonly Vector3 Spawn = new(1, 1), Trap = new(4, 1), Cloud = new(1, 4), EndZone = new(-2, 1);
    static GameObject playerPrefab;

    // Sets a serialized field, private or not, as the editor does.
    public static T Set<T>(T target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    static GameObject Make(string name, Vector3 position, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = position;
        return made;
    }

    // The player prefab, made before any scene loads, and the build settings.
    public static void Setup()
    {
        playerPrefab = Make("Player", default, "Player");
        var movement = playerPrefab.AddComponent<PlayerMovement>();
        Set(movement, "_rb", playerPrefab.AddComponent<Rigidbody2D>());
        movement.animator = playerPrefab.AddComponent<Animator>();
        Set(movement, "pas", new[] { new AudioClip { name = "step1" }, new AudioClip { name = "step2" } });
        playerPrefab.AddComponent<AudioSource>();
        playerPrefab.AddComponent<SpriteRenderer>();
        playerPrefab.AddComponent<BoxCollider2D>();
        playerPrefab.AddComponent<NuageCollision>();
        Engine.buildSettings.Clear();
        Engine.buildSettings.AddRange(new Action[] { Menu, Level, Level });
    }

    public static void Menu()
    {
        var menu = Make("Menu", default);
        menu.AddComponent<LevelManager>();
        menu.AddComponent<EditorScript>();
    }

    // The trap, the cloud and the end zone lie right, up and left of the spawn point.
    public static void Level()
    {
        Make("Camera", default).AddComponent<EditorScript>();
        var game = Set(Make("Game", default).AddComponent<GameBehavior>(), "playerPrefab", playerPrefab);
        Set(game, "spawnPosition", Make("Spawn", Spawn).transform);
        Make("Enemy", new Vector3(0, -3)).AddComponent<Enemy>().waypoints =
            new[] { Make("Waypoint1", new Vector3(1, -3)).transform, Make("Waypoint2", new Vector3(1, -4)).transform };
        var trap = Make("Trap", Trap);
        trap.AddComponent<BoxCollider2D>();
        trap.AddComponent<AudioSource>();
        var trapBehavior = Set(trap.AddComponent<TrapBehavior>(), "animator", trap.AddComponent<Animator>());
        Set(trapBehavior, "trapAudio", new AudioClip { name = "trapAudio" });
        var cloud = Make("Cloud", Cloud, "HitBoxNuages");
        cloud.AddComponent<SpriteRenderer>();
        cloud.AddComponent<BoxCollider2D>();
        Set(cloud.AddComponent<RandomNuage>(), "clouds", new[] { new Sprite { name = "cloud1" }, new Sprite { name = "cloud2" } });
        var endZone = Make("EndZone", EndZone);
        endZone.AddComponent<BoxCollider2D>();
        endZone.AddComponent<EndLevelBehavior>();
    }

    // Runs frames paced by Application.targetFrameRate, as a capped player does.
    public static void Run(int frames)
    {
        var clock = Stopwatch.StartNew();
        for (int frame = 1; frame <= frames; frame++)
        {
            Engine.Frame();
            while (Application.targetFrameRate > 0 && clock.Elapsed.TotalSeconds < frame / (double)Application.targetFrameRate)
                Thread.Sleep(1);
        }
    }

    public static void Main()
    {
        var quit = false;
        Application.quitting += () => quit = true;
        Setup();
        Engine.Load(0);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var menu = Object.FindObjectOfType<LevelManager>();
            if (line == "play") menu?.OnPlayClick();
            else if (line == "quit") menu?.OnQuitClick();
            else if (line == "'") Input.keyDown = KeyCode.Quote;
            else
            {
                Input.axes["Horizontal"] = float.Parse(words[0]);
                Input.axes["Vertical"] = float.Parse(words[1]);
            }
            if (quit) return;
            Run(words.Length == 3 ? int.Parse(words[2]) : 1);
            var player = Object.FindObjectOfType<PlayerMovement>();
            var enemy = Object.FindObjectOfType<Enemy>();
            Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}"
                + (player == null ? "" : $" | player {player.transform.position} facing ({player.animator.GetFloat("Horizontal")}, "
                    + $"{player.animator.GetFloat("Vertical")}) {(player.GetComponent<SpriteRenderer>().enabled ? "shown" : "hidden")}")
                + (enemy == null ? "" : $" | enemy {enemy.transform.position}"));
        }
    }
}
