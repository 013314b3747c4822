// Stand-in for DOTween's tween types (Tween, Tweener, Sequence, Ease, TweenCallback): values move over the
// engine's frames, reach their end values exactly and fire their callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Linear,
		InOutSine,
		OutQuad,
	}

	public abstract class Tween
	{
		internal float duration;
		internal float elapsed;
		internal bool isSequenced;
		internal bool isDone;
		internal TweenCallback onUpdate;
		internal TweenCallback onComplete;

		// Moves the tween to the given time (clamped to its duration) and applies its value.
		internal abstract void Goto(float time);

		// True while whatever the tween moves still exists.
		internal abstract bool TargetAlive();

		// Advances one frame; returns false when the tween has ended (done or its target is gone).
		internal bool Step(float dt)
		{
			if (isDone)
				return false;
			if (!TargetAlive())
			{
				isDone = true;
				return false;
			}
			elapsed += dt;
			Goto(elapsed);
			if (onUpdate != null)
				onUpdate();
			if (elapsed >= duration)
			{
				Finish();
				return false;
			}
			return true;
		}

		// Jumps to the end and fires the completion callback.
		internal void Complete()
		{
			if (isDone)
				return;
			elapsed = duration;
			Goto(duration);
			Finish();
		}

		internal virtual void Finish()
		{
			isDone = true;
			if (onComplete != null)
				onComplete();
		}
	}

	public class Tweener : Tween
	{
		internal UnityEngine.Object target;
		internal Ease ease = Ease.OutQuad;
		// Called once when the tween first runs: reads the start value and returns what applies a fraction 0..1.
		Func<Action<float>> startup;
		Action<float> apply;

		internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
		}

		internal override bool TargetAlive()
		{
			return target != null;
		}

		internal override void Goto(float time)
		{
			if (apply == null)
				apply = startup();
			float f = duration <= 0f || time >= duration ? 1f : Mathf.Max(0f, time) / duration;
			apply(f >= 1f ? 1f : Evaluate(ease, f));
		}

		static float Evaluate(Ease ease, float f)
		{
			switch (ease)
			{
				case Ease.Linear: return f;
				case Ease.InOutSine: return -((float)Math.Cos(Math.PI * f) - 1f) / 2f;
				default: return -f * (f - 2f);
			}
		}
	}

	public class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

		internal Sequence()
		{
		}

		public Sequence Append(Tween t)
		{
			return Insert(duration, t);
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			t.isSequenced = true;
			items.Add(new KeyValuePair<float, Tween>(atPosition, t));
			duration = Mathf.Max(duration, atPosition + t.duration);
			return this;
		}

		internal override bool TargetAlive()
		{
			foreach (var item in items)
			{
				if (!item.Value.TargetAlive())
					return false;
			}
			return true;
		}

		internal override void Goto(float time)
		{
			foreach (var item in items)
			{
				Tween t = item.Value;
				if (t.isDone || time < item.Key)
					continue;
				t.elapsed = Mathf.Min(time - item.Key, t.duration);
				t.Goto(t.elapsed);
				if (t.onUpdate != null)
					t.onUpdate();
				if (t.elapsed >= t.duration)
					t.Finish();
			}
		}

		internal override void Finish()
		{
			foreach (var item in items)
			{
				if (!item.Value.isDone)
					item.Value.Complete();
			}
			base.Finish();
		}

		internal bool Contains(UnityEngine.Object target)
		{
			foreach (var item in items)
			{
				Tweener tw = item.Value as Tweener;
				if (tw != null && (object)tw.target == (object)target)
					return true;
				Sequence s = item.Value as Sequence;
				if (s != null && s.Contains(target))
					return true;
			}
			return false;
		}
	}
}
