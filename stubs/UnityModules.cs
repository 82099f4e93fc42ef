// Stand-in for Unity's UI, scene, event-system and rendering modules (not Unity): only the members
// the game calls.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize = 14;

        // One line of fontSize per line of text; no font is measured.
        public float preferredHeight => string.IsNullOrEmpty(text) ? 0f : text.Split('\n').Length * fontSize;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active;

        // Names the active scene; the host builds what the scene holds.
        public static void LoadScene(string sceneName) => active = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour { }
}

namespace UnityEngine.Events
{
    // Unity's event types live here; the game only names the namespace.
    internal class UnityEventsNamespace { }
}
