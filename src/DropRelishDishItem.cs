/*
 * Drags a relish image toward an object with a given tag and, once the pointer has passed over
 * that object, plays a pouring sequence that ends with the item flying upward and hiding. SetData
 * picks one of two modes from StepFoodId: Keli items tilt while still held and must stay in drag
 * for limitTimer seconds of pouring, while other items act only on release, snapping to
 * tweenStayTrans, tilting and playing their effect once. Both paths fire event_EffectPlayFinsh and
 * then OnLevelTween, which hides the item and fires event_Level. InitItemInfo caches the rest
 * position and sibling index, SetData resets per-round state, and OnClsoe returns the pooled
 * effect and clears the timer.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 小菜拖拽物体
/// </summary>
public class DropRelishDishItem : DropItemBase
{
    //图片本身
    private RectTransform rect_Self;
    //特效位置
    private Transform trans_Effect;
    //等级目标位置
    private Transform tweenStayTrans;
    //碰撞ture
    private Vector3 eu_YitiRelishTarget = new Vector3(0, 0, 75);
    /// <summary>
    /// These are z-angles in degrees for DOLocalRotate: non-Keli items tilt to 75 on release, Keli
    /// items tilt to 20 + 125 = 145 while pouring.
    /// </summary>
    private Vector3 eu_KeliRelishtarget = new Vector3(0, 0, 20 + 125);
    //碰撞的名称
    private string collisionTargetTag;
    //特效
    private GameObject effect;
    //图片
    private Image img_Self;
    private RectTransform rect_CreateImg;
    //当前数据
    private StepData currentStepData;
    //食物资源数据
    private FoodItemData FoodItemData;
    //初始层级位置
    private int initLayerIndex;
    //初始位置
    private Vector3 initPos;
    //倾斜动画
    private Tween tween_RotateByKeli;
    //几里的特殊处理
    private bool keliRelishIsRotate = false;
    //是否是几里品类
    private bool isKeli { get; set; }
    //限制时间
    private int limitTimer = 2;
    //碰撞
    private bool isCollision = false;
    //拖拽时间计时器
    private float timer;
    //可以拖拽
    public bool CanDrop { get; set; }
    //是否已经在拖拽状态
    public bool InDrop { get; set; }
    //开始计时
    private bool downTimerStart = false;

    #region 各种回调

    //食物开始拖拽 
    private Action event_StarDrop;
    //特效开始播放
    private Action<StepData> event_EffectStart;
    //特效播放完成
    private Action<StepData> event_EffectPlayFinsh;
    //落下到盘子完成
    private Action<StepData> event_Level;
    //手指显示
    public Action Event_ShowFingerTips;
    //隐藏手指
    public Action Evetn_HidleFingerTips;


    #endregion


    #region 初始化

    public override void InitItemInfo()
    {
        base.InitItemInfo();
        rect_Self = GetComponent<RectTransform>();
        // The rest position and sibling index are read once here; SetData, OnEndDrag and
        // OnLevelTween restore both, so the item always comes back to this spot and draw order.
        initPos = transform.localPosition;
        img_Self = transform.GetComponent<Image>();
        trans_Effect = transform.Find("Effect");
        //用来做层级对调的
        initLayerIndex = transform.GetSiblingIndex();
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="stepdata"></param>
    public void SetData(StepData stepdata, Transform tweenstaytrans, string targettag, Action startDropBegan,
        Action<StepData> effectStartPlay = null,
        Action<StepData> effectPlayFinsh = null,
        Action<StepData> levelcomplete = null)
    {
        // Every per-drag flag is cleared so a reused item starts a new round unlocked from any
        // previous pour state.
        InDrop = false;
        downTimerStart = false;
        isCollision = false;
        keliRelishIsRotate = false;
        effect = null;
        //层级位置归位
        transform.SetSiblingIndex(initLayerIndex);
        transform.localPosition = initPos;
        //赋值回调数据
        currentStepData = stepdata;
        tweenStayTrans = tweenstaytrans;
        collisionTargetTag = targettag;
        event_StarDrop = startDropBegan;
        event_EffectStart = effectStartPlay;
        event_EffectPlayFinsh = effectPlayFinsh;
        event_Level = levelcomplete;
        //获取数据
        img_Self.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepdata.StepFoodId);
        img_Self.SetNativeSize();
        //显示内容
        //type=3是几里果酱,其他的都是异体
        isKeli = currentStepData.StepFoodId / 10000 == 3;
        // Integer division selects the mode: 30012 / 10000 = 3 marks a Keli item, while 20001 /
        // 10000 = 2 does not.
        if (isKeli)
        {
            // The effect anchor is placed half the image height above the pivot, so a 120-high
            // image gets y = 60.
            trans_Effect.localPosition = new Vector3(0, rect_Self.sizeDelta.y / 2, 0);
        }
        else
        {
            //吐司的特殊处理
            if(currentStepData.StepFoodId == 20001)
            {
                // Id 20001 gets the same top offset; every other non-Keli id gets a third left and
                // a third up, so 90x120 gives (-30, 40).
                trans_Effect.localPosition = new Vector3(0, rect_Self.sizeDelta.y / 2, 0);
            }
            else
            {
                //鸡蛋沙拉的处理
                trans_Effect.localPosition = new Vector3(rect_Self.sizeDelta.x / -3, rect_Self.sizeDelta.y / 3, 0);
            }
        }
        img_Self.raycastTarget = true;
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
        //能触发碰撞的前提是这个为false
        img_Self.raycastTarget = false;
        //层级调整到最高
        InDrop = true;
        // Using childCount as the index moves the item to the end of its siblings, so it draws
        // above them while held; the saved index restores it afterwards.
        transform.SetSiblingIndex(transform.parent.childCount);
        //隐藏手指
        Evetn_HidleFingerTips?.Invoke();
        //开始进行拖拽了
        event_StarDrop?.Invoke();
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
        // isCollision latches true on the first drag frame whose topmost hit carries the target
        // tag and stays true even if the pointer leaves, until OnEndDrag clears it.
        base.OnDrag(eventData);

        //碰撞检测
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            //碰撞几里盘子
            if (eventData.pointerCurrentRaycast.gameObject.tag == collisionTargetTag)
            {
                isCollision = true;
            }
        }

        //果酱的处理
        if (isCollision)
        {
            // Only Keli items act during the drag; other items just record the contact here and
            // respond on release.
            if (isKeli)
            {
                if (!keliRelishIsRotate)
                {
                    // The flag makes the 0.8 s tilt start once per drag; the pour timer, the
                    // effect (reused if already created) and the pour sound start only when the
                    // tilt completes.
                    keliRelishIsRotate = true;
                    tween_RotateByKeli = transform.DOLocalRotate(eu_KeliRelishtarget, 0.8f, RotateMode.Fast).OnComplete(() => {
                        downTimerStart = true;
                        if (effect != null)
                        {
                            effect.SetActive(true);
                        }
                        else
                        {
                            ShowEffect();
                        }
                        //播放倒入的声音
                        SoundSystem.PlaySound_Reish(13);
                    });
                }
                if (downTimerStart)
                {
                    // The timer advances by frame time only in frames that deliver a drag event,
                    // so it grows while the pointer keeps moving; with limitTimer 2, pouring ends
                    // after 2 s of such frames.
                    timer += Time.deltaTime;
                    if (timer >= limitTimer)
                    {
                        //计时重新归零
                        timer = 0;
                        downTimerStart = false;
                        // Locking here makes this drag's OnEndDrag return early, so all cleanup
                        // for a finished pour happens in this branch.
                        CanDrop = false;
                        if(tween_RotateByKeli != null)
                        {
                            tween_RotateByKeli.Kill();
                        }

                        //添加到盘子的走着
                        transform.SetSiblingIndex(initLayerIndex);
                        if (effect != null)
                        {
                            // The effect is hidden and handed back to the effect pool, and the
                            // reference is cleared so a later pour creates a fresh one.
                            effect.gameObject.SetActive(false);
                            Game.Scene.GetComponent<EffectComponent>().InputPool(effect);
                            effect = null;
                        }

                        SoundSystem.StopSoundPlay_Relish();
                        //回正
                        transform.DOLocalRotate(Vector3.zero, 0.8f, RotateMode.Fast).OnComplete(() =>
                        {
                            event_EffectPlayFinsh?.Invoke(currentStepData);
                            OnLevelTween();
                        });
                        // Returning stops this drag event from doing anything further once the
                        // pour is complete.
                        return;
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
        //层级位置归位
        transform.SetSiblingIndex(initLayerIndex);

        // A Keli release before completion stops the sound and the tilt and resets the pour flags,
        // so the next drag tilts and times again.
        if (isKeli)
        {
            SoundSystem.StopSoundPlay_Relish();

            keliRelishIsRotate = false;
            downTimerStart = false;
            //回正
            if (tween_RotateByKeli != null)
            {
                tween_RotateByKeli.Kill();
            }
            // The timer is not cleared here, so time poured in an abandoned drag counts toward the
            // next drag until OnClsoe resets it.
            if (timer < limitTimer)
            {
                if (effect != null)
                {
                    // The effect is only hidden, not pooled, so the next completed tilt
                    // reactivates the same object.
                    effect.SetActive(false);
                }
                if (isCollision) //碰撞走回去的逻辑
                {
                    // A tilted item first rotates upright over 0.2 s and only then moves home.
                    transform.DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() =>
                    {
                        OnReturnTween();
                    });
                }
                else
                {
                    OnReturnTween();
                }
            }
        }
        else
        {
            if (isCollision)
            {
                //到盘子的内容本身是很正常的
                CanDrop = false;
                // A non-Keli item that touched the target locks dragging, snaps to tweenStayTrans
                // in world space, and tilts to 75 before the sound and effect start.
                transform.position = tweenStayTrans.position;
                transform.DOLocalRotate(eu_YitiRelishTarget, 0.8f, RotateMode.Fast).OnComplete(() =>
                {
                    if (currentStepData.StepFoodId == 20001)
                    {
                        SoundSystem.PlaySound(41);
                    }
                    else
                    {
                        SoundSystem.PlaySound(14);
                    }
                    
                    // The effect's completion callback, or an immediate call when no effect is
                    // configured, pools the effect, fires the finish callback and starts the
                    // fly-off.
                    ShowEffect(() =>
                    {
                        SoundSystem.StopSoundPlay_Relish();
                        if (effect != null)
                        {
                            Game.Scene.GetComponent<EffectComponent>().InputPool(effect);
                            effect = null;
                        }
                        //回调播放完成的
                        event_EffectPlayFinsh?.Invoke(currentStepData);
                        OnLevelTween();

                    });
                });
            }
            else
            {
                OnReturnTween();
            }
        }
        // Both flags reset after either branch, so the next drag must touch the target again to
        // count.
        InDrop = false;
        isCollision = false;
        //结束拖拽了开启碰撞
        img_Self.raycastTarget = true;
    }

    /// <summary>
    /// 添加到盘子的行为
    /// </summary>
    private void OnLevelTween()
    {
        //回正
        transform.localEulerAngles = Vector3.zero;
        // The item moves its local y to Screen.height over 1.2 s (1920 on a 1920-pixel-high
        // screen) and is hidden at rest position before event_Level fires.
        transform.DOLocalMoveY(Screen.height, 1.2f).OnComplete(() =>
        {
            //发送层级更改完成目标
            gameObject.SetActive(false);
            transform.localPosition = initPos;
            event_Level?.Invoke(currentStepData);
        });
    }

    /// <summary>
    /// 回正
    /// </summary>
    private void OnReturnTween()
    {
        //回正
        transform.DOLocalMove(initPos, 0.2f).OnComplete(() =>
        {
            // The scale eases back to 1 and the finger hint returns only after the item reaches
            // its rest position.
            transform.DOScale(Vector3.one, 0.15f);
            //显示手指提示
            Event_ShowFingerTips?.Invoke();
        });
    }


    #endregion

    /// <summary>
    /// 显示特效
    /// </summary>
    private void ShowEffect(Action complete = null)
    {
        // Starting the effect hides the finger hint and notifies listeners before the effect data
        // is looked up.
        Evetn_HidleFingerTips?.Invoke();
        event_EffectStart?.Invoke(currentStepData);


        FoodItemData = null;
        FoodItemData = ReadExcelHelper.Instacne.GetFoodItemDataById(currentStepData.StepFoodId);
        //获取资源
        if (!string.IsNullOrEmpty(FoodItemData.effect))
        {
            // The effect is loaded by prefixing the configured name and is parented to
            // trans_Effect; complete is handed to the effect system, so the caller's continuation
            // runs when that system finishes the effect.
            string effectName = "Effect/" + FoodItemData.effect;
            effect = Game.Scene.GetComponent<EffectComponent>().ShowEffect(effectName, trans_Effect, 3.5f, complete, 1f, -50f, true);
        }
        else
        {
            // With no effect configured, the miss is logged and complete runs at once so the pour
            // sequence still finishes.
            Log.LogErr(string.Format("没有找到特效....{0}", currentStepData.StepFoodId));
            complete?.Invoke();
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClsoe()
    {
        // Closing puts the item back at rest upright, returns any live effect to the pool, and
        // zeroes the pour timer so the next round starts from nothing.
        transform.localPosition = initPos;
        transform.localEulerAngles = Vector3.zero;
        //销毁特效资源
        if (effect != null)
        {
            Game.Scene.GetComponent<EffectComponent>().InputPool(effect);
            effect = null;
        }
        timer = 0;
    }

}
