/*
 * Manages the pile of grated pieces and, afterwards, dragging that pile to a target. SetData
 * records the rest position, the mode, the target tag, a piece limit and random placement ranges.
 * Each OnCreateChild call spawns a pooled image with a sprite chosen from the mode and the step
 * data, placed and rotated at random within the ranges, until limitCount pieces exist; at that
 * point Event_SignStepEnd fires with the step. StartDrop then enables dragging with a finger hint
 * between the given points. A drop on an object with tag_Target raises Event_DropEnd and resets
 * through OnClose, and any other drop tweens back. OnClose returns the pieces to the pool and
 * restores the position and flags.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///【Class】:刨丝过程中的子类脚本
///</summary>
public class GraterFoodChildComponent : DropItemBase
{
    /// <summary>
    /// 刨食物结束的回调
    /// </summary>
    public System.Action Event_DropEnd { get; set; }
    /// <summary>
    /// 刨完食物特效结束调用 标记当前步骤完成
    /// </summary>
    public Action<StepData> Event_SignStepEnd { get; set; }
    /// <summary>
    /// 图片特效容器变量
    /// </summary>
    private Transform trans_Effect;
    /// <summary>
    /// 特效缓存
    /// </summary>
    private List<GameObject> effectList = new List<GameObject>();
    /// <summary>
    /// 子物体缓存
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    private Image img_Self;
    //提示相关父级
    private Transform trans_Tips;
    //临时图片
    private Sprite sp_Temp;
    /// <summary>
    /// 图片 x坐标下的最小生成限制
    /// </summary>
    private float min_Pos_X;
    /// <summary>
    /// 图片 x坐标下最大生成限制
    /// </summary>
    private float max_Pos_X;
    /// <summary>
    /// 图片 y坐标下的最小生成限制
    /// </summary>
    private float min_Pos_Y;
    /// <summary>
    /// 图片 y坐标下最大生成限制
    /// </summary>
    private float max_Pos_Y;
    /// <summary>
    /// 图片角度 z坐标下的最小生成限制
    /// </summary>
    private float min_Eu_Z;
    /// <summary>
    /// 图片角度 z坐标下最大生成限制
    /// </summary>
    private float max_Eu_Z;
    /// <summary>
    /// 目标碰撞检测
    /// </summary>
    private string tag_Target;
    /// <summary>
    /// 碎片个数限制
    /// </summary>
    private int limitCount;
    /// <summary>
    /// 原始位置
    /// </summary>
    private Vector3 pos_SelfInit;
    /// <summary>
    /// 动态手指
    /// </summary>
    private FingerComponent fingerComponent;
    /// <summary>
    /// 手指动态终点
    /// </summary>
    private Vector3 pos_FingerTarget;
    /// <summary>
    /// 手指动态起点
    /// </summary>
    private Vector3 pos_FingerInit;
    /// <summary>
    /// 手指拖拽条件
    /// </summary>
    private bool CanDrop { get; set; }
    /// <summary>
    /// 是刨
    /// </summary>
    private bool isGrater { get; set; }
    /// <summary>
    /// 是否显示操作提示手指
    /// </summary>
    private bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                // The finger comes from the pool on the first show and is kept until OnClose
                // releases it.
                if (fingerComponent == null) fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                fingerComponent?.ShowDropTips(this.transform.parent, pos_FingerInit, pos_FingerTarget,3f);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }

    public bool ShowTips
    {
        set
        {
            if (value)
            {
                // Setting the index to childCount moves the tips to the last sibling, so they draw
                // above any spawned pieces.
                trans_Tips?.SetSiblingIndex(transform.childCount);
            }
            trans_Tips?.gameObject.SetActive(value);
        }
    }
    public override void InitItemInfo()
    {
        base.InitItemInfo();
        img_Self = transform.GetComponent<Image>();
        trans_Tips = transform.Find("Img_Tips");
        img_Self.raycastTarget = true;
        trans_Effect = transform.Find("EffectPos");
        // The prefab's starting sprite is kept as the piece image in grater mode when the step has
        // no CreatePic.
        sp_Temp = img_Self.sprite;
        ShowTips = false;       
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(bool isgrater,string targettar,int _limitcount,float minPos_X, float maxPos_X,float minPos_Y, float maxPos_Y,float minEu_Z = 0,float maxEu_Z = 0)
    {
        // The rest position is taken when SetData runs, so the object must already sit where
        // OnReturnTween and OnClose should bring it back.
        pos_SelfInit = transform.localPosition;
        isGrater = isgrater;
        tag_Target = targettar;
        limitCount = _limitcount;
        min_Pos_X = minPos_X; max_Pos_X = maxPos_X; min_Pos_Y = minPos_Y; max_Pos_Y = maxPos_Y; min_Eu_Z = minEu_Z; max_Eu_Z = maxEu_Z;   
    }
    /// <summary>
    /// 开始拖动
    /// </summary>
    public void StartDrop(Vector3 initpos,Vector3 targetPos)
    {
        pos_FingerTarget = targetPos;
        pos_FingerInit = initpos;
        ShowFingerTips = true;
        CanDrop = true;
    }
    /// <summary>
    /// 创建子物体
    /// </summary>
    public void OnCreateChild(StepData stepData)
    {
       // With limitCount 5, the fifth call creates a piece and fires Event_SignStepEnd, and the
       // sixth and later calls return early. A limit of 0 or less creates nothing, and the event
       // never fires.
       if (itemList.Count >= limitCount)
        {
            return;
        }
        GameObject child = OnCreate(stepData);
        itemList.Add(child);
        if (itemList.Count >= limitCount)
        {
            Event_SignStepEnd?.Invoke(stepData);
        }
    }
    /// <summary>
    /// 创建子物体逻辑
    /// </summary>
    /// <returns></returns>
    private GameObject OnCreate(StepData stepData)
    {
        Transform trans_Child = GameObjectPool.GetNewGameObject("UI/Item/Image").transform;
        trans_Child.SetParent(transform);
        // SetParent keeps the world transform by default, so scale is reset to one after
        // parenting.
        trans_Child.localScale = Vector3.one;
        Image img_Child = trans_Child.GetComponent<Image>();
        // A zero picture id means "not set". Grater mode uses CreatePic or the kept sprite; the
        // other mode tries CreatePic, then AfterPic, then the step's food id.
        if (isGrater)
        {
            if (stepData.CreatePic != 0)
            {
                img_Child.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.CreatePic);
            }
            else
            {
                img_Child.sprite = sp_Temp;
            }
        }
        else
        {
            if (stepData.CreatePic != 0)
            {
                img_Child.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.CreatePic);
            }
            else if (stepData.AfterPic != 0)
            {
                img_Child.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.AfterPic);
            }
            else
            {
                img_Child.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.StepFoodId);
            }
        }
        img_Child.SetNativeSize();
        // Pieces ignore raycasts so they do not block the drop test in OnEndDrag.
        img_Child.raycastTarget = false;
        // The local position is random inside the given rectangle, and the z angle lies between
        // the bounds; the default bounds of 0 give no rotation.
        trans_Child.localPosition = RandomHelper.Random2DPostion(min_Pos_X, max_Pos_X, min_Pos_Y, max_Pos_Y);
        trans_Child.localEulerAngles = RandomHelper.Random2DEulerAngles(min_Eu_Z, max_Eu_Z);
        trans_Child.gameObject.SetActive(true);
        return trans_Child.gameObject;
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (CanDrop == false)
        {
            return;
        }
        base.OnBeginDrag(eventData);
        // Turning off raycast on this image lets pointerCurrentRaycast report the object
        // underneath at drag end.
        img_Self.raycastTarget = false;
        ShowFingerTips = false;
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (CanDrop == false)
        {
            return;
        }
        base.OnDrag(eventData);
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (CanDrop == false)
        {
            return;
        }
        base.OnEndDrag(eventData);
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            if (eventData.pointerCurrentRaycast.gameObject.tag == tag_Target)
            {
                // The listener runs while the pieces still exist; OnClose then pools them and
                // resets the object.
                Event_DropEnd?.Invoke();
                OnClose();
                
            }
            else
            {
                OnReturnTween();
            }
        }
        else
        {
            OnReturnTween();
        }

        // Raycasting is restored on every path, including after OnClose.
        img_Self.raycastTarget = true;
    }

    private void OnReturnTween()
    {
        transform.DOLocalMove(pos_SelfInit, 0.2f).OnComplete(() =>
        {
            ShowFingerTips = true;
            transform.DOScale(Vector3.one, 0.15f);
        });
    } 

    /// <summary>
    /// 显示特效
    /// </summary>
    /// <param name="effectType"></param>
    public void ShowEffect(string effectType, System.Action complete = null)
    {
        // The spawned effects are kept in effectList under the EffectPos child; the complete
        // callback is passed through.
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByList(effectList, effectType, trans_Effect, 1, 2, complete);
    }
    /// <summary>
    /// 刷新页面关闭
    /// </summary>
    public void OnClose()
    {
        CanDrop = false;
        fingerComponent?.OnClose();
        fingerComponent = null;
        // Pieces go back to the pool before the list is cleared, so the next OnCreateChild counts
        // from zero.
        GameObjectPool.InputPool(itemList);
        transform.localPosition = pos_SelfInit;
        itemList.Clear();
        img_Self.raycastTarget = true;
        ShowTips = false;
    }
}
