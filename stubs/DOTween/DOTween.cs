// Stand-in for the DOTween tweening plug-in (DG.Tweening): real tweens on the engine's scaled clock,
// advanced by a kept object's Update. Tweeners take their start value when they start; in a
// sequence each nested tween starts again on every Restart or Incremental loop, so absolute moves go
// from wherever the target is and relative ones keep adding; a Yoyo loop plays the chain back.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce, Flash
	}
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360 }
	public enum PathType { Linear }
	public enum PathMode { Ignore }
	public enum AxisConstraint { None = 0 }

	public abstract class Tween
	{
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal float overshoot = 1.70158f, period;
		internal bool relative;
		internal object id;
		internal Action onStart, onComplete;
		internal bool playing = true, complete, killed, began;
		internal float elapsed;

		/// <summary>One loop, or all loops (infinite loops: positive infinity).</summary>
		public float Duration(bool includeLoops = true) =>
			!includeLoops ? duration : loops < 0 ? float.PositiveInfinity : duration * loops;

		public void Pause() => playing = false;
		public void Play() => playing = true;
		public bool IsPlaying() => playing && !complete && !killed;

		public void Kill(bool complete = false)
		{
			if (killed) return;
			if (complete && loops >= 0) { Goto(Duration()); onComplete?.Invoke(); }
			killed = true;
		}

		public void Goto(float to, bool andPlay = false)
		{
			Begin();
			MoveTo(Math.Min(to, Duration()));
			elapsed = to;
			playing = andPlay;
		}

		internal void Begin()
		{
			if (began) return;
			began = true;
			onStart?.Invoke();
		}

		/// <summary>Advances a top-level tween by scaled time.</summary>
		internal void Update(float dt)
		{
			if (!playing || complete || killed) return;
			Begin();
			elapsed += dt;
			float total = Duration();
			MoveTo(Math.Min(elapsed, total));
			if (elapsed >= total)
			{
				complete = true;
				onComplete?.Invoke();
				killed = true;
			}
		}

		/// <summary>Renders the tween at this time from its start (all loops).</summary>
		internal abstract void MoveTo(float time);
		/// <summary>Forgets its start values, so it starts again from the target's current state.</summary>
		internal abstract void Rearm();

		protected void Split(float time, out int loop, out float pos)
		{
			if (duration <= 0) { loop = 0; pos = 0; return; }
			loop = (int)Math.Floor(time / duration);
			if (loops >= 0 && loop >= loops) loop = loops - 1;
			pos = Math.Min(time - loop * duration, duration);
		}

		protected float Eased(float pos) => duration <= 0 ? 1 : EaseFunc.Evaluate(ease, pos / duration, overshoot, period);
	}

	public class Tweener : Tween
	{
		readonly Func<float[]> getter;
		readonly Action<float[]> setter;
		readonly float[] endValue;
		internal Object target;
		internal bool fastRotation;
		float[] start, change;

		internal Tweener(Object target, Func<float[]> getter, Action<float[]> setter, float[] endValue, float duration)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
		}

		protected Tweener(Object target, float duration) { this.target = target; this.duration = duration; }

		internal override void Rearm() => start = null;

		protected virtual void Capture()
		{
			start = getter();
			change = new float[start.Length];
			for (int i = 0; i < start.Length; i++)
			{
				change[i] = relative ? endValue[i] : endValue[i] - start[i];
				if (fastRotation && !relative)
				{
					change[i] %= 360;
					if (change[i] > 180) change[i] -= 360;
					if (change[i] < -180) change[i] += 360;
				}
			}
		}

		internal override void MoveTo(float time)
		{
			if (!target) { killed = true; return; }
			if (start == null) Capture();
			Split(time, out int loop, out float pos);
			if (loopType == LoopType.Yoyo && loop % 2 == 1) pos = duration - pos;
			Render(Eased(pos), loopType == LoopType.Incremental ? loop : 0);
		}

		protected virtual void Render(float eased, int increments)
		{
			var v = new float[start.Length];
			for (int i = 0; i < v.Length; i++) v[i] = start[i] + change[i] * (increments + eased);
			setter(v);
		}
	}

	/// <summary>A linear path through the waypoints at constant speed, closed back to its start if asked.</summary>
	public class PathTweener : Tweener
	{
		readonly Transform transform;
		readonly Vector3[] waypoints;
		internal bool closed;
		List<Vector3> points;

		internal PathTweener(Transform transform, Vector3[] waypoints, float duration) : base(transform, duration)
		{
			this.transform = transform;
			this.waypoints = waypoints;
		}

		internal override void Rearm() => points = null;
		protected override void Capture() { }

		internal override void MoveTo(float time)
		{
			if (points == null)
			{
				points = new List<Vector3> { transform.position };
				points.AddRange(waypoints);
				if (closed) points.Add(points[0]);
			}
			base.MoveTo(time);
		}

		protected override void Render(float eased, int increments)
		{
			float total = 0;
			for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
			float along = total * Math.Max(0, Math.Min(1, eased));
			for (int i = 1; i < points.Count; i++)
			{
				float seg = Vector3.Distance(points[i - 1], points[i]);
				if (along <= seg || i == points.Count - 1)
				{
					transform.position = Vector3.Lerp(points[i - 1], points[i], seg <= 0 ? 1 : Math.Min(1, along / seg));
					return;
				}
				along -= seg;
			}
		}
	}

	public class Sequence : Tween
	{
		readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
		int lastLoop;
		float lastPos;

		internal Sequence() { ease = Ease.Linear; }

		public Sequence Append(Tween t)
		{
			DOTween.Adopt(t);
			items.Add((duration, t));
			duration += NestedLength(t);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence PrependInterval(float interval)
		{
			for (int i = 0; i < items.Count; i++) items[i] = (items[i].at + interval, items[i].tween);
			duration += interval;
			return this;
		}

		static float NestedLength(Tween t) => t.loops < 0 ? t.duration : t.Duration();

		internal override void Rearm()
		{
			lastLoop = 0;
			lastPos = 0;
			foreach (var item in items) item.tween.Rearm();
		}

		float Effective(int loop, float pos) => loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - pos : pos;

		internal override void MoveTo(float time)
		{
			Split(time, out int loop, out float pos);
			while (lastLoop < loop)
			{
				Sweep(lastPos, Effective(lastLoop, duration));
				lastLoop++;
				if (loopType == LoopType.Yoyo) lastPos = Effective(lastLoop, 0);
				else
				{
					foreach (var item in items) item.tween.Rearm();
					lastPos = 0;
				}
			}
			while (lastLoop > loop)
			{
				Sweep(lastPos, Effective(lastLoop, 0));
				lastLoop--;
				lastPos = Effective(lastLoop, duration);
			}
			Sweep(lastPos, Effective(loop, pos));
		}

		/// <summary>Renders every nested tween that the move from a to b crosses, in the order of the move.</summary>
		void Sweep(float a, float b)
		{
			float p = duration <= 0 ? b : duration * EaseFunc.Evaluate(ease, b / duration, overshoot, period);
			var crossed = items.Where(i => b >= a
					? i.at <= p && i.at + NestedLength(i.tween) >= a
					: i.at <= a && i.at + NestedLength(i.tween) >= p);
			crossed = b >= a ? crossed.OrderBy(i => i.at) : crossed.OrderByDescending(i => i.at);
			foreach (var (at, tween) in crossed.ToList())
			{
				tween.Begin();
				tween.MoveTo(Math.Max(0, Math.Min(p - at, NestedLength(tween))));
			}
			lastPos = b;
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> active = new List<Tween>();
		static GameObject updater;

		static DOTween() => Engine.ResetHooks += () => { active.Clear(); updater = null; };

		public static void Init()
		{
			if (updater) return;
			updater = new GameObject("TweenUpdater");
			updater.AddComponent<DOTweenComponent>();
			Object.DontDestroyOnLoad(updater);
		}

		public static Sequence Sequence() => Register(new Sequence());

		internal static T Register<T>(T t) where T : Tween
		{
			Init();
			active.Add(t);
			return t;
		}

		internal static void Adopt(Tween t) => active.Remove(t);

		internal static void Update(float dt)
		{
			foreach (var t in active.ToList()) t.Update(dt);
			active.RemoveAll(t => t.killed);
		}

		public static int KillAll(bool complete = false)
		{
			var list = active.ToList();
			foreach (var t in list) t.Kill(complete);
			active.RemoveAll(t => t.killed);
			return list.Count;
		}

		/// <summary>
		/// Only tweens whose SetId value equals the argument are killed here. DOTween's Kill also
		/// takes a tween's target in the same argument, and this stub never matches targets.
		/// </summary>
		public static int Kill(object id, bool complete = false)
		{
			var list = active.Where(t => Equals(t.id, id)).ToList();
			foreach (var t in list) t.Kill(complete);
			active.RemoveAll(t => t.killed);
			return list.Count;
		}

		public static void GotoAll(float to, bool andPlay = false)
		{
			foreach (var t in active.ToList()) t.Goto(to, andPlay);
		}
	}

	/// <summary>The kept object that advances the tweens every frame on scaled time.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		void Update() => DOTween.Update(Time.deltaTime);
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetEase<T>(this T t, Ease ease, float overshoot, float period) where T : Tween
		{
			t.ease = ease; t.overshoot = overshoot; t.period = period;
			return t;
		}
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops; t.loopType = loopType;
			return t;
		}
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
		public static T OnStart<T>(this T t, Action action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
		/// <summary>
		/// Only closePath is used. lockPosition and lockRotation are ignored, so the path moves and
		/// turns on every axis, whereas DOTween locks the given axes.
		/// </summary>
		public static Tweener SetOptions(this Tweener t, bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
		{
			if (t is PathTweener p) p.closed = closePath;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static Tweener To(Object target, Func<float[]> get, Action<float[]> set, float[] end, float duration) =>
			DOTween.Register(new Tweener(target, get, set, end, duration));

		public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
			To(t, () => new[] { t.position.x }, v => t.position = new Vector3(v[0], t.position.y, t.position.z), new[] { endValue }, duration);

		public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
			To(t, () => new[] { t.position.y }, v => t.position = new Vector3(t.position.x, v[0], t.position.z), new[] { endValue }, duration);

		public static Tweener DOScale(this Transform t, float endValue, float duration) =>
			To(t, () => new[] { t.localScale.x, t.localScale.y, t.localScale.z }, v => t.localScale = new Vector3(v[0], v[1], v[2]),
				new[] { endValue, endValue, endValue }, duration);

		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			var tw = To(t, () => { var e = t.eulerAngles; return new[] { e.x, e.y, e.z }; },
				v => t.rotation = Quaternion.Euler(v[0], v[1], v[2]), new[] { endValue.x, endValue.y, endValue.z }, duration);
			tw.fastRotation = mode == RotateMode.Fast;
			return tw;
		}

		public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Ignore) =>
			DOTween.Register(new PathTweener(t, path, duration));

		public static Tweener DOColor(this Camera c, Color endValue, float duration) =>
			To(c, () => Parts(c.backgroundColor), v => c.backgroundColor = new Color(v[0], v[1], v[2], v[3]), Parts(endValue), duration);

		public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
			To(r, () => new[] { r.color.a }, v => r.color = new Color(r.color.r, r.color.g, r.color.b, v[0]), new[] { endValue }, duration);

		public static Tweener DOFade(this Image i, float endValue, float duration) =>
			To(i, () => new[] { i.color.a }, v => i.color = new Color(i.color.r, i.color.g, i.color.b, v[0]), new[] { endValue }, duration);

		public static Tweener DOAnchorPosX(this RectTransform r, float endValue, float duration) =>
			To(r, () => new[] { r.anchoredPosition.x }, v => r.anchoredPosition = new Vector2(v[0], r.anchoredPosition.y), new[] { endValue }, duration);

		public static Tweener DOAnchorPosY(this RectTransform r, float endValue, float duration) =>
			To(r, () => new[] { r.anchoredPosition.y }, v => r.anchoredPosition = new Vector2(r.anchoredPosition.x, v[0]), new[] { endValue }, duration);

		static float[] Parts(Color c) => new[] { c.r, c.g, c.b, c.a };
	}

	static class EaseFunc
	{
		const float Pi = (float)Math.PI;

		static float Pow(float x, float n) => (float)Math.Pow(x, n);

		static float OutBounce(float t)
		{
			const float n = 7.5625f, d = 2.75f;
			if (t < 1 / d) return n * t * t;
			if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
			if (t < 2.5 / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
			t -= 2.625f / d;
			return n * t * t + 0.984375f;
		}

		internal static float Evaluate(Ease ease, float t, float s, float period)
		{
			t = Math.Max(0, Math.Min(1, t));
			float s2 = s * 1.525f, c4 = 2 * Pi / 3, c5 = 2 * Pi / 4.5f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - (float)Math.Cos(t * Pi / 2);
				case Ease.OutSine: return (float)Math.Sin(t * Pi / 2);
				case Ease.InOutSine: return -((float)Math.Cos(Pi * t) - 1) / 2;
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return 1 - Pow(1 - t, 2);
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Pow(-2 * t + 2, 2) / 2;
				case Ease.InCubic: return Pow(t, 3);
				case Ease.OutCubic: return 1 - Pow(1 - t, 3);
				case Ease.InOutCubic: return t < 0.5f ? 4 * Pow(t, 3) : 1 - Pow(-2 * t + 2, 3) / 2;
				case Ease.InQuart: return Pow(t, 4);
				case Ease.OutQuart: return 1 - Pow(1 - t, 4);
				case Ease.InOutQuart: return t < 0.5f ? 8 * Pow(t, 4) : 1 - Pow(-2 * t + 2, 4) / 2;
				case Ease.InQuint: return Pow(t, 5);
				case Ease.OutQuint: return 1 - Pow(1 - t, 5);
				case Ease.InOutQuint: return t < 0.5f ? 16 * Pow(t, 5) : 1 - Pow(-2 * t + 2, 5) / 2;
				case Ease.InExpo: return t == 0 ? 0 : Pow(2, 10 * t - 10);
				case Ease.OutExpo: return t == 1 ? 1 : 1 - Pow(2, -10 * t);
				case Ease.InOutExpo:
					return t == 0 ? 0 : t == 1 ? 1 : t < 0.5f ? Pow(2, 20 * t - 10) / 2 : (2 - Pow(2, -20 * t + 10)) / 2;
				case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
				case Ease.OutCirc: return (float)Math.Sqrt(1 - Pow(t - 1, 2));
				case Ease.InOutCirc:
					return t < 0.5f ? (1 - (float)Math.Sqrt(1 - Pow(2 * t, 2))) / 2 : ((float)Math.Sqrt(1 - Pow(-2 * t + 2, 2)) + 1) / 2;
				case Ease.InElastic:
					return t == 0 ? 0 : t == 1 ? 1 : -Pow(2, 10 * t - 10) * (float)Math.Sin((t * 10 - 10.75f) * c4);
				case Ease.OutElastic:
					return t == 0 ? 0 : t == 1 ? 1 : Pow(2, -10 * t) * (float)Math.Sin((t * 10 - 0.75f) * c4) + 1;
				case Ease.InOutElastic:
					return t == 0 ? 0 : t == 1 ? 1 : t < 0.5f
						? -(Pow(2, 20 * t - 10) * (float)Math.Sin((20 * t - 11.125f) * c5)) / 2
						: Pow(2, -20 * t + 10) * (float)Math.Sin((20 * t - 11.125f) * c5) / 2 + 1;
				case Ease.InBack: return (s + 1) * Pow(t, 3) - s * t * t;
				case Ease.OutBack: return 1 + (s + 1) * Pow(t - 1, 3) + s * Pow(t - 1, 2);
				case Ease.InOutBack:
					return t < 0.5f
						? Pow(2 * t, 2) * ((s2 + 1) * 2 * t - s2) / 2
						: (Pow(2 * t - 2, 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2;
				case Ease.InBounce: return 1 - OutBounce(1 - t);
				case Ease.OutBounce: return OutBounce(t);
				case Ease.InOutBounce: return t < 0.5f ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2;
				case Ease.Flash:
					{
						// s flashes: the value goes to the end and back s times, and an even count ends
						// where it started; a period above 0 makes later flashes weaker.
						int flashes = Math.Max(1, (int)Math.Ceiling(s));
						float p = t * flashes;
						int k = Math.Min((int)Math.Floor(p), flashes - 1);
						float frac = p - k;
						float v = k % 2 == 0 ? frac : 1 - frac;
						if (t >= 1) v = flashes % 2 == 0 ? 0 : 1;
						return v * (1 - Math.Max(0, period) * k / flashes);
					}
				default: return 1 - Pow(1 - t, 2);
			}
		}
	}
}
