// The host's part: lays out one level from the game's own classes and plays it from typed key commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// The floor and ceiling go on this layer, and the ball's whatIsGround mask is 1 &lt;&lt; 8 =
    /// 256, so its ground check finds only those two boxes, not the walls or pickups.
    /// </summary>
    private const int GroundLayer = 8;
    private const string Commands = "commands: left, right, up or keys joined by + (right+up), then a frame count; wait N; next; look";
    private static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "up", KeyCode.UpArrow }
    };

    /// <summary>
    /// Reads commands until input ends. Each accepted command runs and then prints the time, the
    /// ball's position, velocity and size, the score and the countdown text. A rejected line prints
    /// help and skips that report.
    /// </summary>
    public static void Main()
    {
        Load();
        Console.WriteLine(Commands);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = 0;
            // counted holds only for exactly two words with a whole number second, so "wait" alone
            // or "right fast" falls through to the help text.
            bool counted = words.Length == 2 && int.TryParse(words[1], out frames);
            if (counted && words[0] == "wait")
            {
                Run(frames);
            }
            else if (counted && words[0].Split('+').All(keys.ContainsKey))
            {
                // For "right+up 10" both keys are held through the same 10 frames and released
                // together afterwards. GetKeyUp sees the release in the next frame that runs,
                // which is the first frame of the following command.
                KeyCode[] held = words[0].Split('+').Select(k => keys[k]).ToArray();
                Array.ForEach(held, Host.Hold);
                Run(frames);
                Array.ForEach(held, Host.Release);
            }
            else if (line.Trim() == "next" && WinMenuController.Instance)
            {
                WinMenuController.Instance.NextLevel();
            }
            else if (line.Trim() == "look")
            {
                Look();
            }
            else
            {
                Console.WriteLine(line.Trim() == "next" ? "the win menu is not shown" : Commands);
                continue;
            }
            PlayerController player = Object.FindObjectOfType<PlayerController>();
            Console.WriteLine($"{Time.time:0.00}s ball {(Vector2)player.transform.position} velocity {player.GetComponent<Rigidbody2D>().velocity} "
                + $"{(player.isBig ? "big" : "small")} score {Object.FindObjectOfType<GameDataController>().score} countdown {Object.FindObjectOfType<GameController>().countdownText.text}");
        }
    }

    /// <summary>
    /// Registers the level builder and loads the first level, as the level menu would.
    /// </summary>
    public static void Load()
    {
        // BuildScene must be set before LoadScene, because the load calls it. The tests expect the
        // win menu to show CurrentLevel 1 as "LEVEL 1" and NextLevel to raise it to 2.
        Host.BuildScene = Level;
        PlayerPrefs.SetInt("CurrentLevel", 1);
        SceneManager.LoadScene("level1");
    }

    /// <summary>
    /// Each frame advances Time.time by 0.02 s, so 50 frames make one second of play.
    /// </summary>
    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
        }
    }

    /// <summary>
    /// Lists each active object with its position, plus any sprite colour other than white and any
    /// UI text.
    /// </summary>
    private static void Look()
    {
        foreach (GameObject o in Host.Objects.Where(o => o.activeInHierarchy))
        {
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            Text text = o.GetComponent<Text>();
            Console.WriteLine($"{o.name} {(Vector2)o.transform.position}"
                + (sprite != null && !sprite.color.Equals(Color.white) ? " colour " + sprite.color : "")
                + (text != null ? $" text \"{text.text}\"" : ""));
        }
    }

    /// <summary>
    /// One level for every scene "level1", "level2", …: the floor's top is at y 0.5, the ceiling's
    /// bottom at 6.5, and the ball starts at x 0.
    /// </summary>
    private static void Level(string scene)
    {
        // The scene name is not read, so level2 and later get this same layout. The 70-wide floor
        // centred at 29.5 spans x -5.5 to 64.5. The 6-high walls centred at y 3.5 fill the gap
        // from 0.5 to 6.5.
        Box("Ground", 29.5f, 0, 70, 1).layer = GroundLayer;
        Box("Ceiling", 29.5f, 7, 70, 1).layer = GroundLayer;
        Box("LeftWall", -4, 3.5f, 1, 6);
        Box("RightWall", 64, 3.5f, 1, 6);

        // A 1×1 box at y 1 rests with its bottom on the floor's top at 0.5. The ground check sits
        // 0.55 below its centre, at y 0.45, just inside the floor.
        GameObject ball = Box("Player", 0, 1);
        ball.tag = "Player";
        ball.AddComponent<Rigidbody2D>().gravityScale = 2;
        PlayerController player = ball.AddComponent<PlayerController>();
        player.groundCheck = Make("GroundCheck", 0, -0.55f, ball).transform;
        player.whatIsGround = 1 << GroundLayer;
        player.bounceSmall = Make("BounceSmall", 0, 0, ball);
        player.bounceSmall.AddComponent<Animator>();
        player.bounceBig = Make("BounceBig", 0, 0, ball);
        player.bounceBig.AddComponent<Animator>();
        // The ball starts small, so only the small sprite is shown.
        player.bounceBig.SetActive(false);

        // The win menu is built hidden, and GameController.Wingame shows it.
        GameObject winMenu = Make("WinMenu", 0, 0);
        WinMenuController win = winMenu.AddComponent<WinMenuController>();
        win.levelText = Make("LevelText", 0, 1, winMenu).AddComponent<Text>();
        win.scoreText = Make("ScoreText", 0, 0, winMenu).AddComponent<Text>();
        win.star1 = Make("Star1", -1, -1, winMenu);
        win.star2 = Make("Star2", 0, -1, winMenu);
        win.star3 = Make("Star3", 1, -1, winMenu);
        winMenu.SetActive(false);
        GameController game = Make("GameController", 0, 0).AddComponent<GameController>();
        game.countdownText = Make("Countdown", 0, 0, game.gameObject).AddComponent<Text>();
        game.winMenu = winMenu;
        Make("GameData", 0, 0).AddComponent<GameDataController>();
        GameObject sound = Make("Audio", 0, 0);
        sound.AddComponent<AudioSource>();
        AudioController audio = sound.AddComponent<AudioController>();
        // The clips carry only names, because AudioSource here prints "sound: " and the clip name,
        // and the tests search for that text.
        audio.itemClip = new AudioClip { name = "item" };
        audio.circleClip = new AudioClip { name = "circle" };
        audio.dieClip = new AudioClip { name = "die" };

        Make("Sign", 1.3f, 2.7f).AddComponent<EditorGrid>();
        // Pickups at y 0 are sunk in the floor with their tops level with it. A ball resting over
        // one is 1 from its centre, under the contact limit of 1 + 0.001, so it gets
        // OnCollisionEnter2D. That same distance is not under Slide's limit of 1 - 0.0001, so the
        // pickup is no wall and the ball rolls across.
        Box("Pump", 4, 0).AddComponent<PumpController>();
        Box("SpeedPower", 8, 0).AddComponent<PowerController>();
        Box("FlyPower", 12, 0).AddComponent<PowerController>().isFly = true;
        Box("Spring", 16, 0).AddComponent<SpringController>();
        Box("Reserve", 20, 0).AddComponent<ReserveController>();
        // The 4×3 water trigger covers x 23.5 to 27.5 and y 0.5 to 3.5, from the floor up.
        Box("Water", 25.5f, 2, 4, 3, true).AddComponent<WaterController>();
        Box("Bridge", 30, 0).AddComponent<BridgeController>();
        CheckPointController checkpoint = Box("Checkpoint", 33, 1, 1, 1, true).AddComponent<CheckPointController>();
        checkpoint.lockedCheckpoint = Make("Locked", 0, 0, checkpoint.gameObject);
        checkpoint.unlockeCheckpoint = Make("Unlocked", 0, 0, checkpoint.gameObject);
        checkpoint.unlockeCheckpoint.SetActive(false);
        Ring("Ring1", 36);
        // The enemy at x 42 has these bricks on either side, with their inner faces at x 39 and
        // 45. Its gravityScale of 0 keeps the physics step from pulling it down.
        Box("Brick", 38.5f, 4).tag = "Brick";
        Box("Brick", 45.5f, 4).tag = "Brick";
        GameObject enemy = Box("Enemy", 42, 4, 1, 1, true);
        enemy.AddComponent<Rigidbody2D>().gravityScale = 0;
        enemy.AddComponent<EnemyController>().isHorizontal = true;
        Box("PowerPole", 50, 1).AddComponent<PowerPoleController>();
        Ring("Ring2", 53);
        Box("Life", 56, 1, 1, 1, true).AddComponent<LifeController>();
        // The 1×6 lock centred at y 3.5 closes the whole height from floor to ceiling in front of
        // the gate. Its end point at y -3 lies below the floor, and it moves after a 0.5 s delay.
        GameObjectMove gateLock = Box("GateLock", 59, 3.5f, 1, 6).AddComponent<GameObjectMove>();
        gateLock.startPoint = gateLock.transform.position;
        gateLock.endPoint = new Vector3(59, -3, 0);
        gateLock.delay = 0.5f;
        Box("Gate", 61, 1, 1, 1, true).AddComponent<GateController>().gateLock = gateLock.gameObject;
    }

    private static void Ring(string name, float x)
    {
        // The 1×3 trigger centred at y 2 spans 0.5 to 3.5, so a ball on the floor passes through
        // it. The two tiles, 1 above and 1 below its centre, are the sprites the tests expect to
        // turn grey once the ring is passed.
        GameObject ring = Box(name, x, 2, 1, 3, true);
        ring.AddComponent<CircleController>();
        Make("Tile", 0, 1, ring).AddComponent<SpriteRenderer>();
        Make("Tile", 0, -1, ring).AddComponent<SpriteRenderer>();
    }

    private static GameObject Box(string name, float x, float y, float width = 1, float height = 1, bool trigger = false)
    {
        GameObject box = Make(name, x, y);
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return box;
    }

    private static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        // The parent is set before localPosition, so x and y are offsets from the parent. A null
        // parent leaves a top-level object.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }
}
