/*
 * Drives a food image that sits inside a parent container, which slides between a start and a
 * target local position, and lets the image be dragged onto an object with a given tag. SetData
 * loads the sprite and stores the tag, callbacks and flags, and OnPlateEnterTween then slides the
 * parent in and unlocks dragging. A release over a matching object fires the sprite-change and
 * completion callbacks, optionally after sliding the parent back out, while any other release
 * tweens the image home. InitItemInfo must run first because it caches the image and the rest
 * positions every tween returns to.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 有盘子存在时候拖拽的物体
/// </summary>
public class DropPlateFoodItem : DropItemBase
{
    //食物图片
    private Image img_Food;

    //数据
    private StepData curentStepData;

    //父物体的开始位置
    private Vector3 parent_InitPos;

    //父物体的目标位置
    private Vector3 parent_TargetPos;

    //子物体开始位置
    private Vector3 self_InitPos;

    //碰撞对象的Tag
    private string currentJudgeTag;

    //是否物体到盘子
    private bool needLevel;

    //是否销毁物体
    private bool finshHidleItem;

    //碰撞完成之后回调
    private Action collisionTargetEvent;

    //改变盘子精灵的回调
    private Action<StepData, Vector3> changeSpriteEvent;

    //进入盘子的动画
    private Tween tween_Enter;

    //tips动画
    private Sequence twennTips;

    //是否显示提示
    private bool needShowFingerTips;

    //手指提示组件
    private FingerComponent fingerComponent;

    //手指提示目标点
    private Vector3 pos_FingerTarget;

    /// <summary>
    /// 这个布局 是否 能拖拽
    /// </summary>
    public bool canDrop { get; set; }

    /// <summary>
    /// 开始拖拽的回掉
    /// </summary>
    public Action Event_OnDropStart { get; set; }

    /// <summary>
    /// 拖拽的回掉
    /// </summary>
    public Action Event_OnDrop { get; set; }

    /// <summary>
    /// 拖拽结束的回掉
    /// </summary>
    public Action Event_OnDropEnd { get; set; }

    /// <summary>
    /// 显示拖拽手指提示的回掉
    /// </summary>
    public Action Event_OnShowDropFingerTips { get; set; }

    /// <summary>
    /// 隐藏拖拽手指提示的回掉
    /// </summary>
    public Action Event_OnHidleDropFingerTips { get; set; }

    /// <summary>
    /// 设置是否显示手指提示
    /// </summary>
    public bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    // The finger hint is taken from the pool only when none is held and is reused
                    // afterwards; OnClose drops the reference, so the next show fetches a new one.
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                // The hint runs from the item's current world position toward pos_FingerTarget,
                // which only OnPlateEnterTween assigns, so that call must come before any show.
                fingerComponent?.ShowDropTips(transform.parent, transform.position,pos_FingerTarget,3);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }

    /// <summary>
    /// 初始化的内容
    /// </summary>
    public override void InitItemInfo()
    {
        base.InitItemInfo();
        img_Food = transform.GetComponent<Image>();
        //初始化
        parent_InitPos = transform.parent.localPosition;
        self_InitPos = transform.localPosition;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="stepData"></param>
    /// <param name="platetargetpos">有盘子target的内容</param>
    /// <param name="plateneedlevel">是否需要切换到盘子</param>
    /// <param name="needhidleitem">是否需要隐藏item</param>
    public void SetData(StepData stepData, 
        Vector3 platetargetpos, 
        string collisiontag, 
        Action collisioncomplete, 
        Action<StepData, Vector3> changespriteevent,
        bool plateneedlevel = true,
        bool needhidleitem = false)
    {
        //不显示指引
        needShowFingerTips = false;
        //赋值
        curentStepData = stepData;
        img_Food.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.StepFoodId);
        // The image is first resized to the sprite's pixel size, so the shrink below scales that
        // native size: for StepFoodId 10243, a 200x100 sprite ends at 140x70.
        img_Food.SetNativeSize();

        //特殊的奶油
        if(curentStepData.StepFoodId == 10243)
        {
            RectTransform rect = img_Food.transform.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.sizeDelta.x * 0.7f);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.sizeDelta.y * 0.7f);
        }


        //记录数据
        currentJudgeTag = collisiontag;
        // parent_TargetPos is read only by OnPlateEnterTween, so SetData must be called before it
        // for the slide to use this round's target.
        parent_TargetPos = platetargetpos;
        collisionTargetEvent = collisioncomplete;
        changeSpriteEvent = changespriteevent;
        needLevel = plateneedlevel;
        finshHidleItem = needhidleitem;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// 盘子进入动画
    /// </summary>
    /// <param name="fingerTargetPos"></param>
    public void OnPlateEnterTween(Vector3 fingerTargetPos, Action complete = null)
    {
        img_Food.gameObject.SetActive(true);
        img_Food.raycastTarget = true;
        pos_FingerTarget = fingerTargetPos;
        //盘子进入
        needShowFingerTips = true;
        transform.parent.gameObject.SetActive(true);
        // Dragging stays locked until the 0.5 s slide completes, so the item can't be grabbed
        // while its parent is still moving.
        transform.parent.transform
            .DOLocalMove(parent_TargetPos, 0.5f)
            .OnComplete(() => {
                //显示提示
                ShowFingerTips = true;
                canDrop = true;
                complete?.Invoke();
            });
    }


    /// <summary>
    /// 物体到盘子
    /// </summary>
    public void OnPlateLevelTween(Action complete = null)
    {
        // Dragging is locked first so the drag handlers ignore input during the 0.5 s slide out,
        // and the image snaps back under the parent before it leaves.
        canDrop = false;
        OnCloseTipsTween();
        transform.localPosition = self_InitPos;
        transform.parent
            .DOLocalMove(parent_InitPos, 0.5f)
            .OnComplete(() => {
                transform.parent.gameObject.SetActive(false);
                complete?.Invoke();
                });
    }

    /// <summary>
    /// 播放小手的弹动动画
    /// </summary>
    private void OnTipsTween()
    {
        // The guard keeps a second breathing loop from stacking on the parent while one is already
        // playing.
        if (twennTips != null && twennTips.IsPlaying())
        {
            return;
        }
        twennTips = TweenEffect.BreatheLoopTweenEffect(transform.parent, 0.3f, 0.2f, 1.1f, 1f);
    }

    #region 开始和结束拖拽的动画
    /// <summary>
    /// 关闭提示小手
    /// </summary>
    private void OnCloseTipsTween()
    {
        if (twennTips != null && twennTips.IsPlaying())
        {
            twennTips.Kill();
        }
        // A loop killed mid-cycle can leave the parent scaled anywhere between 1 and 1.1, so the
        // scale is set back to 1 explicitly.
        transform.parent.localScale = Vector3.one;
    }
    #endregion

    #region 拖拽实现

    /// <summary>
    /// <para>开始拖拽 </para>
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if(canDrop == false)
        {
            return;
        }
        // After the base drag start, raycasting on the image is switched off so the pointer
        // raycast at release reports what lies under the item rather than the item itself.
        base.OnBeginDrag(eventData);
        //能触发碰撞的前提是这个为false
        img_Food.raycastTarget = false;
        //关闭提示
        if (needShowFingerTips)
        {
            // The own hint is hidden only when this item shows one; the external hide callback
            // fires either way so hints owned elsewhere also disappear.
            ShowFingerTips = false;
        }
        Event_OnHidleDropFingerTips?.Invoke();
        //回调事件
        Event_OnDropStart?.Invoke();
    }

    /// <summary>
    /// <para>正在拖拽 </para>
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnDrag(PointerEventData eventData)
    {
        if (canDrop == false)
        {
            return;
        }
        base.OnDrag(eventData);
        Event_OnDrop?.Invoke();
    }

    /// <summary>
    /// <para>结束拖拽 </para>
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (canDrop == false)
        {
            return;
        }
        // Success requires the topmost raycast hit at release to carry exactly currentJudgeTag; no
        // hit or any other tag sends the image back through Return.
        base.OnEndDrag(eventData);
        //检测碰撞目标
        if (eventData.pointerCurrentRaycast.gameObject == null || eventData.pointerCurrentRaycast.gameObject.tag != currentJudgeTag)
        {
            //碰撞失败,回归原位
            Return();
        }
        else
        {
            //碰撞成功
            //关闭提示
            if (needShowFingerTips)
            {
                ShowFingerTips = false;
            }
            //回调事件
            if (finshHidleItem)
            {
                // With finshHidleItem the item is locked and hidden before the callbacks below
                // run; otherwise it stays active.
                canDrop = false;
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
            // With needLevel, the sprite callback gets DropEndPos at once and collisionTargetEvent
            // waits for the parent's 0.5 s slide out; without it, the image snaps home and both
            // callbacks fire in the same frame.
            if (needLevel)
            {
                //改变图片
                changeSpriteEvent?.Invoke(curentStepData, DropEndPos);
                //自己走吧
                OnPlateLevelTween(() =>
                {
                    collisionTargetEvent?.Invoke();
                });
            }
            else
            {
                transform.localPosition = self_InitPos;
                changeSpriteEvent?.Invoke(curentStepData, DropEndPos);
                collisionTargetEvent?.Invoke();
            }
        }
        //开启碰撞
        img_Food.raycastTarget = true;
        // Raycasting is restored and the end callback fires for both the matched and the missed
        // drop.
        Event_OnDropEnd?.Invoke();
    }

    /// <summary>
    /// 回归原位
    /// </summary>
    private void Return()
    {
        // The hint is re-shown only after the 0.2 s move home finishes, so it starts from the rest
        // position, and the scale then eases back to 1 over 0.15 s.
        transform.DOLocalMove(self_InitPos, 0.2f).OnComplete(() =>
        {
            //拖拽失败显示指导
            if (needShowFingerTips)
            {
                ShowFingerTips = true;
            }
            Event_OnShowDropFingerTips?.Invoke();
            transform.DOScale(Vector3.one, 0.15f);
        });
    }

    #endregion

    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClose()
    {
        //不显示指引
        needShowFingerTips = false;
        // Closing snaps the parent to its rest position without a tween and hides it, so a later
        // OnPlateEnterTween slides in from the start again.
        transform.parent.localPosition = parent_InitPos;
        transform.parent.gameObject.SetActive(false);
        // The finger hint is closed and the reference cleared, so the next ShowFingerTips fetches
        // a new one from the pool.
        fingerComponent?.OnClose();
        fingerComponent = null;
        OnCloseTipsTween();

        // The breathing tween is forgotten after being stopped, so OnTipsTween's guard starts a
        // new loop next time.
        twennTips = null;
    }
}
