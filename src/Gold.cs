/*
 * Moves a coin to a target at 7 units per second, then pools it and runs the optional callback.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Gold : MonoBehaviour
{
    /// <summary>
    /// 移动时长
    /// </summary>
    private float timer = 0;
    private float speed = 7f;

    public void Move(Vector3 targetPos, Action complete = null)
    {
        // Example: 14 units away gives a 2-second tween.
        timer = (transform.position - targetPos).magnitude / speed;
        transform.DOMove(targetPos, timer, false).OnComplete(() =>
        {
            GameObjectPool.InputPool(this.gameObject);
            if (complete != null) complete();
        });
    }
}
