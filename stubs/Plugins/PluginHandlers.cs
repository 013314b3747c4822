// Not a stand-in for any library: a helper the plug-in and ad stand-ins use to raise their static events.
// Handlers whose target is a destroyed UnityEngine.Object are skipped, so a game started after Engine.Reset
// does not call into the objects of the one before.
using System;
using System.Collections.Generic;

internal static class PluginHandlers
{
	public static IEnumerable<T> Alive<T>(T handlers) where T : Delegate
	{
		if (handlers == null)
			yield break;

		foreach (Delegate d in handlers.GetInvocationList())
		{
			UnityEngine.Object target = d.Target as UnityEngine.Object;
			if (d.Target is UnityEngine.Object && target == null)
				continue;
			yield return (T)d;
		}
	}
}
