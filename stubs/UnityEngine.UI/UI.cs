// Stand-in for the Unity UI package (UnityEngine.UI): Graphic, Text, Image, Button, Shadow and Outline.
// Plain: the components keep their values; nothing is laid out or drawn, and clicks come from the host.
namespace UnityEngine.UI
{
    /// <summary>Adding one gives its object a RectTransform.</summary>
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour { }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1, -1);
    }

    public class Outline : Shadow { }
}
