// A stand-in for the Unity engine and its UI packages, not the engine: the UI elements that the
// scripts in src/ set, as plain values that the host shows.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

// Imported by the scripts, and nothing in them is called.
namespace UnityEngine.SceneManagement
{
    internal class Unused
    {
    }
}

namespace UnityEngine.Audio
{
    internal class Unused
    {
    }
}
