/*
 * Runs a blender stirring step. SetData sorts the incoming steps into relish steps (FoodType 2)
 * and all others, then waits two seconds and starts StepMove. StepMove feeds the non-relish steps
 * one at a time to a plate drag item (type 1) or to a pooled FoodType_Three or FoodType_Seven
 * item. Their callbacks push food into the blender, add the step's Opportunity to the progress
 * slider, advance indexFoodItem and call StepMove again. When the list runs out, the blender's
 * long press starts; blender callbacks then drive the slider until OnFinsh hands control to the
 * step-move panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BlenderStirringViewComponent : UIBaseComponent
{
    private Transform trans_Green;
    private Transform trans_RelishTweenStay;
    private Transform trans_RelishDishInitPos;

    //进度条赛选
    private Slider slider_Progess;
    private Button btn_Back;

    /// <summary>
    /// Non-relish steps in the order they arrived; indexFoodItem points at the next one StepMove
    /// will handle.
    /// </summary>
    private List<StepData> foodItemDatas = new List<StepData>();
    /// <summary>
    /// Steps with FoodType 2, as collected by SetData.
    /// </summary>
    private List<StepData> relishItemDatas = new List<StepData>();

    //index
    private int indexFoodItem = 0;

    /// <summary>
    /// 相对食材的目标位置
    /// </summary>
    private Vector3 vec_RelistTargetPos;
    private Vector3 vec_PlateTargetPos;
    /// <summary>
    /// 碗中放入的食材的数量
    /// </summary>
    private int bowlPushFoodCount = 0;
    /// <summary>
    /// Aspect-based factor that scales the position of RelishTweenStay in InitViewInfo.
    /// </summary>
    private float size;
    private FoodType_Three foodType_Three;
    private FoodType_Seven foodType_Seven;
    private DropPlateFoodItem dropPlateFoodItem;

    private BlenderComponent blenderComponent;

    //缓存
    private StepEndData stepEndData;

    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Green = transform.Find("Green_Bg");
        trans_RelishTweenStay = trans_Green.Find("RelishTweenStay");
        trans_RelishDishInitPos = trans_Green.Find("RelishDishInitPos");
        slider_Progess = transform.Find("Slider").GetComponent<Slider>();

        vec_RelistTargetPos = trans_Green.Find("Pos_RelishDishTarget").localPosition;
        vec_PlateTargetPos = trans_Green.Find("Pos_PlateTarget").localPosition;

        btn_Back = trans_Green.Find("Btn_Back").GetComponent<Button>();

        blenderComponent = trans_Green.Find("Blender").GetComponent<BlenderComponent>();

        // The plate item is initialised before its drop events are assigned below.
        dropPlateFoodItem = trans_Green.Find("Plate_Img").Find("PlateFood_Img").GetComponent<DropPlateFoodItem>();
        dropPlateFoodItem.InitItemInfo();

        btn_Back.onClick.AddListener(OnBackBtnClick);
        // Dragging a plate item starts the blender's push tween, and dropping it closes that tween
        // again.
        dropPlateFoodItem.Event_OnDropStart = () =>
        {
            blenderComponent.OnPushFoodItemTween();
        };
        dropPlateFoodItem.Event_OnDropEnd = () =>
        {
            blenderComponent.OnClosePushFoodItemTween();
        };

        blenderComponent.Event_PressChange = (int value) =>
        {
            slider_Progess.value = value;
        };

        // Each food pushed into the bowl by the blender reports a progress value to
        // OnPushFoodItemInBowlProgessChange.
        blenderComponent.Event_PushFoodItemToBowl = OnPushFoodItemInBowlProgessChange;

        //判断横竖屏
        if (Screen.width > Screen.height)
        {
            size = 1f + (0.4556962f - Screen.height * 1f / Screen.width);
        }
        else
        {
            size = 1f + (0.4556962f - Screen.width * 1f / Screen.height);
        }
        size = 2 - size;
        trans_RelishTweenStay.localPosition = new Vector3(trans_RelishTweenStay.localPosition.x * size, trans_RelishTweenStay.localPosition.y * size, 0);
    }


    //设置进来的数据
    public void SetData(List<StepData> stepDatas, StepEndData _stepEndData)
    {
        // Resets the slider and both lists so a reused view starts clean; indexFoodItem and
        // bowlPushFoodCount are reset in OnClose instead.
        slider_Progess.value = 0f;
        foodItemDatas.Clear();
        relishItemDatas.Clear();

        stepEndData = _stepEndData;

        //装填数据
        for (int i = 0; i < stepDatas.Count; i++)
        {
            // Only type 2 goes to the relish list. Types 1, 3, 7 and any other value go to
            // foodItemDatas, and StepMove acts only on 1, 3 and 7.
            if (stepDatas[i].FoodType == 2)
            {
                relishItemDatas.Add(stepDatas[i]);
            }
            else
            {
                foodItemDatas.Add(stepDatas[i]);
            }
        }
        LoadingSystem.CloseLoading(1.5f, 1);

        // OnEnter is invoked by name after 2 seconds; CancelInvoke in OnClose stops it if the
        // panel closes first.
        Invoke("OnEnter", 2f);
    }

    private void OnEnter()
    {
        StepMove();
        ChinaBannerControl.Instance.ShowBanner();
    }

    public void StepMove()
    {
        if (indexFoodItem < foodItemDatas.Count)
        {
            StepData _foodItemData = foodItemDatas[indexFoodItem];
            switch (_foodItemData.FoodType)
            {
                case 1:
                    // For a plate step, OnChangeBlenderItemSpriteByFoodItem handles each push, and
                    // the completion callback runs StepMove for the next step.
                    dropPlateFoodItem.SetData(_foodItemData, vec_PlateTargetPos, "Blender", () =>
                    {
                        StepMove();
                    }, OnChangeBlenderItemSpriteByFoodItem);
                    // indexFoodItem advances when the plate's enter tween completes, not in the
                    // SetData callback that calls StepMove.
                    dropPlateFoodItem.OnPlateEnterTween(blenderComponent.transform.position, () =>
                    {
                        indexFoodItem++;
                    });
                    break;
                case 3:
                    // The field keeps only the most recent pooled instance, which is the one
                    // OnClose closes.
                    foodType_Three = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Three").GetComponent<FoodType_Three>();
                    foodType_Three.Event_EffectEnd = (StepData data) =>
                    {
                        blenderComponent.OnPushFoodItemTween();
                        // Progress and the index advance when the effect ends; Event_Level is what
                        // continues the sequence.
                        slider_Progess.value += data.Opportunity;
                        indexFoodItem++;
                    };
                    foodType_Three.Event_Level = (StepData data) =>
                    {
                        StepMove();
                    };
                    foodType_Three.SetData(_foodItemData, trans_Green, trans_RelishDishInitPos.localPosition, vec_RelistTargetPos, trans_RelishTweenStay.localPosition, blenderComponent.transform.position, "Blender");
                    break;
                case 7:
                    foodType_Seven = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Seven").GetComponent<FoodType_Seven>();
                    foodType_Seven.Event_EffectFinsh = (StepData data) =>
                    {
                        blenderComponent.OnPushFoodItemTween();
                        slider_Progess.value += data.Opportunity;
                        indexFoodItem++;
                    };
                    foodType_Seven.Event_Level = () =>
                    {
                        StepMove();
                    };
                    foodType_Seven.SetData(_foodItemData, trans_Green, trans_RelishDishInitPos.localPosition, vec_RelistTargetPos, trans_RelishTweenStay.localPosition, blenderComponent.transform.position, "Blender");
                    break;
            }
        }
        else
        {
            // Reached once every food step has been consumed; the cached stepEndData goes to the
            // blender's long press.
            blenderComponent.StartLongPress(stepEndData);
        }
    }




    //根据进度添加放入碗中的食材
    private void OnPushFoodItemInBowlProgessChange(int value)
    {
        // Progress comes straight from the blender value. The log prints the count before it is
        // incremented.
        slider_Progess.value = value;
        Log.LogErr($"放了 {bowlPushFoodCount} 个食材到碗中.....");
        bowlPushFoodCount++;
        //暂定5个食材
        if (bowlPushFoodCount >= 5 && slider_Progess.value >= 100)
        {
            OnFinsh();
        }
    }

    /// <summary>
    /// 进度条自动增加至100％，结束动画。
    /// </summary>
    public void ChangeValueTween()
    {
        // Animates the slider to 100 over 5 seconds and then finishes the step the same way a full
        // bowl does.
        DOTweenModuleUI.DOValue(slider_Progess, 100, 5.0f).OnComplete(() =>
            {
                OnFinsh();
            });
    }

    private void OnChangeBlenderItemSpriteByFoodItem(StepData stepData, Vector3 pos)
    {
        blenderComponent.OnPushFoodItemTween(stepData);
        // Slider clamps to its maxValue, so Opportunity values that overshoot stop at the top.
        slider_Progess.value += stepData.Opportunity;
    }


    private void OnRelsihEffectStart(StepData stepData)
    {
        Log.LogErr(stepData.StepName + "  的特效开始播放");
    }

    private void OnRelishEffectEnd(StepData stepData)
    {
        Log.LogErr(stepData.StepName + "  的特效播放完");
    }

    public void OnFinsh()
    {
        Log.LogErr("搅拌完成。。。。。。。。");
        // The star effect plays on the blender first. Only after it completes is this panel closed
        // and the step-move panel shown and advanced with StepMoveNext.
        blenderComponent.ShowEffect("Effect/effect_star", () =>
        {
            Game.Scene
                .GetComponent<UIComponent>()
                .Close("Step&UIBlenderStirring_Panel&Mediu", false);
            Game.Scene
                .GetComponent<UIComponent>()
                .Show<StepMoveComponent>("View&UIStepMove_Panel&Top")
                .GetComponent<StepMoveComponent>().StepMoveNext();
        }
        );
    }
    private void OnBackBtnClick()
    {
        SoundSystem.PlaySound(AudioType.BtnClick);

        // Navigation waits for the button click effect. It then shows loading, closes this panel
        // with true and returns to the main view.
        TweenEffect.BtnClickEffect(btn_Back, true, () =>
        {
            LoadingSystem.ShowLoading(1, true);
            Game.Scene.GetComponent<UIComponent>().Close("Step&UIBlenderStirring_Panel&Mediu", true);
            Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
        });

    }

    public override void OnClose()
    {
        // Hides the banner shown in OnEnter and cancels any pending OnEnter before tearing down.
        ChinaBannerControl.Instance.HidleBanner(true);
        CancelInvoke();
        base.OnClose();
        // Counters return to zero so the next SetData starts from the first food step.
        indexFoodItem = 0;
        bowlPushFoodCount = 0;

        blenderComponent.OnClose();
        // Null-conditional because these items exist only if a type 3 or type 7 step was reached.
        foodType_Three?.OnClose();
        foodType_Seven?.OnClose();
        dropPlateFoodItem.OnClose();
    }
}
