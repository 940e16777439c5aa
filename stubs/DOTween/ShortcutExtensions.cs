// Stand-in for DOTween's (Demigiant) ShortcutExtensions on Transform: DOMove, DOLocalMove, DOLocalMoveX/Y,
// DOScale, DORotate, DOLocalRotate, as the game's scripts call them. Each makes a tween that really moves
// the transform (its target; it stops quietly once the transform is destroyed).

using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static T Target<T>(T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        static Vector3 Round(Vector3 v) => new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));

        static Tweener Vec(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(getter, setter, endValue, duration);
            if (snapping) t.snap = Round;
            return Target(t, target);
        }

        static Tweener Axis(Transform target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
        {
            TweenerCore<float, float, FloatOptions> t = DOTween.To(getter, setter, endValue, duration);
            if (snapping) t.snap = v => (float)Math.Round(v);
            return Target(t, target);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.position, x => target.position = x, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.localScale, x => target.localScale = x, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration, mode);
        }

        // Euler tween. Fast: each axis turns the short way (at most 180 degrees); FastBeyond360: as given.
        static Tweener Rotate(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(getter, setter, endValue, duration);
            if (mode == RotateMode.Fast) t.adjustChange = c => new Vector3(Short(c.x), Short(c.y), Short(c.z));
            return Target(t, target);
        }

        static float Short(float angle)
        {
            angle %= 360f;
            if (angle > 180f) angle -= 360f;
            else if (angle < -180f) angle += 360f;
            return angle;
        }
    }
}
