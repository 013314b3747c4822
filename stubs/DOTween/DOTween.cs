// Stand-in for DOTween's DOTween class: keeps the running tweens and advances them each frame from one
// hidden runner behaviour on a DontDestroyOnLoad GameObject.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static TweenRunner runner;

		public static void Init()
		{
			EnsureRunner();
		}

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		internal static T Add<T>(T t) where T : Tween
		{
			EnsureRunner();
			tweens.Add(t);
			return t;
		}

		// Completes every running tween that moves target; returns how many were completed.
		internal static int Complete(UnityEngine.Object target)
		{
			int count = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.isDone || t.isSequenced)
					continue;
				Tweener tw = t as Tweener;
				Sequence s = t as Sequence;
				if ((tw != null && (object)tw.target == (object)target) || (s != null && s.Contains(target)))
				{
					t.Complete();
					count++;
				}
			}
			tweens.RemoveAll(t => t.isDone);
			return count;
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.isSequenced)
					continue;
				t.Step(dt);
			}
			tweens.RemoveAll(t => t.isDone || t.isSequenced);
		}

		// The runner goes away with Engine.Reset; the tweens it drove go with it.
		static void EnsureRunner()
		{
			if (runner != null)
				return;
			tweens.Clear();
			GameObject go = new GameObject("[DOTween]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<TweenRunner>();
		}
	}

	internal class TweenRunner : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}
}
