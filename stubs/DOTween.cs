// Stands in for DOTween (DG.Tweening): tweens of position, scale and alpha, and sequences of tweens, intervals and callbacks, advanced each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float elapsed;
        internal bool playing = true, started, killed, complete;
        internal TweenCallback onComplete;

        internal abstract float Duration { get; }
        internal virtual Object Target => null;
        internal bool TargetGone => Target is Object target && target.destroyed;

        // Puts the tween at a time from its start; past its duration it stands at its end.
        internal abstract void Goto(float time, bool withCallbacks);

        internal void Finish(bool withCallbacks = true)
        {
            complete = true;
            DOTween.active.Remove(this);
            if (withCallbacks && onComplete != null) Engine.Safely(() => onComplete());
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Object _target;
        readonly float _duration;
        readonly Func<Vector3> _get;
        readonly Action<Vector3> _set;
        readonly Vector3 _end;
        Vector3 _start;
        bool _begun;

        internal Tweener(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            (_target, _duration, _get, _set, _end) = (target, duration, get, set, end);
            DOTween.active.Add(this);
        }

        internal override float Duration => _duration;
        internal override Object Target => _target;

        // The start value is taken when the tween begins to play.
        internal override void Goto(float time, bool withCallbacks)
        {
            if (!_begun) _start = _get();
            _begun = true;
            // Moves in a straight line from start to end here, while DOTween's default ease is
            // OutQuad, which starts fast and slows near the end.
            _set(Vector3.Lerp(_start, _end, _duration > 0 ? time / _duration : 1));
        }

        internal void Rewind()
        {
            if (_begun) _set(_start);
            _begun = false;
            elapsed = 0;
            playing = false;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> _items = new List<(float, Tween, TweenCallback)>();
        float _duration;
        int _next;

        internal override float Duration => _duration;

        public Sequence Append(Tween tween) => Add(tween, null, tween.Duration);

        public Sequence AppendCallback(TweenCallback callback) => Add(null, callback, 0);

        public Sequence AppendInterval(float interval) => Add(null, null, interval);

        // As in DOTween, a sequence takes elements only until it starts playing; a tween it refuses plays on its own.
        Sequence Add(Tween tween, TweenCallback callback, float length)
        {
            if (started || killed) return this;
            if (tween != null) DOTween.active.Remove(tween);
            _items.Add((_duration, tween, callback));
            _duration += length;
            return this;
        }

        internal override void Goto(float time, bool withCallbacks)
        {
            for (; _next < _items.Count && _items[_next].at <= time && !killed; _next++)
            {
                var (at, tween, callback) = _items[_next];
                if (callback != null && withCallbacks) Engine.Safely(() => callback());
                if (tween == null) continue;
                if (tween.TargetGone)
                {
                    this.Kill();
                    return;
                }
                tween.Goto(time - at, withCallbacks);
                if (time - at < tween.Duration) return;
                tween.Finish(withCallbacks);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            active.Add(sequence);
            return sequence;
        }

        // A tween starts on the first frame after it is made; one whose target is destroyed is killed.
        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in active.ToList())
            {
                if (tween.killed || tween.complete || !tween.playing) continue;
                if (tween.TargetGone)
                {
                    tween.Kill();
                    continue;
                }
                tween.started = true;
                tween.elapsed += deltaTime;
                if (tween.elapsed < 0) continue;
                bool ending = tween.elapsed >= tween.Duration;
                tween.Goto(ending ? float.PositiveInfinity : tween.elapsed, true);
                if (ending && !tween.killed) tween.Finish();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.elapsed = -delay;
            return tween;
        }
    }

    // Safe on a null, killed or finished tween, as DOTween's are.
    public static class TweenExtensions
    {
        public static void Kill(this Tween tween)
        {
            if (tween == null) return;
            tween.killed = true;
            DOTween.active.Remove(tween);
        }

        // Sends the tween to its end and completes it; a sequence's own callbacks are skipped.
        public static void Complete(this Tween tween)
        {
            if (tween == null || tween.killed || tween.complete) return;
            tween.Goto(float.PositiveInfinity, false);
            tween.Finish();
        }

        public static T Pause<T>(this T tween) where T : Tween
        {
            if (tween != null) tween.playing = false;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () => target.position, v => target.position = v, endValue);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () => target.position, v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0, 0));

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0, endValue, 0));

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue));

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            new Tweener(target, duration, () => new Vector3(target.color.a, 0, 0), v => target.color.a = v.x, new Vector3(endValue, 0, 0));

        // Pauses the tweens that play on this target.
        public static int DOPause(this Component target)
        {
            List<Tween> tweens = Playing(target);
            tweens.ForEach(t => t.playing = false);
            return tweens.Count;
        }

        // Sends the tweens that play on this target back to their start, paused.
        public static int DORewind(this Component target)
        {
            List<Tweener> tweens = Playing(target).OfType<Tweener>().ToList();
            tweens.ForEach(t => t.Rewind());
            return tweens.Count;
        }

        static List<Tween> Playing(Component target) => DOTween.active.Where(t => ReferenceEquals(t.Target, target)).ToList();
    }
}
