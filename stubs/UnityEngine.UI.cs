// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): texts, images, buttons, the canvas
// raycaster and the grid layout, as plain state. Nothing is laid out or drawn; the host clicks.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent clicked;

        /// <summary>
        /// Each button, a clone too, has its own listeners.
        /// </summary>
        public ButtonClickedEvent onClick
        {
            get
            {
                if (clicked == null)
                    clicked = new ButtonClickedEvent();
                return clicked;
            }
        }
    }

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
