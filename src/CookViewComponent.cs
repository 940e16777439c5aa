/*
 * Runs a timed cooking screen in which steps are grouped by their Opportunity value and fired as a
 * progress slider climbs. SetData groups the steps, resets the timer and slider, and leaves the
 * screen paused until the switch button lights the fire. While unpaused, Update adds 5 to the
 * slider each second. The slider listener pauses and plays the group whose key equals the new
 * value, one item at a time, through JugdeStepData, whose item callbacks advance indexFoodItem and
 * call it again. Relish items go last, then stirring, and OnStirFinsh clears pause so the slider
 * moves on until it finishes at 100.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class CookViewComponent : UIBaseComponent
{
    /// <summary>
    /// Setting true starts the looping fire sound and shows the flame object; setting false stops
    /// the loop and hides it. Reading returns the flame object's own active flag.
    /// </summary>
    public bool ShowFire
    {
        set
        {
            if (value)
            {
                SoundSystem.PlaySound_Loop(21, 0.23f);
            }
            else
            {
                SoundSystem.StopPlaySound_Loop();
            }
            fire.gameObject.SetActive(value);
        }
        get
        {
            return fire.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// The finger guide is taken from the pool on first use and reused until OnClose clears it. It
    /// points at the switch button.
    /// </summary>
    public bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                fingerComponent?.ShowClickTips(transform, btn_Switch.transform.position, 3f);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }

    private Transform trans_Blue, trans_RelishTweenStay, trans_RelishInitPos, trans_Egg;
    private Button btn_Back, btn_Switch;
    private Image img_SwitchIcon;
    private Slider slider_Progess;
    private GameObject fire;
    /// <summary>
    /// Read once from marker children in InitViewInfo; vec_SpoonInitPos lets OnClose put the spoon
    /// back where it started.
    /// </summary>
    private Vector3 vec_RelishDishTargetPos, vec_PlateTargetPos, vec_SpoonInitPos, vec_SpoonTargetPos;
    private Transform trans_SpoonLimtLeft, tans_SpoonLimitRight;
    /// <summary>
    /// pause stops Update from moving the slider while a step group runs; finsh makes the next
    /// switch press end the dish; finshOpportunityZero lets the key-0 group run only once per
    /// SetData.
    /// </summary>
    private bool finsh = false, pause = false, finshOpportunityZero;
    /// <summary>
    /// indexFoodItem is the position in foodItemStepDatas of the item now playing; currentKey is
    /// the Opportunity key of the group being played.
    /// </summary>
    private int indexFoodItem = 0, currentKey;
    /// <summary>
    /// Maps each Opportunity value to its steps, kept in input order.
    /// </summary>
    private Dictionary<int, List<StepData>> stepDataDic = new Dictionary<int, List<StepData>>();
    /// <summary>
    /// The group now playing, split so FoodType 2 steps go to the relish dish and every other step
    /// plays one by one.
    /// </summary>
    private List<StepData> foodItemStepDatas = new List<StepData>(), relishItemStepDatas = new List<StepData>();
    private float timer;
    private Tween tween_SwitchTips;
    //Item:
    private FoodType_Three foodType_Three;
    private FoodType_Four foodType_Four;
    private FoodType_Seven foodType_Seven;
    private Animation_Egg egg;
    private CookPotItem cookPotItem;
    private Five_RelishDishItem five_RelishDish;
    private DropPlateFoodItem dropPlateFoodItem;
    private DropStirTool dropStirTool;
    private FingerComponent fingerComponent;
    /// <summary>
    /// Resolves children by fixed names once, so renaming a child in the prefab breaks this lookup.
    /// It also wires the stir tool's callbacks to the pot.
    /// </summary>
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Blue = transform.Find("Blue_Bg");
        fire = transform.Find("BG").Find("effect_huoyan").gameObject;
        trans_RelishTweenStay = trans_Blue.Find("RelishTweenStay");
        trans_RelishInitPos = trans_Blue.Find("RelishDishInitPos");
        trans_Egg = trans_Blue.Find("Animation_Item");
        btn_Back = trans_Blue.Find("Btn_Back").GetComponent<Button>();
        btn_Switch = trans_Blue.Find("Btn_Switch").GetComponent<Button>();
        img_SwitchIcon = btn_Switch.transform.Find("Icon").GetComponent<Image>();
        slider_Progess = trans_Blue.Find("Slider").GetComponent<Slider>();
        vec_RelishDishTargetPos = trans_Blue.Find("RelishDishTargetPos").localPosition;
        vec_PlateTargetPos = trans_Blue.Find("PlateTargetPos").localPosition;
        vec_SpoonTargetPos = trans_Blue.Find("SpoonTargetPos").localPosition;
        vec_SpoonInitPos = trans_Blue.Find("Spoon").localPosition;
        cookPotItem = trans_Blue.Find("Pot").GetComponent<CookPotItem>();
        dropPlateFoodItem = trans_Blue.Find("Plate_Img").Find("PlateFood_Img").GetComponent<DropPlateFoodItem>();
        dropPlateFoodItem.InitItemInfo();
        dropStirTool = trans_Blue.Find("Spoon").GetComponent<DropStirTool>();
        // Dragging the spoon turns off the pot body's raycast so the drop is not blocked, and
        // shows the pot's hint tween.
        dropStirTool.Event_OnDropStart = () =>
        {
            cookPotItem.ShowBodyRacast = false;
            cookPotItem.OnTipsTween();
        };
        dropStirTool.Event_OnDrop = () =>
        {
            OnStirPotTween();
        };
        dropStirTool.Event_OnDropEnd = () =>
        {
            cookPotItem.OnStirToolDropEnd();
            cookPotItem.ShowBodyRacast = true;
            cookPotItem.CloseTipsTween();
        };
        // The finish callback restores the pot's raycast like a normal drop end, then hands
        // control to OnStirFinsh, which unpauses the timer.
        dropStirTool.Event_Finsh = () =>
        {
            cookPotItem.OnStirToolDropEnd();
            cookPotItem.ShowBodyRacast = true;
            OnStirFinsh();
        };
        slider_Progess.onValueChanged.AddListener((float value) =>
        {
            OnSliderValueChange(value);
        });
        dropStirTool.gameObject.SetActive(false);
        btn_Back.onClick.AddListener(() =>
        {
            OnBtnClick(btn_Back);
        });
        btn_Switch.onClick.AddListener(() =>
        {
            OnBtnClick(btn_Switch);
        });
    }

    /// <summary>
    /// Resets all run state before a new dish. pause starts true, so progress waits for the first
    /// switch press.
    /// </summary>
    public void SetData(List<StepData> stepDatas, StepEndData stepEndData, FoodData foodData)
    {
        fire.transform.localScale = Vector3.one * GameConst.EffectRotate;
        pause = true;
        finsh = false;
        ShowFire = false;
        timer = 0;
        indexFoodItem = 0;
        slider_Progess.value = 0;
        finshOpportunityZero = true;
        stepDataDic.Clear();
        // Example: steps with Opportunity 0, 10, 10 give {0: [a], 10: [b, c]}.
        for (int j = 0; j < stepDatas.Count; j++)
        {
            if (stepDataDic.ContainsKey(stepDatas[j].Opportunity))
            {
                stepDataDic[stepDatas[j].Opportunity].Add(stepDatas[j]);
            }
            else
            {
                List<StepData> stepDatas_Temp = new List<StepData>();
                stepDatas_Temp.Add(stepDatas[j]);
                stepDataDic.Add(stepDatas[j].Opportunity, stepDatas_Temp);
            }
        }
        cookPotItem.SetData(stepEndData, foodData);
        LoadingSystem.CloseLoading(2f, 1);
        // OnEnter runs two seconds later; OnClose cancels it if the panel closes first.
        Invoke(nameof(OnEnter), 2);
    }

    private void OnEnter()
    {
        SwitchBtnTipsTween();
        ChinaBannerControl.Instance.ShowBanner();
    }

    /// <summary>
    /// Callers check ContainsKey first, since the indexer throws for a missing key. Setting pause
    /// here keeps the slider still until stirring ends.
    /// </summary>
    private void StepMove(int key)
    {
        pause = true;
        indexFoodItem = 0;
        foodItemStepDatas.Clear();
        relishItemStepDatas.Clear();
        for (int j = 0; j < stepDataDic[key].Count; j++)
        {
            if (stepDataDic[key][j].FoodType == 2)
            {
                relishItemStepDatas.Add(stepDataDic[key][j]);
            }
            else
            {
                foodItemStepDatas.Add(stepDataDic[key][j]);
            }
        }
        JugdeStepData();
    }

    /// <summary>
    /// Plays foodItemStepDatas in order. Each item's completion callback raises indexFoodItem and
    /// calls this again, so the sequence moves forward only as items finish.
    /// </summary>
    private void JugdeStepData()
    {
        // Once every non-relish item has played, all FoodType 2 steps go to one relish dish
        // together. Its step-finish event leads to stirring. With no relish steps, stirring starts
        // at once.
        if (indexFoodItem >= foodItemStepDatas.Count)
        {
            if (relishItemStepDatas.Count > 0)
            {
                five_RelishDish = GameObjectPool.GetNewGameObject("UI/Relish/RelishDish_Five").GetComponent<Five_RelishDishItem>();
                five_RelishDish.Event_EffectStart = OnRelishEffectStart;
                five_RelishDish.Event_EffectFinsh = OnRelishEffectFinsh;
                five_RelishDish.Event_StepFinsh = OnStepFinshComplete;
                five_RelishDish.SetData(relishItemStepDatas, vec_RelishDishTargetPos, cookPotItem.transform.position,
                    "Pot", trans_RelishTweenStay, trans_RelishInitPos, trans_Blue);
            }
            else
            {
                //扔到木盆里的食物之后执行
                OnStepFinshComplete();
            }
            return;
        }
        StepData stepData = foodItemStepDatas[indexFoodItem];
        switch (stepData.FoodType)
        {
            case 1://放到盘子里
                // Here the index is raised when the plate's enter tween completes, not in the
                // completion callback. The callback given to SetData only runs the next step.
                dropPlateFoodItem.SetData(stepData, vec_PlateTargetPos, "Pot", () =>
                {
                    JugdeStepData();
                }, ChangePotFoodItemSpriteByFoodItem, true, false);
                dropPlateFoodItem.OnPlateEnterTween(cookPotItem.transform.position, () =>
                {
                    indexFoodItem++;
                });
                break;
            case 3://辣椒油，蒜油
                foodType_Three = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Three").GetComponent<FoodType_Three>();
                foodType_Three.Event_EffectStart = OnRelishEffectStart;
                foodType_Three.Event_EffectEnd = OnRelishEffectFinsh;
                foodType_Three.Event_Level = (StepData data) =>
                {
                    indexFoodItem++;
                    JugdeStepData();
                };
                foodType_Three.SetData(stepData, trans_Blue, trans_RelishInitPos.localPosition,
                    vec_RelishDishTargetPos, trans_RelishTweenStay.localPosition, cookPotItem.transform.position, "Pot");
                break;
            case 4://淀粉
                foodType_Four = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Four").GetComponent<FoodType_Four>();
                foodType_Four.Event_OnCollision = (StepData data, Vector3 pos) =>
                {
                    ChangePotFoodItemSpriteByFoodItem(data, pos);
                    indexFoodItem++;
                    JugdeStepData();
                };
                foodType_Four.SetData(stepData, trans_Blue, trans_RelishInitPos.localPosition,
                    vec_RelishDishTargetPos, cookPotItem.transform.position, "Pot");
                break;
            // This case loads the egg through LoadObjectHelper rather than the pool.
            case 5://鸡蛋
                Log.LogErr("打鸡蛋............");
                egg = LoadObjectHelper.LoadUIItemByType("UI/Animation_Item/Animation_Egg", Vector3.zero, null, true).GetComponent<Animation_Egg>();
                egg.Event_AnimationComplete = (StepData data, Vector3 pos) =>
                {
                    ChangePotFoodItemSpriteByFoodItem(data, pos);
                    indexFoodItem++;
                    JugdeStepData();
                };
                egg.SetData(stepData, trans_Egg,Vector3.zero, Vector3.zero, false);
                break;
            case 7://花生油，猪油
                foodType_Seven = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Seven").GetComponent<FoodType_Seven>();
                foodType_Seven.Event_EffectFinsh = OnRelishEffectFinsh;
                foodType_Seven.Event_Level = () =>
                {
                    indexFoodItem++;
                    JugdeStepData();
                };
                foodType_Seven.SetData(stepData, trans_Blue, trans_RelishInitPos.localPosition,
                    vec_RelishDishTargetPos, trans_RelishTweenStay.localPosition, cookPotItem.transform.position, "Pot");
                break;
            // FoodType 2 never reaches this switch, because StepMove routes it to the relish list.
            case 2://调味料
            case 6://泡泡
                break;
        }
    }

    /// <summary>
    /// The key-0 group skips stirring and goes straight to OnStirFinsh. Other groups bring the
    /// spoon in and start a 3.5-second drag over the SpoonArea, which ends through the stir tool's
    /// finish event.
    /// </summary>
    private void OnStepFinshComplete()
    {
        //扔到木盆里的食物之后执行
        if (currentKey == 0)
        {
            OnStirFinsh();
        }
        else
        {
            dropStirTool.OnEnterTween(vec_SpoonTargetPos, () =>
            {
                dropStirTool.StartDrop(3.5f, "SpoonArea", cookPotItem.transform.position);
            });
        }
    }

    /// <summary>
    /// The spoon returns to its start position, then the pot cover closes, and only after that does
    /// pause clear so Update resumes.
    /// </summary>
    private void OnStirFinsh()
    {
        dropStirTool.OnLevelTween(vec_SpoonInitPos, () =>
        {
            cookPotItem.OnPotCoverEnterTween(() =>
            {
                pause = false;
            });
        });
    }

    private void OnStirPotTween()
    {
        cookPotItem.CloseTipsTween();
        cookPotItem.OnFoodItemRotateTween();
    }

    private void OnRelishEffectStart(StepData stepData)
    {
        Log.LogErr(stepData.StepName + "  的特效开始播放");
    }

    /// <summary>
    /// Only a step whose StepFoodId equals GameConst.ReYouId triggers PushRelish_ByOil on the pot.
    /// </summary>
    private void OnRelishEffectFinsh(StepData stepData)
    {
        if (stepData.StepFoodId == GameConst.ReYouId)
        {
            cookPotItem.PushRelish_ByOil();
        }
        Log.LogErr(stepData.StepName + "  的特效播放完");
    }

    /// <summary>
    /// pos is unused; the parameter only matches the callback signatures of the item types.
    /// </summary>
    private void ChangePotFoodItemSpriteByFoodItem(StepData stepData, Vector3 pos)
    {
        cookPotItem.ChangeItemSprite(stepData);
    }

    /// <summary>
    /// Back closes this panel and shows the main view after the click effect. Switch either ends
    /// the dish (when finsh is set) or lights the fire.
    /// </summary>
    private void OnBtnClick(Button sender)
    {
        if (sender == btn_Back)
        {
            SoundSystem.PlaySound(AudioType.BtnClick);
            TweenEffect.BtnClickEffect(btn_Back, true, () =>
            {
                LoadingSystem.ShowLoading(1, true);
                Game.Scene.GetComponent<UIComponent>().Close("Step&UICook_Panel&Mediu", true);
                Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
            });
        }
        else if (sender == btn_Switch)
        {
            SoundSystem.PlaySound(10);
            if (finsh)
            {
                OnSwitchTipsCloseTween();
                ShowFire = false;
                cookPotItem.HidleEffect("Effect/effect_shuipao");
                cookPotItem.HidleEffect("Effect/effect_youyan");
                cookPotItem.OnFinsh(() =>
                {
                    cookPotItem.ShowEffect("Effect/effect_star", () =>
                    {
                        Game.Scene.GetComponent<UIComponent>().Close("Step&UICook_Panel&Mediu", false);
                        Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>().StepMoveNext();
                    });
                });
            }
            else
            {
                // Only the press that lights the fire clears pause. Pressing while the fire
                // already burns leaves pause alone, so a group in progress stays paused.
                if (!ShowFire) pause = false;
                OnSwitchTipsCloseTween();
                ShowFire = true;
                cookPotItem.ShowEffect("Effect/effect_shuipao", null);
                cookPotItem.ShowEffect("Effect/effect_youyan", null);
            }
        }
    }

    /// <summary>
    /// Kills any earlier flash so only one runs, then loops the icon colour from white to red every
    /// 0.8 seconds. Used both at start and after finishing to point at the switch.
    /// </summary>
    private void SwitchBtnTipsTween()
    {
        Color iconColor = Color.white;
        ShowFingerTips = true;
        tween_SwitchTips?.Kill();
        tween_SwitchTips = DOTween.To(() => iconColor, x => iconColor = x, Color.red, 0.8f).SetLoops(-1).OnUpdate(() =>
              {
                  img_SwitchIcon.color = iconColor;
                  if (img_SwitchIcon.color == Color.red)
                  {
                      iconColor = Color.white;
                  }
              });
    }

    private void OnSwitchTipsCloseTween()
    {
        ShowFingerTips = false;
        // The tween is killed only if it is playing; the icon is reset to white either way.
        if (tween_SwitchTips != null && tween_SwitchTips.IsPlaying())
        {
            tween_SwitchTips.Kill();
        }
        img_SwitchIcon.color = Color.white;
    }

    /// <summary>
    /// Counts whole seconds while the panel is shown and not paused; the leftover fraction is
    /// dropped when timer resets.
    /// </summary>
    public void Update()
    {
        if (!InShow)
        {
            return;
        }
        if (pause)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            timer = 0;
            // The key-0 group runs on the first tick, before the slider moves, and this tick's
            // step of 5 is skipped. Key 0 can't come from the slider listener, because it only
            // plays keys above 0.
            if (stepDataDic.ContainsKey(0) && finshOpportunityZero)
            {
                finshOpportunityZero = false;
                currentKey = 0;
                StepMove(currentKey);
                return;
            }
            // From 0 in steps of 5, the slider passes 5, 10, … 100. So 20 unpaused seconds reach
            // the end, and only keys that are multiples of 5 are hit when Update alone moves it.
            slider_Progess.value += 5;
        }
    }

    private void OnSliderValueChange(float value)
    {
        // Checked before the key lookup, so reaching 100 ends the dish and any group keyed 100
        // never plays.
        if (value == 100)
        {
            cookPotItem.ChangeItemEndSprite();
            OnFinsh();
            return;
        }
        if (stepDataDic.ContainsKey((int)value))
        {
            currentKey = (int)value;
            // The group plays only after the pot-cover hint tween completes, and pause holds the
            // slider meanwhile.
            if (currentKey > 0)
            {
                pause = true;
                cookPotItem.OnPotCoverTipsTween(() =>
                {
                    StepMove(currentKey);
                });
            }
        }
    }

    /// <summary>
    /// Setting finsh makes the next switch press run the finish sequence; the flashing hint points
    /// the player to it.
    /// </summary>
    private void OnFinsh()
    {
        Log.LogErr("制作完成............");
        finsh = true;
        SwitchBtnTipsTween();
    }

    /// <summary>
    /// Stops the delayed OnEnter, the flash and the fire sound. It then closes every item this
    /// panel spawned and clears fingerComponent, so the next show fetches a new finger. The spoon
    /// goes back to its recorded start position for reuse.
    /// </summary>
    public override void OnClose()
    {
        ChinaBannerControl.Instance.HidleBanner(true);
        CancelInvoke();
        base.OnClose();
        tween_SwitchTips?.Kill();
        img_SwitchIcon.color = Color.white;
        ShowFire = false;
        dropPlateFoodItem.OnClose();
        if (five_RelishDish != null)
        {
            five_RelishDish.OnClose();
        }
        foodType_Three?.OnClose();
        foodType_Four?.OnClose();
        foodType_Seven?.OnClose();
        ShowFingerTips = false;
        fingerComponent?.OnClose();
        fingerComponent = null;
        cookPotItem.Close();
        dropStirTool.OnClose();
        dropStirTool.transform.localPosition = vec_SpoonInitPos;
    }
}
