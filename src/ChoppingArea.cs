/*
 * Drives the clickable chopping board for one food step. It passes step data to its
 * ChoppingDropItem child and waits for the child to report the last stuffing; then it unlocks the
 * click and shows a guiding finger. A click plays a sound, switches the food to its finished
 * sprite and plays a star effect. When the effect ends, it closes the child and raises Event_Finsh
 * with the stored StepData and StepEndData. SetData must run before ChangeFoodItemSprite so the
 * child has the end data and stuffing count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoppingArea : MonoBehaviour
{
    private RectTransform rect_ChoppingArea;

    private GameObject obj_Tips;

    private Transform trans_Effect;

    private Button btn_CreateFinshEnd;

    /**点击按钮的时候完成动画***/
    private List<GameObject> effectList = new List<GameObject>();
    
    private int stepCount;

    private int currentStepCount;

    /// <summary>
    /// Set only from the child's final-stuffing callback and cleared on click and on close, so each
    /// round can finish only once.
    /// </summary>
    private bool canClick;

    private StepData stepData;

    private StepEndData stepEndData;

    private FingerComponent fingerComponent;

    public Action<StepData, StepEndData> Event_Finsh { get; set; }

    public bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    // Created on first use; OnClose nulls it, so the next show fetches a fresh
                    // finger from the pool.
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger")
                        .GetComponent<FingerComponent>();
                }

                fingerComponent?.ShowClickTips(transform, btn_CreateFinshEnd.transform.position, 0f);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }

    public ChoppingDropItem ChoppingDropItems { get; set; }

    public bool ShowTips
    {
        set { obj_Tips.gameObject.SetActive(value); }
    }

    private void Awake()
    {
        rect_ChoppingArea = transform.GetComponent<RectTransform>();
        trans_Effect = transform.Find("EffectPos");
        btn_CreateFinshEnd = GetComponent<Button>();
        ChoppingDropItems = transform.Find("Img_ChoppingFoodItem").GetComponent<ChoppingDropItem>();
        obj_Tips = transform.Find("Img_Tips").gameObject;
        btn_CreateFinshEnd.onClick.AddListener(OnBtnClick);
        ShowTips = false;
    }


    public void SetData(StepData _stepData, StepEndData _stepEndData,int _stuffingtCount)
    {
        ShowTips = false;
        stepEndData = _stepEndData;
        ChoppingDropItems.ChangeFoodSprite(_stepData,stepEndData,_stuffingtCount);
    }


    public void ChangeFoodItemSprite(StepData _stepData, Action complete = null)
    {
        canClick = false;

        stepData = _stepData;

        // The caller's callback runs after each stuffing except the last; the lambda runs only on
        // the last one, and that is what unlocks the click.
        ChoppingDropItems.ChangeFoodItemSprite(_stepData, complete, () =>
        {
            ShowFingerTips = true;
            canClick = true;
        });
    }
    
    /**点击按钮完成***/
    private void OnBtnClick()
    {
        if (!canClick)
        {
            return;
        }

        // Locked at once so further clicks during the effect cannot raise Event_Finsh a second
        // time.
        canClick = false;

        ShowFingerTips = false;
        OnPackTween(() =>
        {
            // Closing the child zeroes its stuffing counter before listeners start the next step.
            ChoppingDropItems.OnClose();
            Event_Finsh?.Invoke(stepData, stepEndData);
        });
    }

    private void OnPackTween(Action complete = null)
    {
        SoundSystem.PlaySound(38);

        ChoppingDropItems.SetBiaopiToEnd = true;

        Game.Scene.GetComponent<EffectComponent>()
            .ShowEffect_ByList(effectList, "Effect/effect_star", trans_Effect, 1f, 2f, () => { complete?.Invoke(); });
    }

    public void OnClose()
    {
        canClick = false;
        ShowTips = false;
        fingerComponent?.OnClose();
        fingerComponent = null;
        ChoppingDropItems.OnClose();

        Game.Scene.GetComponent<EffectComponent>().InputPool(effectList);
    }
}
