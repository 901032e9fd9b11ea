/*
 * xUnit tests that drive the stub host frame by frame through the scenes Example registers,
 * checking the player, arrows, balls, fireworks, timer and result screens. Each test begins with
 * Load, whose Frame removes every object of the previous scene and builds the requested one;
 * Time.time is never reset, so timings count from the present. Most timing checks bracket an event
 * between two Run calls a few frames apart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Loads a scene that the example registers, with no key held.
    private static void Load(string scene)
    {
        Example.RegisterScenes();
        Input.space = false;
        Input.horizontal = 0f;
        SceneManager.LoadScene(scene);
        // This Frame runs the old scene once more, then swaps in the new one at its end.
        Host.Frame();
    }

    private static void Run(float seconds)
    {
        // Runs seconds / 0.02 frames, rounded up when the quotient is not whole: Run(1f) is about
        // 50 frames, Run(0.2f) about 10.
        for (int i = 0; i < seconds / Host.step; i++)
        {
            Host.Frame();
        }
    }

    private static GameObject Shoot()
    {
        Input.space = true;
        Host.Frame();
        Input.space = false;
        // Create appends, so FindLast gives the arrow fired this frame, or an older one if none
        // fired.
        return Host.objects.FindLast(obj => obj.name == "arrow(Clone)");
    }

    private static GameObject Firework(float darkest)
    {
        GameObject firework = Host.objects.Find(obj => obj.name == "particles(Clone)");
        Color color = firework.GetComponent<ParticleSystem>().main.startColor;
        foreach (float channel in new[] { color.r, color.g, color.b })
        {
            Assert.InRange(channel, darkest, 1f);
        }
        return firework;
    }

    private static GameObject Ball(GameObject prefab, GameObject arrow, float up)
    {
        Vector3 position = arrow.transform.position;
        // Straight above the arrow, so the arrow rising from below meets it.
        return Object.Instantiate(prefab, new Vector3(position.x, position.y + up, 0f), Quaternion.identity);
    }

    private static int Count(string name) => Host.objects.FindAll(obj => obj.name == name).Count;

    [Fact]
    public void ARoundGoesFromTitleThroughGameToResultWithTheCountThenQuitEndsTheLoop()
    {
        Load("Title");
        Object.FindObjectOfType<GameSystem>().StartGame();
        Host.Frame();
        string counted = null;
        // At most 600 frames, 12 seconds; counted is read before each Frame, so it keeps the label
        // of the last Game frame.
        for (int frame = 0; Host.scene == "Game" && frame < 600; frame++)
        {
            Example.Steer();
            counted = Example.Label("counterText");
            Host.Frame();
        }
        // One more frame lets the Result scene write its label before it is compared.
        Host.Frame();
        Assert.NotEqual("打ち上げた花火: 0", counted);
        Assert.Equal(counted, Example.Label("result"));
        Object.FindObjectOfType<GameSystem>().EndGame();
        Assert.True(Application.quitting);
    }

    [Fact]
    public void HorizontalMovesThePlayerAtPlayerSpeedKeepingYAndZeroStopsIt()
    {
        Load("Game");
        playerCont player = Object.FindObjectOfType<playerCont>();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        // The check below shows that steering changes only x: with gravity scale 0 nothing else
        // alters this 2.
        body.velocity.y = 2f;
        foreach (float axis in new[] { 1f, -1f })
        {
            Input.horizontal = axis;
            float x = player.transform.position.x;
            Host.Frame();
            Assert.Equal(2f, body.velocity.y);
            // One frame moves axis * playerSpeed * 0.02; at a speed of 5 that is 0.1 units,
            // compared to 4 decimals.
            Assert.Equal(x + axis * player.playerSpeed * Host.step, player.transform.position.x, 4);
        }
        Input.horizontal = 0f;
        Host.Frame();
        Assert.Equal(0f, body.velocity.x);
    }

    [Fact]
    public void SpaceFiresOneArrowUpPerCooldownThatIsGoneAfterDeleteTime()
    {
        Load("Game");
        // No balls spawn to meet the arrows.
        GameObject.Find("spawner").SetActive(false);
        playerCont player = Object.FindObjectOfType<playerCont>();
        player.offsetY = 0.5f;
        player.deleteTime = 3f;
        Run(1f);
        GameObject arrow = Shoot();
        Assert.Equal(1, Count("arrow(Clone)"));
        Assert.Equal(player.transform.position.x + player.offsetX, arrow.transform.position.x);
        Assert.Equal(player.transform.position.y + player.offsetY, arrow.transform.position.y);
        Input.space = true;
        // Holding Space 0.9 s fires nothing more but another 0.2 s does, so the cooldown lies
        // between about 0.9 and 1.1 s; meanwhile the first arrow has risen over 5 units.
        Run(0.9f);
        Assert.Equal(1, Count("arrow(Clone)"));
        Assert.True(arrow.transform.position.y > player.transform.position.y + 5f);
        Run(0.2f);
        Assert.Equal(2, Count("arrow(Clone)"));
        Input.space = false;
        // 0.9 + 0.2 + 1.8 = 2.9 s after the shot the arrow is alive; at 3.1 s it is gone.
        Run(player.deleteTime - 1.2f);
        Assert.Contains(arrow, Host.objects);
        Run(0.2f);
        Assert.DoesNotContain(arrow, Host.objects);
    }

    [Fact]
    public void ABallFallsEverySpawnRateFromSpawnHeightAndIsGoneAfterItsLifetime()
    {
        Load("Game");
        targetBall spawner = Object.FindObjectOfType<targetBall>();
        Run(spawner.spawnRate - 0.1f);
        Assert.Null(GameObject.FindWithTag("target"));
        Run(0.2f);
        GameObject ball = GameObject.FindWithTag("target");
        // Compared to 1 decimal, since the ball has already fallen for a few frames at a tenth of
        // gravity.
        Assert.Equal(spawner.spawnHeight, ball.transform.position.y, 1);
        Assert.InRange(ball.transform.position.x, spawner.spawnRangeMin, spawner.spawnRangeMax);
        Run(spawner.ballLifetime - 0.2f);
        Assert.Equal(3, Count("ball(Clone)"));
        Assert.Contains(ball, Host.objects);
        Run(0.2f);
        Assert.DoesNotContain(ball, Host.objects);
    }

    [Fact]
    public void AnArrowHittingABallCountsItAndBurstsAFireworkWhereTheBallWas()
    {
        Load("Game");
        GameObject prefab = Object.FindObjectOfType<targetBall>().ballPrefab;
        GameObject.Find("spawner").SetActive(false);
        Run(1f);
        GameObject arrow = Shoot();
        GameObject other = Ball(prefab, arrow, 1f);
        // Untagged and only 1 unit up, this ball is reached first, yet the count stays 0 after 0.3
        // s: only target-tagged balls count.
        other.tag = "Untagged";
        GameObject ball = Ball(prefab, arrow, 5f);
        Run(0.3f);
        Assert.Equal("打ち上げた花火: 0", Example.Label("counterText"));
        Run(0.5f);
        Assert.Equal("打ち上げた花火: 1", Example.Label("counterText"));
        Assert.DoesNotContain(ball, Host.objects);
        Assert.DoesNotContain(arrow, Host.objects);
        // The hit destroys ball and arrow and bursts a firework whose color channels are each at
        // least 0.5.
        GameObject firework = Firework(0.5f);
        Assert.Equal(ball.transform.position.x, firework.transform.position.x);
        Assert.Equal(ball.transform.position.y, firework.transform.position.y);

        // Without a "CollisionCounter"-tagged object a hit bursts a firework but counts nothing.
        GameObject.FindWithTag("CollisionCounter").tag = "Untagged";
        // This makes 1.1 s since the last shot, past the cooldown seen above.
        Run(0.3f);
        arrow = Shoot();
        Ball(prefab, arrow, 2f);
        Run(0.5f);
        Assert.Equal("打ち上げた花火: 1", Example.Label("counterText"));
        Assert.Equal(2, Count("particles(Clone)"));
        Run(1.6f);
        Assert.Contains(firework, Host.objects);
        Run(0.4f);
        Assert.DoesNotContain(firework, Host.objects);
    }

    [Fact]
    public void TheTimerShowsSecondsLeftRoundedUpThenTheResultShowsTheCount()
    {
        Load("Game");
        Run(1.6f);
        // Fits a 10 s round: 1.6 s in, 8.4 s are left and CeilToInt gives 9; the scene changes at
        // about 10 s.
        Assert.Equal("9", Example.Label("timer"));
        // Set directly, so the result must show 7 with no hits.
        Object.FindObjectOfType<CollisionCounter>().collisionCount = 7;
        Run(8.2f);
        Assert.Equal("Game", Host.scene);
        Run(0.3f);
        Assert.Equal("Result", Host.scene);
        Host.Frame();
        Assert.Equal("打ち上げた花火: 7", Example.Label("result"));
    }

    [Fact]
    public void TheResultPanelCountsDownWholeSecondsThenShowsTheCallsAndStops()
    {
        Load("Title");
        GameObject panel = Host.Create("panel");
        // Built by hand in the Title scene, which holds no other Result, with a 3 s countdown and
        // a hidden canvas.
        Result result = Host.Add<Result>(panel);
        result.countdownTime = 3f;
        result.countdownText = Host.Add<Text>(panel);
        result.collisionCountText = Host.Add<Text>(panel);
        result.resultCanvas = Host.Add<Canvas>(Host.Create("canvas"));
        result.resultCanvas.gameObject.SetActive(false);
        Host.Frame();
        Assert.Equal("3", result.countdownText.text);
        result.IncrementCollisionCount();
        result.IncrementCollisionCount();
        Run(2.1f);
        Assert.Equal("1", result.countdownText.text);
        // At 2.1 s the count reads 1 and the canvas is still hidden; by 3.1 s it shows the two
        // calls.
        Assert.False(result.resultCanvas.gameObject.activeSelf);
        Run(1f);
        Assert.True(result.resultCanvas.gameObject.activeSelf);
        Assert.Equal("2", result.collisionCountText.text);
        Run(1f);
        // Still 0 a second after the end, so the countdown stops there.
        Assert.Equal("0", result.countdownText.text);
    }

    [Fact]
    public void CreateParticleBurstsACopyOfParticlesAtTheCreatorGoneAfterThreeSeconds()
    {
        Load("Game");
        // A ParticleCreator on its own object, whose position the burst must take.
        ParticleCreator creator = Host.Add<ParticleCreator>(Host.Create("creator"));
        creator.transform.position = new Vector3(2f, 3f, 0f);
        creator.CreateParticle();
        // Firework(0) accepts any color; the copy sits at the creator's (2, 3).
        GameObject firework = Firework(0f);
        Assert.Equal(2f, firework.transform.position.x);
        Assert.Equal(3f, firework.transform.position.y);
        Run(2.9f);
        Assert.Contains(firework, Host.objects);
        Run(0.2f);
        Assert.DoesNotContain(firework, Host.objects);
    }
}
