// Stand-in for NGUI's EventDelegate: a callback kept in lists (onChange, onSubmit, onFinished) and run in order.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	// A callback whose target object was destroyed no longer runs.
	public bool isValid
	{
		get
		{
			if (mCallback == null)
			{
				return false;
			}
			UnityEngine.Object target = mCallback.Target as UnityEngine.Object;
			return !(mCallback.Target is UnityEngine.Object) || target != null;
		}
	}

	public bool Execute()
	{
		if (!isValid)
		{
			return false;
		}
		mCallback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		// A copy, so callbacks may change the list while it runs.
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null)
			{
				del.Execute();
			}
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		foreach (EventDelegate del in list)
		{
			if (del != null && del.mCallback == callback)
			{
				return del;
			}
		}
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		list.Clear();
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}
}
