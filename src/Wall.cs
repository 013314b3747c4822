/*
 * At Start, anchors the assigned or own NGUI widget to the main camera with offsets -10, -10, 10,
 * 10, then sizes a BoxCollider2D to the widget's width and height.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public UIWidget widget;

    void Start()
    {
        if (widget == null)
        {
            widget = this.gameObject.GetComponent<UIWidget>();
        }

        if (widget != null)
        {
            widget.SetAnchor(Camera.main.gameObject, -10, -10, 10, 10);

            BoxCollider2D boxCollider = this.gameObject.AddMissingComponent<BoxCollider2D>();
            // The collider size is read once here and is not updated if the widget resizes later.
            boxCollider.size = new Vector2(widget.width, widget.height);
        }
    }
}
