// Stand-in for Unity's UI (UnityEngine.UI): texts, images, the canvas raycaster and the grid
// layout, as plain state. Nothing is laid out or drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    /// <summary>
    /// The host ignores taps and drags while the Canvas raycaster is disabled.
    /// </summary>
    public class GraphicRaycaster : Behaviour
    {
    }

    public class GridLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
        public int constraintCount;
        public Vector2 cellSize;
    }
}
