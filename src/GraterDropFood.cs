/*
 * Drives the food that is rubbed across the grater. OnEnterTween resets the counters, loads the
 * sprite and sizes the BoxCollider2D from the image. It also stores the target and limit tags,
 * then moves the food to its stay position, shows a finger hint and enables dragging. During a
 * drag, the trigger callbacks set isTrigger when the collider meets the target tag and clear it on
 * the limit tag or when the food leaves the target. Only while isTrigger is set does each movement
 * of at least LimiLength world units count as one stroke, and every fourth stroke raises
 * Event_CreateSignChild. OnLevelTween ends the step: it disables dragging and sends the food back,
 * and after that OnReturnTween does nothing.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///【Class】:刨丝拖动下落的控制脚本
///</summary>
public class GraterDropFood :DropItemBase
{
    /// <summary>
    /// Raised at the start of each accepted drag.
    /// </summary>
    public Action Event_OnDropStart;
    /// <summary>
    /// 关闭提示的回调
    /// </summary>
    public Action Event_OnCloseTips;
    /// <summary>
    /// 刨出一条丝的回调
    /// </summary>
    public Action<StepData> Event_CreateSignChild { get; set; }
    /// <summary>
    /// 碾压开始的回调
    /// </summary>
    public Action Event_OnDropCollisionStart { get; set; }
    /// <summary>
    /// 当前图片容器
    /// </summary>
    private Image img_Self;
    /// <summary>
    /// 2D碰撞检测
    /// </summary>
    private BoxCollider2D boxCollider2D;
    /// <summary>
    /// RectTransform
    /// </summary>
    private RectTransform rect_Self;
    /// <summary>
    /// 当前位置
    /// </summary>
    private Vector3 current_Pos;
    /// <summary>
    /// 上一次进入位置
    /// </summary>
    private Vector3 last_Pos;
    /// <summary>
    /// 下滑方向
    /// </summary>
    private Vector3 dir_Pos;
    /// <summary>
    /// 进入时的位置
    /// </summary>
    private Vector3 pos_SelfInit;
    /// <summary>
    /// 自身停留的位置
    /// </summary>
    private Vector3 pos_SelfTarget;
    /// <summary>
    /// 目标碰撞检测
    /// </summary>
    private string tag_Target;
    /// <summary>
    /// 限制碰撞检测
    /// </summary>
    private string tag_Limit;
    /// <summary>
    /// 刨一次的最小滑动距离
    /// </summary>
    public float LimiLength = 1.2f;
    /// <summary>
    /// 是否可以刨
    /// </summary>
    private bool canDrop;
    /// <summary>
    /// 是否触发碰撞
    /// </summary>
    private bool isTrigger;
    /// <summary>
    /// 是否碾压完
    /// </summary>
    private bool isLevel;
    /// <summary>
    /// 计数器
    /// </summary>
    private int graterCount;

    /// <summary>
    /// 当前步骤数据
    /// </summary>
    private StepData currentStepData;
    /// <summary>
    /// 手指
    /// </summary>
    private FingerComponent fingerComponent;

    /// <summary>
    /// 手指动态终点
    /// </summary>
    private Vector3 pos_FinggerTarget;

    /// <summary>
    /// 是否显示操作提示手指
    /// </summary>
    private bool ShowFingerTips
    {
        // The pooled finger is created on the first show and reused; hiding only calls HidleTips,
        // and the finger is not released here.
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                fingerComponent?.ShowDropTips(this.transform.parent, transform.position, pos_FinggerTarget, 3f);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }

    public override void InitItemInfo()
    {
        base.InitItemInfo();
        img_Self = GetComponent<Image>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        rect_Self = GetComponent<RectTransform>();
        pos_SelfInit = transform.localPosition;
    }
    /// <summary>
    /// 进入拖动
    /// </summary>
    /// <param name="targettag"></param>
    /// <param name="limittag"></param>
    /// <param name="postarget"></param>
    /// <param name="complete"></param>
    public void OnEnterTween(StepData stepData,string targettag, string limittag,Vector3 postarget,Vector3 fingetTargetPos, Action complete = null)
    { 
        isTrigger = false;
        graterCount = 0;
        isLevel = false;
        currentStepData = stepData;
        pos_FinggerTarget = fingetTargetPos;
        img_Self.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.StepFoodId);
        img_Self.SetNativeSize();
        // For example, an image with sizeDelta 200 by 100 gets a collider of 200 by 80.
        boxCollider2D.size = new Vector2(rect_Self.sizeDelta.x,rect_Self.sizeDelta.y * 0.8f);
        tag_Target = targettag;
        tag_Limit = limittag;
        pos_SelfTarget = postarget;
        // canDrop becomes true only after the 0.45-second move and the caller's callback, so drags
        // during the move are ignored.
        transform.DOLocalMove(pos_SelfTarget, 0.45f).OnComplete(() =>
        {
            ShowFingerTips = true;
            complete?.Invoke();
            canDrop = true;
        });
    }
    /// <summary>
    /// 碾压完成后回去
    /// </summary>
    /// <param name="complete"></param>
    public void OnLevelTween(Action complete = null)
    {
        isLevel = true;
        canDrop = false;
        transform.DOLocalMove(pos_SelfInit, 0.3f).OnComplete(() =>
        {
            complete?.Invoke();
        });
    }
    /// <summary>
    /// 返回复原
    /// </summary>
    private void OnReturnTween()
    {
        if(isLevel)
        {
            return;
        }
        transform.DOLocalMove(pos_SelfTarget, 0.2f).OnComplete(() =>
        {
            ShowFingerTips = true;
            transform.DOScale(Vector3.one, 0.15f);
        });
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if(!canDrop)
        {
            return;
        }
        base.OnBeginDrag(eventData);
        Event_OnDropStart?.Invoke();
        // The starting point is the pointer in world space; OnDrag measures strokes from it.
        last_Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        ShowFingerTips = false;
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (!canDrop)
        {
            return;
        }
        base.OnDrag(eventData);
        if (isTrigger)
        {
            current_Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Distance is measured from the last counted point, not from the previous frame, so
            // small moves add up; with LimiLength 1.2 and 0.5 per frame, the stroke counts on the
            // third frame, at 1.5. Direction is ignored, and last_Pos stays fixed while isTrigger
            // is false.
            dir_Pos = last_Pos - current_Pos;
            if(dir_Pos.magnitude >= LimiLength)
            {
                Event_OnCloseTips?.Invoke();
                graterCount++;
                // Strokes 4, 8 and 12 each produce one strand event.
                if(graterCount != 0 && graterCount %4 == 0)
                {
                    Log.LogErr("刨出来一条丝.......");
                    Event_CreateSignChild?.Invoke(currentStepData);
                }
                last_Pos = current_Pos;
            }
        }  
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (!canDrop)
        {
            return;
        }
        base.OnEndDrag(eventData);
        OnReturnTween();
        // Event_OnCloseTips is raised here and also on every counted stroke.
        Event_OnCloseTips?.Invoke();
    }


    /// <summary>
    /// 检测碰撞
    /// </summary>
    /// <param name="collision"></param>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Entering the target raises Event_OnDropCollisionStart each time. Entering the limit tag
        // stops counting even if the food still overlaps the target, and nothing sets isTrigger
        // again until the food re-enters the target.
        if(collision.tag == tag_Target)
        {
            isTrigger = true;
            Event_OnDropCollisionStart?.Invoke();
        }
        else if(collision.tag == tag_Limit)
        {
            isTrigger = false;
        }
    }
    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == tag_Target)
        {
            isTrigger = false;
        }
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClose()
    {
        // Snaps back with no tween and clears the counters. canDrop keeps its value until
        // OnEnterTween or OnLevelTween sets it.
        transform.localPosition = pos_SelfInit;
        ShowFingerTips = false;
        isTrigger = false;
        graterCount = 0;
        isLevel = false;
    }
}
