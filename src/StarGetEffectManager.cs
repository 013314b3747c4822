/*
 * Plays a pooled sprite-animation effect at most once per delay window. Play takes an object from
 * the pool and starts it, and the animation's finish returns it. Calls are ignored until Update
 * drives time below zero.
 */
using UnityEngine;

public class StarGetEffectManager : MonoBehaviour
{
    public PoolManager pool;
    private float time = 0;

    private bool isWaiting = false;
    private float delay = 0.1f;

    public void Play()
    {
        if (isWaiting) { return; }

        time = delay;
        isWaiting = true;
        GameObject go = pool.GetObject(true);
        go.transform.localPosition = Vector3.zero;
        var ani = go.GetComponent<UISpriteAnimation>();
        ani.Play();
        ani.Finish = FinishEffect;
    }

    private void FinishEffect(GameObject go)
    {
        pool.DeActive(go);
    }

    void Update()
    {
        if (!isWaiting) { return; }

        // With delay 0.1, the window ends once accumulated timeScale steps exceed 0.1.
        time -= Defines.timeScale;
        if (time < 0)
        {
            isWaiting = false;
        }
    }
}
