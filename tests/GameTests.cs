using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Loads a scene that the example registers, with no key held.
    /// </summary>
    private static void Load(string scene)
    {
        Example.RegisterScenes();
        Input.space = false;
        Input.horizontal = 0f;
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    [Fact]
    public void ARoundGoesFromTitleThroughGameToResultWithTheCount()
    {
        Load("Title");
        Object.FindObjectOfType<GameSystem>().StartGame();
        Host.Frame();
        Assert.Equal("Game", Host.scene);
        string counted = null;
        while (Host.scene == "Game")
        {
            Example.Steer();
            counted = Example.Label("counterText");
            Host.Frame();
        }
        Host.Frame();
        Assert.NotEqual("打ち上げた花火: 0", counted);
        Assert.Equal(counted, Example.Label("result"));
    }
}
