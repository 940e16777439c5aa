/*
 * Runs a manual stirring screen for a list of cooking steps. SetData resets per-session state and
 * schedules OnEnter, and StepMove then walks StirStepDataList by each step's FoodType, spawning a
 * plate item, relish dish, food item or egg animation whose completion callback calls StepMove
 * again. Ingredients that reach the bowl go through ChangeBowlSpriteByFoodItem, which either
 * builds an egg stirring animation or scatters pooled food pieces. Once the steps run out the stir
 * tool slides in, and its drag callbacks drive rotation, progress, looping sound and a spinning
 * tip until Event_Finsh leads to the star effect and the next step panel. OnClose undoes what the
 * session spawned so the panel can be shown again.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManualStirViewComponent : UIBaseComponent
{
    /// <summary>
    /// Only the end value of the tip tween; the visible spin of the tip is applied in the tween's
    /// OnUpdate instead.
    /// </summary>
    Vector3 eu_TipsTarget = new Vector3(0, 0, -360);
    /// <summary>
    /// Seconds of stirring expected, passed to StartDrop and used as the progress divisor, so 2.5 s
    /// of stirring shows 50 on the slider.
    /// </summary>
    float strilLimitTimer = 5;

    Transform trans_Green;
    Transform trans_Bowl;
    Transform trans_FoodStayPos;
    Transform trans_FoodItem;
    Transform trans_RelishTweenStay;
    Transform trans_RelishInitPos;
    Transform trans_Effect;
    Transform trans_StirEggAnimationParnet;
    Transform trans_Animation_ItemPos;

    Image img_Plate;
    Image img_Tips;

    Button btn_Back;

    Slider strilProgess;

    Vector3 plateTargetPos;
    Vector3 relishTargetPos;

    Vector3 pos_StirInit;
    Vector3 pos_StirTarget;
    /// <summary>
    /// Read from the tip image's active state, so showing or hiding the image is the only flag
    /// needed.
    /// </summary>
    bool tipsShow { get { return img_Tips.gameObject.activeSelf; } }

    Tween tween_Tips;

    /// <summary>
    /// Set by StirFinsh so that starting another drag after stirring is done does not bring the tip
    /// back.
    /// </summary>
    bool isFinsh;

    /// <summary>
    /// Egg animation scale; it starts at 1 for each new egg, grows with frame time while stirring
    /// and is clamped at 1.5.
    /// </summary>
    float egg_Size;

    float soundTimer;
    float currentStrilTimer;

    /// <summary>
    /// Index of the current step in StirStepDataList; each step's completion callback raises it,
    /// except relish, which removes its steps from the list instead.
    /// </summary>
    int stepIndex;


    List<StepData> StirStepDataList = new List<StepData>();
    /// <summary>
    /// Every relish step handled together by one relish dish.
    /// </summary>
    List<StepData> relishStpDataList = new List<StepData>();
    /// <summary>
    /// Effects currently shown, handed back to the effect pool in OnClose.
    /// </summary>
    List<GameObject> effectList = new List<GameObject>();

    /// <summary>
    /// Food pieces scattered in the bowl; they are recolored while stirring and closed and cleared
    /// in OnClose.
    /// </summary>
    List<PotFoodItem> foodItemList = new List<PotFoodItem>();
    List<PotFoodItem> randomPotFoodItemList = new List<PotFoodItem>();

    DropStirTool dropStirTool;
    DropPlateFoodItem dropPlateFoodItem;
    Three_RelishDishItem three_RelishDishItem;
    FoodType_Three foodType_Three;
    FoodType_Four foodType_Four;

    /// <summary>
    /// True when the last ingredient added was the egg, which switches stirring from rotating the
    /// food to playing and growing the egg animation.
    /// </summary>
    bool isPushEgg;
    /// <summary>
    /// Set when a new egg animation is created, so the first stir frame restarts it from the setup
    /// pose instead of scaling it.
    /// </summary>
    bool needShowEggAnima;
    Animation_Egg egg;
    SkeletonGraphic stir_Egg;


    StepEndData stepEndData;
    /// <summary>
    /// Finds child transforms by name and wires the stir tool's drag callbacks; SetData and
    /// StepMove rely on every reference set here.
    /// </summary>
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Green = transform.Find("Green_Bg");
        trans_FoodStayPos = trans_Green.Find("PlateFoodStay");
        trans_RelishTweenStay = trans_Green.Find("RelishTweenStay");
        trans_RelishInitPos = trans_Green.Find("RelishDishInitPos");
        trans_Animation_ItemPos = trans_Green.Find("Animation_ItemPos");
        img_Plate = trans_Green.Find("Plate_Img").GetComponent<Image>();
        img_Tips = trans_Green.Find("Tips_Img").GetComponent<Image>();
        trans_Bowl = trans_Green.Find("Bowl_Img");
        // The "Bowl" string passed to each drop item in StepMove and to StartDrop has to match
        // this tag.
        trans_Bowl.tag = "Bowl"; //预制体上碗的Tag（拖放目标）
        trans_StirEggAnimationParnet = trans_Bowl.transform.Find("StirEggAnimation");
        trans_FoodItem = trans_Bowl.Find("FoodItem");
        trans_Effect = trans_Bowl.Find("EffectPos");

        strilProgess = trans_Green.Find("Slider").GetComponent<Slider>();
        dropPlateFoodItem = img_Plate.transform.Find("PlateFood_Img").GetComponent<DropPlateFoodItem>();
        dropPlateFoodItem.InitItemInfo();
        dropStirTool = trans_Green.Find("StirTool_Img").GetComponent<DropStirTool>();
        // Kept so StirFinsh can send the tool back and OnClose can snap it back.
        pos_StirInit = dropStirTool.transform.localPosition;
        pos_StirTarget = trans_Green.Find("StirTool_TargetPos").localPosition;
        dropStirTool.Event_OnDropStart = () =>
        {
            if (!isFinsh)
            {
                OnTipsTween();
            }
        };
        // OnStirTipsTweenEnter accumulates Time.deltaTime, so its timings assume one call per
        // frame while the tool is over the bowl.
        dropStirTool.Event_OnDrop = () =>
        {
            OnStirTipsTweenEnter();
        };
        // Pausing the egg through timeScale 0 freezes it between drags; OnStirTipsTweenEnter sets
        // timeScale back to 1 on the next stir.
        dropStirTool.Event_OnDropEnd = () =>
        {
            if (stir_Egg != null && isPushEgg)
            {
                stir_Egg.timeScale = 0;
            }
            SoundSystem.StopPlaySound_Loop();
            OnTipsTweenClose();
        };
        dropStirTool.Event_Finsh = () =>
        {
            StirFinsh();
        };
        plateTargetPos = trans_Green.Find("Plate_TargetPos").localPosition;
        relishTargetPos = trans_Green.Find("RelishTargetPos").localPosition;
        btn_Back = trans_Green.Find("Btn_Back").GetComponent<Button>();
        btn_Back.onClick.AddListener(OnBtnBackClick);
    }

    /// <summary>
    /// Resets counters and flags for a new session and copies the step list; the bowl pieces and
    /// effects are not cleared here but in OnClose.
    /// </summary>
    public void SetData(List<StepData> stepDatas, StepEndData _stepEndData)
    {
        stepIndex = 0;
        soundTimer = 0;
        strilProgess.value = 0;
        currentStrilTimer = 0;
        isPushEgg = false;
        isFinsh = false;
        needShowEggAnima=false;
        StirStepDataList.Clear();
        stepEndData = _stepEndData;
        StirStepDataList.AddRange(stepDatas);
        img_Tips.gameObject.SetActive(false);
        img_Tips.transform.localEulerAngles = Vector3.zero;
        LoadingSystem.CloseLoading(2.0f, 1);
        // Invoke finds OnEnter by its name string, so renaming it breaks this silently; the
        // CancelInvoke in OnClose drops the call if the panel closes within 3 s.
        Invoke("OnEnter", 3f);
    }

    private void OnEnter()
    {
        StepMove();
        ChinaBannerControl.Instance.ShowBanner();
    }

    /// <summary>
    /// Handles the step at stepIndex by FoodType; each branch hands control back to StepMove
    /// through a callback, so steps run one after another rather than in a loop.
    /// </summary>
    public void StepMove()
    {
        // Once every step is consumed the stir tool enters, and dragging only starts after its
        // enter tween completes.
        if (stepIndex >= StirStepDataList.Count)
        {
            dropStirTool.OnEnterTween(pos_StirTarget, () =>
             {
                 dropStirTool.StartDrop(strilLimitTimer, "Bowl", trans_Bowl.position);
             });
            return;
        }
        StepData stepData = StirStepDataList[stepIndex];
        switch (stepData.FoodType)
        {
            case 1:
                // StepMove is given to the plate item as its callback, while stepIndex is raised
                // when the plate's enter tween completes rather than when the food lands.
                dropPlateFoodItem.SetData(stepData, plateTargetPos, "Bowl", StepMove, ChangeBowlSpriteByFoodItem);
                dropPlateFoodItem.OnPlateEnterTween(trans_Bowl.position, () =>
                 {
                     stepIndex++;
                 });
                break;

            case 2:
                try
                {
                    relishStpDataList.Clear();
                    // Scanning from stepIndex collects every later type-2 step, even ones
                    // separated by other types, so one dish serves them all.
                    for (int i = stepIndex; i < StirStepDataList.Count; i++)
                    {
                        if (StirStepDataList[i].FoodType == 2)
                        {
                            relishStpDataList.Add(StirStepDataList[i]);
                        }
                    }
                    three_RelishDishItem = GameObjectPool.GetNewGameObject("UI/Relish/RelishDish_Three").GetComponent<Three_RelishDishItem>();
                    three_RelishDishItem.Event_ShowEffect = OnRelishEffectStart;
                    three_RelishDishItem.Event_EffectFinsh = OnRelishEffectFinsh;
                    three_RelishDishItem.Event_Finsh = () =>
                    {
                        strilProgess.gameObject.SetActive(true);
                        for (int i = 0; i < relishStpDataList.Count; ++i)
                        {
                            // Removing the relish steps shifts later steps down, so stepIndex
                            // already points at the next one; e.g. types [1,2,3,2] at index 1
                            // become [1,3], and index 1 now holds the type-3 step.
                            StirStepDataList.Remove(relishStpDataList[i]);
                        }
                        if (StirStepDataList.Count > 0)
                        {
                            StepMove();
                        }
                        else
                        {
                            dropStirTool.OnEnterTween(pos_StirTarget, () =>
                            {
                                dropStirTool.StartDrop(strilLimitTimer, "Bowl", trans_Bowl.position);
                            });
                        }
                    };
                    // The slider is hidden while the relish dish is active and shown again by its
                    // Event_Finsh.
                    strilProgess.gameObject.SetActive(false);
                    three_RelishDishItem.SetData(relishStpDataList, relishTargetPos, trans_Bowl.position, "Bowl", trans_RelishTweenStay, trans_RelishInitPos, trans_Green);
                }
                catch (Exception e)
                {
                    Log.LogErr(e.Message);
                }

                break;
            case 3:
                foodType_Three = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Three").GetComponent<FoodType_Three>();
                foodType_Three.Event_EffectStart = OnRelishEffectStart;
                foodType_Three.Event_EffectEnd = OnRelishEffectFinsh;
                // Finishing this food type moves straight to the next step without adding pieces
                // to the bowl; only its effect callbacks touch the bowl.
                foodType_Three.Event_Level = data =>
                {
                    stepIndex++;
                    StepMove();
                };
                foodType_Three.SetData(stepData, trans_Green, trans_RelishInitPos.localPosition, relishTargetPos, trans_RelishTweenStay.localPosition, trans_Bowl.position, "Bowl");
                break;

            case 4:
                foodType_Four = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Four").GetComponent<FoodType_Four>();
                // The collision both puts the food into the bowl and advances to the next step.
                foodType_Four.Event_OnCollision = (data, pos) =>
                {
                    ChangeBowlSpriteByFoodItem(data, pos);
                    stepIndex++;
                    StepMove();
                };
                foodType_Four.SetData(stepData, trans_Green, trans_RelishInitPos.localPosition, relishTargetPos, trans_Bowl.position, "Bowl");
                break;
            case 5:
                Log.LogErr("打鸡蛋............");

                // The egg is loaded rather than taken from GameObjectPool and is placed at
                // Animation_ItemPos; its completion adds the egg to the bowl.
                egg = LoadObjectHelper.LoadUIItemByType("UI/Animation_Item/Animation_Egg", Vector3.zero, null).GetComponent<Animation_Egg>();
                egg.Event_AnimationComplete = delegate (StepData data, Vector3 pos)
                {
                    ChangeBowlSpriteByFoodItem(data, pos);
                    stepIndex++;
                    StepMove();

                };
                egg.SetData(stepData, trans_Animation_ItemPos, Vector3.zero, Vector3.zero);

                break;
        }
    }

    /// <summary>
    /// One frame of stirring: it hides the tip, then either plays or grows the egg animation or
    /// spins the food container, recolors the pieces, advances progress and refreshes the looping
    /// sound.
    /// </summary>
    private void OnStirTipsTweenEnter()
    {
        if (tipsShow)
        {
            OnTipsTweenClose();
        }
        if (isPushEgg && stir_Egg != null)
        {
            if (needShowEggAnima)
            {
                
                stir_Egg.Skeleton.SetToSetupPose();
                stir_Egg.AnimationState.SetAnimation(0, "animation", false);
                
                needShowEggAnima = false;

            }
            else
            {
                // At 60 fps the scale goes from 1 to the 1.5 cap in about 30 frames, or 0.5 s of
                // stirring.
                egg_Size += Time.deltaTime;
                if (egg_Size > 1.5f)
                {
                    egg_Size = 1.5f;
                }
                stir_Egg.transform.localScale = Vector3.one * egg_Size;
            }
            stir_Egg.timeScale = 1;
        }
        else
        {
            // Spins the food container clockwise at 200 degrees per second.
            trans_FoodItem.Rotate(-Vector3.forward, Time.deltaTime * 200);
        }
        if (foodItemList.Count > 0)
        {
            for (int i = 0; i < foodItemList.Count; i++)
            {
                foodItemList[i].RelishEffectChangeColorAndSizeTween();
            }
        }

        currentStrilTimer += Time.deltaTime;
        // Maps elapsed stir time to the 0–100 slider range; ending the stir comes from the tool's
        // Event_Finsh, not from this value.
        strilProgess.value = (currentStrilTimer / strilLimitTimer) * 100;

        soundTimer += Time.deltaTime;
        // The loop sound is restarted every 1.2 s of stirring, with the clip chosen by whether the
        // egg is in the bowl.
        if (soundTimer >= 1.2f)
        {
            soundTimer = 0;
            if (isPushEgg)
            {
                SoundSystem.PlaySound_Loop(9);
            }
            else
            {
                SoundSystem.PlaySound_Loop(20);
            }
        }
    }

    /// <summary>
    /// The tween only keeps a looping callback alive; OnUpdate rotates the tip at 500 degrees per
    /// second, and SetLoops(-1) keeps it running until OnTipsTweenClose kills it.
    /// </summary>
    private void OnTipsTween()
    {
        img_Tips.gameObject.SetActive(true);
        Vector3 init = Vector3.zero;
        tween_Tips = DOTween.To(() => init, x => init = x, eu_TipsTarget, 1).SetLoops(-1).OnUpdate(() =>
        {
            img_Tips.transform.Rotate(-Vector3.forward, Time.deltaTime * 500);
        });
    }
    private void OnTipsTweenClose()
    {
        // Only a tween still playing is killed; the image is hidden in either case.
        if (tween_Tips != null && tween_Tips.IsPlaying())
        {
            tween_Tips.Kill();
        }
        img_Tips.gameObject.SetActive(false);
    }

    /// <summary>
    /// 碗中加入指定食材
    /// </summary>
    public void ChangeBowlSpriteByFoodItem(StepData stepData, Vector3 pos)
    {
        SoundSystem.PlaySound(23);
        isPushEgg = stepData.StepFoodId == GameConst.Egg_Id;
        if (isPushEgg)
        {
            if (stir_Egg != null)
            {
                GameObject.Destroy(stir_Egg.gameObject);
            }
            stir_Egg = LoadObjectHelper.LoadUIItemByType("UI/Animation_Item/StirEgg_Animation", Vector3.zero, trans_StirEggAnimationParnet).GetComponent<SkeletonGraphic>();
            egg_Size = 1;
            needShowEggAnima = true;
            return;
        }
        if (!trans_FoodItem.gameObject.activeSelf)
        {
            trans_FoodItem.gameObject.SetActive(true);
        }
        // A Num of 0 still adds one piece; Num 3 adds three.
        int foodCount = stepData.Num == 0 ? 1 : stepData.Num;
        for (int i = 0; i < foodCount; i++)
        {
            GameObject food = GameObjectPool.GetNewGameObject("UI/Item/CanDropFoodItem");
            food.transform.SetParent(trans_FoodItem);
            food.transform.localEulerAngles = Vector3.zero;
            food.transform.localPosition = RandomHelper.Random2DPostion(-59, 85, -71, 58);
            PotFoodItem RandomFood = food.GetComponent<PotFoodItem>();
            RandomFood.SetData(stepData, 0, UnityEngine.Random.Range(0.7f, 1));
            foodItemList.Add(RandomFood);
        }
    }
    /// <summary>
    /// 特效开始播放
    /// </summary>
    void OnRelishEffectStart(StepData stepData)
    {
        Log.LogErr(stepData.StepName + "  的特效开始播放");
        GameObject effect = null;
        effect = Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByList(effectList, "Effect/effect_jianshui", trans_Effect, 1.0f, 1.5f, () =>
          {
              effectList.Remove(effect);
          });
    }

    /// <summary>
    /// 特效播放完成
    /// </summary>
    void OnRelishEffectFinsh(StepData stepData)
    {
        Log.LogErr(stepData.StepName + "  的特效播放完");
        // Only these two ingredient ids mark the bowl, and only on the pieces RandomHelper picks
        // from foodItemList.
        if (stepData.StepFoodId == GameConst.ShalajiangId || stepData.StepFoodId == GameConst.FenMiId)
        {
            randomPotFoodItemList.Clear();
            randomPotFoodItemList.AddRange(RandomHelper.RandomByPotFoodItemList(foodItemList));
            for (int i = 0; i < randomPotFoodItemList.Count; ++i)
            {
                randomPotFoodItemList[i].PushRilishEffectImg(stepData);
            }
        }
    }

    /// <summary>
    /// 搅拌完成
    /// </summary>
    public void StirFinsh()
    {
        isFinsh = true;
        SoundSystem.StopPlaySound_Loop();
        dropStirTool.OnLevelTween(pos_StirInit);
        strilProgess.value = 100;
        currentStrilTimer = 0;
        OnFinsh();
    }

    /// <summary>
    /// The button's click effect runs first; the loading screen, panel close and main view come in
    /// its completion callback.
    /// </summary>
    private void OnBtnBackClick()
    {
        SoundSystem.PlaySound(AudioType.BtnClick);
        TweenEffect.BtnClickEffect(btn_Back, true, () =>
         {
             LoadingSystem.ShowLoading(1, true);
             Game.Scene.GetComponent<UIComponent>().Close("Step&UIManualStirring_Panel&Mediu", true);
             Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
         });
    }

    /// <summary>
    /// The panel is closed and the step panel advanced only when the star effect completes.
    /// </summary>
    private void OnFinsh()
    {
        Log.LogErr("搅拌完成....");
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByList(effectList, "Effect/effect_star", trans_Effect, 1.0f, 2.5f, () =>
          {
              Game.Scene.GetComponent<UIComponent>().Close("Step&UIManualStirring_Panel&Mediu", false);
              Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>().StepMoveNext();
          });
    }

    /// <summary>
    /// Cancels the pending OnEnter, destroys the egg animation, restores transforms and the slider,
    /// closes each spawned helper and bowl piece, and returns effects to the pool.
    /// </summary>
    public override void OnClose()
    {
        ChinaBannerControl.Instance.HidleBanner();
        CancelInvoke();
        base.OnClose();
        if (stir_Egg != null)
        {
            GameObject.Destroy(stir_Egg.gameObject);
            stir_Egg = null;
        }
        strilProgess.gameObject.SetActive(true);
        trans_FoodItem.localScale = Vector3.one;
        trans_FoodItem.localEulerAngles = Vector3.zero;
        dropStirTool.transform.localPosition = pos_StirInit;
        dropPlateFoodItem.OnClose();
        if (three_RelishDishItem != null)
        {
            three_RelishDishItem.OnClose();
        }
        
        if (foodType_Three != null)
        {
            foodType_Three.OnClose();
        }
        if (foodType_Four != null)
        {
            foodType_Four.OnClose();
        }
        dropStirTool.OnClose();
        for (int i = 0; i < foodItemList.Count; i++)
        {
            foodItemList[i].OnClose();
        }
        foodItemList.Clear();
        Game.Scene.GetComponent<EffectComponent>().InputPool(effectList);
    }
}
