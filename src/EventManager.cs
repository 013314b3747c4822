/*
 * Routes events by key to listeners kept in one static table that every caller shares. AddListener
 * registers a delegate under a key, and Broadcast calls each one with the given arguments; the
 * broadcast's argument types must match the delegate type each listener was added with, or Check
 * throws. Before each broadcast, listeners whose target is a destroyed Unity object are dropped,
 * and the loop runs over a copy of the list.
 */
using System;
using System.Collections.Generic;

public static class EventManager
{
	// A key is a boxed enum value (its Equals checks the enum type too) or a string.
	private static Dictionary<object, List<Delegate>> eventTable = new Dictionary<object, List<Delegate>>();

	#region AddListener
	public static void AddListener(object key, Action callback)
	{
		Add(key, callback);
	}

	public static void AddListener<T>(object key, Action<T> callback)
	{
		Add(key, callback);
	}

	public static void AddListener<T1, T2>(object key, Action<T1, T2> callback)
	{
		Add(key, callback);
	}

	public static void AddListener<T1, T2, T3>(object key, Action<T1, T2, T3> callback)
	{
		Add(key, callback);
	}
	#endregion

	#region RemoveListener
	public static void RemoveListener(object key, Action callback)
	{
		Remove(key, callback);
	}
	#endregion

	#region Broadcast
	public static void Broadcast(object key)
	{
		foreach (Delegate listener in GetListeners(key))
		{
			// This is checked again for each call, since an earlier listener in the same broadcast
			// may have destroyed this one's object.
			if (IsDead(listener))
				continue;

			Check<Action>(key, listener)();
		}
	}

	public static void Broadcast<T>(object key, T arg1)
	{
		foreach (Delegate listener in GetListeners(key))
		{
			if (IsDead(listener))
				continue;

			Check<Action<T>>(key, listener)(arg1);
		}
	}

	public static void Broadcast<T1, T2>(object key, T1 arg1, T2 arg2)
	{
		foreach (Delegate listener in GetListeners(key))
		{
			if (IsDead(listener))
				continue;

			Check<Action<T1, T2>>(key, listener)(arg1, arg2);
		}
	}

	public static void Broadcast<T1, T2, T3>(object key, T1 arg1, T2 arg2, T3 arg3)
	{
		foreach (Delegate listener in GetListeners(key))
		{
			if (IsDead(listener))
				continue;

			Check<Action<T1, T2, T3>>(key, listener)(arg1, arg2, arg3);
		}
	}
	#endregion

	private static void Add(object key, Delegate callback)
	{
		if (key == null || callback == null)
			return;

		List<Delegate> list;
		if (eventTable.TryGetValue(key, out list) == false)
		{
			list = new List<Delegate>();
			eventTable.Add(key, list);
		}

		// The same callback added twice is kept twice and called twice per broadcast; Remove drops
		// one copy at a time.
		list.Add(callback);
	}

	private static void Remove(object key, Delegate callback)
	{
		if (key == null || callback == null)
			return;

		List<Delegate> list;
		if (eventTable.TryGetValue(key, out list) == false)
			return;

		list.Remove(callback);

		// An emptied key is removed so the table keeps no empty lists.
		if (list.Count == 0)
			eventTable.Remove(key);
	}

	/// <summary>
	/// A copy, so a listener may add or remove listeners while the broadcast runs. Listeners of
	/// destroyed objects are dropped here, since scene objects never remove theirs.
	/// </summary>
	private static List<Delegate> GetListeners(object key)
	{
		List<Delegate> list;
		if (key == null || eventTable.TryGetValue(key, out list) == false)
			return new List<Delegate>();

		list.RemoveAll(IsDead);

		return new List<Delegate>(list);
	}

	private static bool IsDead(Delegate listener)
	{
		object target = listener.Target;

		// Unity's overloaded == makes a destroyed object compare equal to null even though the
		// reference is set; static methods and plain C# targets are never dead.
		return target is UnityEngine.Object && (target as UnityEngine.Object) == null;
	}

	private static D Check<D>(object key, Delegate listener) where D : class
	{
		D callback = listener as D;

		if (callback == null)
		{
			throw new InvalidOperationException(string.Format("EventManager: key {0} has a listener {1} but the broadcast sends {2}",
				key, listener.GetType(), typeof(D)));
		}

		return callback;
	}
}
