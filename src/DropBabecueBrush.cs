/*
 * Runs a drag-to-brush tool that is usable only after its parent has slid into place and completes
 * after enough brushing over objects with a given tag. SetData re-arms the flags, and
 * OnParentMoveTween with isEnter true then enables dragging and shows the finger hint. During
 * OnDrag, frames where the pointer moves over a target add to timer, play a loop sound once and
 * raise Event_OnBrush. Once timer reaches limitTimer, completion runs a single time: dragging
 * stops, the brush tweens home, and then Event_DropEnd and Event_FinshComplete fire.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 拖拽刷子
/// </summary>
public class DropBabecueBrush : DropItemBase
{
    //图片
    private Image img_Self;

    #region 字段
    //是否已经调用完成
    private bool completeIsInvoke;
    //是否能移动
    private bool canDrop;
    //是否播放腌制音效
    private bool isPlayerSound;
    //计时器
    private float limitTimer;
    /// <summary>
    /// Brushing time in seconds. OnEndDrag does not reset it, so progress carries across drags;
    /// only completion and OnClose set it back to zero.
    /// </summary>
    private float timer;
    //操作目标
    private string targetTag;
    //初始化位置
    private Vector3 self_InitPos;
    private StepData stepData;
    private FingerComponent fingerComponent;
    /// <summary>
    /// Assigned only when an entering parent tween finishes; the finger hint animates from the
    /// brush's position toward this point.
    /// </summary>
    private Vector3 pos_FingerTarget;
    #endregion

    /// <summary>
    /// 显示提示组件
    /// </summary>
    public bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    // The hint object is fetched from the pool on first use and kept for reuse in
                    // later show and hide calls.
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
    /// <summary>
    /// 事件
    /// </summary>
    public Action<Transform> Event_OnBrush { get; set; }
    public Action Event_DropStart { get; set; }
    public Action Event_DropEnd { get; set; }
    public Action<StepData> Event_FinshComplete { get; set; }
    /// <summary>
    /// Must run before SetData, which writes img_Self.raycastTarget; the local position captured
    /// here is where OnSelfReturnTween sends the brush back.
    /// </summary>
    public override void InitItemInfo()
    {
        base.InitItemInfo();
        img_Self = gameObject.GetComponent<Image>();
        self_InitPos = transform.localPosition;
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_stepdata"></param>
    /// <param name="targettag"></param>
    /// <param name="_limittimer"></param>
    public void SetData(StepData _stepdata, string targettag, float _limittimer = 2f)
    {
        stepData = _stepdata;
        targetTag = targettag;
        limitTimer = _limittimer;
        img_Self.raycastTarget = true;
        // Dragging stays disabled after SetData until OnParentMoveTween finishes with isEnter
        // true.
        canDrop = false;
        isPlayerSound = true;
        completeIsInvoke = false;
    }
    /// <summary>
    /// 父节点移动动画
    /// </summary>
    /// <param name="isEnter"></param>
    /// <param name="pos"></param>
    /// <param name="complete"></param>
    public void OnParentMoveTween(bool isEnter, Vector3 pos, Vector3 fingerTargetPos, Action complete = null)
    {
        // With isEnter false, only the optional callback runs after the 0.5 s move, and canDrop is
        // left as it was.
        transform.parent.DOLocalMove(pos, 0.5f).OnComplete(() =>
        {
            if (isEnter)
            {
                pos_FingerTarget = fingerTargetPos;
                ShowFingerTips = true;
                canDrop = true;
            }
            if (complete != null)
            {
                complete();
            }
        });
    }
    /// <summary>
    /// 自身回归动画
    /// </summary>
    private void OnSelfReturnTween(Action complete = null)
    {
        transform.DOLocalMove(self_InitPos, 0.2f).OnComplete(() =>
        {
            ShowFingerTips = true;
            this.transform.DOScale(Vector3.one, 0.15f);
            complete?.Invoke();
        });
    }
    #region 拖拽相关
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (!canDrop)
            return;
        base.OnBeginDrag(eventData);
        //图片
        img_Self.raycastTarget = false;
        ShowFingerTips = false;
        SoundSystem.PlaySound(40);
        if (Event_DropStart != null)
            Event_DropStart();
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (!canDrop)
            return;
        base.OnDrag(eventData);
        if (eventData != null)
            if (eventData.pointerCurrentRaycast.gameObject != null)
                if (eventData.pointerCurrentRaycast.gameObject.tag == targetTag)
                {
                    // Only frames where the pointer moved count, so holding still over the target
                    // adds no time.
                    if (!GesturesTool.instan.MouseIsMove())
                        return;
                    //播放腌制音效
                    if (isPlayerSound)
                    {
                        SoundSystem.PlaySound_Reish(1, 1f);
                        isPlayerSound = false;
                    }
                    // Example: with the default limitTimer of 2 at 60 frames per second, about 120
                    // moving frames over the target are needed, whether in one drag or several.
                    timer += Time.deltaTime;
                    if (Event_OnBrush != null)
                    {
                        Event_OnBrush(eventData.pointerCurrentRaycast.gameObject.transform);
                    }
                    // completeIsInvoke keeps completion from firing twice until OnClose or SetData
                    // clears it.
                    if (timer >= limitTimer && !completeIsInvoke)
                    {
                        ShowFingerTips = false;
                        SoundSystem.StopSoundPlay_Relish();
                        completeIsInvoke = true;
                        timer = 0;
                        // With canDrop false, the later OnEndDrag returns early, so raycastTarget
                        // stays off until SetData and Event_DropEnd comes from the return tween's
                        // callback instead.
                        canDrop = false;
                        OnSelfReturnTween(() =>
                        {
                            if (Event_DropEnd != null)
                                Event_DropEnd();
                            if (Event_FinshComplete != null)
                                Event_FinshComplete(stepData);
                        });
                    }
                }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (!canDrop)
            return;
        base.OnEndDrag(eventData);
        // Re-arms the loop sound so the next drag that reaches a target starts it again.
        isPlayerSound = true;
        SoundSystem.StopSoundPlay_Relish();
        OnSelfReturnTween();
        //图片
        img_Self.raycastTarget = true;
        if (Event_DropEnd != null)
            Event_DropEnd();
    }
    public void OnClose()
    {
        // Disarms the brush; the flags stay off until SetData and an entering parent tween run
        // again.
        timer = 0;
        completeIsInvoke = false;
        canDrop = false;
    }
    #endregion
}
