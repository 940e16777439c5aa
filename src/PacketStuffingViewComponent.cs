/*
 * Runs the filling-wrapping screen. SetData splits the step data into seasoning steps (FoodType 2)
 * and steps the player performs, and after a delay OnEnter starts StepMove. StepMove walks
 * index_SignStep through the performed steps. Depending on FoodType, it drives the drag bowl, an
 * egg animation, or a FoodType_Six or FoodType_Seven helper, whose callbacks advance the index and
 * lead back to StepMove through OnBowlFoodItemCollsionTarget or the tray. Each full pass raises
 * cook_Count; when it reaches the first step's Num, the screen plays an effect and hands over to
 * the step-move view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 调料类型包馅料.
/// </summary>
public class PacketStuffingViewComponent : UIBaseComponent
{
    /// <summary>
    /// 要加入的物体.
    /// </summary>
    private Transform tran_Blue;
    /// <summary>
    /// 翻炒后驻留的位置.
    /// </summary>
    private Transform tran_RilishTweenStay;
    /// <summary>
    /// 调料起始位置.
    /// </summary>
    private Transform tran_RelishDishInitPos;
    /// <summary>
    /// 调料动画特效的位置
    /// </summary>
    private Transform trans_Animation_ItemPos;
    /// <summary>
    /// 返回按钮.
    /// </summary>
    private Button btn_Back;
    /// <summary>
    /// 碗在初始时的位置.
    /// </summary>
    private Vector3 pos_BowInit;
    /// <summary>
    /// 目标体出现的位置.
    /// </summary>
    private Vector3 pos_BowlTarget;
    /// <summary>
    /// 放置调料的位置.
    /// </summary>
    private Vector3 pos_RelishTarget;
    /// <summary>
    /// 托盘容器组建.
    /// </summary>
    private TrayContainer TrayContainer;
    /// <summary>
    /// 食材容器.
    /// </summary>
    private ChoppingArea ChoppingArea;
    /// <summary>
    /// 是可拖动食材显示组建.
    /// </summary>
    private DropFoodNeedCreateItem dropFoodNeedCreateItem;
    /// <summary>
    /// 蛋的脚本.
    /// </summary>
    private Animation_Egg egg;

    /// <summary>
    /// 豆沙特效脚本.
    /// </summary>
    private FoodType_Six foodType_Six;
    /// <summary>
    /// 最终食材数据.
    /// </summary>
    private StepEndData stepEndData;
    /// <summary>
    /// 可以拖动的食材流程
    /// </summary>
    private List<StepData> foodItemStepDataList = new List<StepData>();

    /// <summary>
    /// 调料的食材数据.
    /// </summary>
    private List<StepData> relishStepDataList = new List<StepData>();

    /// <summary>
    /// 记录当前数量.
    /// </summary>
    private int cook_Count;

    /// <summary>
    /// 记录上限数量.
    /// </summary>
    private int cook_LimitCoumt;

    /// <summary>
    /// 当前的标示.
    /// </summary>
    private int index_SignStep;

    /// <summary>
    /// 七相关工具.
    /// </summary>
    private FoodType_Seven foodType_Seven;

    /// <summary>
    /// 界面加载时
    /// </summary>
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        tran_Blue = transform.Find("Blue_Bg");
        tran_RilishTweenStay = tran_Blue.Find("RilishTweenStay");
        tran_RelishDishInitPos = tran_Blue.Find("RelishDishInitPos");
        trans_Animation_ItemPos = tran_Blue.Find("Animation_ItemPos");

        btn_Back = tran_Blue.Find("Btn_Back").GetComponent<Button>();
        // The bowl's start and target positions are read once here and reused for every bowl tween
        // and by OnClose.
        pos_BowInit = tran_Blue.Find("Bowl").localPosition;
        pos_BowlTarget = tran_Blue.Find("BowlTargetPos").localPosition;
        pos_RelishTarget = tran_Blue.Find("RelishDishTargetPos").localPosition;
        TrayContainer = tran_Blue.Find("Tray").GetComponent<TrayContainer>();
        ChoppingArea = tran_Blue.Find("ChoppingArea").GetComponent<ChoppingArea>();
        dropFoodNeedCreateItem = tran_Blue.Find("Bowl").Find("Img_Foood").GetComponent<DropFoodNeedCreateItem>();
        btn_Back.onClick.AddListener(OnBackBtnClick);

        // Dragging shows the chopping-area tips, and releasing hides them.
        dropFoodNeedCreateItem.Event_OnDropStart = a => { ChoppingArea.ShowTips = true; };
        dropFoodNeedCreateItem.Event_OnDropEnd = () => { ChoppingArea.ShowTips = false; };
        dropFoodNeedCreateItem.Event_OnCollision = (stepData, pos) =>
        {
            // Dropping is turned off before the collided step is applied.
            dropFoodNeedCreateItem.Candrop = false;
            OnBowlFoodItemCollsionTarget(stepData, pos);
        };

        // ChoppingArea reports a finished item through this callback, which places the item on the
        // tray and moves on.
        ChoppingArea.Event_Finsh = OnTrayContainCreateItem;

    }

    /// <summary>
    /// 设置数据.
    /// </summary>
    public void SetData(List<StepData> stepDatas, StepEndData _stepEndData)
    {
        // Lists and counters are reset so SetData can be called again for a new dish.
        foodItemStepDataList.Clear();
        relishStepDataList.Clear();
        stepEndData = _stepEndData;
        cook_Count = 0;
        index_SignStep = 0;
        for (int i = 0; i < stepDatas.Count; i++)
        {
            //筛选掉调料的食材
            if (stepDatas[i].FoodType == 2)
            {
                // FoodType 2 steps go to relishStepDataList; every other type is played by
                // StepMove.
                relishStepDataList.Add(stepDatas[i]);
            }
            else
            {
                foodItemStepDataList.Add(stepDatas[i]);
            }
        }
        // If every step is seasoning, the tray, ChoppingArea and cook_LimitCoumt are left
        // untouched.
        if (foodItemStepDataList.Count > 0)
        {
            // The first performed step's Num sets both the tray's layout limit and how many passes
            // StepMove makes.
            TrayContainer.SetData(foodItemStepDataList[0].Num);
            ChoppingArea.SetData(foodItemStepDataList[0], stepEndData, foodItemStepDataList.Count);
            cook_LimitCoumt = foodItemStepDataList[0].Num;
        }
        LoadingSystem.CloseLoading(1.5f);
        // OnEnter is invoked by its name as a string after 2.5 seconds, so renaming the method
        // breaks this call.
        Invoke("OnEnter", 2.5f);
    }

    /// <summary>
    /// 进入执行方法.
    /// </summary>
    private void OnEnter()
    {
        StepMove();
        ChinaBannerControl.Instance.ShowBanner();
    }

    /// <summary>
    /// 食材的顺序方法.
    /// </summary>
    private void StepMove()
    {
        // Moving past the last step completes one pass: the index wraps to zero and cook_Count
        // grows by one.
        if (index_SignStep >= foodItemStepDataList.Count)
        {
            index_SignStep = 0;
            cook_Count += 1;
            // Two performed steps with Num 3 finish after the third pass, when cook_Count reaches
            // 3. A Num of 0 or 1 finishes after the first pass.
            if (cook_Count >= cook_LimitCoumt)
            {
                OnFinsh();
                return;
            }
            // Starts the next pass at index 0 immediately.
            StepMove();
        }
        else
        {
            var stepData = foodItemStepDataList[index_SignStep];
            ChoppingArea.ChoppingDropItems.Show = true;
            // Only FoodType 1, 5, 6 and 7 are handled. Any other type only shows the drop items
            // and leaves the index where it is.
            switch (stepData.FoodType)
            {
                //1)流程1.包
                case 1:
                    //1.1设置需要拖动的食材
                    if (dropFoodNeedCreateItem.CurrentStepData != null && dropFoodNeedCreateItem.CurrentStepData.Id != stepData.Id)
                    {
                        // When the bowl holds a different step, it first tweens toward pos_BowInit
                        // and is then brought to pos_BowlTarget with the new data. A null current
                        // step takes the shorter else branch.
                        dropFoodNeedCreateItem.SetData(stepData, "ChoppingArea");
                        //1.2移动此时碗到指定位置
                        dropFoodNeedCreateItem.OnMoveTween(false, pos_BowInit, ChoppingArea.transform.position, () =>
                        {
                            //1.3碗回来
                            dropFoodNeedCreateItem.OnMoveTween(true, pos_BowlTarget, ChoppingArea.transform.position, () =>
                            {
                                // The index advances once the bowl is back, before any drop. A
                                // later collision reaches StepMove through
                                // OnBowlFoodItemCollsionTarget.
                                index_SignStep += 1;
                            });
                        });
                    }
                    else
                    {
                        // Same step or no previous step: the data is set and the bowl only tweens
                        // in.
                        dropFoodNeedCreateItem.SetData(stepData, "ChoppingArea");
                        //1.2碗回来
                        dropFoodNeedCreateItem.OnMoveTween(true, pos_BowlTarget, ChoppingArea.transform.position, () =>
                        {
                            index_SignStep += 1;
                        });
                    }
                    break;
                //2)流程5.打鸡蛋
                case 5:
                    Log.LogErr("打鸡蛋.........");
                    // Each time this step runs, a new egg is loaded, and the field keeps only the
                    // latest one.
                    egg = LoadObjectHelper.LoadUIItemByType("UI/Animation_Item/Animation_Egg", Vector3.zero).GetComponent<Animation_Egg>();
                    egg.Event_AnimationComplete = (data, pos) =>
                    {
                        // The index advances before the egg result is applied, so the StepMove
                        // reached through OnBowlFoodItemCollsionTarget sees the next step.
                        index_SignStep += 1;
                        OnBowlFoodItemCollsionTarget(data, pos);
                    };
                    egg.SetData(stepData, trans_Animation_ItemPos, Vector3.zero, Vector3.zero, false);
                    break;
                //3)流程6.豆沙
                case 6:
                    // The FoodType_Six helper comes from the pool; OnClose closes it only if it
                    // was created.
                    foodType_Six = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Six").GetComponent<FoodType_Six>();
                    foodType_Six.Event_FinshComplete = data =>
                    {
                        ChoppingArea.ShowTips = false;
                        index_SignStep += 1;
                        // Handled like a bowl drop; the zero position is not read by
                        // OnBowlFoodItemCollsionTarget.
                        OnBowlFoodItemCollsionTarget(data, Vector3.zero);
                    };
                    // The bowl tweens toward its start position first, and the helper is set up
                    // only when that tween ends.
                    dropFoodNeedCreateItem.OnMoveTween(false, pos_BowInit, ChoppingArea.transform.position, () =>
                    {
                        foodType_Six.SetData(stepData, tran_Blue, tran_RelishDishInitPos.localPosition, pos_RelishTarget, ChoppingArea.transform.position, "ChoppingArea", 1f);
                    });
                    break;
                //4)流程7.调色
                case 7:
                    foodType_Seven = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Seven").GetComponent<FoodType_Seven>();
                    // This effect only swaps the chopping-area sprite with no callback, so it does
                    // not move the step on.
                    foodType_Seven.Event_EffectFinsh = data =>
                    {
                        ChoppingArea.ShowTips = false;
                        ChoppingArea.ChangeFoodItemSprite(data,null);
                    };
                    foodType_Seven.Event_Level = () =>
                    {
                        // Only advances the index; StepMove is not called from here.
                        index_SignStep += 1;
                    };
                    dropFoodNeedCreateItem.OnMoveTween(false, pos_BowInit, ChoppingArea.transform.position, () =>
                    {
                        foodType_Seven.SetData(stepData, tran_Blue, tran_RelishDishInitPos.localPosition, pos_RelishTarget, tran_RilishTweenStay.localPosition, ChoppingArea.transform.position, "ChoppingArea");
                    });
                    break;
            }
        }
    }

    /// <summary>
    /// 当碗碰到目的物体时触发.
    /// </summary>
    /// <param name="pos">Position.</param>
    private void OnBowlFoodItemCollsionTarget(StepData stepData, Vector3 pos)
    {
        ChoppingArea.ShowTips = false;
        //音效
        SoundSystem.PlaySound(23);
        // StepMove runs only after ChoppingArea finishes changing the sprite, so each step waits
        // for the previous one.
        ChoppingArea.ChangeFoodItemSprite(stepData, () =>
        {
            StepMove();
        });
    }

    /// <summary>
    /// 当托盘创建食物图片.
    /// </summary>
    private void OnTrayContainCreateItem(StepData stepData, StepEndData stepEndData)
    {
        // TrayContainer invokes this callback at the end of OnCreateFoodItem, so the tray item
        // exists before the drop items are reset and StepMove continues.
        TrayContainer.OnCreateFoodItem(stepData,stepEndData, () =>
        {
            ChoppingArea.ChoppingDropItems.SetBiaopiToInit = true;
            StepMove();
        });
    }

    /// <summary>
    /// 当调料特效开始播放时.
    /// </summary>
    /// <param name="stepData">Step data.</param>
    private void OnRelishEffectStart(StepData stepData)
    {
        Log.LogErr(stepData.StepName + "  的特效开始播放");
    }

    /// <summary>
    /// 当调料特效播放完成时.
    /// </summary>
    /// <param name="stepData">Step data.</param>
    private void OnRelishEffectFinsh(StepData stepData)
    {
        Log.LogErr(stepData.StepName + "  的特效播放完");
    }

    /// <summary>
    /// 返回按钮被点击时.
    /// </summary>
    private void OnBackBtnClick()
    {
        SoundSystem.PlaySound(AudioType.BtnClick);
        // Navigation waits until the button's click effect completes.
        TweenEffect.BtnClickEffect(btn_Back, true, () =>
        {
            LoadingSystem.ShowLoading();
            Game.Scene.GetComponent<UIComponent>().Close("Step&UIPacketStuffing_Panel&Mediu");
            Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
        });
    }

    /// <summary>
    /// 当包馅料完成.
    /// </summary>
    private void OnFinsh()
    {
        Log.LogErr("包馅料完成.............");
        TrayContainer.ShowEffect("Effect/effect_star", () =>
        {
            Game.Scene.GetComponent<UIComponent>().Close("Step&UIPacketStuffing_Panel&Mediu", false);
            // Shows the step-move view and advances it to its next step.
            Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>().StepMoveNext();
        });
    }

    /// <summary>
    /// 界面关闭时.
    /// </summary>
    public override void OnClose()
    {
        ChinaBannerControl.Instance.HidleBanner(true);
        base.OnClose();
        TrayContainer.OnClose();
        ChoppingArea.OnClose();
        dropFoodNeedCreateItem.OnClose();
        // The FoodType_Six and FoodType_Seven helpers exist only if those step types ran, which is
        // why they use null checks.
        foodType_Six?.OnClose();
        foodType_Seven?.OnClose();
        // Img_Foood's parent is the Bowl child, so this puts the bowl back where it stood in
        // InitViewInfo.
        dropFoodNeedCreateItem.transform.parent.localPosition = pos_BowInit;
    }
}
