// Stand-in for Unity's Input and KeyCode: keys come from the host (Engine.PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public static class Input
    {
        internal static HashSet<KeyCode> queued = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        internal static void Reset()
        {
            queued.Clear();
            down.Clear();
        }

        // Called at the start of each frame: the keys pressed since the last frame are down for this one frame.
        internal static void NextFrame()
        {
            down = queued;
            queued = new HashSet<KeyCode>();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }
}
