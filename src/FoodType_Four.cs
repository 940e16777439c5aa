/*
 * Wraps a pooled food object whose draggable child, Img_Food, does the actual dragging. SetData
 * places the object under a parent at initPos, forwards the child's drag start, drag end and
 * collision events outward, configures the child and tweens it to targetPos. On collision the
 * event is forwarded first, then the child tweens back toward pos_Init, and after that the whole
 * object returns to the pool.
 */
using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// 食物对象 （食材 调料 碗）
/// </summary>
public class FoodType_Four : MonoBehaviour
{
    //位置
    private Vector3 pos_Init;
    private Vector3 pos_End;
    private Vector3 pos_FingerTarget;

    private DropFoodNeedCreateItem dropFoodNeedCreateItem;

    /// <summary>
    /// 事件
    /// </summary>
    public Action<StepData> Event_DropStart { get; set; }
    public Action Event_DropEnd { get; set; }
    public Action<StepData, Vector3> Event_OnCollision { get; set; }
    private void Awake()
    {
        // Awake must find the child before SetData runs, because SetData wires the child's events
        // and calls into it.
        dropFoodNeedCreateItem = transform.Find("Img_Food").GetComponent<DropFoodNeedCreateItem>();
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_stepData"></param>
    /// <param name="parent"></param>
    /// <param name="initPos"></param>
    /// <param name="targetPos"></param>
    /// <param name="targetTag"></param>
    public void SetData(StepData _stepData, Transform parent, Vector3 initPos, Vector3 targetPos, Vector3 fingerTargetPos, string targetTag)
    {
        pos_Init = initPos;
        pos_End = targetPos;
        pos_FingerTarget = fingerTargetPos;
        transform.SetParent(parent);
        transform.localEulerAngles = Vector3.zero;
        transform.localPosition = pos_Init;
        transform.localScale = Vector3.one;
        //添加事件
        dropFoodNeedCreateItem.Event_OnDropStart = (data) =>
        {
            if (Event_DropStart != null)
                Event_DropStart(data);
        };

        dropFoodNeedCreateItem.Event_OnDropEnd = () =>
        {
            if (Event_DropEnd != null)
                Event_DropEnd();
        };

        dropFoodNeedCreateItem.Event_OnCollision = (data, pos) =>
        {
            if (Event_OnCollision != null)
            {
                Event_OnCollision(data, pos);
            }
            // The object goes back to the pool only after this return tween finishes, so each
            // collision ends this food object's use.
            dropFoodNeedCreateItem.OnMoveTween(false, pos_Init,pos_FingerTarget, () =>
            {
                GameObjectPool.InputPool(gameObject);
            });
        };

        //添加组件
        dropFoodNeedCreateItem.SetData(_stepData, targetTag, true);
        gameObject.SetActive(true);
        dropFoodNeedCreateItem.OnMoveTween(true, pos_End, pos_FingerTarget, null);
    }
    public void OnClose()
    {
        GameObjectPool.InputPool(gameObject);
    }
}
