// Plays the engine's part: builds the scene that the editor would hold, sends the engine's messages
// step by step, takes typed input and prints what the scene shows.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every method reads Leader, Player and scene at call time, so after a rebuild it acts on the new
/// objects.
/// </summary>
public static class Program
{
    public static GameObject Leader, Player;
    /// <summary>
    /// Only these three objects are stepped by Hold and searched by Hit; objects that Hit makes are
    /// never added.
    /// </summary>
    private static GameObject[] scene;

    /// <summary>
    /// The static constructor runs before Main or any test touches Program, so BuildScene is the
    /// first sceneLoaded handler and a reload replaces all three objects.
    /// </summary>
    static Program() => SceneManager.sceneLoaded += BuildScene;

    public static void BuildScene()
    {
        Leader = Bird("lb_bird", 5, true);
        Leader.AddComponent<LeaderController>().speed = 3;
        Player = Bird("Player", 0, false);
        var player = Player.AddComponent<PlayerController>();
        (player.speed, player.turnSpeed, player.delay, player.leaderTransform) = (3, 90, 3, Leader.transform);
        (player.scoreText, player.gameOverText, player.detailText) = (new Text(), new Text(), new Text());
        var terrain = new GameObject { tag = "terrain" };
        terrain.AddComponent<Collider>();
        scene = new[] { Leader, Player, terrain };
        // Start goes out only after every object and player field exists, so no Start sees a
        // half-built scene.
        foreach (var o in scene) o.SendMessage("Start");
    }

    private static GameObject Bird(string tag, float z, bool isKinematic)
    {
        var bird = new GameObject { tag = tag };
        bird.transform.position = new Vector3(0, 0, z);
        bird.AddComponent<Animator>();
        var body = bird.AddComponent<Rigidbody>();
        (body.useGravity, body.isKinematic) = (false, isKinematic);
        bird.AddComponent<Collider>().isTrigger = true;
        return bird;
    }

    /// <summary>
    /// Each step is 0.02 s and the count is rounded: 2.5 s gives 125 steps, 0.1 s gives 5. The axes
    /// stay set after the call returns.
    /// </summary>
    public static void Hold(float horizontal, float vertical, float seconds)
    {
        (Input.axes["Horizontal"], Input.axes["Vertical"], Time.deltaTime) = (horizontal, vertical, 0.02f);
        for (int i = (int)MathF.Round(seconds / Time.deltaTime); i > 0; i--)
        {
            // Time moves first, so each step's messages see the step's end time; coroutines resume
            // only after every object has updated.
            Time.time += Time.deltaTime;
            foreach (var o in scene)
            {
                o.SendMessage("FixedUpdate");
                o.SendMessage("Update");
            }
            MonoBehaviour.ResumeCoroutines();
        }
    }

    // A tag that the scene lacks gets a new object.
    public static void Hit(string tag)
    {
        var other = Array.Find(scene, o => o.tag == tag);
        if (other == null) (other = new GameObject { tag = tag }).AddComponent<Collider>();
        Player.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    private static void Main()
    {
        // Invariant culture makes float.Parse and the printout use a dot as the decimal point on
        // any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // This handler is added after BuildScene's, so the line prints once the scene is rebuilt.
        SceneManager.sceneLoaded += () => Console.WriteLine("scene reloaded");
        BuildScene();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // A line is either "hit" and a tag, or horizontal, vertical and seconds; anything else
            // is skipped without output.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && words[0] == "hit") Hit(words[1]);
            else if (words.Length == 3) Hold(float.Parse(words[0]), float.Parse(words[1]), float.Parse(words[2]));
            else continue;
            // Components are fetched again for each line because a reload puts a new Player in
            // place.
            var (player, animator, body) = (Player.GetComponent<PlayerController>(), Player.GetComponent<Animator>(), Player.GetComponent<Rigidbody>());
            var (at, leaderAt) = (Player.transform.position, Leader.transform.position);
            Console.WriteLine($"player {at} speed {player.speed:F2}, leader {leaderAt}, distance {Vector3.Distance(at, leaderAt):F2}, "
                + $"{player.scoreText.text}, animator {animator.state ?? "-"} {animator.time} x{animator.speed}, gravity {body.useGravity} "
                + $"{body.constraints}{(player.gameOverText.enabled ? ", " + player.detailText.text : "")}");
        }
    }
}
