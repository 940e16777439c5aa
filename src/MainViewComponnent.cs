/*
 * Runs the main play screen. InitViewInfo finds child objects by fixed names, sends every button
 * to OnBtnClick, and subscribes to the bag's gold change event. OnFresh runs each time the view is
 * shown: it sets up buttons for the platform, the savings pot display and the sign state, then
 * calls OnEnter at once, or two seconds later if the loading panel is still up. A payment runs
 * OnEattingPutDownPlateTween, then OnPersonEatttingFinsh, then OnShowGoldEffectByPersonClientPay.
 * canClick, InShow and startFreshAds_Video are shared gates that a button click clears and
 * OnFresh/OnEnter set again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

public class MainViewComponnent : UIBaseComponent
{
    /// <summary>
    /// Parent of Plate1..Plate3, which InitViewInfo loads into plateDic.
    /// </summary>
    private Transform trans_Buttom;
    private Transform trans_Center;
    /// <summary>
    /// Parent of GoldPos1..GoldPos3, each holding an Img_NullPlate child used by the plate and gold
    /// animations.
    /// </summary>
    private Transform tran_Checkstand;
    private Transform trans_Left;
    private Transform trans_Right;
    private Transform trans_SignIcon;

    private GameObject obj_Logo_CN;
    private GameObject obj_Logo_EN;
    private GameObject obj_Logo_China;
    private GameObject obj_SavingPotRedPoint;

    private Image img_SavingPotProgess;
    private Text txt_SavingPotGoldNun;

    private Button btn_Back;
    private Button btn_OpenVoice;
    private Button btn_CloseVoice;
    private Button btn_Setting;
    private Button btn_Turntable;
    private Button btn_Share;
    private Button btn_Menu;
    private Button btn_Video;
    private Button btn_SavingPot;
    private Button btn_Vip;
    private Button btn_Shop2;
    private Button btn_Sign;
    private Button btn_Shopping;
    private Button btn_FreeFood;

    private Text txt_Gold;

    /// <summary>
    /// bag_Gold and savepot_Gold are both set to the same goldCount in OnPersonEatttingFinsh and
    /// are read only there.
    /// </summary>
    private int bag_Gold;
    private int savepot_Gold;
    /// <summary>
    /// Seconds counted in Update toward the next video-button check; set to 30 when the sign check
    /// returns so the first check runs on the next frame.
    /// </summary>
    private float freshTimer;
    /// <summary>
    /// Set true only in OnEnter and cleared by most button clicks, so after such a click the screen
    /// ignores input until OnFresh runs again.
    /// </summary>
    private bool canClick;
    /// <summary>
    /// Gates the Update polling; false from the start of OnFresh until the JudgeUserCanSign
    /// callback fires, and false again after a click or OnClose.
    /// </summary>
    private bool startFreshAds_Video;

    /// <summary>
    /// Makes the PersonClientControl.Init call and the privacy policy call happen on the first
    /// OnFresh only.
    /// </summary>
    private bool firstEnter = true;

    private Sequence tweenSignTips;
    private Sequence tweenVideoTips;
    private Sequence tips_SavingPotFull;
    private Sequence tweenSavingPotTips;
    /// <summary>
    /// Holds the most recent null-plate sequence; each OnEattingPutDownPlateTween call overwrites
    /// it.
    /// </summary>
    private Sequence nullPlateTween;

    private LoadingViewComponent loadingViewComponent;

    /// <summary>
    /// Keys 0..2 map to Plate1..Plate3; FreshFootData indexes it with UserFoodIdBag keys, so those
    /// keys must be 0..2 or the lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, DropFoodItem> plateDic = new Dictionary<int, DropFoodItem>();

    /// <summary>
    /// Index 0..2 maps to GoldPos1..GoldPos3; the index passed to the payment and plate methods
    /// picks the slot and must stay in that range.
    /// </summary>
    private Transform[] goldParentTrans_Array = new Transform[3];
    /// <summary>
    /// Rest position of each Img_NullPlate, recorded at init so the plate can be put back after it
    /// slides to the slot centre.
    /// </summary>
    private Vector3[] nullPlateInitPos = new Vector3[3];

    /// <summary>
    /// Write-only. The visible button shows the current state: with voice on, OpenVoice_Btn is
    /// shown, and clicking it turns voice off. The value is also stored in the bag and saved.
    /// </summary>
    private bool OpenVoice
    {
        set
        {
            if (value)
            {
                btn_CloseVoice.gameObject.SetActive(false);
                btn_OpenVoice.gameObject.SetActive(true);
            }
            else
            {
                btn_CloseVoice.gameObject.SetActive(true);
                btn_OpenVoice.gameObject.SetActive(false);
            }

            UserBagcomponent.Instan.Open_Voice = value;
            SaveGameDataHelper.SaveUserVoiceSetting(value);
        }
    }

    /// <summary>
    /// A true value starts a looping tween on the sign icon and keeps it so OnClose can kill it;
    /// the button is shown only when the value is true.
    /// </summary>
    private bool CanSign
    {
        set
        {
            if (value)
            {
                tweenSignTips = TweenEffect.BreatheLoopTweenEffect(trans_SignIcon, 0.7f, 0.7f, 1.2f);
            }

            btn_Sign.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Starts the loop only when none is playing, so repeated true writes from Update do not stack
    /// tweens; false kills whatever is running.
    /// </summary>
    private bool ShowVideoButtonTween
    {
        set
        {
            if (value)
            {
                if (tweenVideoTips==null || !tweenVideoTips.IsPlaying())
                {
                    tweenVideoTips = TweenEffect.BreatheLoopTweenEffect(btn_Video.transform, 1.0f, 1.0f, 1.1f);
                }
            }
            else
            {
                tweenVideoTips?.Kill();
            }
        }
    }
    
    /// <summary>
    /// Shows or hides all three logos together; OnFresh and the screenshot callback set it false.
    /// </summary>
    public bool ShowLogo
    {
        set
        {
            obj_Logo_China.SetActive(value);
            obj_Logo_CN.SetActive(value);
            obj_Logo_EN.SetActive(value);
        }
    }
    
    /// <summary>
    /// On the online Chinese build the value is ignored and only the China logo is shown. Otherwise
    /// true shows the CN logo and false the EN one. The share click sets it just before capturing,
    /// so a logo appears in the screenshot.
    /// </summary>
    public bool IsChinese
    {
        set
        {
            if (GameConst.Is_OnLine_Chinese)
            {
                obj_Logo_CN.SetActive(false);
                obj_Logo_EN.SetActive(false);
                obj_Logo_China.SetActive(true);
                return;
            }
            
            if (value)
            {
                obj_Logo_CN.SetActive(true);
                obj_Logo_EN.SetActive(false);
            }
            else
            {
                obj_Logo_CN.SetActive(false);
                obj_Logo_EN.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Shows the red point and loops a tween on the pot button while full; the tween starts only if
    /// none is playing, and false kills it.
    /// </summary>
    private bool SavingPotFull
    {
        set
        {
            obj_SavingPotRedPoint.SetActive(value);
            if (value)
            {
                if (tips_SavingPotFull==null || !tips_SavingPotFull.IsPlaying())
                {
                    tips_SavingPotFull = TweenEffect.BreatheLoopTweenEffect(btn_SavingPot.transform, 1.0f, 1.0f, 1.1f);
                }
            }
            else
            {
                tips_SavingPotFull?.Kill();
            }
        }
    }
    
    public PersonClientControl PersonClientControl { get; set; }

    /// <summary>
    /// Transform.Find returns null for a missing child, so the next member access throws; the
    /// prefab must contain every named object.
    /// </summary>
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Center = transform.Find("Center");
        trans_Buttom = transform.Find("Buttom");
        trans_Left = transform.Find("Left");
        trans_Right = transform.Find("Right");
        tran_Checkstand = transform.Find("Bg_Checkstand");
        obj_Logo_CN = transform.Find("Logo_CN").gameObject;
        obj_Logo_EN = transform.Find("Logo_EN").gameObject;
        obj_Logo_China = transform.Find("Logo_China").gameObject;

        btn_Back = trans_Left.Find("Back_Btn").GetComponent<Button>();
        btn_OpenVoice = trans_Left.Find("OpenVoice_Btn").GetComponent<Button>();
        btn_CloseVoice = trans_Left.Find("CloseVoice_Btn").GetComponent<Button>();
        btn_Setting = trans_Left.Find("Setting_Btn").GetComponent<Button>();
        btn_Turntable = trans_Left.Find("Turntable_Btn").GetComponent<Button>();
        btn_Share = trans_Left.Find("Share_Btn").GetComponent<Button>();
        btn_Menu = trans_Left.Find("Menu_Btn").GetComponent<Button>();

        btn_Sign = trans_Right.Find("SignTips_Btn").GetComponent<Button>();
        trans_SignIcon = btn_Sign.transform.Find("Img_Icon");
        btn_Shopping = trans_Right.Find("Shopping_Btn").GetComponent<Button>();
        btn_Video = trans_Right.Find("Btn_Video").GetComponent<Button>();
        btn_SavingPot = trans_Right.Find("Btn_SavingPot").GetComponent<Button>();
        obj_SavingPotRedPoint = btn_SavingPot.transform.Find("Red_Point").gameObject;
        img_SavingPotProgess = btn_SavingPot.transform.Find("Img_Progess").GetComponent<Image>();
        txt_SavingPotGoldNun = btn_SavingPot.transform.Find("txt_GoldNum").GetComponent<Text>();
        btn_Vip = trans_Right.Find("Btn_VIP").GetComponent<Button>();
        btn_FreeFood = trans_Right.Find("Btn_FreeFood").GetComponent<Button>();
        txt_Gold = trans_Right.Find("CurrencyBg_Img").Find("Currency").GetComponent<Text>();
        btn_Shop2 = trans_Right.Find("CurrencyBg_Img").Find("Btn_Add").GetComponent<Button>();

        // The fixed count of 3 matches the three GoldPos slots and nullPlateInitPos.
        for (int i = 0; i < 3; i++)
        {
            plateDic[i] = trans_Buttom.Find(string.Format("Plate{0}", i + 1)).GetComponent<DropFoodItem>();
        }
        
        for (int i = 0; i < goldParentTrans_Array.Length; i++)
        {
            // Each null plate is hidden here and its local position recorded before any animation
            // moves it.
            goldParentTrans_Array[i] = tran_Checkstand.Find(string.Format("GoldPos{0}", i + 1));
            Transform nullPlate = goldParentTrans_Array[i].Find("Img_NullPlate");
            nullPlate.gameObject.SetActive(false);
            nullPlateInitPos[i] = nullPlate.localPosition;
        }

        // Each lambda passes its own button, so OnBtnClick can choose an action by comparing
        // references.
        btn_Back.onClick.AddListener(() => { OnBtnClick(btn_Back); });
        btn_OpenVoice.onClick.AddListener(() => { OnBtnClick(btn_OpenVoice); });
        btn_CloseVoice.onClick.AddListener(() => { OnBtnClick(btn_CloseVoice); });
        btn_Share.onClick.AddListener(() => { OnBtnClick(btn_Share); });
        btn_Menu.onClick.AddListener(() => { OnBtnClick(btn_Menu); });

        btn_Sign.onClick.AddListener(() => { OnBtnClick(btn_Sign); });
        btn_Shopping.onClick.AddListener(() => { OnBtnClick(btn_Shopping); });
        btn_Video.onClick.AddListener(() => { OnBtnClick(btn_Video); });
        btn_SavingPot.onClick.AddListener(() => { OnBtnClick(btn_SavingPot); });
        btn_Vip.onClick.AddListener(() => { OnBtnClick(btn_Vip); });
        btn_Shop2.onClick.AddListener(() => { OnBtnClick(btn_Shop2); });
        btn_FreeFood.onClick.AddListener(() => { OnBtnClick(btn_FreeFood); });
        btn_Setting.onClick.AddListener(() => { OnBtnClick(btn_Setting); });
        btn_Turntable.onClick.AddListener(() => { OnBtnClick(btn_Turntable); });

        PersonClientControl = trans_Center.GetComponent<PersonClientControl>();

        UserBagcomponent.Instan.OnUserGoldChangeEvent += OnGoldChange;
        // Stays hidden until an Update poll finds a video ad.
        btn_Video.gameObject.SetActive(false);
    }

    public override void OnFresh()
    {
        base.OnFresh();
        InShow = true;
        // Turns polling off until the sign check below calls back, so no video check runs before
        // then.
        startFreshAds_Video = false;
        
        // Looked up once and cached; the loading panel must already exist under that name when
        // OnFresh first runs.
        if (loadingViewComponent==null)
        {
            loadingViewComponent = Game.Scene.GetComponent<UIComponent>().Get("View&UILoading_Panel&TopMost").GetComponent<LoadingViewComponent>();
        }

        SoundSystem.PlayBgm(35);
        SoundSystem.ChangeVolume_Bgm(0.7f);

        if (firstEnter)
        {
            firstEnter = false;
            PersonClientControl.Init();
            Game.Scene.GetComponent<AndroidAdsComponent>().OnShowPrivacyPolicy();
        }

        FreshFootData();
        txt_Gold.text = UserBagcomponent.Instan.GoldString;
        // Logos show only while a screenshot is taken, so they are hidden whenever the view is
        // refreshed.
        ShowLogo = false;
        
        // The online Chinese build hides VIP and voice, shows free food, and asks the ad
        // component's remote switches whether Share and Turntable appear; other builds drive these
        // from bag flags.
        if (GameConst.Is_OnLine_Chinese)
        {
            btn_Vip.gameObject.SetActive(false);
            btn_OpenVoice.gameObject.SetActive(false);
            btn_CloseVoice.gameObject.SetActive(false);
            btn_FreeFood.gameObject.SetActive(true);

            if (UserBagcomponent.Instan.UserCanShare)
            {
               // The switch answers through a callback, so Share may change after OnFresh returns.
               Game.Scene.GetComponent<AndroidAdsComponent>().GetSwithcState("share",(canShare) =>
               {
                   btn_Share.gameObject.SetActive(canShare);
               });
            }
            else
            {
                btn_Share.gameObject.SetActive(false);
            }
            
            Game.Scene.GetComponent<AndroidAdsComponent>().GetSwithcState("littlegame",(turntable) =>
            {
                btn_Turntable.gameObject.SetActive(turntable);
            });
            btn_Setting.gameObject.SetActive(true);
        }
        else
        {
            btn_Turntable.gameObject.SetActive(false);
            btn_Setting.gameObject.SetActive(false);
            btn_FreeFood.gameObject.SetActive(false);
            btn_Vip.gameObject.SetActive(UserBagcomponent.Instan.UserHadUnlockSubscription);
            btn_Share.gameObject.SetActive(UserBagcomponent.Instan.UserCanShare);
            // Goes through the OpenVoice setter, which also saves the value again.
            OpenVoice = UserBagcomponent.Instan.Open_Voice;
        }

        btn_SavingPot.gameObject.SetActive(UserBagcomponent.Instan.ShowSavingPot);
        if (UserBagcomponent.Instan.ShowSavingPot)
        {
            // Example: pot 80, limit 100 gives fill 0.8, not full, text "80/100"; pot 100 with
            // overflow 20 gives full, fill 1.0, text "120/100". The 1.0f forces float division;
            // integer division would give 0 for any pot below the limit.
            SavingPotFull = UserBagcomponent.Instan.SavingPotGoldNum >= UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit;
            img_SavingPotProgess.fillAmount = UserBagcomponent.Instan.SavingPotGoldNum * 1.0f / UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit;
            txt_SavingPotGoldNun.text = String.Format("{0}/{1}", UserBagcomponent.Instan.SavingPotGoldNum + UserBagcomponent.Instan.SavingPotOverflowGoldNum, UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit);
        }

        // When the sign check answers, polling starts with freshTimer at 30, so the first video
        // check happens on the next Update.
        UserBagcomponent.Instan.JudgeUserCanSign((cansign, timer) =>
        {
            CanSign = cansign;
            startFreshAds_Video = true;
            freshTimer = 30;
        });

        // If the loading panel is still showing it is closed and OnEnter waits two seconds, so
        // clicks stay disabled during that time; nameof keeps the Invoke tied to the method
        // through renames.
        if (loadingViewComponent.InShow)
        {
            LoadingSystem.CloseLoading();
            Invoke(nameof(OnEnter), 2);
        }
        else
        {
            this.OnEnter();
        }
    }

    /// <summary>
    /// Hides the ads icon, resumes customers and enables clicks, then handles flags left by other
    /// views; each flag is reset before it is acted on, so it triggers only once.
    /// </summary>
    private void OnEnter()
    {
        Game.Scene.GetComponent<AndroidAdsComponent>().Hidle_Ads_Icon();
        PersonClientControl.OnContiniu();
        canClick = true;

        if (GameConst.FinshOneFood)
        {
            GameConst.FinshOneFood = false;
            RandomPopTipsView();
        }

        if (GameConst.QuerySubIsComplete)
        {
            GameConst.QuerySubIsComplete = false;
            // The subscription tip opens only for a VIP or trial user who has not yet received
            // today's reward.
            if (GameConst.IsVip || GameConst.IsVipTril)
            {
                Log.LogErr(string.Format("玩家可以领取今天的订阅奖励  玩家是否是Vip： {0}  玩家是否是在试用Vip： {1}     玩家是否有领取当天的订阅奖励： {2}", GameConst.IsVip, GameConst.IsVipTril, UserBagcomponent.Instan.UserHadReciveSubscriptReward));
                if (!UserBagcomponent.Instan.UserHadReciveSubscriptReward)
                {
                    Game.Scene.GetComponent<UIComponent>().Show<Tips_SubscriptionView>("Tips&UITips_Subscription_Panel&Top").GetComponent<Tips_SubscriptionView>().SetData(UserBagcomponent.Instan.UserSubscriptionState);
                }
            }

            // This check uses IsVip alone, so a trial user without the food package also has
            // non-VIP foods removed.
            if (!UserBagcomponent.Instan.UserHadBuy_FoodPackage)
            {
                if (!GameConst.IsVip)
                {
                    Log.LogErr("玩家没有订阅VIp菜品不能玩");
                    UserBagcomponent.Instan.RemoveUserNotVipFood();
                }
            }
        }
    }

    /// <summary>
    /// Both arguments are ignored; the text is re-read from the bag and turned yellow on every
    /// change.
    /// </summary>
    public void OnGoldChange(bool isAddGold, int goldNum)
    {
        txt_Gold.color = Color.yellow;
        txt_Gold.text = UserBagcomponent.Instan.GoldString;
    }

    /// <summary>
    /// A food id of 0 marks an empty plate; any other id is looked up and the plate gets its key as
    /// the index, with OnSellFoodComplete as the sale callback.
    /// </summary>
    public void FreshFootData()
    {
        foreach (var item in UserBagcomponent.Instan.UserFoodIdBag)
        {
            if (item.Value == 0)
            {
                plateDic[item.Key].SetNull();
            }
            else
            {
                var foodData = ReadExcelHelper.Instacne.GetFoodDataById(item.Value);
                plateDic[item.Key].SetData(foodData, item.Key, "Person", OnSellFoodComplete);
            }
        }
    }

    /// <summary>
    /// Does nothing while the view is hidden or until the sign check has started polling.
    /// </summary>
    private void Update()
    {
        if (!InShow)
        {
            return;
        }

        if (!startFreshAds_Video)
        {
            return;
        }
        
        freshTimer += Time.deltaTime;
        // Example: freshTimer is set to 30, the next frame adds 0.016 to give 30.016 > 30, the
        // check runs, and the timer resets to 0, so later checks come about every 30 seconds.
        if (freshTimer > 30.0f)
        {
            // The first callback asks for a "freeCoin" video ad and shows or hides the button and
            // its tween to match; the second only hides the button and leaves the tween alone.
            UserBagcomponent.Instan.UserCanReceiveGold(() =>
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().Had_Ads_Video("freeCoin", (hadAds) =>
                {
                    if (hadAds)
                    {
                        btn_Video.gameObject.SetActive(true);
                        ShowVideoButtonTween = true;
                    }
                    else
                    {
                        btn_Video.gameObject.SetActive(false);
                        ShowVideoButtonTween = false;
                    }
                });
            }, () =>
            {
                btn_Video.gameObject.SetActive(false);
            });
            freshTimer = 0f;
        }
    }
    
    /// <summary>
    /// 顾客消息回调 用于显示金币特效
    /// </summary>
    /// <param name="goldCount"></param>
    public void OnShowGoldEffectByPersonClientPay(int goldCount, int index)
    {
        SoundSystem.PlaySound(39);
        GoldControlComponent goldGroup = GameObjectPool.GetNewGameObject("UI/Item/GoldGroup").GetComponent<GoldControlComponent>();
        goldGroup.OnTweenFinshEvent = OnNullPlateHidleTween;
        goldGroup.SetData(goldCount, goldParentTrans_Array[index], goldParentTrans_Array[index].position,  txt_Gold.transform, true, true, index);
    }

    /// <summary>
    /// 小盘子飞入顾客盘子 让出的空的盘子位置
    /// </summary>
    public void OnEattingPutDownPlateTween(int goldCount, int index)
    {
        // The slot's empty plate is shown at full scale, slides to the slot centre in 0.2s, then
        // wobbles through -10, 8, -6, 4, -2 and 0 degrees at 0.22s each, about 1.52s in total.
        Transform plate = goldParentTrans_Array[index].Find("Img_NullPlate");

        Game.Scene.GetComponent<EffectComponent>().ShowEffect("Effect/effect_jiesuo", goldParentTrans_Array[index], 1.2f);
        plate.transform.localScale= Vector3.one;
        plate.gameObject.SetActive(true);

        // The local plateTween is captured by the callback, so it kills its own sequence even if a
        // later call has replaced nullPlateTween.
        Sequence plateTween = DOTween.Sequence();
        nullPlateTween = plateTween;
        nullPlateTween
            .Append(plate.DOLocalMove(Vector3.zero, 0.2f))
            .Append(plate.DOLocalRotate(Vector3.forward * -10, 0.22f))
            .Append(plate.DOLocalRotate(Vector3.forward * 8, 0.22f))
            .Append(plate.DOLocalRotate(Vector3.forward * -6, 0.22f))
            .Append(plate.DOLocalRotate(Vector3.forward * 4, 0.22f))
            .Append(plate.DOLocalRotate(Vector3.forward * -2, 0.22f))
            .Append(plate.DOLocalRotate(Vector3.forward * 0, 0.22f))
            .AppendCallback(() =>
            {
                // Resets rotation, visibility and position so the next animation starts from the
                // recorded rest state, then passes payment on to OnPersonEatttingFinsh.
                plate.localEulerAngles = Vector3.zero;
                plate.gameObject.SetActive(false);
                plate.transform.localPosition = nullPlateInitPos[index];
                
                plateTween?.Kill();
                
                OnPersonEatttingFinsh(goldCount,index);
            });
    }

    /// <summary>
    /// Adds the payment to the savings pot only while the pot is shown and pulses the button only
    /// for a positive amount. It refreshes the pot display with the same formulas as OnFresh, then
    /// always plays the gold effect.
    /// </summary>
    private void OnPersonEatttingFinsh(int goldCount, int index)
    {
        bag_Gold = goldCount;
        savepot_Gold = goldCount;

        if (UserBagcomponent.Instan.ShowSavingPot)
        {
            UserBagcomponent.Instan.AddSavingPotGold(savepot_Gold);
            if (savepot_Gold > 0 )
            {
                OnSavingPotTipsTween();
            }
            SavingPotFull = UserBagcomponent.Instan.SavingPotGoldNum >= UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit;
            img_SavingPotProgess.fillAmount = UserBagcomponent.Instan.SavingPotGoldNum * 1.0f / UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit;
            txt_SavingPotGoldNun.text = String.Format("{0}/{1}", UserBagcomponent.Instan.SavingPotGoldNum + UserBagcomponent.Instan.SavingPotOverflowGoldNum, UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit);
        }
        
        OnShowGoldEffectByPersonClientPay(bag_Gold, index);
    }

    /// <summary>
    /// Two scale pulses of 0.5s each, 1.0s in total; each call replaces the stored sequence that
    /// OnClose kills.
    /// </summary>
    private void OnSavingPotTipsTween()
    {
        tweenSavingPotTips = DOTween.Sequence();
        tweenSavingPotTips.Append(btn_SavingPot.transform.DOScale(1.1f, 0.25f));
        tweenSavingPotTips.Append(btn_SavingPot.transform.DOScale(1.0f, 0.25f));
        tweenSavingPotTips.Append(btn_SavingPot.transform.DOScale(1.1f, 0.25f));
        tweenSavingPotTips.Append(btn_SavingPot.transform.DOScale(1.0f, 0.25f));
    }

    /// <summary>
    /// Acts only if the slot's plate is still active, shrinking it to zero over 0.35s and then
    /// hiding it and putting it back at its rest position.
    /// </summary>
    public void OnNullPlateHidleTween(int index)
    {
        Transform plate = goldParentTrans_Array[index].Find("Img_NullPlate");
        if (plate.gameObject.activeSelf)
        {
            plate.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
            {
                plate.gameObject.SetActive(false);
                plate.transform.localPosition = nullPlateInitPos[index];
            });
        }
    }
    
    private void OnBtnClick(Button sender)
    {
        // Ignores every button until OnEnter has enabled clicks.
        if (!canClick)
        {
            return;
        }

        // The two voice buttons skip locking, so they work without pausing customers or stopping
        // the video polling.
        if (sender != btn_CloseVoice && sender != btn_OpenVoice)
        {
            // During an unfinished guide that is being shown but not yet started, clicks before
            // step 2 are dropped without changing any state.
            if (!GameConst.GuideStart)
            {
                if (Game.ShowGuide)
                {
                    if (!GameConst.GuideFinsh)
                    {
                        if (GameConst.CurrentGuideStepId<2)
                        {
                            return;
                        }
                    }
                }
            }

            // Locks the screen and pauses customers; only OnEnter, through OnFresh, unlocks it, so
            // any action here that does not lead back to OnFresh leaves the view locked.
            canClick = false;
            InShow = false;
            startFreshAds_Video = false;
            PersonClientControl.OnPause();
        }

        if (sender == btn_Share)
        {
            SoundSystem.PlaySound(16);
        }
        else
        {
            SoundSystem.PlaySound(AudioType.BtnClick);
        }
        // Every action runs in the click effect's callback, after the press animation finishes.
        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            // Opens the home view, then closes this panel.
            if (sender == btn_Back)
            {
                Game.Scene.GetComponent<UIComponent>().Show<HomePageViewComponent>("View&UIHome_Panel&Home");
                Game.Scene.GetComponent<UIComponent>().Close("View&UIMain_Panel&Mediu",true);
            }
            else if (sender == btn_OpenVoice)
            {
                // The open-voice button is shown while voice is on, so pressing it turns voice
                // off.
                SoundSystem.Voice_Close();
                OpenVoice = false;
            }
            else if (sender == btn_CloseVoice)
            {
                // Turning voice back on restarts the same music track and volume as OnFresh.
                SoundSystem.Voice_Open();
                OpenVoice = true;
                SoundSystem.PlayBgm(35);
                SoundSystem.ChangeVolume_Bgm(0.7f);
            }
            else if (sender == btn_Share)
            {
                // The video button's state is saved and the button hidden so it stays out of the
                // capture; the callback restores it, hides the logo again and passes the capture
                // to the share tip.
                bool btn_VideoActive = btn_Video.gameObject.activeSelf;
                if (btn_VideoActive)
                {
                    btn_Video.gameObject.SetActive(false);
                }
                IsChinese = GameConst.IsChinese;   
                Game.Scene.GetComponent<ShareComponent>().CaptureScreenshot((s) =>
                {
                    btn_Video.gameObject.SetActive(btn_VideoActive);
                    ShowLogo = false;
                    Game.Scene.GetComponent<UIComponent>().Show<Tips_ShareComponent>("Tips&UITips_Share_Panel&Top").GetComponent<Tips_ShareComponent>().SetData(s);
                });
            }
            else if (sender == btn_Menu)
            {
                Game.Scene.GetComponent<UIComponent>().Show<MenuViewComponent>("View&UIMenu_Panel&Top").GetComponent<MenuViewComponent>().SetData(null,4);
            }
            else if (sender == btn_Sign || sender == btn_Shopping || sender == btn_Shop2)
            {
                // Sign, shopping and the gold add button all open the same shopping view.
                Game.Scene.GetComponent<UIComponent>().Show<ShoppingViewComponent>("View&UIShopping_Panel&Top");
            }
            else if (sender == btn_Video)
            {
                ShowVideoButtonTween = false;
                btn_Video.gameObject.SetActive(false);
                // Random.Range with int arguments excludes the upper bound, so the offered gold is
                // 10 to 15.
                Game.Scene.GetComponent<UIComponent>().Show<Tips_ReceiveGoldComponent>("Tips&UITips_ReceiveGold_Panel&Top").GetComponent<Tips_ReceiveGoldComponent>().SetData(Random.Range(10, 16), true);    
            }
            else if (sender == btn_SavingPot)
            {
                GuideSystem.HidleGuide();
                // The first press shows the explanation panel and saves a flag; every later press
                // opens the pot view.
                if (UserBagcomponent.Instan.UserHadOpenSavingPotView)
                {
                    Game.Scene.GetComponent<UIComponent>().Show<Tips_SavingPotView>("Tips&UITips_SavingPot_Panel&Top");
                }
                else
                {
                    Game.Scene.GetComponent<UIComponent>().Show<Tips_SavingPotExplainComponent>("Tips&UITips_SavingPotExplain_Panel&Top"); 
                    UserBagcomponent.Instan.UserHadOpenSavingPotView = true;
                    SaveGameDataHelper.SaveUserHadOpenSavingPotView();
                }
            }
            else if (sender == btn_Vip)
            {
                GuideSystem.HidleGuide();
                Game.Scene.GetComponent<UIComponent>().Show<Tips_SubscriptionView>("Tips&UITips_Subscription_Panel&Top").GetComponent<Tips_SubscriptionView>().SetData(UserBagcomponent.Instan.UserSubscriptionState,true);
            }
            else if(sender == btn_FreeFood)
            {
                Game.Scene.GetComponent<UIComponent>().Show<Tips_FreeFoodViewComponent>("Tips&UITips_FreeFood_Panel&Top").GetComponent<Tips_FreeFoodViewComponent>().SetData(true);
            }
            else if (sender == btn_Setting)
            {
                Game.Scene.GetComponent<UIComponent>().Show<Tips_SettingComponent>("Tips&UITips_Setting_Panel&Top"); 
            }
            else if (sender == btn_Turntable)
            {
                Game.Scene.GetComponent<UIComponent>().Show<Tips_TurntableComponent>("Tips&UITips_Turntable_Panel&Top");
            }
        });
    }
    
    /// <summary>
    /// The sale is passed to the customer, and bag food at that plate index is used up only if the
    /// customer's current food id matches the sold food.
    /// </summary>
    private void OnSellFoodComplete(int foodDataIndex,FoodData data, PersonClient person)
    {
        Log.LogErr(string.Format("{0} 食物被售出   菜品名字为：  {1}", foodDataIndex, data.CN_MenuName));

        if (person!=null)
        {
            person.SellFooByPerson(data.Id);
            if (person.CurrentFoodData.Id == data.Id)
            {
                UserBagcomponent.Instan.ConsumBagFood(data.Id, foodDataIndex);
            }
        }
        else
        {
            Log.LogErr("拖拽食物获取到的顾客角色  PersonClient 为Null");
        }
    }

    /// <summary>
    /// Example with CookFoodCount: 2, 3, 5, 7 and 9 each have a fixed step, and other counts up to
    /// 9 do nothing; above 9 a random popup comes every third count, so 12 gives (12-9)%3 = 0 and
    /// pops, while 10 and 11 do not.
    /// </summary>
    public void RandomPopTipsView()
    {
        if (UserBagcomponent.Instan.CookFoodCount <= 9)
        {
            if (UserBagcomponent.Instan.CookFoodCount == 2)
            {
                //两道菜后簡易食材礼包  若购买则不弹窗 否则弹出
                if (UserBagcomponent.Instan.UserHadBuy_NovicePackage)
                {
                }
                else
                {
                    // The novice package popup appears only if it has not been bought.
                    ShowPopViewByName("Tips&UITipsNovicePackage_Panel&Top");
                }
            }
            else if (UserBagcomponent.Instan.CookFoodCount == 3)
            {
                //三道菜后弹出好评店长页面
                if (!UserBagcomponent.Instan.UserHasAppraise)
                {
                    ShowPopViewByName("Tips&UITips_Appraise_Panel&Top");
                }
            }
            else if (UserBagcomponent.Instan.CookFoodCount == 5)
            {
                //第五道菜后 若非中文平台则开启订阅并开启引导
                if (!GameConst.Is_OnLine_Chinese)
                {
                    // Unlocking is saved, so later OnFresh calls show the VIP button on
                    // non-Chinese builds.
                    btn_Vip.gameObject.SetActive(true);
                    UserBagcomponent.Instan.UserHadUnlockSubscription = true;
                    SaveGameDataHelper.SaveUserUnlockSubscription();
                    GuideSystem.ShowGuide(5);
                }
            }
            else if (UserBagcomponent.Instan.CookFoodCount == 7)
            {
                //引导指示开启储蓄罐按钮
                GuideSystem.ShowGuide(6);
            }
            else if (UserBagcomponent.Instan.CookFoodCount == 9)
            {
                //第九道美食后 若未购买新手礼包则弹出美食包
                if (!UserBagcomponent.Instan.UserHadBuy_NovicePackage)
                {
                    ShowPopViewByName("Tips&UITipsFoodPackage_Panel&Top");
                }
            }
        }
        else if ((UserBagcomponent.Instan.CookFoodCount - 9) % 3 == 0)
        {
            // 随机弹窗
            string viewName = RandomHelper.RandomPopViewName();
            // The subscription popup is never shown on the online Chinese build, so that random
            // pick shows nothing.
            if (viewName == "Tips&UITips_Subscription_Panel&Top" && GameConst.Is_OnLine_Chinese)
            {
                return;
            }
            
            Log.LogErr("随机到的弹窗界面的名字 viewname:  " + viewName);
            ShowPopViewByName(viewName);
        }
    }

    /// <summary>
    /// Names that match no branch show nothing. On the online Chinese build the appraise view also
    /// depends on the "showMarket" remote switch, whose answer comes back by callback.
    /// </summary>
    private void ShowPopViewByName(string viewname)
    {
        if (viewname == "Tips&UITipsNovicePackage_Panel&Top")
        {
            Game.Scene.GetComponent<UIComponent>().Show<NovicePackageComponent>("Tips&UITipsNovicePackage_Panel&Top");   
        }
        else if (viewname == "Tips&UITipsFoodPackage_Panel&Top")
        {
            Game.Scene.GetComponent<UIComponent>().Show<FoodPackageComponent>("Tips&UITipsFoodPackage_Panel&Top");   
        }
        else if (viewname == "Tips&UITips_Subscription_Panel&Top")
        {
            Game.Scene.GetComponent<UIComponent>().Show<Tips_SubscriptionView>("Tips&UITips_Subscription_Panel&Top").GetComponent<Tips_SubscriptionView>().SetData(UserBagcomponent.Instan.UserSubscriptionState,true);
        }
        else if (viewname == "Tips&UITips_Appraise_Panel&Top")
        {
            if (GameConst.Is_OnLine_Chinese)
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().GetSwithcState("showMarket",((isShow) =>
                {
                    if (isShow)
                    {
                        Game.Scene.GetComponent<UIComponent>().Show<Tips_AppraiseComponent>("Tips&UITips_Appraise_Panel&Top");
                    }                    
                }));
            }
            else
            {
                Game.Scene.GetComponent<UIComponent>().Show<Tips_AppraiseComponent>("Tips&UITips_Appraise_Panel&Top");
            }
        }
    }

    /// <summary>
    /// Pauses customers, stops the video tween and polling with the timer reset, and kills the pot
    /// pulse, sign and pot-full tweens. canClick is not changed here; OnEnter sets it again.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        PersonClientControl.OnPause();
        ShowVideoButtonTween = false;
        startFreshAds_Video = false;
        freshTimer = 0;
        if (tweenSavingPotTips != null)
        {
            if (tweenSavingPotTips.IsPlaying())
            {
                tweenSavingPotTips.Kill();
            }
        }

        if (tweenSignTips != null)
        {
            if (tweenSignTips.IsPlaying())
            {
                tweenSignTips.Kill();
            }
        }
        
        tips_SavingPotFull?.Kill();
    }
}
