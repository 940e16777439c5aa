/*
 * A stirring stick that, once StartDrop arms it, can be dragged over an object with a given tag;
 * the time spent dragging over that object adds up until it reaches the given limit, then
 * Event_Finsh fires and the stick returns home and stays locked. While it is over the target, the
 * stick's Canvas sorting order drops to 2 and its child collider turns on; elsewhere the order
 * goes back to 5. OnEnterTween slides it in and records the arrival point as its rest position,
 * OnLevelTween slides it out and hides it, and OnClose clears the timer, hint animation and finger
 * hint.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 拖拽的搅拌棒
/// </summary>
public class DropStirTool : DropItemBase
{
    //图片资源
    private Image img_Self;
    //碰撞检测
    private BoxCollider2D boxCollider2D;
    //提示动画
    private Sequence tween_Tips;
    //定时器
    private float stirTimer;
    //计时器
    private float timer;
    //碰撞目标的tag
    private string targetTag;
    //初始的位置
    private Vector3 pos_Init;
    //图层
    private Canvas canvas;
    //手指指引目标点
    private Vector3 pos_FingerTarget;
    //指引组件
    private FingerComponent fingerComponent;

    #region 锅内属性

    //是否可以拖动
    private bool CanDrop { get; set; }
    //搅拌结束
    private bool StirFinsh { get; set; }


    #endregion

    #region 属性
    //设置是否显示手指提示
    public bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    // The finger hint is taken from the pool only when none is held, and it points
                    // from the stick's current position toward the target that StartDrop supplied.
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                fingerComponent?.ShowDropTips(transform.parent, transform.position, pos_FingerTarget, 3);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }


    //开始拖拽
    public Action Event_OnDropStart { get; set; }

    //拖拽
    public Action Event_OnDrop { get; set; }

    //结束拖拽
    public Action Event_OnDropEnd { get; set; }

    //搅拌完成的流程
    public Action Event_Finsh { get; set; }

    #endregion

    public override void InitItemInfo()
    {
        base.InitItemInfo();
        //图层配置
        img_Self = transform.GetComponent<Image>();
        canvas = GetComponent<Canvas>();
        boxCollider2D = transform.Find("Collison").GetComponent<BoxCollider2D>();
        //初始位置
        pos_Init = transform.localPosition;
        //初始允许碰撞
        img_Self.raycastTarget = true;
        //初始不允许拖拽
        CanDrop = false;
    }

    /// <summary>
    /// 开锅的时候，开始拖拽
    /// </summary>
    /// <param name="droplimittimer"></param>
    /// <param name="targettag"></param>
    public void StartDrop(float droplimittimer, string targettag,Vector3 fingerTargetPos)
    {
        //开始搅拌放开始拖拽
        CanDrop = true;
        //搅拌完成
        StirFinsh = false;
        //搅拌时间
        stirTimer = droplimittimer;
        //碰撞目标
        targetTag = targettag;
        //指引目标位置
        pos_FingerTarget = fingerTargetPos;
        //开启碰撞
        img_Self.raycastTarget = true;
        //开启指引
        ShowFingerTips = true;
        //配置图层
        if (canvas != null)
        {
            // Arming starts in the same layering as being away from the target: sorting order 5
            // with the child collider off.
            canvas.sortingOrder = 5;
        }
        if (boxCollider2D != null)
        {
            boxCollider2D.enabled = false;
        }
    }


    public void OnEnterTween(Vector3 targetPos , Action complete = null)
    {
        gameObject.SetActive(true);
        transform.DOLocalMove(targetPos, 0.8f).OnComplete(()=> {
            //初始的位置上移
            pos_Init = this.transform.localPosition;
            complete?.Invoke();
        });
    }

    /// <summary>
    /// 搅拌棒滑落
    /// </summary>
    public void OnLevelTween(Vector3 targetPos, Action complete = null)
    {
        // Dragging is locked before the 0.8 s slide out, and the stick is hidden when it arrives.
        CanDrop = false;
        transform.DOLocalMove(targetPos, 0.8f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            complete?.Invoke();
        });
    }

    /// <summary>
    /// 复原位置
    /// </summary>
    /// <param name="complete"></param>
    private void Return(Action complete = null)
    {
        // After the 0.2 s move home the scale eases back to 1, and the hint is re-shown only while
        // stirring is unfinished.
        transform.DOLocalMove(pos_Init, 0.2f).OnComplete(() =>
        {
            this.transform.DOScale(Vector3.one, 0.15f);
            //没有成功的时候尝试显示
            if (!StirFinsh)
            {
                ShowFingerTips = true;
            }
            complete?.Invoke();
        });
    }

    #region 拖拽时的表现

    /// <summary>
    /// 呼吸动画
    /// </summary>
    private void OnTipsTween()
    {
        if (tween_Tips != null && tween_Tips.IsPlaying())
        {
            return;
        }
        // The guard keeps a second breathing loop from stacking; a killed loop can leave the scale
        // between 1 and 1.1, so the scale is reset below.
        tween_Tips = TweenEffect.BreatheLoopTweenEffect(transform, 0.8f, 0.6f, 1.1f, 1f);
    }

    /// <summary>
    /// 关闭动画
    /// </summary>
    private void OnCloseTipsTween()
    {
        if (tween_Tips != null && tween_Tips.IsPlaying())
        {
            tween_Tips.Kill();
        }
        transform.localScale = Vector3.one;
    }

    #endregion

    #region 拖拽的实现
    /// <summary>
    /// <para>开始拖拽 </para>
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (CanDrop == false)
        {
            return;
        }
        base.OnBeginDrag(eventData);
        // Raycasting is switched off on the stick so the drag raycast reports what lies beneath
        // it.
        img_Self.raycastTarget = false;
        //关闭提示
        ShowFingerTips = false;
        Event_OnDropStart?.Invoke();
    }

    /// <summary>
    /// <para>正在拖拽 </para>
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnDrag(PointerEventData eventData)
    {
        if (CanDrop == false)
        {
            return;
        }
        base.OnDrag(eventData);

        //检测碰撞对象
        if (eventData != null)
        {
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                //搅拌的时候是发碰撞的
                if (eventData.pointerCurrentRaycast.gameObject.tag == targetTag && !StirFinsh)
                {
                    // The timer only grows in drag frames whose topmost hit has targetTag; leaving
                    // the target pauses it without a reset, so with stirTimer 3 the stick needs 3
                    // s in total over the target.
                    timer += Time.deltaTime;
                    //锅的执行搅拌时间
                    if (timer >= stirTimer)
                    {
                        timer = 0;
                        //搅拌完成，触发完成回调
                        Event_Finsh?.Invoke();
                        //拖走搅拌棒
                        //初始位置不变，还是返回原点
                        StirFinsh = true;
                        // Locking here makes this drag's OnEndDrag return early, so Return below
                        // runs once for the finished stir.
                        CanDrop = false;
                        //配置图层
                        if (canvas != null)
                        {
                            canvas.sortingOrder = 5;
                        }
                        if (boxCollider2D != null)
                        {
                            boxCollider2D.enabled = false;
                        }
                        Return();
                    }
                    else
                    {
                        //配置图层
                        if (canvas != null)
                        {
                            // While over the target and unfinished, the stick draws at order 2
                            // with its collider on, and each such frame fires Event_OnDrop.
                            canvas.sortingOrder = 2;
                        }
                        if (boxCollider2D != null)
                        {
                            boxCollider2D.enabled = true;
                        }
                        //进行搅拌状态的表现(根据碰撞的对象tag进行搅拌或者其他道具的相关变化)
                        Event_OnDrop?.Invoke();
                    }
                }
                else
                {
                    // Only the sorting order is restored here; the collider keeps the state the
                    // last over-target frame set.
                    if (canvas != null)
                    {
                        canvas.sortingOrder = 5;
                    }
                }
            }
        }
    }

    /// <summary>
    /// <para>结束拖拽 </para>
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (CanDrop == false)
        {
            return;
        }
        base.OnEndDrag(eventData);
        // A release before completion restores raycasting, notifies listeners and sends the stick
        // home, where the hint is shown again.
        img_Self.raycastTarget = true;
        Event_OnDropEnd?.Invoke();
        //复位
        Return();
    }
    #endregion

    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClose()
    {
        // Closing zeroes the stir timer, stops the breathing tween, and hides and releases the
        // finger hint so the next show takes a new one from the pool.
        timer = 0;
        OnCloseTipsTween();
        tween_Tips = null;

        ShowFingerTips = false;
        fingerComponent?.OnClose();
        fingerComponent = null;
    }
}
