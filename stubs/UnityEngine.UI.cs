// Stand-in of Unity's UI and scene loading, beside UnityEngine.cs.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Canvas : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Host.loading = sceneName;
    }
}
