// Stand-in for the DOTween tween library (DG.Tweening; the plug-in is not here): tweens, sequences and
// easing for the calls the game makes, advanced once a frame by the engine (Engine.Tick).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>The ease curves the game uses; OutQuad is DOTween's default for a tween.</summary>
	public enum Ease { Linear, OutQuad, InBounce, OutBounce, OutBack, OutQuart, OutCubic }

	public enum RotateMode { Fast }

	public static class DOTween
	{
		static readonly List<Tween> running = new List<Tween>();

		static DOTween()
		{
			Engine.Tick += Update;
			Engine.Resetting += () => {
				foreach (Tween t in running)
					t.killed = true;
				running.Clear();
			};
		}

		public static Sequence Sequence() => new Sequence();

		internal static void Add(Tween t) => running.Add(t);

		internal static void Remove(Tween t) => running.Remove(t);

		// A tween made during this pass (in a callback) waits for the next frame. A callback's
		// exception is logged and the other tweens go on, as in DOTween.
		static void Update()
		{
			foreach (Tween t in running.ToArray())
				if (!t.killed)
					try {
						t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
					} catch (System.Exception e) {
						Debug.LogException(e);
					}
			running.RemoveAll(t => t.killed);
		}

		/// <summary>Eased share (1 at the end) of a linear share t from 0 to 1 (Penner's formulas).</summary>
		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease) {
			case Ease.Linear: return t;
			case Ease.InBounce: return 1 - Bounce(1 - t);
			case Ease.OutBounce: return Bounce(t);
			case Ease.OutBack: t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
			case Ease.OutQuart: t -= 1; return 1 - t * t * t * t;
			case Ease.OutCubic: t -= 1; return t * t * t + 1;
			default: return t * (2 - t);
			}
		}

		static float Bounce(float t)
		{
			if (t < 1 / 2.75f)
				return 7.5625f * t * t;
			if (t < 2 / 2.75f) {
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f) {
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}

	/// <summary>A running tween or sequence. It starts on the first engine frame after it is made.</summary>
	public abstract class Tween
	{
		internal bool killed, unscaled, finished;
		internal float duration, elapsed;
		internal int loops = 1, loopsDone;
		internal Ease ease;
		internal TweenCallback onComplete;

		internal Tween(float duration, Ease ease)
		{
			this.duration = duration;
			this.ease = ease;
			DOTween.Add(this);
		}

		/// <summary>Sets the values for a time from 0 to duration within one loop; kills itself when its target is gone.</summary>
		internal abstract void Goto(float position);

		internal virtual void Rewind() { }

		internal void Advance(float deltaTime)
		{
			elapsed += deltaTime;
			while (!killed) {
				// Within 1e-5 s of the end counts as the end, so summed frame times do not miss it by a rounding.
				if (elapsed < duration - 1e-5f) {
					Goto(elapsed);
					return;
				}
				Goto(duration);
				if (killed)
					return;
				if (loops >= 0 && ++loopsDone >= loops) {
					killed = true;
					if (onComplete != null)
						onComplete();
					return;
				}
				elapsed -= duration;
				Rewind();
				if (duration <= 0)
					return;
			}
		}
	}

	/// <summary>A tween of one value of a target; the start value is read when it starts.</summary>
	public sealed class Tweener : Tween
	{
		readonly Object target;
		readonly System.Func<System.Action<float>> setup;
		System.Action<float> apply;

		/// <summary>setup reads the start value and gives the setter for an eased share (1 = end value).</summary>
		internal Tweener(Object target, float duration, System.Func<System.Action<float>> setup) : base(duration, Ease.OutQuad)
		{
			this.target = target;
			this.setup = setup;
		}

		internal override void Goto(float position)
		{
			if (killed || target == null) {
				killed = true;
				return;
			}
			if (apply == null)
				apply = setup();
			apply(position >= duration ? 1 : DOTween.Evaluate(ease, position / duration));
		}
	}

	/// <summary>Tweens played one after another; they do not also run alone. Its ease spans the whole sequence.</summary>
	public sealed class Sequence : Tween
	{
		readonly List<Tween> items = new List<Tween>();
		readonly List<float> starts = new List<float>();

		internal Sequence() : base(0, Ease.Linear) { }

		public Sequence Append(Tween t)
		{
			DOTween.Remove(t);
			items.Add(t);
			starts.Add(duration);
			duration += t.duration;
			return this;
		}

		internal override void Goto(float position)
		{
			float p = position < duration ? duration * DOTween.Evaluate(ease, position / duration) : duration;
			for (int i = 0; i < items.Count && !killed && p >= starts[i]; i++) {
				Tween t = items[i];
				if (t.finished)
					continue;
				t.Goto(System.Math.Min(p - starts[i], t.duration));
				// A tween whose target is gone stops the whole sequence, silently.
				if (t.killed)
					killed = true;
				else if (p - starts[i] >= t.duration) {
					t.finished = true;
					if (t.onComplete != null)
						t.onComplete();
				}
			}
		}

		internal override void Rewind()
		{
			foreach (Tween t in items)
				t.finished = false;
		}
	}

	public static class TweenSettingsExtensions
	{
		/// <summary>The one callback at the end; a second call replaces the first.</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		/// <summary>true: runs on unscaled time, so it plays at timeScale 0. Inside a sequence the sequence's setting counts.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.unscaled = isIndependentUpdate;
			return t;
		}

		/// <summary>Plays it that many times from its start (-1: for ever); OnComplete after the last.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.loops = loops;
			return t;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Tweens play on their own; kept for the callers.</summary>
		public static T Play<T>(this T t) where T : Tween => t;

		/// <summary>Stops it without its callback; null (a tween never made) is fine.</summary>
		public static void Kill(this Tween t)
		{
			if (t != null)
				t.killed = true;
		}
	}
}
