// Plays the Unity engine's part for the game's scripts on the stand-in (stubs/): builds the levels as
// their scenes would, turns typed commands into the engine's input and physics messages, runs the
// frames and prints one status line a command, what the screen would show.
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Seconds per frame, so wait turns seconds into frames: wait 1.5 gives 1.5 / (1/60) = 90
    /// frames, and wait 0.05 gives 3.
    /// </summary>
    private const float frameTime = 1f / 60f;
    /// <summary>
    /// The ground collider of the most recently built level. hit falls back to it once no enemy is
    /// left, and edge sends it as the trigger the enemy leaves.
    /// </summary>
    private static Collider2D ground;

    /// <summary>
    /// Runs before Host is first used, so the two levels (0 and 1) and the Build handler are in
    /// place before Start loads anything.
    /// </summary>
    static Host()
    {
        SceneManager.sceneCountInBuildSettings = 2;
        SceneManager.sceneLoaded += Build;
    }

    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    // Everything alive goes first, so that each start is a fresh level 0.
    public static void Start()
    {
        Engine.Clear();
        // LoadScene only records the index. The frame run next finds it pending, destroys what is
        // not kept, calls Build through sceneLoaded, then wakes and starts the new scripts, so the
        // level is live when Start returns.
        SceneManager.LoadScene(0);
        Engine.RunFrame(frameTime);
    }

    public static string Command(string line)
    {
        // An empty or unknown command matches no case and just runs one frame; the tests pass an
        // empty string to let a frame pass.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Looked up afresh on every command because a level load replaces these objects; enemy is
        // null once it has been shot.
        var player = Object.FindObjectOfType<PlayerController>();
        var body = player.GetComponent<CapsuleCollider2D>();
        var enemy = Object.FindObjectOfType<EnemyMovement>();
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "move":
                player.gameObject.SendMessage("OnMove", new InputValue(new Vector2(float.Parse(words[1]), float.Parse(words[2]))));
                break;
            case "jump":
                player.gameObject.SendMessage("OnJump", new InputValue(true));
                break;
            case "fire":
                player.gameObject.SendMessage("OnFire", new InputValue(true));
                break;
            case "touch":
                // touch replaces rather than adds: both player colliders get exactly the named
                // layers, so touch Ladder after touch Ground leaves the ground, and touch alone
                // touches nothing.
                body.touchingLayers = player.GetComponent<BoxCollider2D>().touchingLayers = LayerMask.GetMask(words[1..]);
                break;
            case "coin":
                Object.FindObjectOfType<CoinPicker>()?.gameObject.SendMessage("OnTriggerEnter2D", body);
                break;
            case "exit":
                Object.FindObjectOfType<LevelExit>().gameObject.SendMessage("OnTriggerEnter2D", body);
                break;
            case "hit":
                // The newest bullet is the last one found, since copies are appended to the object
                // list. It hits the enemy's box collider, or the ground once no enemy remains.
                Object.FindObjectsOfType<BulletBehaviour>().LastOrDefault()?.gameObject
                    .SendMessage("OnTriggerEnter2D", enemy?.GetComponent<BoxCollider2D>() ?? ground);
                break;
            case "edge":
                enemy?.gameObject.SendMessage("OnTriggerExit2D", ground);
                break;
            case "wait":
                // The wait's frame count replaces the single frame other commands run, so wait 0
                // runs none.
                frames = (int)Math.Round(float.Parse(words[1]) / frameTime);
                break;
        }
        // The frames run after the message is sent, so Update and any due coroutines act on the
        // input before the status is read.
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame(frameTime);
        }
        return Status();
    }

    /// <summary>
    /// Builds space-separated key and value pairs that the tests split in twos, so a value must not
    /// hold a space. The enemy and bullet fields appear only while such an object exists.
    /// </summary>
    public static string Status()
    {
        var player = Object.FindObjectOfType<PlayerController>();
        var animator = player.GetComponent<Animator>();
        var enemies = Object.FindObjectsOfType<EnemyMovement>();
        var bullets = Object.FindObjectsOfType<BulletBehaviour>();
        var status = $"scene {SceneManager.GetActiveScene().buildIndex} score {Text("Score")} lives {Text("Lives")}"
            + $" hearts {Object.FindObjectsOfType<Image>().Count(i => i.enabled)} player {Velocity(player)}"
            + $" facing {player.transform.localScale.x} gravity {player.GetComponent<Rigidbody2D>().gravityScale}"
            + $" running {animator.GetBool("isRunning")} climbing {animator.GetBool("isClimbing")} dead {animator.GetBool("isDead")}"
            + $" coins {Object.FindObjectsOfType<CoinPicker>().Length} enemies {enemies.Length}";
        if (enemies.Length > 0)
        {
            status += $" enemy {Velocity(enemies[0])} enemy-facing {enemies[0].transform.localScale.x}";
        }
        status += $" bullets {bullets.Length}";
        if (bullets.Length > 0)
        {
            status += $" bullet {Velocity(bullets[^1])} spin {bullets[^1].GetComponent<Rigidbody2D>().angularVelocity}";
        }
        return status;
    }

    // Every level is built alike, its serialized fields filled as the scene file would.
    private static void Build(Scene scene)
    {
        new GameObject("Main Camera", typeof(Camera));
        var session = new GameObject("GameSession").AddComponent<GameSession>();
        // Five hearts as children of the session, so destroying or keeping the session reaches
        // them through their parent.
        Engine.Fill(session, "lifeImages", Enumerable.Range(0, 5).Select(i => Child(session, "Life").AddComponent<Image>()).ToList());
        Engine.Fill(session, "scoreText", Child(session, "Score").AddComponent<TextMeshProUGUI>());
        Engine.Fill(session, "livesText", Child(session, "Lives").AddComponent<TextMeshProUGUI>());
        var persist = new GameObject("ScenePersist").AddComponent<ScenePersist>();
        Child(persist, "Coin").AddComponent<CoinPicker>();
        Child(persist, "Coin").AddComponent<CoinPicker>();
        ground = new GameObject("Ground") { tag = "Ground" }.AddComponent<BoxCollider2D>();
        new GameObject("Enemy", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(EnemyMovement)) { tag = "Enemy" };
        var bullet = new GameObject("Bullet", typeof(Rigidbody2D), typeof(BulletBehaviour));
        // A template: being inactive, it is never woken or updated and lookups skip it, while the
        // copies the player makes of it are active.
        bullet.SetActive(false);
        var player = new GameObject("Player", typeof(Rigidbody2D), typeof(Animator), typeof(CapsuleCollider2D), typeof(BoxCollider2D))
        {
            tag = "User"
        }.AddComponent<PlayerController>();
        Engine.Fill(player, "bullet", bullet);
        Engine.Fill(player, "gun", Child(player, "Gun").transform);
        new GameObject("LevelExit", typeof(LevelExit));
    }

    private static GameObject Child(Component parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Reads the text on the active object named Score or Lives; First throws if there is none.
    /// </summary>
    private static string Text(string name) => Object.FindObjectsOfType<TextMeshProUGUI>().First(t => t.gameObject.name == name).text;

    private static string Velocity(Component c)
    {
        var velocity = c.GetComponent<Rigidbody2D>().velocity;
        return $"{velocity.x},{velocity.y}";
    }
}
