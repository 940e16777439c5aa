// Stand-in for DOTween's (Demigiant) enums and callback type: Ease, RotateMode, TweenCallback.
// Only the values the game's scripts use, plus OutQuad (DOTween's default ease).

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic,
        InOutQuart,
        InQuint,
        InBack,
        OutBack
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    // The easing curves (DOTween's standard formulas), t in 0..1.
    internal static class EaseCurves
    {
        const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InCubic: return t * t * t;
                case Ease.InOutQuart:
                    if (t < 0.5f) return 8f * t * t * t * t;
                    t -= 1f;
                    return 1f - 8f * t * t * t * t;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.InBack: return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
                default: return t;
            }
        }
    }
}
