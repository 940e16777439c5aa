/*
 * Runs a timed barbecue step: a progress slider advances on its own, and when it reaches a value
 * that has configured steps it pauses and spawns an interactive item, either a relish dish or a
 * sauce brush. SetData groups the steps by their Opportunity value and starts the run after a
 * delay. Update moves the slider forward, and the slider's value-change handler dispatches the
 * step for that value. Completion callbacks from the spawned items clear the pauses on this view
 * and on the grill. Reaching 100 shows a finishing effect and moves on to the next step view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;
using Transform = UnityEngine.Transform;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;

public class BarbecueViewComponent : UIBaseComponent
{
    private Transform trans_Blue;
    private Transform trans_RelishTweenStay;
    private Transform trans_RelishInitPos;
    private Transform trans_EffectPos;
    private Button btn_Back;
    private Slider slider_Progess;

    private GrillComponent grillComponent;
    private Three_RelishDishItem three_RelishDish;

    private FoodType_Six FoodType_Six;
    private Vector3 vec_RelishDishTargetPos;
    private Vector3 vec_BarbecueSauceTargetPos;
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Blue = transform.Find("Blue");
        trans_RelishTweenStay = trans_Blue.Find("RelishTweenStay");
        trans_RelishInitPos = trans_Blue.Find("RelishDishInitPos");
        grillComponent = trans_Blue.Find("Grill").GetComponent<GrillComponent>();
        trans_EffectPos = grillComponent.transform.Find("EffectPos");
        btn_Back = trans_Blue.Find("Btn_Back").GetComponent<Button>();
        slider_Progess = transform.Find("Slider").GetComponent<Slider>();
        vec_RelishDishTargetPos = trans_Blue.Find("RelishDishTargetPos").localPosition;
        vec_BarbecueSauceTargetPos = trans_Blue.Find("BarbecueSauceTargetPos").localPosition;
        btn_Back.onClick.AddListener(OnBackBtnClick);
        slider_Progess.onValueChanged.AddListener((value) => { OnProgessSliderValueChange(value); });
        slider_Progess.value = 0;
    }

    /// <summary>
    /// Builds stepDataDic from the list, so steps that share an Opportunity value end up in one
    /// list in their input order. Every list created here holds at least one step.
    /// </summary>
    public void SetData(List<StepData> stepDatas)
    {
        stepDataDic.Clear();
        for (int i = 0; i < stepDatas.Count; i++)
        {
            if (stepDataDic.ContainsKey(stepDatas[i].Opportunity))
            {
                stepDataDic[stepDatas[i].Opportunity].Add(stepDatas[i]);
            }
            else
            {
                List<StepData> list = new List<StepData>();
                list.Add(stepDatas[i]);
                stepDataDic.Add(stepDatas[i].Opportunity, list);
            }
        }

        grillComponent.SetData();
        LoadingSystem.CloseLoading();
        // OnEnter runs three seconds later and clears Pause. OnClose cancels this call if the view
        // closes first.
        Invoke(nameof(OnEnter), 3);
    }

    void OnEnter()
    {
        Pause = false;
        SoundSystem.PlaySound_Loop(22);
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, "Effect/effect_youyan", this.trans_EffectPos, 3, 2);

			ChinaBannerControl.Instance.ShowBanner();
    }

    void OnBackBtnClick()
    {
        SoundSystem.PlaySound(AudioType.BtnClick);
        TweenEffect.BtnClickEffect(btn_Back, true, () =>
        {
            LoadingSystem.ShowLoading(1, true);
            Game.Scene.GetComponent<UIComponent>().Close("Step&UIBarbecue_Panel&Mediu");
            Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
        });
    }

    /// <summary>
    /// Progress advances by 5 once per accumulated second. From 0 with no pauses, the slider
    /// reaches 100 after 20 seconds. The value only changes in steps of 5, so only Opportunity keys
    /// that are multiples of 5 can be reached from here.
    /// </summary>
    private void Update()
    {
        if (!InShow)
            return;
        if (Pause)
            return;
        if (slider_Progess.value > slider_Progess.maxValue)
            return;
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            timer = 0;
            // Assigning the value fires onValueChanged, which runs OnProgessSliderValueChange
            // synchronously inside this Update.
            slider_Progess.value += 5;
        }
    }

    float timer;

    /// <summary>
    /// The value is truncated to int before the lookup, so 12.7 would look up key 12. A value that
    /// is both a key and at least 100 takes the step branch, not the finish branch.
    /// </summary>
    void OnProgessSliderValueChange(float value)
    {
        if (stepDataDic.ContainsKey((int) value))
        {
            key = (int) value;
            // Pause is set before the food type is checked. Only the completion callbacks of the
            // two handled types clear it, so any other FoodType leaves progress stopped.
            Pause = true;
            if (stepDataDic[key].Count == 0)
                return;

            // Only the first step's FoodType decides the branch. The relish dish is still given
            // the whole list of steps for this key.
            if (stepDataDic[key][0].FoodType == 2)
            {
                grillComponent.Pause = true;
                three_RelishDish = GameObjectPool.GetNewGameObject("UI/Relish/RelishDish_Three")
                    .GetComponent<Three_RelishDishItem>();
                three_RelishDish.Event_ShowEffect = OnRelishEffectStart;
                three_RelishDish.Event_EffectFinsh = OnRelishEffectEnd;
                three_RelishDish.Event_Finsh = OnPushRelishComplete;
                three_RelishDish.SetData(stepDataDic[key], vec_RelishDishTargetPos, grillComponent.transform.position,
                    "Pegwood", trans_RelishTweenStay, trans_RelishInitPos, trans_Blue);
                return;
            }

            // A brush item receives only the first step for this key. Each brushed transform is
            // tinted one at a time through Event_OnBrush.
            if (stepDataDic[key][0].FoodType == 6)
            {
                grillComponent.Pause = true;
                FoodType_Six = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Six").GetComponent<FoodType_Six>();
                FoodType_Six.Event_OnBrush = (Transform trans) =>
                {
                    if (ColorUtility.TryParseHtmlString("#EE7942", out var color))
                    {
                        grillComponent.ChangeItemColor(trans, color);
                    }
                };

                FoodType_Six.Event_FinshComplete = (StepData) =>
                {
                    Log.LogErr("烧烤酱刷完了......");
                    OnBrushComplete();
                };

                FoodType_Six.SetData(stepDataDic[key][0], trans_Blue, trans_RelishInitPos.localPosition,
                    vec_RelishDishTargetPos, grillComponent.transform.position, "Pegwood", 2f);
                return;
            }
        }
        else if (value >= 100)
        {
            finsh = true;
            // If the grill has a tween running, finishing is deferred to the grill's
            // TweenFinshComplete callback, so the star effect does not start in the middle of that
            // tween.
            if (!grillComponent.TweenInPlay)
            {
                BabecueFinsh();
                return;
            }

            grillComponent.TweenFinshComplete = () => { BabecueFinsh(); };
        }
    }

    private void OnRelishEffectStart(StepData stepData)
    {
        Log.LogErr(stepData.StepName + "  的特效开始播放");
    }

    private void OnRelishEffectEnd(StepData stepData)
    {
        Log.LogErr(stepData.StepName + "  的特效播放完");
    }

    /// <summary>
    /// Tints every grill item at once and then resumes both the slider timer and the grill.
    /// </summary>
    void OnPushRelishComplete()
    {
        Pause = false;
        if (ColorUtility.TryParseHtmlString("#CD661D", out var color))
        {
            grillComponent.ChangeItemColor(color);
        }

        grillComponent.Pause = false;
    }

    void OnBrushComplete()
    {
        Pause = false;
        grillComponent.Pause = false;
    }

    /// <summary>
    /// Always stops the loop sound and hides the smoke effect. The star effect and the move to the
    /// next step view only happen when finsh was set by reaching 100.
    /// </summary>
    public void BabecueFinsh()
    {
        SoundSystem.StopPlaySound_Loop();
        Game.Scene.GetComponent<EffectComponent>().HidleEffect(effectDic, "Effect/effect_youyan");

        if (finsh)
        {
            Log.LogErr("烧烤制作完成");
            Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, "Effect/effect_star",
                trans_EffectPos, 2, 1, () =>
                {
                    Game.Scene.GetComponent<UIComponent>().Close("Step&UIBarbecue_Panel&Mediu", false);
                    // The step-move view is shown and then told to advance, so control passes to
                    // the next step after this panel closes.
                    Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top")
                        .GetComponent<StepMoveComponent>().StepMoveNext();
                });
        }
    }

    /// <summary>
    /// The Opportunity value of the step currently being handled.
    /// </summary>
    int key;
    /// <summary>
    /// Blocks Update from advancing the slider. Steps set it, and OnEnter or a completion callback
    /// clears it.
    /// </summary>
    bool Pause;
    bool finsh;

    /// <summary>
    /// Resets the view so it can be shown again. Pause is left true, so progress waits for the next
    /// OnEnter.
    /// </summary>
    public override void OnClose()
    {
			ChinaBannerControl.Instance.HidleBanner(true);

        CancelInvoke();
        base.OnClose();
        FoodType_Six?.OnClose();
        timer = 0;
        slider_Progess.value = 0;
        Pause = true;
        finsh = false;
        if (three_RelishDish != null)
        {
            three_RelishDish.OnClose();
        }

        grillComponent.RestPegwoodItems();
        Game.Scene.GetComponent<EffectComponent>().InputPool(effectDic);
    }

    private Dictionary<int, List<StepData>> stepDataDic = new Dictionary<int, List<StepData>>();
    /// <summary>
    /// Effect instances keyed by resource path. ShowEffect_ByDic and HidleEffect use it to find
    /// shown effects, and OnClose returns them through InputPool.
    /// </summary>
    private Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();
}
