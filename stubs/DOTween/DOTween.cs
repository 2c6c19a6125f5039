// Stand-in for the DOTween tweening library (DG.Tweening): tweeners, sequences, the Transform shortcuts and
// the settings the game chains on them. Tweens run in the frame loop from a kept hidden component, in
// scaled time unless SetUpdate(true).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>The eases the game names, and the library's defaults: OutQuad for tweeners, Linear for sequences.</summary>
	public enum Ease { Linear, OutQuad, InCubic, InOutQuint, InExpo, InOutExpo, InCirc, OutCirc, InElastic, InBounce }

	public enum UpdateType { Normal }

	public enum LogBehaviour { ErrorsOnly }

	public abstract class Tween
	{
		internal object target;
		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal Ease ease = Ease.OutQuad;
		internal bool independentUpdate;
		internal bool autoKill = true;
		internal bool recyclable;
		internal bool playing = true;
		internal bool active = true;
		internal bool started;
		internal bool complete;
		internal float position;
		internal Sequence owner;
		internal TweenCallback onComplete;
		internal TweenCallback onPlay;

		internal float fullDuration { get { return delay + duration * Math.Max(loops, 1); } }

		/// <summary>Reads the start values.</summary>
		internal abstract void Begin();

		/// <summary>Sets the values at this fraction of one loop.</summary>
		internal abstract void Apply(float t);

		internal void Advance(float dt)
		{
			position += dt;
			GotoTime(position);
		}

		/// <summary>Moves to this time since the tween began, its delay included.</summary>
		internal void GotoTime(float p)
		{
			if (!active || complete || p < delay) return;
			if (!started)
			{
				started = true;
				Begin();
				Call(onPlay);
			}
			float local = p - delay;
			if (duration <= 0 || (loops >= 0 && local >= duration * Math.Max(loops, 1)))
			{
				Apply(1f);
				Finish();
				return;
			}
			Apply(local % duration / duration);
		}

		private void Finish()
		{
			complete = true;
			Call(onComplete);
			if (autoKill) DoKill(false);
		}

		/// <summary>As the library does in safe mode, an error in a callback is logged and the tweens go on.</summary>
		internal static void Call(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogWarning(e); }
		}

		internal bool isPlaying { get { return active && playing && !complete; } }

		internal virtual void DoKill(bool complete)
		{
			if (!active) return;
			if (complete) DoComplete();
			active = false;
		}

		/// <summary>Ends at the end value, with its callbacks.</summary>
		internal void DoComplete()
		{
			if (!active || complete) return;
			if (!started)
			{
				started = true;
				Begin();
				Call(onPlay);
			}
			Apply(1f);
			Finish();
		}

		/// <summary>Back to the start values, paused.</summary>
		internal virtual void DoRewind(bool includeDelay)
		{
			position = includeDelay ? 0f : delay;
			if (started) Apply(0f);
			complete = false;
			playing = false;
		}
	}

	public abstract class Tweener : Tween { internal Tweener() { } }

	internal sealed class Tweener<T> : Tweener
	{
		private readonly DOGetter<T> _getter;
		private readonly DOSetter<T> _setter;
		private readonly Func<T, T, float, T> _lerp;
		private readonly T _end;
		private T _start;

		internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
		{
			_getter = getter;
			_setter = setter;
			_end = end;
			_lerp = lerp;
			this.duration = duration;
			DOTween.Add(this);
		}

		internal override void Begin() { _start = _getter(); }

		internal override void Apply(float t) { _setter(_lerp(_start, _end, Easing.Evaluate(ease, t))); }
	}

	public sealed class Sequence : Tween
	{
		private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();
		private readonly List<KeyValuePair<float, TweenCallback>> _callbacks = new List<KeyValuePair<float, TweenCallback>>();
		private readonly HashSet<TweenCallback> _fired = new HashSet<TweenCallback>();

		internal Sequence()
		{
			ease = Ease.Linear;
			DOTween.Add(this);
		}

		public Sequence Append(Tween t) { return Insert(duration, t); }

		public Sequence Insert(float atPosition, Tween t)
		{
			t.owner = this;
			t.independentUpdate = independentUpdate;
			_items.Add(new KeyValuePair<float, Tween>(atPosition, t));
			duration = Math.Max(duration, atPosition + t.fullDuration);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence PrependInterval(float interval)
		{
			for (int i = 0; i < _items.Count; i++) _items[i] = new KeyValuePair<float, Tween>(_items[i].Key + interval, _items[i].Value);
			for (int i = 0; i < _callbacks.Count; i++) _callbacks[i] = new KeyValuePair<float, TweenCallback>(_callbacks[i].Key + interval, _callbacks[i].Value);
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			_callbacks.Add(new KeyValuePair<float, TweenCallback>(duration, callback));
			return this;
		}

		internal override void Begin() { }

		/// <summary>Drives each tween and callback whose place in the sequence has been reached, in order of place.</summary>
		internal override void Apply(float t)
		{
			// The sequence's ease is never applied here because t maps linearly to time, so
			// SetEase on a Sequence changes nothing in this stub. The library eases the whole
			// timeline.
			float local = t * duration;
			List<KeyValuePair<float, object>> due = new List<KeyValuePair<float, object>>();
			foreach (KeyValuePair<float, Tween> item in _items)
				if (local >= item.Key) due.Add(new KeyValuePair<float, object>(item.Key, item.Value));
			foreach (KeyValuePair<float, TweenCallback> cb in _callbacks)
				if (local >= cb.Key && !_fired.Contains(cb.Value)) due.Add(new KeyValuePair<float, object>(cb.Key, cb.Value));
			due.Sort((a, b) => a.Key.CompareTo(b.Key));
			foreach (KeyValuePair<float, object> d in due)
			{
				if (!active) return;
				Tween tween = d.Value as Tween;
				// A nested tween keeps its own auto-kill, so once it finishes it is killed, and
				// later loops or a rewind of the sequence leave it where it stopped. The library
				// plays nested tweens again on each loop or rewind.
				if (tween != null) tween.GotoTime(local - d.Key);
				else if (_fired.Add((TweenCallback)d.Value)) Call((TweenCallback)d.Value);
			}
		}

		internal override void DoKill(bool complete)
		{
			base.DoKill(complete);
			foreach (KeyValuePair<float, Tween> item in _items) item.Value.DoKill(false);
		}

		internal override void DoRewind(bool includeDelay)
		{
			base.DoRewind(includeDelay);
			_fired.Clear();
			foreach (KeyValuePair<float, Tween> item in _items) item.Value.DoRewind(true);
		}

		internal bool Holds(object target)
		{
			foreach (KeyValuePair<float, Tween> item in _items)
				if (ReferenceEquals(item.Value.target, target)) return true;
			return false;
		}
	}

	/// <summary>The hidden, kept component whose Update runs every tween.</summary>
	internal class DOTweenComponent : MonoBehaviour
	{
		private void Update()
		{
			foreach (Tween t in DOTween.tweens.ToArray())
			{
				if (t.owner != null || !t.active || !t.playing || t.complete) continue;
				if (t.target is UnityEngine.Object && (UnityEngine.Object)t.target == null) { t.DoKill(false); continue; }
				t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
			}
			DOTween.tweens.RemoveAll(t => !t.active);
		}

		/// <summary>The tweens go with the component that runs them.</summary>
		private void OnDestroy()
		{
			foreach (Tween t in DOTween.tweens) t.DoKill(false);
			DOTween.tweens.Clear();
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		private static DOTweenComponent _component;

		/// <summary>
		/// This stub ignores all three arguments. The library applies them as its recycling,
		/// safe-mode and logging settings.
		/// </summary>
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			if (_component != null) return;
			bool wasCreating = Engine.creatingAssets;
			Engine.creatingAssets = false;
			GameObject go = new GameObject("[DOTween]");
			Engine.creatingAssets = wasCreating;
			UnityEngine.Object.DontDestroyOnLoad(go);
			_component = go.AddComponent<DOTweenComponent>();
		}

		internal static void Add(Tween t)
		{
			Init();
			tweens.Add(t);
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new Tweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
		}

		public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return new Tweener<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return new Tweener<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return new Tweener<Color>(getter, setter, endValue, duration, (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
		}

		public static Sequence Sequence() { return new Sequence(); }

		/// <summary>True while a tween on that target (or a sequence holding one) is playing.</summary>
		public static bool IsTweening(object target)
		{
			foreach (Tween t in tweens)
				if (t.isPlaying && (ReferenceEquals(t.target, target) || (t is Sequence && ((Sequence)t).Holds(target)))) return true;
			return false;
		}

		public static int Kill(object target, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
				if (t.active && ReferenceEquals(t.target, target)) { t.DoKill(complete); n++; }
			return n;
		}

		/// <summary>Ends every tween at its end value, with its callbacks.</summary>
		public static int Complete()
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
				if (t.owner == null && t.active && !t.complete) { t.DoComplete(); n++; }
			return n;
		}

		/// <summary>Drops the tweens that are no longer active.</summary>
		public static void ClearCachedTweens() { tweens.RemoveAll(t => !t.active); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween { t.recyclable = recyclable; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
	}

	/// <summary>The controls on a tween; like the library's, they do nothing on a null tween.</summary>
	public static class TweenExtensions
	{
		public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
		public static T Play<T>(this T t) where T : Tween { if (t != null) t.playing = true; return t; }
		public static bool IsActive(this Tween t) { return t != null && t.active; }
		public static bool IsPlaying(this Tween t) { return t != null && t.isPlaying; }
		public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
		public static void Complete(this Tween t) { if (t != null) t.DoComplete(); }
		public static void Rewind(this Tween t, bool includeDelay = true) { if (t != null) t.DoRewind(includeDelay); }
	}

	public static class ShortcutExtensions
	{
		private static Tweener On(Tweener t, object target) { t.target = target; return t; }

		/// <summary>
		/// The snapping flag is ignored on this and the other move shortcuts. In the library, true
		/// rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return On(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), target);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return On(DOTween.To(() => target.localPosition.x, x => { Vector3 v = target.localPosition; v.x = x; target.localPosition = v; }, endValue, duration), target);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return On(DOTween.To(() => target.localPosition.y, y => { Vector3 v = target.localPosition; v.y = y; target.localPosition = v; }, endValue, duration), target);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return On(DOTween.To(() => target.position.y, y => { Vector3 v = target.position; v.y = y; target.position = v; }, endValue, duration), target);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return On(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
		}

		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
	}

	/// <summary>The eases the game names; the others are linear.</summary>
	internal static class Easing
	{
		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.OutQuad: return t * (2 - t);
				case Ease.InCubic: return t * t * t;
				case Ease.InOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 5) / 2;
				case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
				case Ease.InOutExpo:
					if (t == 0 || t == 1) return t;
					return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
				case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
				case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
				case Ease.InElastic:
					if (t == 0 || t == 1) return t;
					return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * (2 * Math.PI / 3)));
				case Ease.InBounce: return 1 - OutBounce(1 - t);
				default: return t;
			}
		}

		private static float OutBounce(float t)
		{
			const float n = 7.5625f, d = 2.75f;
			if (t < 1 / d) return n * t * t;
			if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
			if (t < 2.5 / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
			t -= 2.625f / d;
			return n * t * t + 0.984375f;
		}
	}
}
