// Stand-in for Unity's UI and scene manager (UnityEngine.UI, UnityEngine.SceneManagement), not Unity
// itself: UI components keep their state; scenes load through the builders the host registers.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadSceneAsync(sceneName);
    }
}

namespace UnityEngine.Audio
{
}

namespace UnityEngine.Events
{
}
