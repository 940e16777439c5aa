/*
 * Runs two draggable condiment dishes. Each dish slides from a start spot to a target spot, gives
 * each ingredient slot its StepData, and slides back out once the slots are used up.
 * Five_RelishDishItem shows up to five slots at once. Three_RelishDishItem shows three at a time
 * and pages through longer lists in batches. SetData copies the step list, places the dish next to
 * a reference transform, binds the slot components and starts the slide-in. Each slot reports drag
 * start and departure through callbacks, which lock or unlock the other slots and count progress;
 * a pooled finger hint appears after the slide-in, and OnClose tears everything down and pools the
 * object.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Five-slot dish. All slots share one drag lock, and the dish leaves after as many departures as
/// there are step entries.
/// </summary>
public class Five_RelishDishItem
    : MonoBehaviour
{
    #region Private Field.
    /// <summary>
    /// 移入点的transform.
    /// </summary>
    private Transform trans_Tweenstay;
    /// <summary>
    /// 初始位置.
    /// </summary>
    private Vector3 pos_InitPos;
    /// <summary>
    /// 移入稳定的位置..
    /// </summary>
    private Vector3 pos_Target;

    /// <summary>
    /// 移入指定的target.
    /// </summary>
    /// <value>The tag_ target.</value>
    /// 目标Tag.
    private string tag_Target;
    /// <summary>
    /// 已经完成的数量.
    /// </summary>
    private int finshCount = 0;

    //手指动画要停止的位置.
    private Vector3 pos_FingerTarget;
    //手指组件
    private FingerComponent fingerComponent = null;
    #endregion

    #region Property
    /// <summary>
    /// Copy of the list given to SetData. Slot i is bound to entry i, and Count sets how many
    /// departures end the dish. It is cleared after the slide-out and on close.
    /// </summary>
    List<StepData> currentStepDatas = new List<StepData>();
    /// <summary>
    /// 5个食材的组件.
    /// </summary>
    private DropRelishDishItem[] relistItems = new DropRelishDishItem[5];

    /// <summary>
    /// 提示手指
    /// </summary>
    public bool ShowFingerTips
    {
        // Write-only. True fetches a finger hint from the pool on first use and keeps it, then
        // plays a drag hint from the dish's world position toward pos_FingerTarget. False only
        // hides the hint, and the instance is kept until OnClose.
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                fingerComponent?.ShowDropTips(this.transform, this.transform.position, pos_FingerTarget, 3f);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }

    /// <summary>
    /// 单个特效开始的事件.
    /// </summary>
    /// <value>The event_ effect start.</value>
    public Action<StepData> Event_EffectStart { get; set; }

    /// <summary>
    /// 单个特效结束的事件.
    /// </summary>
    /// <value>The event_ effect finsh.</value>
    public Action<StepData> Event_EffectFinsh { get; set; }
    /// <summary>
    /// 移出完毕的时间.
    /// </summary>
    /// <value>The event_ step finsh.</value>
    public Action Event_StepFinsh { get; set; }
    #endregion

    #region Unity Function.
    public void Awake()
    {
        for (int i = 0; i < relistItems.Length; i++)
        {
            // Slots are found by the child names Relish_Pos1 to Relish_Pos5, so the prefab needs
            // these five children, each with a DropRelishDishItem.
            relistItems[i] = this.transform.Find(string.Format("Relish_Pos{0}", i + 1)).GetComponent<DropRelishDishItem>();
            // Any slot can hide the shared finger hint through this callback.
            relistItems[i].Evetn_HidleFingerTips = () => { ShowFingerTips = false; };
            relistItems[i].InitItemInfo();
        }

        // The dish starts hidden; OnEnterTween turns it on again when SetData runs.
        this.gameObject.SetActive(false);
    }
    #endregion

    #region Custom Function.

    /// <summary>
    /// 设置数据.
    /// </summary>
    /// <param name="stepdatas">Stepdatas.</param>
    /// <param name="targetpos">Targetpos.</param>
    /// <param name="fingertargetPos">Fingertarget position.</param>
    /// <param name="targettag">Targettag.</param>
    /// <param name="tweenstaytrans">Tweenstaytrans.</param>
    /// <param name="initTransfrom">Init transfrom.</param>
    /// <param name="parent">Parent.</param>
    public void SetData(List<StepData> stepdatas,
                        Vector3 targetpos,
                        Vector3 fingertargetPos,
                        string targettag,
                        Transform tweenstaytrans,
                        Transform initTransfrom,
                        Transform parent)
    {
        // Entries are copied, so later changes to the caller's list do not reach the dish.
        currentStepDatas.Clear();
        currentStepDatas.AddRange(stepdatas);
        pos_FingerTarget = fingertargetPos;

        // The dish is reparented first so the local position copied from initTransfrom is in the
        // same parent space, and the scale is reset to one after the parent change.
        this.transform.SetParent(parent);
        this.transform.localPosition = initTransfrom.localPosition;
        this.transform.localScale = Vector3.one;

        // Placing it right after initTransfrom among its siblings makes it draw above that
        // transform in a UI hierarchy.
        this.transform.SetSiblingIndex(initTransfrom.GetSiblingIndex() + 1);
        trans_Tweenstay = tweenstaytrans;
        // The start point is stored because OnLevelTween slides back to it.
        pos_InitPos = this.transform.localPosition;
        pos_Target = targetpos;
        tag_Target = targettag;

        // Progress resets for each new list. SetItemData must run last because it binds the fields
        // set above into the slots and starts the slide-in.
        finshCount = 0;
        SetItemData();
    }
    /// <summary>
    ///  位置数据.
    /// </summary>
    void SetItemData()
    {
        for (int i = 0; i < relistItems.Length; i++)
        {
            if (i < currentStepDatas.Count)
            {
                // The event delegates are passed by value here. Event_EffectStart and
                // Event_EffectFinsh must therefore be assigned before SetData; setting them later
                // does not reach slots that are already bound.
                relistItems[i].SetData(currentStepDatas[i],
                                       trans_Tweenstay,
                                       tag_Target,
                                       OnItemDropBegan,
                                       Event_EffectStart,
                                       Event_EffectFinsh,
                                       OnItemLevel);
                relistItems[i].gameObject.SetActive(true);
            }
            else
            {
                // Slots beyond the list are hidden. With three entries, slots 4 and 5 stay off,
                // and SetShowItemCanDrop skips them.
                relistItems[i].gameObject.SetActive(false);
            }
        }

        OnEnterTween();
    }
    /// <summary>
    /// 其中一个种类的食物移出完毕.
    /// </summary>
    /// <param name="itemStepData"></param>
    void OnItemLevel(StepData itemStepData)
    {
        // A departure with null data is ignored and not counted.
        if (itemStepData != null)
        {
            // finshCount counts earlier departures, so the last departure ends the dish. With
            // three entries, the first two raise finshCount to 1 and 2, and the third sees 2 >= 2
            // and starts the slide-out.
            if (finshCount >= currentStepDatas.Count - 1)
            {
                OnLevelTween();
            }
            else
            {
                // On any earlier departure, the waiting slots are unlocked again, because
                // OnItemDropBegan locked them when this slot's drag began.
                SetShowItemCanDrop(true);
                finshCount += 1;
            }
        }
    }
    /// <summary>
    /// 当其中某个item在拖拽时,其余的Item不能拖放.
    /// </summary>
    void OnItemDropBegan()
    {
        // A slot calls this when its drag starts. The dragged slot itself is left alone because it
        // is InDrop.
        SetShowItemCanDrop(false);
    }


    void SetShowItemCanDrop(bool canDrop)
    {
        for (int i = 0; i < relistItems.Length; i++)
        {
            // Only active slots that are not mid-drag change. A dragged slot keeps its own flag,
            // and hidden slots never become draggable.
            if (relistItems[i].gameObject != null && relistItems[i].gameObject.activeSelf && !relistItems[i].InDrop)
            {
                relistItems[i].CanDrop = canDrop;
            }
        }
    }
    #region Move And Level Action.

    /// <summary>
    /// 移入和移出的动画.
    /// </summary>
    void OnEnterTween()
    {
        this.gameObject.SetActive(true);
        // Dropping stays locked during the 0.8 second slide. The hint and the unlock happen only
        // after the dish arrives.
        this.transform.DOLocalMove(pos_Target, 0.8f).OnComplete(() =>
        {
            ShowFingerTips = true;
            SetShowItemCanDrop(true);

        });
    }

    /// <summary>
    /// 移出动画.
    /// </summary>
    void OnLevelTween()
    {
        // Slides back over 0.8 seconds. The finish event fires before the object goes back to the
        // pool, and the step list is cleared last.
        this.transform.DOLocalMove(pos_InitPos, 0.8f).OnComplete(() =>
        {
            Event_StepFinsh?.Invoke();
            GameObjectPool.InputPool(this.gameObject);
            currentStepDatas.Clear();
        });
    }
    #endregion

    /// <summary>
    /// 关闭.
    /// </summary>
    public void OnClose()
    {
        // All idle slots are locked first so no drag can start during teardown.
        SetShowItemCanDrop(false);
        currentStepDatas.Clear();

        ShowFingerTips = false;
        // The finger is closed and released, so the next ShowFingerTips true fetches a new one
        // from the pool.
        fingerComponent?.OnClose();
        fingerComponent = null;
        for (int i = 0; i < relistItems.Length; i++)
        {
            relistItems[i].OnClsoe();
        }

        // The object goes back to the pool at once, with no slide-out and no Event_StepFinsh.
        GameObjectPool.InputPool(this.gameObject);
    }
    #endregion
}

/// <summary>
/// Three-slot dish that pages through a longer step list. After each third departure it slides out,
/// rebinds the next batch into the slots and slides back in.
/// </summary>
public class Three_RelishDishItem : MonoBehaviour
{
    #region Private Field.
    /// <summary>
    /// 移入点的Transfrorm.
    /// </summary>
    private Transform trans_Tweenstay;

    /// <summary>
    /// 当前显示的组件的下标.
    /// </summary>
    private int stepIndex = 0;

    /// <summary>
    /// 初始的位置.
    /// </summary>
    private Vector3 pos_Init;
    /// <summary>
    /// 需要移入的位置.
    /// </summary>
    private Vector3 pos_Target;
    /// <summary>
    /// 目标Tag.
    /// </summary>
    private string tag_Target;

    //手指动画要停止的位置.
    private Vector3 pos_FingerTarget;
    //手指预制体
    private FingerComponent fingerComponent = null;
    #endregion

    #region Property
    /// <summary>
    /// Relishs the dish items.3个食材的组件.
    /// </summary>
    /// <value>The relish dish items.</value>
    DropRelishDishItem[] relisDishItems = new DropRelishDishItem[3];

    /// <summary>
    /// 单个步骤的数据.
    /// </summary>
    /// <value>The step datas.</value>
    List<StepData> stepDatas = new List<StepData>();

    /// <summary>
    /// 这一步的提示手指.
    /// </summary>
    /// <value><c>true</c> if show finger tips; otherwise, <c>false</c>.</value>
    public bool ShowFingerTips
    {
        // Write-only, like the five-slot dish. True fetches the pooled finger on first use and
        // plays the hint toward pos_FingerTarget; false only hides it.
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                fingerComponent?.ShowDropTips(this.transform, this.transform.position, pos_FingerTarget, 3f);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }

    /// <summary>
    /// 单个步骤的食材.
    /// </summary>
    /// <value>The relish data.</value>
    public Action<StepData> Event_ShowEffect { get; set; }
    /// <summary>
    /// 单个步骤的食材特效结束.
    /// </summary>
    /// <value>The event_ effect finsh.</value>
    public Action<StepData> Event_EffectFinsh { get; set; }
    /// <summary>
    /// 所有的完成.
    /// </summary>
    /// <value>The event_ finsh.</value>
    public Action Event_Finsh { get; set; }
    #endregion

    #region Unity Fucntion.
    public void Awake()
    {
        for (int i = 0; i < relisDishItems.Length; i++)
        {
            // Children Relish_Pos1 to Relish_Pos3, each with a DropRelishDishItem, must exist.
            relisDishItems[i] = this.transform.Find(string.Format("Relish_Pos{0}", i + 1)).GetComponent<DropRelishDishItem>();
            relisDishItems[i].Evetn_HidleFingerTips = () => { ShowFingerTips = false; };
            relisDishItems[i].InitItemInfo();
        }

        this.gameObject.SetActive(false);
    }
    #endregion


    #region Custom Function.
    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="stepdatas">Stepdatas.</param>
    /// <param name="targetpos">Targetpos.</param>
    /// <param name="fingertargetPos">Fingertarget position.</param>
    /// <param name="targettag">Targettag.</param>
    /// <param name="tweenstaytrans">Tweenstaytrans.</param>
    /// <param name="initTransfrom">Init transfrom.</param>
    /// <param name="parent">Parent.</param>
    public void SetData(List<StepData> stepdatas,
                        Vector3 targetpos,
                        Vector3 fingertargetPos,
                        string targettag,
                        Transform tweenstaytrans,
                        Transform initTransfrom,
                        Transform parent)
    {
        // stepIndex counts the departures handled so far and also picks the next batch, so it must
        // restart at zero for each list.
        stepIndex = 0;
        stepDatas.Clear();
        stepDatas.AddRange(stepdatas);

        this.transform.SetParent(parent);
        this.transform.localScale = Vector3.one;
        this.transform.localPosition = initTransfrom.localPosition;
        this.transform.SetSiblingIndex(initTransfrom.GetSiblingIndex() + 1);

        pos_Init = this.transform.localPosition;
        pos_Target = targetpos;
        tag_Target = targettag;
        pos_FingerTarget = fingertargetPos;
        trans_Tweenstay = tweenstaytrans;

        // Slot i gets entry i in the first batch, and slots past the end of the list are hidden.
        // With two entries, slot 3 is off.
        for (int i = 0; i < relisDishItems.Length; i++)
        {
            if (i >= stepDatas.Count)
            {
                relisDishItems[i].gameObject.SetActive(false);
            }
            else
            {
                // Delegates are copied into the slots here, so the event properties must be set
                // before SetData.
                relisDishItems[i].SetData(stepDatas[i],
                                          trans_Tweenstay,
                                          tag_Target,
                                          OnItemDropBegan,
                                          Event_ShowEffect,
                                          Event_EffectFinsh,
                                          OnRelishDishItemLevelFinsh);
                relisDishItems[i].gameObject.SetActive(true);
            }
        }

        OnEnter();
    }

    /// <summary>
    /// 单个食材完成.
    /// </summary>
    /// <param name="stepData">Step data.</param>
    void OnRelishDishItemLevelFinsh(StepData stepData)
    {
        // Writes the current index to the error log on every departure.
        Log.LogErr(stepIndex.ToString());
        // This branch handles the last departure. With five entries it fires at stepIndex 4: the
        // dish slides out, raises Event_Finsh, clears the list and returns to the pool.
        if (stepIndex >= stepDatas.Count - 1)
        {
            OnLevel(() =>
            {
                Event_Finsh?.Invoke();
                stepDatas.Clear();
                GameObjectPool.InputPool(this.gameObject);
            });
        }
        else if (stepIndex > 0 && (stepIndex + 1) % relisDishItems.Length == 0)
        {
            OnLevel(() =>
            {
                for (int i = 0; i < relisDishItems.Length; i++)
                {
                    // Slots past the end of the list are hidden in a partial final batch.
                    if (stepIndex + 1 + i >= stepDatas.Count)
                    {
                        relisDishItems[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        relisDishItems[i].SetData(stepDatas[stepIndex + 1 + i],
                                                  trans_Tweenstay,
                                                  tag_Target,
                                                  OnItemDropBegan,
                                                  Event_ShowEffect,
                                                  Event_EffectFinsh,
                                                  OnRelishDishItemLevelFinsh);
                        relisDishItems[i].gameObject.SetActive(true);
                    }
                }

                // stepIndex is raised only after the rebind, because the rebind reads stepIndex +
                // 1 + i as the first new entry.
                stepIndex += 1;
                OnEnter();
            });
        }
        else
        {
            // A mid-batch departure is counted, and the remaining slots that were locked when the
            // drag began are unlocked.
            stepIndex += 1;
            SetShowItemCanDrop(true);
        }
    }
    /// <summary>
    /// 当其中某个item在拖拽时,其余的Item不能拖放.
    /// </summary>
    void OnItemDropBegan()
    {
        SetShowItemCanDrop(false);
    }

    void SetShowItemCanDrop(bool canDrop)
    {
        for (int i = 0; i < relisDishItems.Length; i++)
        {
            if (relisDishItems[i].gameObject != null && relisDishItems[i].gameObject.activeSelf && !relisDishItems[i].InDrop)
            {
                relisDishItems[i].CanDrop = canDrop;
            }
        }
    }

    #region Action

    /// <summary>
    /// 移入的动画.
    /// </summary>
    void OnEnter(Action complete = null)
    {
        this.gameObject.SetActive(true);
        // Slides in over 0.5 seconds and shows the hint on arrival. Dropping is unlocked right
        // after the tween starts, so slots can be dragged during the slide.
        this.transform.DOLocalMove(pos_Target, 0.5f).OnComplete(() =>
        {
            ShowFingerTips = true;
            complete?.Invoke();
        });

        SetShowItemCanDrop(true);
    }

    /// <summary>
    /// 移出的特效.
    /// </summary>
    void OnLevel(Action complete = null)
    {
        // Slides back to the start point over 0.5 seconds, then runs the caller's continuation:
        // either the final cleanup or the next batch.
        this.transform.DOLocalMove(pos_Init, 0.5f).OnComplete(() =>
        {
            complete?.Invoke();
        });
    }
    #endregion

    /// <summary>
    /// 关闭.
    /// </summary>
    public void OnClose()
    {
        // Same teardown as the five-slot dish: lock the slots, clear the list, close the finger
        // and the slots, then pool the object without a slide.
        SetShowItemCanDrop(false);
        stepDatas.Clear();
        ShowFingerTips = false;
        fingerComponent?.OnClose();
        fingerComponent = null;
        for (int i = 0; i < relisDishItems.Length; i++)
        {
            relisDishItems[i].OnClsoe();
        }

        GameObjectPool.InputPool(this.gameObject);
    }
    #endregion
}
