/*
 * Runs the vegetable-preparation screen that hosts three sub-games: chopping, grating and peeling.
 * InitViewInfo caches the child references and must run before anything else. SetData then
 * activates the sub-game that matches the step type and gives it the step list and the plate
 * target's world position. The active sub-game calls back into OnPlateEnter and OnPlateLevel to
 * animate and fill the plate, and OnFinsh closes this panel and advances the step-move panel.
 * CurrentViewType is static, so its value is shared and persists, and OnClose reads it to decide
 * which sub-game to reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///【Class】:管理切菜的类 丝，切菜，削皮
///</summary>
public class ChopVegetablesComponent :UIBaseComponent
{
    /// <summary>
    /// Holds the step type id from the last SetData call. Because it is static, it outlives a
    /// single panel instance; an id that matches none of the three step types makes OnClose reset
    /// all three sub-games.
    /// </summary>
    public static int CurrentViewType
    {get;
        set;      
    }
    //延迟时间
    public const float DelayTimer = 2f;

    //拖动食物时相关的父级
    private Transform trans_Blue_Bg;
    //拖动食物停靠的路径
    private Transform trans_PlateTargetPos;
    //返回按钮
    private Button btn_Back;

    private ChoppingComponent choppingComponent;
    private GratringComponent gratringComponent;
    private PeelingComponent peelingComponent;
    private ChopPlate chopPlate;

    //盘子入场坐标
    private Vector3 vec_PlateTargetPos;

    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Blue_Bg = transform.Find("Blue_Bg");
        trans_PlateTargetPos = trans_Blue_Bg.Find("Btn_PlateTargetPos");
        btn_Back = trans_Blue_Bg.Find("Btn_Back").GetComponent<Button>();
        // The local position is kept for the plate's entry tween, while SetData passes the world
        // position of the same transform as the drag and finger destination.
        vec_PlateTargetPos = trans_PlateTargetPos.localPosition;
        chopPlate = trans_Blue_Bg.Find("Btn_Plate").GetComponent<ChopPlate>();
        // DropChopItem.OnEndDrag accepts a drop only when the raycast hit carries the "Plate" tag,
        // so this line makes the plate the drop target.
        chopPlate.tag = "Plate"; //预制体上盘子的Tag（拖放目标）
        choppingComponent = trans_Blue_Bg.Find("Chop").GetComponent<ChoppingComponent>();
        gratringComponent = trans_Blue_Bg.Find("Grater").GetComponent<GratringComponent>();
        peelingComponent = trans_Blue_Bg.Find("Peel").GetComponent<PeelingComponent>();
        btn_Back.onClick.AddListener(OnBackBtnClick);
    }
    /// <summary>
    /// 设置步骤数据 StepData
    /// </summary>
    public void SetData(int stepTypeId,FoodData foodData,List<StepData> stepDatas)
    {
        if(stepDatas == null)
        {
            throw new Exception("切菜界面传入的菜品数据为空.........");  
        }
        // Set before the switch. An id outside the three cases activates no sub-game but still
        // reaches CloseLoading.
        CurrentViewType = stepTypeId;
        switch (CurrentViewType)
        {
            case (int)CookFoodStepType.Chop: //切菜
                gratringComponent.gameObject.SetActive(false);
                peelingComponent.gameObject.SetActive(false);
                choppingComponent.gameObject.SetActive(true);
                // Only chopping receives foodData, which it uses to look up row data; grating and
                // peeling get just the steps and the target position.
                choppingComponent.SetData(stepDatas, foodData, trans_PlateTargetPos.position);
                break;
            case (int)CookFoodStepType.Grater: //刨丝
                peelingComponent.gameObject.SetActive(false);
                choppingComponent.gameObject.SetActive(false);
                gratringComponent.gameObject.SetActive(true);
                gratringComponent.SetData(stepDatas, trans_PlateTargetPos.position);
                break;
            case (int)CookFoodStepType.Peel://削皮
                choppingComponent.gameObject.SetActive(false);
                gratringComponent.gameObject.SetActive(false);
                peelingComponent.gameObject.SetActive(true);
                peelingComponent.SetData(stepDatas, trans_PlateTargetPos.position);
                break;
        }
        LoadingSystem.CloseLoading(2f, 1);
    }
    /// <summary>
    /// 菜切好了盘子入场
    /// </summary>
    public void OnPlateEnter(Action complete = null)
    {
        chopPlate.OnEnterTween(vec_PlateTargetPos, complete);
    }
    /// <summary>
    /// 将菜品放进盘子
    /// </summary>
    public void OnPlateLevel(StepData stepData,Action complete = null)
    {
        chopPlate.OnSetPlateFoodItemData(stepData, complete);
    }
    /// <summary>
    /// 菜食物切菜结束
    /// </summary>
    public void OnFinsh()
    {
        Log.LogErr("切菜完成........");
        // Closes this panel by its UI key, then shows the step-move panel and moves it to the next
        // step.
        Game.Scene.GetComponent<UIComponent>().Close("Step&ChopVegetables_Panel&Mediu", false);
        Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>().StepMoveNext();
    }

    private void OnBackBtnClick()
    {
        SoundSystem.PlaySound(AudioType.BtnClick);
        // The button effect plays first; loading, closing and returning to the main view happen in
        // its completion callback.
        TweenEffect.BtnClickEffect(btn_Back,true,() => 
        {
            LoadingSystem.ShowLoading(1, true);
            Game.Scene.GetComponent<UIComponent>().Close("Step&ChopVegetables_Panel&Mediu",true);
            Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
        });

    }

    public override void OnClose()
    {
        ChinaBannerControl.Instance.HidleBanner(true);
        base.OnClose();
        // The plate is reset before the sub-game that was active.
        chopPlate?.OnClose();
        // Only the sub-game recorded in CurrentViewType is reset, so the others keep whatever
        // state they had.
        switch (CurrentViewType)
        {
            case (int)CookFoodStepType.Chop:
                choppingComponent.OnClose();
                break;
            case (int)CookFoodStepType.Grater:
                gratringComponent.OnClose();
                break;
            case (int)CookFoodStepType.Peel:
                peelingComponent.OnClose();
                break;
            default:
                choppingComponent.OnClose();
                gratringComponent.OnClose();
                peelingComponent.OnClose();
                break;
        }

    }
}
