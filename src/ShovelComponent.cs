/*
 * Drag tool that slides into place, lets the player drag it, and raises Event_OnShovel while the
 * pointer is over an object with a given tag. SetData must come first: it records the start and
 * target points and fetches the finger hint. Enter then slides the tool in and unlocks dragging,
 * Level locks dragging so the next release sends it home, and OnClose snaps it back.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 铲子的工具组件.
/// </summary>
public class ShovelComponent
    : DropItemBase

{
    #region Private Fields
    Image img_Self;
    /// <summary>
    /// canDrop gates all three drag callbacks, and level chooses where OnDropEndReturn sends the
    /// tool.
    /// </summary>
    private bool canDrop = false;
    private bool level = false;
    //是否碰撞到了指定目标.
    private bool isCollsionTarget = false;

    /// <summary>
    /// 目标Tag.
    /// </summary>
    private string tag_Target;
    //铲子的初始和设置的位置
    private Vector3 pos_Init, pos_Target;

    //手指出现的位置.
    private Vector3 pos_FingerTarget = Vector3.zero;
    //手指动画
    FingerComponent fingerComponent;
    #endregion

    #region Public Property
    /// <summary>
    /// 手指动画出现与隐藏.
    /// </summary>
    public bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                // Uses fingerComponent without a null check, so SetData must have run since the
                // last OnClose.
                fingerComponent.ShowDropTips(transform, this.transform.position, pos_FingerTarget, 3f);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }
    /// <summary>
    /// 移入.
    /// </summary>
    public bool Enter
    {
        set
        {
            if (value)
            {
                level = false;
                // Dragging unlocks only after the 0.85 second slide ends.
                this.transform.DOLocalMove(pos_Target, 0.85f).OnComplete(() =>
                {
                    img_Self.raycastTarget = true;
                    canDrop = true;
                    ShowFingerTips = true;
                });
            }
        }
    }

    /// <summary>
    /// 移出.
    /// </summary>
    public bool Level
    {
        set
        {
            if (value)
            {
                level = true;
                canDrop = false;
                ShowFingerTips = false;
                img_Self.raycastTarget = true;
            }
        }
    }

    /// <summary>
    /// 铲物事件.
    /// </summary>
    /// <value>The event_ shovel.</value>
    public Action Event_OnShovel { get; set; }
    #endregion

    #region 重写
    public override void InitItemInfo()
    {
        base.InitItemInfo();
        img_Self = this.GetComponent<Image>();
    }

    public void SetData(Vector3 fingerTargetpos, Vector3 moveTargetPos, string _targetTag)
    {
        pos_Init = transform.localPosition;
        this.pos_Target = moveTargetPos;
        this.pos_FingerTarget = fingerTargetpos;
        tag_Target = _targetTag;
        if (fingerComponent == null)
        {
            fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (!canDrop)
        {
            return;
        }

        base.OnBeginDrag(eventData);

        ShowFingerTips = false;
        // Raycasts on the tool are turned off so the pointer raycast during the drag hits whatever
        // lies under it, which OnDrag checks for the target tag.
        img_Self.raycastTarget = false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        // If dragging is locked while a drag is in progress, for example by Level, the tool is
        // sent back on the next drag event.
        if (!canDrop)
        {
            OnDropEndReturn();
            return;
        }

        base.OnDrag(eventData);

        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            // The event is raised on every drag event while the pointer is over the target, not
            // once per drag.
            if (eventData.pointerCurrentRaycast.gameObject.tag == tag_Target)
            {
                Event_OnShovel?.Invoke();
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
        OnDropEndReturn();
    }
    #endregion

    #region Private Function.
    void OnDropEndReturn()
    {
        img_Self.raycastTarget = true;
        // After Level, the tool returns to its start point over 0.7 seconds. Otherwise it snaps
        // back to its working spot over 0.2 seconds. Both then restore scale one.
        if (level)
        {
            transform.DOLocalMove(pos_Init, 0.7f).OnComplete(() =>
            {
                transform.DOScale(Vector3.one, 0.15f);
            });
        }
        else
        {
            transform.DOLocalMove(pos_Target, 0.2f).OnComplete(() =>
            {
                transform.DOScale(Vector3.one, 0.15f);
            });
        }
    }
    #endregion

    /// <summary>
    /// 关闭.
    /// </summary>
    public void OnClose()
    {
        ShowFingerTips = false;
        level = true;
        fingerComponent?.OnClose();
        fingerComponent = null;
        // Jumps straight back without a tween and leaves dragging locked.
        transform.localPosition = pos_Init;
        canDrop = false;
    }
}
