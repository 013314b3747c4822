// Stand-in for NGUI's UITweener: moves a value from `from` to `to` over `duration` each Update, then runs onFinished once and stops.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	float mDirection = 1f;
	int mRestarts = 0;

	// Replaces the finish callbacks.
	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	// Applies the value for a factor between 0 (from) and 1 (to).
	protected abstract void OnUpdate(float factor);

	// Reuses the tweener of that type on the object (adding one when absent) and restarts it; the finish callbacks stay.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.style = Style.Once;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.mRestarts++;
		comp.enabled = true;
		return comp;
	}

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float step = duration > 0f ? delta / duration : 1f;
		mFactor += step * mDirection;

		if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = 1f;
			}
		}

		if (style == Style.Once && mFactor >= 1f)
		{
			mFactor = 1f;
			OnUpdate(1f);
			int restarts = mRestarts;
			EventDelegate.Execute(onFinished);
			// A callback that restarted this tweener keeps it running.
			if (restarts == mRestarts)
			{
				enabled = false;
			}
			return;
		}
		OnUpdate(Mathf.Clamp01(mFactor));
	}
}
