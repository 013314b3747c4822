// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle): nothing is drawn; OnGUI is never called.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = new Color(0f, 0f, 0f, 1f);
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle()
        {
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }
}
