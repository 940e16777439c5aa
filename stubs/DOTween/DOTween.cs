// Stand-in for DOTween's (Demigiant) DOTween static class and its engine hook: DOTween.Sequence() and
// DOTween.To(getter, setter, end, duration). Tweens are advanced each frame by the Update of DOTweenComponent
// on a hidden root object "[DOTween]" made on first use; when the stand-in's world is reset (the object is
// destroyed) the old tweens are dropped and the object is made again on next use.

using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            DG.Tweening.Sequence s = new DG.Tweening.Sequence();
            TweenManager.Register(s);
            return s;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, FloatMath.I));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, Vector3Math.I));
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, ColorMath.I));
        }
    }

    // The list of running tweens and the hidden driver object.
    internal static class TweenManager
    {
        static readonly List<Tween> running = new List<Tween>();
        static DOTweenComponent driver;

        static void EnsureDriver()
        {
            if (driver != null && !driver.destroyed) return;
            DropAll();
            GameObject go = new GameObject("[DOTween]");
            driver = go.AddComponent<DOTweenComponent>();
        }

        static void DropAll()
        {
            foreach (Tween t in running)
            {
                t.active = false;
                t.isPlaying = false;
                Sequence s = t as Sequence;
                if (s != null) s.KillChildren();
            }
            running.Clear();
        }

        internal static T Add<T>(T t) where T : Tween
        {
            Register(t);
            return t;
        }

        internal static void Register(Tween t)
        {
            EnsureDriver();
            running.Add(t);
        }

        internal static void RemoveFromActive(Tween t) => running.Remove(t);

        internal static void Despawn(Tween t)
        {
            t.active = false;
            t.isPlaying = false;
            running.Remove(t);
            Sequence s = t as Sequence;
            if (s != null) s.KillChildren();
        }

        // A tween whose target is gone: stops without callbacks; inside a sequence only that tween is dropped.
        internal static void KillQuietly(Tween t)
        {
            if (t.IsSequenced)
            {
                t.active = false;
                t.isPlaying = false;
            }
            else Despawn(t);
        }

        internal static void Update(DOTweenComponent from, float dt)
        {
            if (!object.ReferenceEquals(from, driver)) return;
            Tween[] now = running.ToArray();
            foreach (Tween t in now)
            {
                if (t.active && !t.IsSequenced) t.Advance(dt);
            }
        }

        internal static void DriverDestroyed(DOTweenComponent c)
        {
            if (!object.ReferenceEquals(c, driver)) return;
            DropAll();
            driver = null;
        }
    }
}

namespace DG.Tweening.Core
{
    // Stand-in for DOTween's DOTweenComponent: the behaviour on "[DOTween]" whose Update advances all tweens.
    public class DOTweenComponent : MonoBehaviour
    {
        internal bool destroyed;

        void Update()
        {
            TweenManager.Update(this, Time.deltaTime);
        }

        void OnDestroy()
        {
            destroyed = true;
            TweenManager.DriverDestroyed(this);
        }
    }
}
