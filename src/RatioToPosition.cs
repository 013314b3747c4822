/*
 * Moves go_Main vertically to follow go_anchor's local height, checked at Start and on each
 * physics step.
 */
using UnityEngine;

public class RatioToPosition : MonoBehaviour
{
    public GameObject go_anchor;
    public GameObject go_Main;
    float prev_y = 0f;

    void Start()
    {
        FixedUpdate();
    }

    void FixedUpdate()
    {
        float curValue = go_anchor.transform.localPosition.y;
        if (prev_y == curValue)
            return;
        prev_y = curValue;
        float add_y = 0f;
        if (curValue > 500f)
        {
            // For an anchor y of 600, go_Main's local y becomes (600 - 480) / 2 = 60. At 500 or
            // below nothing is written, so the last offset stays.
            add_y = (curValue - 480f) / 2f;
            VectorUtil.localy(go_Main.transform, add_y);
        }
    }
}
