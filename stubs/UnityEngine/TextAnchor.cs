// Stand-in for Unity's TextAnchor: the anchor points of a rectangle (only the one the game names).
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperCenter = 1,
    }
}
