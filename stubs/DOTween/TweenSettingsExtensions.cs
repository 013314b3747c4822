// Stand-in for DOTween's chained settings on tweens (SetEase, OnUpdate, OnComplete, Play).
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tweener
		{
			t.ease = ease;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		// Tweens start on their own; Play only returns the tween.
		public static T Play<T>(this T t) where T : Tween
		{
			return t;
		}
	}
}
