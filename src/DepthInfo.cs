/*
 * Keeps a relative depth for one widget and writes default_depth plus that value to the widget's
 * depth.
 */
using UnityEngine;

public class DepthInfo : MonoBehaviour
{
    public UIWidget widget;

    private int _depth;
    public int default_depth;

    public int depth 
    {
        set
        {
            widget.depth = default_depth + value;
            _depth = value;
        }
        get
        {
            return _depth;
        }
    }
}
