// Stand-in for Unity's immediate-mode GUI: GUI (Button/Label/Box recorded in Host.Drawn) and GUISkin.
namespace UnityEngine
{
    public class GUISkin : Object { }

    public static class GUI
    {
        public static GUISkin skin;
        public static Color color = Color.white;

        public static bool Button(Rect position, string text)
        {
            Host.Drawn.Add(("Button", position, text));
            Vector3 m = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
        }
        /// <summary>
        /// Label only records the call in Host.Drawn; Unity draws the text on screen.
        /// </summary>
        public static void Label(Rect position, string text) { Host.Drawn.Add(("Label", position, text)); }
        public static void Box(Rect position, string text) { Host.Drawn.Add(("Box", position, text)); }
    }
}
