// Stand-in for DOTween (DG.Tweening), which NuGet does not serve: the tweens the game's scripts
// start. Each moves its value linearly from where it is at creation to the end value over the
// duration, advanced every frame by one runner behaviour, and calls OnComplete at the end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public delegate void TweenCallback();

	public class Tween {
		internal UnityEngine.Object target;
		internal float duration, elapsed;
		internal Action<float> apply;
		internal TweenCallback onComplete;
	}

	public class Tweener : Tween { }

	public static class TweenSettingsExtensions {
		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween {
			tween.onComplete = action;
			return tween;
		}
	}

	public static class ShortcutExtensions {
		/// <summary>
		/// The snapping argument is ignored here; DOTween rounds the values to whole numbers when
		/// it is true.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) {
			var start = t.position;
			return TweenRunner.Add(t, duration, p => t.position = Vector3.Lerp(start, end, p));
		}

		public static Tweener DOMoveX(this Transform t, float end, float duration) {
			float start = t.position.x;
			return TweenRunner.Add(t, duration, p => t.position = new Vector3(Mathf.Lerp(start, end, p), t.position.y, t.position.z));
		}

		public static Tweener DOLocalMoveY(this Transform t, float end, float duration) {
			float start = t.localPosition.y;
			return TweenRunner.Add(t, duration, p => t.localPosition.y = Mathf.Lerp(start, end, p));
		}

		public static Tweener DOScale(this Transform t, Vector3 end, float duration) {
			var start = t.localScale;
			return TweenRunner.Add(t, duration, p => t.localScale = Vector3.Lerp(start, end, p));
		}

		public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);

		public static Tweener DOScaleY(this Transform t, float end, float duration) {
			float start = t.localScale.y;
			return TweenRunner.Add(t, duration, p => t.localScale.y = Mathf.Lerp(start, end, p));
		}

		public static Tweener DOColor(this Image image, Color end, float duration) {
			var start = image.color;
			return TweenRunner.Add(image, duration, p => image.color = new Color(Mathf.Lerp(start.r, end.r, p),
				Mathf.Lerp(start.g, end.g, p), Mathf.Lerp(start.b, end.b, p), Mathf.Lerp(start.a, end.a, p)));
		}
	}

	class TweenRunner : MonoBehaviour {
		static TweenRunner runner;
		readonly List<Tween> tweens = new List<Tween>();

		internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply) {
			if (!runner)
				runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			var tween = new Tweener { target = target, duration = duration, apply = apply };
			runner.tweens.Add(tween);
			return tween;
		}

		// A tween whose target is destroyed is dropped.
		void Update() {
			foreach (var tween in tweens.ToArray()) {
				if (!tween.target) {
					tweens.Remove(tween);
					continue;
				}
				tween.elapsed += Time.deltaTime;
				bool done = tween.elapsed >= tween.duration - 0.0001f;
				// Progress goes to apply unchanged, so motion is linear, where DOTween's tweens
				// ease with OutQuad by default.
				tween.apply(done ? 1 : tween.elapsed / tween.duration);
				if (done) {
					tweens.Remove(tween);
					tween.onComplete?.Invoke();
				}
			}
		}
	}
}
