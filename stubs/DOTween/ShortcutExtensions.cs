// Stand-in for DOTween's shortcut methods (DG.Tweening; the plug-in is not here): DOMove, DOScale,
// DORotate, DOFade, DOColor and DOShakePosition on the engine's components.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static readonly System.Random random = new System.Random();

		// Exact at the end (p == 1), unclamped for overshooting eases.
		static float Lerp(float a, float b, float p) => p == 1 ? b : a + (b - a) * p;

		static Vector3 Lerp(Vector3 a, Vector3 b, float p) => new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));

		// Tweens a Vector3 property: every axis (axis -1) or only one, leaving the others as they are at each step.
		static Tweener Vector(Object target, System.Func<Vector3> get, System.Action<Vector3> set, Vector3 end, float duration, int axis = -1, bool snapping = false)
		{
			return new Tweener(target, duration, () => {
				Vector3 start = get();
				return p => {
					Vector3 v = get();
					for (int i = 0; i < 3; i++)
						if (axis < 0 || axis == i)
							v[i] = snapping ? System.MathF.Round(Lerp(start[i], end[i], p)) : Lerp(start[i], end[i], p);
					set(v);
				};
			});
		}

		// Tweens a colour, or only its alpha.
		static Tweener Tint(Object target, System.Func<Color> get, System.Action<Color> set, Color end, bool alphaOnly, float duration)
		{
			return new Tweener(target, duration, () => {
				Color start = get();
				return p => {
					Color c = alphaOnly ? get() : new Color(Lerp(start.r, end.r, p), Lerp(start.g, end.g, p), Lerp(start.b, end.b, p));
					c.a = Lerp(start.a, end.a, p);
					set(c);
				};
			});
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
			Vector(target, () => target.position, v => target.position = v, endValue, duration, -1, snapping);

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
			Vector(target, () => target.position, v => target.position = v, Vector3.one * endValue, duration, 0, snapping);

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
			Vector(target, () => target.position, v => target.position = v, Vector3.one * endValue, duration, 1, snapping);

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
			Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, -1, snapping);

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);

		public static Tweener DOScale(this Transform target, float endValue, float duration) =>
			DOScale(target, Vector3.one * endValue, duration);

		public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
			Vector(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration, 0);

		public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
			Vector(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration, 1);

		/// <summary>Fast: each angle the short way round.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			DORotate(target, endValue, duration, true);

		/// <summary>The older DOTween form: true turns each angle the short way round, false straight from the start angles.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, bool useShortest360Route)
		{
			return new Tweener(target, duration, () => {
				Vector3 start = target.eulerAngles, to = endValue;
				if (useShortest360Route)
					for (int i = 0; i < 3; i++) {
						float d = ((endValue[i] - start[i]) % 360 + 360) % 360;
						to[i] = start[i] + (d > 180 ? d - 360 : d);
					}
				return p => target.eulerAngles = p == 1 ? endValue : Lerp(start, to, p);
			});
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
			Tint(target, () => target.color, c => target.color = c, new Color(0, 0, 0, endValue), true, duration);

		public static Tweener DOFade(this Image target, float endValue, float duration) =>
			Tint(target, () => target.color, c => target.color = c, new Color(0, 0, 0, endValue), true, duration);

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
			Tint(target, () => target.color, c => target.color = c, endValue, false, duration);

		/// <summary>Shakes the camera's local position in its plane: about vibrato shakes a second, each the
		/// other way (give or take randomness degrees), shrinking to nothing; it ends exactly at the start.</summary>
		public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90)
		{
			return new Tweener(target, duration, () => {
				Transform t = target.transform;
				Vector3 start = t.localPosition;
				int n = System.Math.Max(2, (int)(vibrato * duration));
				Vector3[] offsets = new Vector3[n + 1];
				float angle = (float)random.NextDouble() * 360;
				for (int i = 1; i < n; i++) {
					float size = strength * (n - i) / (n - 1), radians = angle * System.MathF.PI / 180;
					offsets[i] = new Vector3(System.MathF.Cos(radians), System.MathF.Sin(radians), 0) * size;
					angle += 180 + ((float)random.NextDouble() * 2 - 1) * randomness;
				}
				return p => {
					int i = System.Math.Min((int)(p * n), n - 1);
					t.localPosition = p == 1 ? start : start + Lerp(offsets[i], offsets[i + 1], p * n - i);
				};
			}).SetEase(Ease.Linear);
		}
	}
}
