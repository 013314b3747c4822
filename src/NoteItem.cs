/*
 * Represents one note item. SetType shows only the child object matching its ItemSeed type and
 * restores full alpha. SetDepth pushes one relative depth to every DepthInfo beneath it. OnRemove
 * stops the alpha tween and hands the item to the Finish callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NoteItem : MonoBehaviour
{
    public Action<NoteItem> Finish;

    public ItemSeed.TYPE type { get; set; }
    
    public GameObject goStar;
    public GameObject goFever;
    public GameObject goCloud;
    public GameObject goPoison;
    public GameObject goTimeBonus;
    public GameObject goDoubleStar;

    private UIWidget widget = null;
    private TweenAlpha ta = null;
    private List<DepthInfo> widgetList = new List<DepthInfo>();

    public void SetType(ItemSeed.TYPE type)
    {
        this.type = type;
        goStar.SetActive(type == ItemSeed.TYPE.STAR);
        goFever.SetActive(type == ItemSeed.TYPE.FEVER);
        goCloud.SetActive(type == ItemSeed.TYPE.CLOUD);
        goPoison.SetActive(type == ItemSeed.TYPE.POISON);
        goTimeBonus.SetActive(type == ItemSeed.TYPE.TIME_BONUS);
        goDoubleStar.SetActive(type == ItemSeed.TYPE.DOUBLE_STAR);               

        SetAlpha(1);
    }

    void Awake()
    {
        widget = gameObject.GetComponent<UIWidget>();
        // Passing true also collects inactive children, so SetDepth reaches the type objects that
        // SetType has hidden.
        widgetList.AddRange(gameObject.GetComponentsInChildren<DepthInfo>(true));
    }

    public void AnimationAlpha(float time, float alpha)
    {
        // The tween is kept so OnRemove can disable it.
        ta = TweenAlpha.Begin(gameObject, time, alpha);
    }

    public void SetAlpha(float alpha)
    {
        // Without a UIWidget on this object, Awake leaves widget null and alpha changes are
        // ignored.
        if (widget == null) { return; }
        widget.alpha = alpha;        
    }

    public void SetDepth(int depth)
    {
        for (int a = 0; a < widgetList.Count; a++)            
        {
            widgetList[a].depth = depth;
        }
    }

    public void OnRemove()
    {
        // Disabling the tween keeps it from changing alpha after removal.
        if(ta != null)
            ta.enabled = false;
        // The callback receives this item, so a listener can tell which note finished.
        if (Finish != null)
            Finish(this);
    }
}
