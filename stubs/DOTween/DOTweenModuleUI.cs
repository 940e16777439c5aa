// Stand-in for DOTween's (Demigiant) UI module, DOTweenModuleUI: the UI shortcuts the game's scripts call
// (Image.DOFillAmount, Image/Text.DOColor, Slider.DOValue, also called as static methods).

using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f) endValue = 1f;
            else if (endValue < 0f) endValue = 0f;
            return ShortcutExtensions.Target(DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration), target);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            var t = DOTween.To(() => target.value, x => target.value = x, endValue, duration);
            if (snapping) t.snap = v => (float)Math.Round(v);
            return ShortcutExtensions.Target(t, target);
        }
    }
}
