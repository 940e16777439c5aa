/*
 * Controls the ingredient image during chopping and then while it is dragged to the plate.
 * OnEnterTween loads the step's sprite, passes the image to CutTextureComponent for slicing, sets
 * the image's own alpha to zero, records the child pieces' start positions on the first entry, and
 * slides the item in to x 0. Dragging stays off until StartDrop sets CanDrop and shows a finger
 * hint toward the plate. When a drag ends on an object tagged "Plate", the item resets and raises
 * Event_OnDropEnd with the step; any other drop tweens it back to pos_Stay. OnClose restores the
 * position, the alpha and the child pieces, and hides the object.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///【Class】:切菜时下落的控制脚本
///</summary>
public class DropChopItem :DropItemBase
{
    /// <summary>
    /// 拖入盘子后的回调事件
    /// </summary>
    public  Action<StepData> Event_OnDropEnd { get; set; }
    /// <summary>
    /// 当前图片容器
    /// </summary>
    private Image img_Current;
    /// <summary>
    /// 子物体容器
    /// </summary>
    private Transform[] childs_Trans;
    /// <summary>
    /// 子物体初始位置
    /// </summary>
    private Vector3[] childs_TransInitPos;
    /// <summary>
    /// 是否可以执行拖动
    /// </summary>
    private bool CanDrop = false;
    /// <summary>
    /// 刚进入过度时的位置
    /// </summary>
    private Vector3 initLocalPos;
    /// <summary>
    /// 进入后停留的位置
    /// </summary>
    private Vector3 pos_Stay;
    /// <summary>
    /// 屏幕坐标
    /// </summary>
    private Vector3 vec_MousePos;

    private Color tempColor;
    /// <summary>
    /// 当前步骤数据
    /// </summary>
    private StepData currentStepData;
    /// <summary>
    /// 是否是第一次进入
    /// </summary>
    private bool firstEnter = true;
    /// <summary>
    /// 手指组件
    /// </summary>
    private FingerComponent fingerComponent;
    /// <summary>
    /// 手指提示的终点位置
    /// </summary>
    private Vector3 fingerTargetPos;
    public override void InitItemInfo()
    {
        base.InitItemInfo();
        img_Current = gameObject.GetComponent<Image>();
        // initLocalPos is captured before the object is hidden. pos_Stay keeps its y but uses 0
        // for x and z, matching the x where the enter tween ends.
        initLocalPos = transform.localPosition;
        gameObject.SetActive(false);
        pos_Stay = new Vector3(0, initLocalPos.y, 0);
    }
    /// <summary>
    /// 第一次进入时去加载菜切的每一部分
    /// </summary>
    private void FirstEnterInit()
    {
        // Both arrays are sized from the child count at first entry only, and the loop runs once
        // because firstEnter is cleared afterwards; SetChildSpriteToNull later restores the
        // positions recorded here.
        if(childs_Trans == null)
        {
            childs_Trans = new Transform[img_Current.transform.childCount];
        }
        if(childs_TransInitPos == null)
        {
            childs_TransInitPos = new Vector3[img_Current.transform.childCount];
        }
        for (int i = 0; i < childs_Trans.Length; i++)
        {
            childs_Trans[i] = img_Current.transform.GetChild(i);
            childs_TransInitPos[i] = childs_Trans[i].localPosition;
        }
    }

    public void OnEnterTween(StepData stepData,Action onComplete = null)
    {
        currentStepData = stepData;
        img_Current.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(currentStepData.StepFoodId);
        img_Current.SetNativeSize();
        gameObject.SetActive(true);
        // ChopHorizontal and ChopVertical call the same singleton, so they act on the image passed
        // in here.
        CutTextureComponent.Instan.CutTextture(img_Current, img_Current.sprite.texture);
        tempColor = img_Current.color;
        tempColor.a = 0f;
        img_Current.color = tempColor;
        if (firstEnter)
        {
            // Children are read after the sprite is cut, and only on the first entry.
            FirstEnterInit(); firstEnter = false;
        }
        // Dragging is off during the entry and the whole chopping phase, until StartDrop.
        CanDrop = false;
        EnterTween(onComplete);
    }

    /// <summary>
    /// 启动进入后手指的动态
    /// </summary>
    public void StartDrop(Vector3 fingertargetpos)
    {
        CanDrop = true;
        fingerTargetPos = fingertargetpos;
        ShowFinger = true;
    }
    /// <summary>
    /// 横着切
    /// </summary>
    public void ChopHorizontal(int count)
    {
        CutTextureComponent.Instan.CutByHorizontal(count);
    }
    /// <summary>
    /// 竖着切
    /// </summary>
    public void ChopVertical(int count)
    {
        CutTextureComponent.Instan.CutByVertical(count);
    }

    /// <summary>
    /// 是否显示手指
    /// </summary>
    public bool ShowFinger
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    // The finger comes from the pool once and is reused until OnClose releases it
                    // and clears the field.
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                // The hint runs from the item's current position to the plate target set in
                // StartDrop.
                fingerComponent?.ShowDropTips( this.transform.parent,transform.position, fingerTargetPos,3f);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (CanDrop == false)
        {
            return;
        }
        base.OnBeginDrag(eventData);
        ShowFinger = false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (CanDrop == false)
        {
            return;
        }
        base.OnDrag(eventData);
        // Turning off raycast on the dragged image lets the end-of-drag raycast hit what lies
        // under it, such as the plate, instead of the image itself; it is turned back on at both
        // exits of OnEndDrag.
        if (img_Current.raycastTarget == true)
        {
            img_Current.raycastTarget = false;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (CanDrop == false)
        {
            return;
        }
        base.OnEndDrag(eventData);
        if (eventData != null)
        {
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                if (eventData.pointerCurrentRaycast.gameObject.tag == "Plate")
                {
                    // OnClose runs before the event, so the item is hidden and reset before the
                    // plate starts filling and the next step slides in.
                    OnClose();
                    CanDrop = false;
                    Event_OnDropEnd?.Invoke(currentStepData);
                    img_Current.raycastTarget = true;
                    return;
                }
            }
        }
        // Missed drop: the item tweens back, and the finger hint returns once it arrives.
        Return(() =>
        {
            ShowFinger = true;
        });
        img_Current.raycastTarget = true;
    }
    /// <summary>
    /// 重置子级画布
    /// </summary>
    private void SetChildSpriteToNull()
    {
        // Hides the object and moves the sliced child pieces back to their recorded positions.
        gameObject.SetActive(false);
        for (int i = 0; i < childs_Trans.Length; i++)
        {
            childs_Trans[i].transform.localPosition = childs_TransInitPos[i];
        }
    }

    /// <summary>
    /// 进入动画
    /// </summary>
    /// <param name="onComplete"></param>
    private void EnterTween(Action onComplete = null)
    {
        transform.localPosition = initLocalPos;
        // Only x is animated, over 0.8 seconds, so y stays at the initial height; the completion
        // callback is the caller's chance to continue.
        transform.DOLocalMoveX(0, 0.8f).OnComplete(()=> 
        {
            onComplete?.Invoke();
        });  
    }
    /// <summary>
    /// 返回初始位置
    /// </summary>
    private void Return(Action complete = null)
    {
        // Moves back in 0.2 seconds, then resets scale to one over 0.15 seconds.
        transform.DOLocalMove(pos_Stay, 0.2f).OnComplete(() =>
        {
            transform.DOScale(Vector3.one, 0.15f);
            complete?.Invoke();
        });
    }

    /// <summary>
    /// 刷新界面结束调用
    /// </summary>
    public void OnClose()
    {
        fingerComponent?.OnClose();
        fingerComponent = null;
        transform.localPosition = initLocalPos;
        // Alpha goes back to 1 here, and OnEnterTween sets it to 0 again on the next entry.
        tempColor = img_Current.color;
        tempColor.a = 1;
        img_Current.color = tempColor;
        SetChildSpriteToNull();
    }
}
