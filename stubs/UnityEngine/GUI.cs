// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle): nothing is drawn and no button is ever pressed; OnGUI is never called.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public bool wordWrap;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            normal.textColor = other.normal.textColor;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static bool enabled = true;
        public static int depth;

        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return false;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }
}
