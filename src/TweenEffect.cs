/*
 * Static DOTween helpers for UI. A button press shrinks and springs back and can block repeat
 * clicks. A breathing effect loops the scale without end. Popup effects scale in and out with a
 * completion callback. The button effect keeps shared static state per button: a lock list, a list
 * of running presses and the scale from before the first press. This lets overlapping presses all
 * return to the original size.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用的UI动画效果
/// </summary>
public static class TweenEffect
{
    /// <summary>
    /// 正在播放点击动画且屏蔽重复点击的按钮
    /// </summary>
    private static List<Button> lockButtons = new List<Button>();

    /// <summary>
    /// 正在播放点击动画的按钮(每次点击一项)及其动画前的大小
    /// </summary>
    private static List<Button> playButtons = new List<Button>();
    /// <summary>
    /// Holds the scale a button had when its first overlapping press began, and is removed once no
    /// press of that button is still running.
    /// </summary>
    private static Dictionary<Button, Vector3> initScales = new Dictionary<Button, Vector3>();

    /// <summary>
    /// 按钮点击效果 按下缩小再弹回 完成后执行回调
    /// </summary>
    /// <param name="btn">点击的按钮</param>
    /// <param name="lockClick">动画期间是否屏蔽该按钮的重复点击</param>
    /// <param name="complete">动画完成回调</param>
    public static void BtnClickEffect(Button btn, bool lockClick, Action complete)
    {
        // With lockClick set, a second call while the first press is still playing returns without
        // animating or calling complete.
        if (lockClick)
        {
            if (lockButtons.Contains(btn))
            {
                return;
            }
            lockButtons.Add(btn);
        }

        Transform trans = btn.transform;
        // Only the first of overlapping presses records the scale, and later ones reuse it. With a
        // rest scale of 1.0, a second press that starts at 0.9 still shrinks to 0.85 and springs
        // back to 1.0, not to 0.9.
        if (!playButtons.Contains(btn))
        {
            initScales[btn] = trans.localScale;
        }
        // A button pressed twice is listed twice, one entry for each running sequence.
        playButtons.Add(btn);
        Vector3 initScale = initScales[btn];
        Sequence sequence = DOTween.Sequence();
        sequence.Append(trans.DOScale(initScale * 0.85f, 0.08f));
        sequence.Append(trans.DOScale(initScale, 0.08f));
        sequence.AppendCallback(() =>
        {
            // Each finished sequence removes one entry, so the saved scale is dropped only after
            // the last overlapping press ends.
            lockButtons.Remove(btn);
            playButtons.Remove(btn);
            if (!playButtons.Contains(btn)) initScales.Remove(btn);
            complete?.Invoke();
        });
    }

    /// <summary>
    /// 呼吸效果 无限循环放大缩小
    /// </summary>
    /// <param name="trans">播放动画的物体</param>
    /// <param name="bigTime">放大时间</param>
    /// <param name="smallTime">缩小时间</param>
    /// <param name="bigSize">放大的大小</param>
    /// <param name="smallSize">缩小的大小</param>
    public static Sequence BreatheLoopTweenEffect(Transform trans, float bigTime = 1f, float smallTime = 1f, float bigSize = 1.1f, float smallSize = 1f)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(trans.DOScale(Vector3.one * bigSize, bigTime));
        sequence.Append(trans.DOScale(Vector3.one * smallSize, smallTime));
        // -1 loops forever, so the caller must keep the returned Sequence in order to stop it.
        sequence.SetLoops(-1);
        return sequence;
    }

    /// <summary>
    /// 弹窗打开效果 从无到有弹出 完成后执行回调
    /// </summary>
    public static void TipsViewEffect(Transform trans, Action complete = null)
    {
        // The popup starts at zero scale, so it is invisible until the tween grows it. OutBack
        // overshoots slightly past 1 before settling.
        trans.localScale = Vector3.zero;
        trans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            complete?.Invoke();
        });
    }

    /// <summary>
    /// 弹窗关闭效果 缩小消失 遮罩渐隐 完成后执行回调
    /// </summary>
    /// <param name="trans">弹窗</param>
    /// <param name="mask">遮罩 可以为空</param>
    /// <param name="complete">动画完成回调</param>
    public static void TipsViewCloseEffect(Transform trans, Image mask, Action complete)
    {
        if (mask != null)
        {
            Color color = mask.color;
            // Only the alpha fades to 0 and the mask's colour channels stay. The mask fade and the
            // shrink run together over 0.25 s, and complete follows the shrink.
            color.a = 0f;
            mask.DOColor(color, 0.25f);
        }
        trans.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InBack).OnComplete(() =>
        {
            complete?.Invoke();
        });
    }
}
