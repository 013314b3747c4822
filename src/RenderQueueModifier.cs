/*
 * Keeps this object's child renderers drawn just in front of or just behind an NGUI widget or
 * panel. On each physics step, also in the editor, it reads the target's render queue, adds or
 * subtracts one, and writes the result to each cached renderer's material only when the value
 * changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderQueueModifier : MonoBehaviour
{
    public enum renderType { front, back }
    private UIWidget widget;
    private UIPanel panel;
    public GameObject target;
    public renderType type;
    private Renderer[] _renderers;
    private int _lastQueue;

    void Awake()
    {
        // Renderers are collected once, so children added later are not updated.
        _renderers = GetComponentsInChildren<Renderer>();
    }

    void OnEnable()
    {
        if (target == null)
            return;
        widget = target.GetComponentInChildren<UIWidget>();
    }

    void FixedUpdate()
    {
        if (target == null)
            return;
        int curQueue = 0;
        if (widget != null)
        {
            if (widget.drawCall == null)
                return;
            curQueue = widget.drawCall.renderQueue;
        }
        else
        {
            // With no widget under target, the queue comes from the nearest UIPanel above target,
            // looked up again on every step.
            panel = target.GetComponentInParent<UIPanel>();
            if (panel == null)
                return;
            curQueue = panel.startingRenderQueue;
        }

        // Example: a draw call at queue 3000 gives 3001 for front and 2999 for back.
        curQueue += type == renderType.front ? 1 : -1;

        if (_lastQueue != curQueue)
        {
            _lastQueue = curQueue;

            foreach (Renderer renderer in _renderers)
            {
                renderer.material.renderQueue = _lastQueue;
            }
        }
    }
}
