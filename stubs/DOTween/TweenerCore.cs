// Stand-in for DOTween's (Demigiant) DG.Tweening.Core (DOGetter/DOSetter, TweenerCore) and
// DG.Tweening.Plugins.Options (the options types named in TweenerCore): a tweener that moves a value
// read by a getter and written by a setter from its value at start to the end value.

using System;
using UnityEngine;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue;
        public T2 endValue;
        public T2 changeValue;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal ValueMath<T2> math;
        internal Func<T2, T2> snap;
        internal Func<T2, T2> adjustChange;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, ValueMath<T2> math)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration < 0f ? 0f : duration;
            this.math = math;
        }

        internal override void Startup()
        {
            startValue = (T2)(object)getter();
            changeValue = math.Sub(endValue, startValue);
            if (adjustChange != null) changeValue = adjustChange(changeValue);
        }

        internal override void Apply(float eased)
        {
            T2 v;
            if (eased >= 1f && adjustChange == null) v = endValue;
            else v = math.Add(startValue, math.Scale(changeValue, eased));
            if (snap != null) v = snap(v);
            setter((T1)(object)v);
        }
    }

    // Arithmetic on the tweened value types.
    internal abstract class ValueMath<T>
    {
        internal abstract T Add(T a, T b);
        internal abstract T Sub(T a, T b);
        internal abstract T Scale(T a, float f);
    }

    internal sealed class FloatMath : ValueMath<float>
    {
        internal static readonly FloatMath I = new FloatMath();
        internal override float Add(float a, float b) => a + b;
        internal override float Sub(float a, float b) => a - b;
        internal override float Scale(float a, float f) => a * f;
    }

    internal sealed class Vector3Math : ValueMath<Vector3>
    {
        internal static readonly Vector3Math I = new Vector3Math();
        internal override Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        internal override Vector3 Sub(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        internal override Vector3 Scale(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    internal sealed class ColorMath : ValueMath<Color>
    {
        internal static readonly ColorMath I = new ColorMath();
        internal override Color Add(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        internal override Color Sub(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
        internal override Color Scale(Color a, float f) => new Color(a.r * f, a.g * f, a.b * f, a.a * f);
    }
}
