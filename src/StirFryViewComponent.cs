/*
 * Runs the stir-fry cooking screen, where the player lights the fire, a progress slider advances,
 * and steps scheduled at set slider values add seasonings and foods to the pot. SetData groups the
 * steps by Opportunity. Each slider change that matches a key calls StepMove, which pauses
 * progress and hands the steps to JustStepData. JustStepData plays them one item at a time through
 * pooled helper components whose completion callbacks call back into it. When food is in the pot,
 * progress resumes only through shoveling (OnShovel); otherwise Update adds 5 per second of open
 * fire. At 100 cooking is done, and the next switch press plays the finish effect and moves on.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
//玩法逻辑组件 负责步骤逻辑 炒菜
public class StirFryViewComponent : UIBaseComponent
{
    #region 得到按钮
    /// <summary>
    /// Root node "Green_Bg"; most other nodes are looked up beneath it in InitViewInfo.
    /// </summary>
    private Transform trans_Green;
    /// <summary>
    /// 盘子初始位置
    /// </summary>
    private Transform trans_PlateInitPos;
    /// <summary>
    /// 盘子的转换位置
    /// </summary>
    private Transform trans_PlateTargetPos;
    /// <summary>
    /// 五调味品的初始位置
    /// </summary>
    private Transform trans_FiveRelishDishInitPos;
    /// <summary>
    /// 调味品的转换位置
    /// </summary>
    private Transform trans_RelishDishTargetPos;
    /// <summary>
    /// 停留位置
    /// </summary>
    private Transform trans_RelishStay;
    /// <summary>
    /// 锅的特效位置
    /// </summary>
    private Transform trans_PotEffect;
    /// <summary>
    /// 食物图片的父物体
    /// </summary>
    private Transform trans_FoodItem;
    /// <summary>
    /// 食物的移动界限
    /// </summary>
    private Transform trans_LimitPos;
    /// <summary>
    /// 动画物品出现的位置
    /// </summary>
    private Transform trans_Animation_ItemPos;
    /// <summary>
    /// 返回按钮
    /// </summary>
    private Button btn_Back;
    /// <summary>
    /// 锅
    /// </summary>
    private Transform trans_Pot;
    /// <summary>
    /// 开关火按钮
    /// </summary>
    private Button btn_Switch;
    /// <summary>
    /// 开关控制按钮图标
    /// </summary>
    private Image img_SwitchIcon;
    /// <summary>
    /// 火焰特效节点
    /// </summary>
    private GameObject Fire;
    /// <summary>
    /// 油的动画
    /// </summary>
    private SkeletonGraphic oil_Animation;

    /// <summary>
    /// Fire state is read back from whether the flame node is active, so there is no separate flag
    /// to keep in sync.
    /// </summary>
    private bool isOpenFire
    {
        get
        {
            return Fire.activeSelf;
        }
        set
        {
            Fire.gameObject.SetActive(value);
            if (value)
            {
                // The looping sizzle sound only starts if oil is already in the pot;
                // OnRelishEffectEnd starts it later if oil arrives while the fire is on.
                if (isPushOil)
                {
                    SoundSystem.PlaySound_Loop(12, 1);
                }
                SoundSystem.PlaySound(10);
                img_SwitchIcon.color = Color.red;
            }
            else
            {
                // Turning the fire off stops every looping sound, including the oil sizzle.
                SoundSystem.StopPlaySound_Loop();
                img_SwitchIcon.color = Color.white;
            }
        }
    }
    /// <summary>
    /// 油出现
    /// </summary>
    private bool showOil { set { if (value) { oil_Animation.gameObject.SetActive(true); oil_Animation.Skeleton.SetToSetupPose(); oil_Animation.AnimationState.SetAnimation(0, "jiare", true); } else { oil_Animation.Skeleton.SetToSetupPose(); oil_Animation.AnimationState.SetAnimation(0, "idle", true); } } }
    /// <summary>
    /// 锅里面的图片显示
    /// </summary>
    private bool showPotFoodImg
    {
        get
        {
            // True only when both pot images are active; the setter always toggles them together.
            return img_PotFood.gameObject.activeSelf && img_PotFood2.gameObject.activeSelf;
        }
        set
        {
            img_PotFood.gameObject.SetActive(value);
            img_PotFood2.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// 食物的预制图片
    /// </summary>
    private Image img_PotFood;

    /// <summary>
    /// 预制图片2
    /// </summary>
    private Image img_PotFood2;
    /// <summary>
    /// 动态出现的食物的预制parent物体
    /// </summary>
    private bool showFoodItemParent
    {
        get
        {
            return trans_FoodItem.gameObject.activeSelf;
        }
        set
        {
            trans_FoodItem.gameObject.SetActive(value);
        }
    }
    /// <summary>
    /// 铲子
    /// </summary>
    private ShovelComponent shovelComponent;
    /// <summary>
    /// 进度条
    /// </summary>
    private Slider slider_Progess;
    #endregion

    private FingerComponent fingerComponent;
    /// <summary>
    /// The finger guide is fetched from the pool only on first use and reused afterwards. OnClose
    /// releases it and sets it to null, so the next open fetches a fresh one.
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
                // Points the guide at the fire switch.
                fingerComponent?.ShowClickTips(this.transform, btn_Switch.transform.position, 3);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }

    /// <summary>
    /// Food ids checked when the slider reaches 100; each picks the item id passed to
    /// ChangeItemSpriteByStepEndData for the pot's food items.
    /// </summary>
    public const int ShuizhurouId = 18;
    public const int ShengzhuroupianId = 10226;
    public const int JianjiaoId = 9;
    public const int ShengJianJiaoId = 10196;
    public const int ChaofanId = 5;
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Green = this.transform.Find("Green_Bg");
        trans_PlateInitPos = trans_Green.Find("Plate_Img");
        trans_PlateTargetPos = trans_Green.Find("PlateTargetPos");
        trans_RelishDishTargetPos = trans_Green.Find("RelishDishTargetPos");
        trans_RelishStay = trans_Green.Find("RelishStay");
        trans_Animation_ItemPos = trans_Green.Find("Animation_ItemPos");
        btn_Back = trans_Green.Find("Btn_Back").GetComponent<Button>();
        btn_Switch = trans_Green.Find("Btn_Switch").GetComponent<Button>();
        trans_Pot = trans_Green.Find("Pot_Img");
        // The "Pot" tag is the drop-target name passed as a string to the shovel, plate and
        // seasoning helpers, so both must stay the same.
        trans_Pot.tag = "Pot"; //预制体上锅的Tag（拖放目标）
        img_PotFood = trans_Pot.Find("PotCookFood_Img").GetComponent<Image>();
        img_PotFood2 = trans_Pot.Find("PotCookFood_Img2").GetComponent<Image>();
        trans_FoodItem = trans_Pot.Find("FoodItem");
        trans_LimitPos = trans_Pot.Find("LimitPos");
        trans_PotEffect = trans_Pot.Find("EffectPos");
        shovelComponent = trans_Pot.Find("Shovel").GetComponent<ShovelComponent>();
        // The shovel reports each shoveling call through OnShovel, which is how progress advances
        // while steps are paused.
        shovelComponent.Event_OnShovel = OnShovel;
        pos_ShovelTarget = trans_Pot.Find("Pos_ShovelTarget").localPosition;
        Fire = transform.Find("Bg").Find("effect_huoyan").gameObject;
        oil_Animation = trans_Pot.Find("Oil").GetComponent<SkeletonGraphic>();
        trans_FiveRelishDishInitPos = trans_Green.Find("RelishDishInitPos");
        img_SwitchIcon = btn_Switch.transform.Find("Icon").GetComponent<Image>();
        slider_Progess = transform.Find("Slider").GetComponent<Slider>();

        // The plate's food item is created once here and reused by every FoodType 1 step.
        dropPlateFoodItem = trans_Green.Find("Plate_Img").Find("FoodItem").GetComponent<DropPlateFoodItem>();
        dropPlateFoodItem.InitItemInfo();

        btn_Back.onClick.AddListener(OnBackBtnClick);
        btn_Switch.onClick.AddListener(OnSwitchBtnClick);
        slider_Progess.onValueChanged.AddListener((float value) => { OnSliderValueChange(value); });
        oil_Animation.gameObject.SetActive(false);
        // Pot images start hidden and fully transparent; ChangePotFoodImg makes them opaque when
        // food is added.
        showPotFoodImg = false;
        img_PotFood.color = color_Hidle;
        img_PotFood2.color = color_Hidle;
        showFoodItemParent = false;
    }
    #region 数据

    /// <summary>
    /// 特效字典
    /// </summary>
    private Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// 解析后的所有步骤
    /// </summary>
    private Dictionary<int, List<StepData>> stepDataDic = new Dictionary<int, List<StepData>>();
    private Tween tween_SwitchTips;
    private Tween tween_Tips;
    /// <summary>
    /// 食物对应的关卡通关数据
    /// </summary>

    private FoodData currentFoodData;
    /// <summary>
    /// 食物对应的最终效果预制
    /// </summary>
    private StepEndData currentStepEndData;
    /// <summary>
    /// 出现的食物的物体
    /// </summary>
    private List<PotFoodItem> foodItemList = new List<PotFoodItem>();
    /// <summary>
    /// 炒菜是否完成
    /// </summary>
    private bool cookFinsh = false;

    /// <summary>
    /// True while a step is running; it stops Update from advancing the slider and lets OnShovel
    /// advance it instead.
    /// </summary>
    private bool progessPause;//进度滑条控制
    private bool isFristEnter = false;//第一次进入,不用等待收油门
    private bool isPushOil;//是否放过油
    private bool canCloseFire;//是否可以关闭火焰

    /// <summary>
    /// Index into foodItemDataList of the next food item to play; completion callbacks increment
    /// it.
    /// </summary>
    private int stepIndex = 0;
    /// <summary>
    /// Seconds of open fire since the last +5 on the slider.
    /// </summary>
    private float timer = 0;
    /// <summary>
    /// Time accumulated from shoveling calls since the last +5 on the slider.
    /// </summary>
    private float shovelTimer = 0;
    private Vector3 pos_ShovelTarget;

    #endregion
    /// <summary>
    /// White with zero alpha, used to hide a pot image without deactivating it.
    /// </summary>
    Color color_Hidle = new Color(1, 1, 1, 0);
    /// <summary>
    /// 辅料预制
    /// </summary>
    Five_RelishDishItem five_RelishDishItem = null;
    private DropPlateFoodItem dropPlateFoodItem;
    private FoodType_Three foodType_Three;
    private FoodType_Four foodType_Four;
    private Animation_Egg egg;
    private FoodType_Six foodType_Six;
    private FoodType_Seven foodType_Seven;

    public void SetData(List<StepData> stepDatas, FoodData foodData, StepEndData stepEndData)
    {
        // The flame's scale comes from a game-wide constant.
        Fire.transform.localScale = Vector3.one * GameConst.EffectRotate;
        isOpenFire = false;
        isFristEnter = true;
        canCloseFire = false;
        stepDataDic.Clear();
        effectDic.Clear();
        this.currentFoodData = foodData;
        currentStepEndData = stepEndData;
        img_SwitchIcon.transform.localEulerAngles = Vector3.one;
        // Groups steps by Opportunity while keeping their input order. For example, steps with
        // Opportunity 0, 0 and 20 give {0: [a, b], 20: [c]}.
        for (int i = 0; i < stepDatas.Count; i++)
        {
            if (stepDataDic.ContainsKey(stepDatas[i].Opportunity))
            {
                stepDataDic[stepDatas[i].Opportunity].Add(stepDatas[i]);
            }
            else
            {
                List<StepData> opportunityStepDatas = new List<StepData>();
                opportunityStepDatas.Add(stepDatas[i]);
                stepDataDic.Add(stepDatas[i].Opportunity, opportunityStepDatas);
            }
        }
        shovelComponent.SetData(trans_Pot.position, pos_ShovelTarget, "Pot");
        LoadingSystem.CloseLoading(2f, 1);
        tween_SwitchTips = null;

        // The first hint is delayed 2 seconds through Invoke; CancelInvoke in OnClose drops it if
        // the panel closes first.
        Invoke("OnEnter", 2);
    }

    private void OnEnter()
    {
        SwitchBtnTipsTween();
        ChinaBannerControl.Instance.ShowBanner();
    }

    /// <summary>
    /// 切换步骤
    /// </summary>
    /// <param name="key"></param>
    private void StepMove(int key)
    {
        // Pausing here stops Update from skipping past the next step keys while this step is still
        // playing.
        progessPause = true;
        relishDataList.Clear();
        foodItemDataList.Clear();
        stepIndex = 0;
        for (int i = 0; i < stepDataDic[key].Count; i++)
        {
            // FoodType 2 steps are seasonings and run together through Five_RelishDishItem; every
            // other type goes into the one-by-one food queue.
            if (stepDataDic[key][i].FoodType == 2)
            {
                relishDataList.Add(stepDataDic[key][i]);
            }
            else
            {
                foodItemDataList.Add(stepDataDic[key][i]);
            }
        }
        JustStepData();
    }

    List<StepData> relishDataList = new List<StepData>();
    List<StepData> foodItemDataList = new List<StepData>();
    /// <summary>
    /// 五个调味品特效效果
    /// </summary>
    private void JustStepData()
    {
        // Seasonings go before food items. When they finish, Event_StepFinsh clears their list and
        // re-enters this method so the food queue can run.
        if (relishDataList.Count > 0)
        {
            shovelComponent.Level = true;
            five_RelishDishItem = GameObjectPool.GetNewGameObject("UI/Relish/RelishDish_Five").GetComponent<Five_RelishDishItem>();
            five_RelishDishItem.Event_EffectStart = OnRelishEffectStart;
            five_RelishDishItem.Event_EffectFinsh = OnRelishEffectEnd;
            five_RelishDishItem.Event_StepFinsh = () =>
            {
                relishDataList.Clear();
                // When nothing is left to add, the step ends: with food in the pot the shovel
                // enters and shoveling drives progress; with an empty pot the pause is lifted so
                // the fire drives it.
                if (foodItemDataList.Count > 0)
                {
                    JustStepData();
                }
                else if (foodItemList.Count > 0)
                {
                    shovelComponent.Enter = true;
                }
                else
                {
                    progessPause = false;
                }
            };

            five_RelishDishItem.SetData(relishDataList, trans_RelishDishTargetPos.localPosition, trans_Pot.position, "Pot", trans_RelishStay, trans_FiveRelishDishInitPos, trans_Green);
        }
        else
        {
            if (foodItemDataList.Count > 0)
            {
                // Every queued food item has finished, so the step ends the same way as after
                // seasonings.
                if (stepIndex >= foodItemDataList.Count)
                {
                    if (foodItemList.Count > 0)
                    {
                        //如果锅中有食物，铲子放入对应锅
                        shovelComponent.Enter = true;
                    }
                    else
                    {
                        progessPause = false;
                    }
                    return;
                }

                shovelComponent.Level = true;
                var itemData = foodItemDataList[stepIndex];

                // Each case starts one pooled helper, whose completion callback increments
                // stepIndex and calls this method again. This chains the items in order without a
                // loop.
                switch (itemData.FoodType)
                {
                    case 2://辅料  
                        break;
                    case 1://盘子辅料  泡椒凤爪
                        // In this case stepIndex is incremented by the plate-enter tween callback,
                        // while the drop callback re-enters this method.
                        dropPlateFoodItem.SetData(itemData, trans_PlateTargetPos.localPosition, "Pot", () => { JustStepData(); }, ChangePotFoodImg, true,false);
                        dropPlateFoodItem.OnPlateEnterTween(trans_Pot.position, () => { stepIndex++; });
                        break;
                    case 6://辅料和盘子结合 鸡丁 豆花
                        break;
                    case 3://盘子 鱼+豆芽
                        foodType_Three = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Three").GetComponent<FoodType_Three>();
                        foodType_Three.Event_EffectStart = OnRelishEffectStart;
                        foodType_Three.Event_EffectEnd = OnRelishEffectEnd;
                        foodType_Three.Event_Level = (StepData StepData) => { stepIndex++; JustStepData(); };
                        foodType_Three.SetData(itemData, trans_Green, trans_PlateInitPos.localPosition, trans_PlateTargetPos.localPosition, trans_RelishStay.localPosition, trans_Pot.position, "Pot");
                        break;
                    case 4://食物
                        foodType_Four = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Four").GetComponent<FoodType_Four>();
                        foodType_Four.Event_OnCollision = (StepData StepData, Vector3 pos) =>
                        {
                            ChangePotFoodImg(StepData, pos);
                            stepIndex++;
                            JustStepData();
                        };
                        foodType_Four.SetData(itemData, trans_Green, trans_PlateInitPos.localPosition, trans_PlateTargetPos.localPosition, trans_Pot.position, "Pot");
                        break;
                    case 5://动画物品 鸡蛋
                        Log.LogErr("打鸡蛋...");
                        egg = LoadObjectHelper.LoadUIItemByType("UI/Animation_Item/Animation_Egg", Vector3.zero, null, true).GetComponent<Animation_Egg>();
                        egg.Event_AnimationComplete = (StepData data, Vector3 pos) =>
                        {
                            ChangePotFoodImg(data, pos);
                            stepIndex++;
                            JustStepData();
                        };
                        egg.SetData(itemData, trans_Animation_ItemPos, Vector3.zero, Vector3.zero, false);
                        break;
                    case 7://辅料和盘子结合 有的需要特效  白菜粉条
                        foodType_Seven = GameObjectPool.GetNewGameObject("UI/Item/FoodType_Seven").GetComponent<FoodType_Seven>();
                        foodType_Seven.Event_EffectFinsh = OnRelishEffectEnd;
                        foodType_Seven.Event_Level = () => { stepIndex++; JustStepData(); };
                        foodType_Seven.SetData(itemData, trans_Green, trans_PlateInitPos.localPosition, trans_PlateTargetPos.localPosition, trans_RelishStay.localPosition, trans_Pot.position, "Pot");
                        break;
                }
            }
        }

    }

    private void OnRelishEffectStart(StepData stepData)
    {
        // Shows the brine effect at the pot, stored in effectDic under its path.
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, "Effect/effect_jianshui", trans_PotEffect, 1f, 1.5f);
        Log.LogErr(stepData.StepName + "  的特效开始播放");
    }

    private void OnRelishEffectEnd(StepData stepData)
    {
        Log.LogErr(stepData.StepName + "  的特效播放完");
        effectDic.Remove("Effect/effect_jianshui");
        Game.Scene.GetComponent<EffectComponent>().HidleEffect(effectDic, "Effect/effect_jianshui");
        // After the first seasoning effect ends, the player is allowed to turn the fire off.
        canCloseFire = true;
        // Adding oil shows the heating oil animation. It only starts the sizzle sound and
        // oil-bubble effect now if the fire is already on; otherwise OnSwitchBtnClick starts them
        // when the fire is lit.
        if (stepData.StepFoodId == GameConst.Oil_Id)
        {
            isPushOil = true;
            showOil = true;
            if (isOpenFire)
            {
                SoundSystem.PlaySound_Loop(12, 1);
                Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, "Effect/effect_youpao", trans_PotEffect, 2f, 2);
            }
        }
        else
        {
            //添加辅料，播放加料音效
            if (stepData.AfterPic != 0)
            {
                SoundSystem.PlaySound(11);
                if (!showFoodItemParent)
                {
                    showFoodItemParent = true;
                }
                // A Num of 0 is treated as 1, so each such step spawns at least one item.
                int num = stepData.Num == 0 ? 1 : stepData.Num;
                for (int i = 0; i < num; i++)
                {
                    var Go = GameObjectPool.GetNewGameObject("UI/Item/CanDropFoodItem");
                    Go.transform.SetParent(trans_FoodItem);
                    Go.transform.localEulerAngles = Vector3.zero;
                    // Random local position inside the pot from the four fixed bounds.
                    Go.transform.localPosition = RandomHelper.Random2DPostion(-69, 82, -99, 26);
                    var foodItem = Go.GetComponent<PotFoodItem>();
                    // Passes the distance from the food parent to the limit node as the item's
                    // movement range, plus a random factor from 0.8 to 1.
                    foodItem.SetData(stepData, Vector3.Distance(trans_FoodItem.position, trans_LimitPos.position), Random.Range(0.8f, 1f));
                    foodItemList.Add(foodItem);
                }
            }
        }
    }

    /// <summary>
    /// 锅里出现食物
    /// </summary>
    public void ChangePotFoodImg(StepData stepData, Vector3 pos)
    {
        SoundSystem.PlaySound(11);
        // For this one dish the food is shown through the two fixed pot images, and no loose items
        // are spawned.
        if (currentFoodData != null && currentFoodData.Id == GameConst.YumixiarouBing)//切配食物，中菜
        {
            // With a BiaoPi picture, image 1 shows BiaoPi and image 2 shows AfterPic over it.
            // Update then fades image 2 out while the slider is between 5 and 50.
            if (stepData.BiaoPi != 0)
            {
                img_PotFood.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.BiaoPi);
                img_PotFood2.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.AfterPic);
                img_PotFood.SetNativeSize();
                img_PotFood2.SetNativeSize();
                img_PotFood.color = Color.white;
                img_PotFood2.color = Color.white;
            }
            else
            {
                img_PotFood.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.AfterPic);
                img_PotFood.SetNativeSize();
                img_PotFood.color = Color.white;
                // Without BiaoPi only image 1 is used, and image 2 is made transparent so the fade
                // has nothing to show.
                img_PotFood2.color = color_Hidle;
            }
            showPotFoodImg = true;
            return;
        }
        // The other dishes spawn Num loose items (at least one) and add them to foodItemList, so
        // the shovel is needed when the step ends.
        if (!showFoodItemParent)
        {
            showFoodItemParent = true;
        }
        int num = stepData.Num == 0 ? 1 : stepData.Num;
        for (int i = 0; i < num; i++)
        {
            var Go = GameObjectPool.GetNewGameObject("UI/Item/CanDropFoodItem");
            Go.transform.SetParent(trans_FoodItem);
            Go.transform.localEulerAngles = Vector3.zero;
            Go.transform.localPosition = RandomHelper.Random2DPostion(-69, 82, -99, 26);
            var foodItem = Go.GetComponent<PotFoodItem>();
            foodItem.SetData(stepData, Vector3.Distance(trans_FoodItem.position, trans_LimitPos.position), Random.Range(0.8f, 1f));
            foodItemList.Add(foodItem);
        }
    }

    /// <summary>
    /// 开关火按钮
    /// </summary>
    private void OnSwitchBtnClick()
    {
        // Once cooking is finished, the next press turns the fire off and ends the level.
        if (cookFinsh)
        {
            isOpenFire = false;
            OnFinsh();
        }
        else
        {
            //只有进度条是动的情况下的才需要开关火炉，其他情况不需要
            if (isOpenFire && !canCloseFire)
            { return; }
            isOpenFire = !isOpenFire;
            if (isOpenFire)
            {

                OnSwitchTipsCloseTween();
                // The first time the fire is lit, steps with Opportunity 0 start here. The slider
                // never calls StepMove with key 0.
                if (isFristEnter && stepDataDic.ContainsKey(0))
                {
                    isFristEnter = false;
                    StepMove(0);
                }
                // If oil was added while the fire was off, the oil animation and bubble effect
                // start now.
                if (isPushOil)
                {
                    showOil = true;
                    Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, "Effect/effect_youpao", trans_PotEffect, 2f, 2);
                }
                Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, "Effect/effect_youyan", trans_PotEffect, 2f, 2);
            }
            else
            {
                // Turning the fire off starts the flashing hint again, stops the oil animation,
                // and hides both oil effects by their effectDic keys.
                SwitchBtnTipsTween();
                showOil = false;
                Game.Scene.GetComponent<EffectComponent>().HidleEffect(effectDic, "Effect/effect_youpao");
                Game.Scene.GetComponent<EffectComponent>().HidleEffect(effectDic, "Effect/effect_youyan");
            }
        }
    }

    #region 点击事件
    /// <summary>
    /// 返回按钮
    /// </summary>
    private void OnBackBtnClick()
    {
        SoundSystem.PlaySound(Enum_Sound.Button);
        // Navigation waits for the button click effect to finish, then shows loading, closes this
        // panel and opens the main view.
        TweenEffect.BtnClickEffect(btn_Back, true, () => 
        {
            LoadingSystem.ShowLoading(1, true);
            Game.Scene.GetComponent<UIComponent>().Close("Step&UIStirFry_Panel&Mediu", true);
            Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
        });       
    }

    #endregion


    private void OnFinsh()
    {
        Log.LogErr("炒菜结束.........");
        OnSwitchTipsCloseTween();
        // The panel closes and the next step starts only after the star effect finishes.
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, "Effect/effect_star", trans_PotEffect, 1f, 2f, () =>
        {
            Game.Scene.GetComponent<UIComponent>().Close("Step&UIStirFry_Panel&Mediu", false);
            Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>().StepMoveNext();
        });
    }

    #region 动效
    private void SwitchBtnTipsTween()
    {
        Color color = Color.white;

        ShowFingerTips = true;
        // Tweens a local colour from white to red over 0.8 s, looping without end, and copies it
        // to the switch icon on each update.
        tween_SwitchTips = DOTween.To(() => { return color; }, x => color = x, Color.red, 0.8f).SetLoops(-1).OnUpdate(() => { img_SwitchIcon.color = color; if (img_SwitchIcon.color == Color.red) { color = Color.white; } });




    }
    private void OnSwitchTipsCloseTween()
    {
        ShowFingerTips = false;
        // Kills the tween only if it is playing; the icon is then reset to white in either case.
        if (tween_SwitchTips != null && tween_SwitchTips.IsPlaying())
        {
            tween_SwitchTips.Kill(false);
        }
        img_SwitchIcon.color = Color.white;

    }
    #endregion



    #region 进度条控制
    public void Update()
    {
        // Nothing advances while the panel is hidden or a step is running.
        if (!InShow) { return; }
        if (progessPause)
        {
            return;
        }
        if (isOpenFire)
        {
            timer += Time.deltaTime;
            // Every full second of open fire adds 5. The timer is reset to 0, so any overshoot
            // past 1 s is dropped. From 0, the slider reaches 100 after about 20 s of fire without
            // pauses.
            if (timer >= 1f)
            {
                slider_Progess.value += 5;
                timer = 0;
            }
            // While the value is between 5 and 50 (exclusive), the top pot image loses 0.3 alpha
            // per second, so a fully opaque image fades out in about 3.3 s.
            if (slider_Progess.value > 5 && slider_Progess.value < 50)
            {
                if (showPotFoodImg)
                {
                    Color color = img_PotFood2.color;
                    color.a -= Time.deltaTime * 0.3f;
                    img_PotFood2.color = color;
                }
            }
        }
    }

    #endregion

    public void OnShovel()
    {
        // Shoveling only counts while a step has paused the fire-driven progress.
        if (!progessPause) { return; }
        // Each call adds Time.deltaTime, and every full second gained adds 5 to the slider. That
        // value can hit the next step key and start StepMove again.
        shovelTimer += Time.deltaTime;
        if (shovelTimer >= 1f)
        {
            slider_Progess.value += 5;
            shovelTimer = 0;
        }
    }

    /// <summary>
    /// 滑条改变事件
    /// </summary>
    /// <param name="value"></param>
    private void OnSliderValueChange(float value)
    {
        // An exact compare works because the value only changes in steps of 5 from 0.
        if (value == 100)
        {
            cookFinsh = true;
            shovelComponent.Level = true;
            // Starts the flashing switch hint again, so the player presses the switch, which now
            // calls OnFinsh.
            SwitchBtnTipsTween();

            if (currentStepEndData != null)
            {
                // When the pot images are in use, image 1 switches to the finished dish sprite.
                // Otherwise the spawned items are swapped, for the listed dishes only.
                if (showPotFoodImg)
                {
                    img_PotFood.sprite = currentStepEndData.EndSprite;
                    img_PotFood.SetNativeSize();
                }
                else
                {
                    //切配食物，中菜
                    if (currentFoodData.Id == ShuizhurouId)
                    {
                        for (int i = 0; i < foodItemList.Count; i++)
                        {
                            foodItemList[i].ChangeItemSpriteByStepEndData(ShengzhuroupianId, currentStepEndData);
                        }
                    }
                    else if (currentFoodData.Id == JianjiaoId)
                    {
                        for (int i = 0; i < foodItemList.Count; i++)
                        {
                            foodItemList[i].ChangeItemSpriteByStepEndData(ShengJianJiaoId, currentStepEndData);
                        }
                    }
                    else if (currentFoodData.Id == ChaofanId)
                    {
                        for (int i = 0; i < foodItemList.Count; i++)
                        {
                            foodItemList[i].ChangeItemSpriteByStepEndData(GameConst.MiliId, currentStepEndData);
                        }
                    }
                }
            }
        }
        else
        {
            // Any other value is truncated to an int and looked up as a step key. For example, 20
            // runs the steps with Opportunity 20.
            int key = (int)value;
            // Key 0 is skipped because those steps start when the fire is first lit. This also
            // stops OnClose's reset to 0 from starting a step.
            if (stepDataDic.ContainsKey(key) && key != 0)
            {
                StepMove(key);
            }
        }

    }

    /// <summary>
    /// 关闭游戏状态
    /// </summary>
    public override void OnClose()
    {
        ChinaBannerControl.Instance.HidleBanner(true);
        // Cancels the pending delayed OnEnter if the panel closes within its first 2 seconds.
        CancelInvoke();

        base.OnClose();
        cookFinsh = false;
        // Left paused, so Update does nothing until a new session reaches a step that finishes.
        progessPause = true;
        isPushOil = false;
        // Turning the fire off here also stops the looping sound and whitens the switch icon
        // through the setter.
        isOpenFire = false;
        oil_Animation.gameObject.SetActive(false);
        showOil = false;
        showPotFoodImg = false;
        img_PotFood.color = color_Hidle;
        img_PotFood2.color = color_Hidle;
        showFoodItemParent = false;
        timer = 0;
        shovelTimer = 0;
        stepIndex = 0;
        // Resetting the slider fires OnSliderValueChange with 0, which is ignored.
        slider_Progess.value = 0;
        foodType_Three?.OnClose();
        foodType_Four?.OnClose();
        foodType_Six?.OnClose();
        foodType_Seven?.OnClose();
        dropPlateFoodItem.OnClose();
        shovelComponent?.OnClose();
        OnSwitchTipsCloseTween();
        fingerComponent?.OnClose();
        fingerComponent = null;
        if (five_RelishDishItem != null)
        {
            five_RelishDishItem.OnClose();
        }
        // Closes every spawned pot item before the list is cleared, so the next session starts
        // with an empty pot.
        for (int i = 0; i < foodItemList.Count; i++)
        {
            foodItemList[i].OnClose();
        }
        foodItemList.Clear();
        // Returns every effect still tracked in effectDic to the pool.
        Game.Scene.GetComponent<EffectComponent>().InputPool(effectDic);

    }



}
