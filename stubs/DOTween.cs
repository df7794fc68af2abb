// Stand-in for DOTween (DG.Tweening): the shortcuts the game calls, stepped each frame by the engine
// stand-in in scaled time. A tween on a destroyed object stops.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static void DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.position;
			Run(target, duration, done => target.position = Vector3.Lerp(start, endValue, done));
		}

		public static void DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			Vector3 start = target.localScale;
			Run(target, duration, done => target.localScale = start + Vector3.one * Shake(strength, done, duration));
		}

		public static void DOShakePosition(this Transform target, float duration, float strength = 1)
		{
			Vector3 start = target.position;
			Run(target, duration, done => target.position = start + Vector3.one * Shake(strength, done, duration));
		}

		// Swings about the start, fading out, and back on it at the end.
		static float Shake(float strength, float done, float duration) => strength * (1 - done) * (float)Math.Sin(done * duration * 60);

		static void Run(Transform target, float duration, Action<float> step)
		{
			float time = 0;
			Engine.tweens.Add(() =>
			{
				if (target == null) return false;
				time += Time.deltaTime;
				step(Math.Min(time / duration, 1));
				return time < duration;
			});
		}
	}
}
