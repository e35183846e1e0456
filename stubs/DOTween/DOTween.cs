// Stand-in for DOTween (DG.Tweening): not DOTween. Linear tweens of a float, advanced each frame by one object
// that is kept across scene loads; only the members that this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        readonly Action<float> setter;
        float start, end, elapsed;
        readonly float duration;
        Action onComplete;

        internal Tweener(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            this.setter = setter;
            start = getter();
            end = endValue;
            this.duration = duration;
        }

        // Starts at the given value and goes back to the current one.
        public Tweener From()
        {
            (start, end) = (end, start);
            setter(start);
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            float done = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            setter(start + (end - start) * done);
            if (done < 1) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        static Runner runner;

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            if (runner == null || !runner.gameObject.activeInHierarchy)
            {
                var holder = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(holder);
                runner = holder.AddComponent<Runner>();
            }
            var tween = new Tweener(getter, setter, endValue, duration);
            runner.tweens.Add(tween);
            return tween;
        }

        class Runner : MonoBehaviour
        {
            internal readonly List<Tweener> tweens = new List<Tweener>();

            void Update()
            {
                foreach (var tween in tweens.ToList())
                    if (tween.Advance(Time.deltaTime)) tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.localPosition.y, y => target.localPosition.y = y, endValue, duration);
    }
}
