// Does the engine's part: registers the scenes Title, Game and Result (their files are not in the
// repository), built from the project's components, and plays one round.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    public static void RegisterScenes()
    {
        // The Title scene is one GameSystem object; Main and the tests leave it through StartGame.
        Host.scenes["Title"] = () => Host.Add<GameSystem>(Host.Create("title"));
        Host.scenes["Game"] = BuildGame;
        Host.scenes["Result"] = BuildResult;
    }

    private static void BuildGame()
    {
        // Made with new GameObject, not Host.Create, so it stays out of Host.objects as a template
        // to clone; gravity scale 0 keeps arrows from falling.
        GameObject arrow = new GameObject("arrow");
        Host.Add<arrowCont>(arrow);
        Host.Add<Rigidbody2D>(arrow).gravityScale = 0f;
        Host.Add<Collider2D>(arrow);

        GameObject ballPrefab = new GameObject("ball");
        ballPrefab.tag = "target";
        Host.Add<ball>(ballPrefab);
        Host.Add<deleteTarget>(ballPrefab);
        // A tenth of gravity: 9.81 * 0.1 = 0.981, so a ball sinks about 0.98 units per second
        // after one second.
        Host.Add<Rigidbody2D>(ballPrefab).gravityScale = 0.1f;
        // With the stub's 0.5 radius on both, an arrow and a ball trigger once their centres are
        // under 1 unit apart.
        Host.Add<Collider2D>(ballPrefab);

        GameObject player = Host.Create("player");
        player.transform.position = new Vector3(0f, -4f, 0f);
        Host.Add<playerCont>(player).arrowPrefab = arrow;
        Host.Add<Rigidbody2D>(player).gravityScale = 0f;

        Host.Add<targetBall>(Host.Create("spawner")).ballPrefab = ballPrefab;
        Host.Add<ParticleSystem>(Host.Create("particles"));

        GameObject counter = Host.Create("counter");
        // Found by this tag; in the tests, a hit counts nothing once the tag is removed.
        counter.tag = "CollisionCounter";
        Host.Add<CollisionCounter>(counter);
        // The parent link is read only by GetComponentInChildren, letting counter's components
        // reach this Text.
        Host.Add<Text>(Host.Create("counterText")).transform.parent = counter.transform;

        GameObject timer = Host.Create("timer");
        Host.Add<CountDown>(timer).countdownText = Host.Add<Text>(timer);
    }

    private static void BuildResult()
    {
        GameObject result = Host.Create("result");
        Host.Add<ResultScene>(result).ballCounterText = Host.Add<Text>(result);
        // For the Quit button.
        Host.Add<GameSystem>(result);
    }

    /// <summary>
    /// Gives null until a component first writes the Text, which Main checks; throws if no active
    /// object has that name.
    /// </summary>
    public static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;

    // Holds Space and steers so that an arrow goes up under the lowest falling ball.
    public static void Steer()
    {
        GameObject player = GameObject.Find("player");
        GameObject lowest = GameObject.FindWithTag("target");
        foreach (GameObject obj in Host.objects)
        {
            if (obj.tag == "target" && obj.transform.position.y < lowest.transform.position.y)
            {
                lowest = obj;
            }
        }
        Input.space = true;
        // Sign of the gap from the arrow's start, player x plus offsetX: ball at x 2, player at 0
        // and offsetX 0.5 give Sign(1.5) = 1, so move right; with no ball, stand still.
        Input.horizontal = lowest == null ? 0f : System.Math.Sign(lowest.transform.position.x - player.GetComponent<playerCont>().offsetX - player.transform.position.x);
    }

    public static int Main()
    {
        RegisterScenes();
        // Only sets Host.loading; the Title scene is built at the end of the first Frame.
        SceneManager.LoadScene("Title");
        string shown = null;
        while (!Application.quitting)
        {
            Host.Frame();
            if (Host.scene == "Title")
            {
                // The Start button.
                Object.FindObjectOfType<GameSystem>().StartGame();
            }
            else if (Host.scene == "Game" && Label("timer") != null)
            {
                // Printed once a second, as the timer's label changes, and on each hit.
                string labels = Label("timer") + "  " + Label("counterText");
                if (labels != shown)
                {
                    Debug.Log(labels);
                    shown = labels;
                }
                Steer();
            }
            else if (Host.scene == "Result" && Label("result") != null)
            {
                Debug.Log(Label("result"));
                // The Quit button.
                Object.FindObjectOfType<GameSystem>().EndGame();
            }
        }
        return 0;
    }
}
