// Does the engine's part, which Unity and the scene files (not in the repository) would do: registers
// the scenes Title, Game and Result built from the project's components, and plays one round.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    public static void RegisterScenes()
    {
        Host.scenes["Title"] = BuildTitle;
        Host.scenes["Game"] = BuildGame;
        Host.scenes["Result"] = BuildResult;
    }

    private static void BuildTitle()
    {
        Host.Add<GameSystem>(Host.Create("title"));
    }

    private static void BuildGame()
    {
        // The prefabs are assets outside the scene.
        GameObject arrow = Host.Create("arrow");
        Host.objects.Remove(arrow);
        Host.Add<allowCont>(arrow);
        Host.Add<Rigidbody2D>(arrow).gravityScale = 0f;
        Host.Add<Collider2D>(arrow).radius = 0.25f;

        GameObject ballPrefab = Host.Create("ball");
        Host.objects.Remove(ballPrefab);
        ballPrefab.tag = "target";
        Host.Add<ball>(ballPrefab);
        Host.Add<deleteTarget>(ballPrefab);
        Host.Add<Rigidbody2D>(ballPrefab).gravityScale = 0.1f;
        Host.Add<Collider2D>(ballPrefab);

        GameObject player = Host.Create("player");
        player.transform.position = new Vector3(0f, -4f, 0f);
        Host.Add<playerCont>(player).arrowPrefab = arrow;
        Host.Add<Rigidbody2D>(player).gravityScale = 0f;

        Host.Add<targetBall>(Host.Create("spawner")).ballPrefab = ballPrefab;
        Host.Add<ParticleSystem>(Host.Create("particles"));

        GameObject counter = Host.Create("counter");
        counter.tag = "CollisionCounter";
        Host.Add<CollisionCounter>(counter);
        GameObject counterLabel = Host.Create("counterText");
        counterLabel.transform.parent = counter.transform;
        Host.Add<Text>(counterLabel);

        GameObject timer = Host.Create("timer");
        Host.Add<CountDown>(timer).countdownText = Host.Add<Text>(timer);
    }

    private static void BuildResult()
    {
        // GameSystem is there for the Quit button.
        GameObject result = Host.Create("result");
        Host.Add<ResultScene>(result).ballCounterText = Host.Add<Text>(result);
        Host.Add<GameSystem>(result);
    }

    /// <summary>
    /// Holds Space and steers toward the lowest falling ball, so that an arrow goes up under it.
    /// </summary>
    public static void Steer()
    {
        GameObject player = GameObject.Find("player");
        GameObject lowest = null;
        foreach (GameObject obj in Host.objects)
        {
            if (obj.tag == "target" && (lowest == null || obj.transform.position.y < lowest.transform.position.y))
            {
                lowest = obj;
            }
        }
        Input.space = true;
        Input.horizontal = 0f;
        if (lowest != null)
        {
            float gap = lowest.transform.position.x - player.GetComponent<playerCont>().offsetX - player.transform.position.x;
            if (gap > 0.1f)
            {
                Input.horizontal = 1f;
            }
            else if (gap < -0.1f)
            {
                Input.horizontal = -1f;
            }
        }
    }

    public static int Main()
    {
        RegisterScenes();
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
            else if (Host.scene == "Game")
            {
                // Printed once a second, when the timer's label changes, and on each hit.
                string timerLabel = GameObject.Find("timer").GetComponent<Text>().text;
                string labels = timerLabel + "  " + GameObject.Find("counterText").GetComponent<Text>().text;
                if (timerLabel != null && labels != shown)
                {
                    Debug.Log(labels);
                    shown = labels;
                }
                Steer();
            }
            else if (GameObject.Find("result").GetComponent<Text>().text != null)
            {
                Debug.Log(GameObject.Find("result").GetComponent<Text>().text);
                // The Quit button.
                Object.FindObjectOfType<GameSystem>().EndGame();
            }
        }
        return 0;
    }
}
