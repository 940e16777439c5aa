/*
 * Runs the home screen. InitViewInfo finds child objects by path and routes all five buttons to
 * OnEnterBtnClick, which picks an action by comparing the sender. OnFresh sets up
 * language-dependent buttons and the Spine loops, and computes the icon ad's pixel rectangle. It
 * then closes the loading screen after 4.5 s and schedules OnEnter at 4.6 s. OnEnter shows ads and
 * processes a pending subscription result. Update re-shows the more-games red point 15 s after a
 * click hides it.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class HomePageViewComponent : UIBaseComponent
{
    private Transform trans_Left;
    private Transform trans_Right;

    private RectTransform rect_IconAds;
    /// <summary>
    /// The Img_RedPoint child of whichever more-games button the IsChinese setter last chose;
    /// Update and the more-games click both act on it.
    /// </summary>
    private GameObject currentShowRedPoint;

    private GameObject obj_UnloadGameTips;
    private Button btn_MiniGame;
    private Button btn_MoreGame_CN;
    private Button btn_MoreGame_EN;
    private Button btn_Enter;
    private SkeletonGraphic anima_View;
    private SkeletonGraphic anima_Logo_Google;
    private SkeletonGraphic anima_Logo_China;
    private SkeletonGraphic anima_EnterButton;
    private Button btn_ForParent;


    /// <summary>
    /// Seconds the red point has been hidden; reset to 0 each time Update shows it again.
    /// </summary>
    private float redPointTimer;
    private float width;
    private float height;
    /// <summary>
    /// Icon ad rectangle in screen pixels, filled in OnFresh and passed to Show_Ads_Icon in
    /// OnEnter.
    /// </summary>
    private int ads_IconWidth;
    private int ads_IconHight;
    private int ads_Icon_X;
    private int ads_Icon_Y;

    /// <summary>
    /// Write-only. It shows exactly one of the two more-games buttons and retargets the red point
    /// to that button's child.
    /// </summary>
    public bool IsChinese
    {
        set
        {
            if (value)
            {
                this.btn_MoreGame_CN.gameObject.SetActive(true);
                currentShowRedPoint = this.btn_MoreGame_CN.transform.Find("Img_RedPoint").gameObject;
                this.btn_MoreGame_EN.gameObject.SetActive(false);
            }
            else
            {
                this.btn_MoreGame_CN.gameObject.SetActive(false);
                this.btn_MoreGame_EN.gameObject.SetActive(true);
                currentShowRedPoint = this.btn_MoreGame_EN.transform.Find("Img_RedPoint").gameObject;
            }
        }
    }

    /// <summary>
    /// Every lookup here is by child name, so renaming an object in the panel hierarchy breaks this
    /// setup with a null reference.
    /// </summary>
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Left = this.transform.Find("Bg").Find("Left");
        trans_Right = this.transform.Find("Bg").Find("Right");
        anima_View = this.transform.Find("AnimationBg").GetComponent<SkeletonGraphic>();
        anima_Logo_Google = anima_View.transform.Find("Anition_Logo").GetComponent<SkeletonGraphic>();
        anima_Logo_China = anima_View.transform.Find("Anition_Logo_China").GetComponent <SkeletonGraphic>();
        btn_Enter = anima_View.transform.Find("Btn_Enter").GetComponent<Button>();
        anima_EnterButton = btn_Enter.transform.Find("Anmation_Enter").GetComponent <SkeletonGraphic>();
        btn_MiniGame = trans_Left.Find("Btn_MiniGame").GetComponent<Button>();
        btn_MoreGame_CN = trans_Left.Find("Btn_MoreGame_CN").GetComponent<Button>();
        btn_MoreGame_EN = trans_Left.Find("Btn_MoreGame_EN").GetComponent<Button>();
        btn_ForParent = trans_Left.Find("Btn_ForParent").GetComponent<Button>();
        obj_UnloadGameTips = trans_Left.Find("txt_UnloadGameTips").gameObject;


        rect_IconAds = trans_Right.Find("Img_Person").GetComponent<RectTransform>();

        // Each listener passes its own button, and OnEnterBtnClick dispatches by reference
        // equality.
        btn_MiniGame.onClick.AddListener(() =>
        {
            OnEnterBtnClick(this.btn_MiniGame);
        });
        btn_MoreGame_CN.onClick.AddListener(() =>
        {
            OnEnterBtnClick(this.btn_MoreGame_CN);
        });
        btn_MoreGame_EN.onClick.AddListener(() =>
        {
            OnEnterBtnClick(this.btn_MoreGame_EN);
        });
        btn_ForParent.onClick.AddListener(() =>
        {
            OnEnterBtnClick(this.btn_ForParent);
        });
        btn_Enter.onClick.AddListener(() =>
        {
            OnEnterBtnClick(this.btn_Enter);
        });
    }
    /// <summary>
    /// Instance field, so the first-entry ads and subscription query run once per component
    /// instance, not on every OnFresh.
    /// </summary>
    private bool firstEnter = true;
    public override void OnFresh()
    {
        base.OnFresh();
        IsChinese = GameConst.IsChinese;
        SoundSystem.PlayBgm(34);
        // Screen position of the icon placeholder's pivot, from the main camera.
        Vector2 screenPos = Camera.main.WorldToScreenPoint(rect_IconAds.position);
        Log.LogErr(string.Format("Icon 广告的屏幕坐标位置;   {0}", screenPos));
        // UI size is scaled by GameConst.ScreenHeightRatate. For example, a sizeDelta of (200,
        // 300) with a ratio of 1.5 gives 300 x 450 pixels.
        ads_IconWidth = (int)(rect_IconAds.sizeDelta.x * GameConst.ScreenHeightRatate);
        ads_IconHight = (int)(rect_IconAds.sizeDelta.y * GameConst.ScreenHeightRatate);
        // Half the size is subtracted from the pivot, which gives the lower-left corner when the
        // pivot is centred. A pivot at (500, 400) with the 300 x 450 size above gives x 350 and y
        // 175.
        ads_Icon_X = (int)(screenPos.x - ads_IconWidth / 2f);
        ads_Icon_Y = (int)(screenPos.y - ads_IconHight / 2f);

        // The Chinese layout hides both more-games buttons and the parent button right after the
        // IsChinese setter showed one, and shows the unload tip instead.
        if (GameConst.IsChinese)
        {
            this.btn_MoreGame_CN.gameObject.SetActive(false);
            this.btn_MoreGame_EN.gameObject.SetActive(false);
            btn_ForParent.gameObject.SetActive(false);
            obj_UnloadGameTips.SetActive(true);
        }
        else
        {
            obj_UnloadGameTips.SetActive(false);
            // Visibility is decided in the callback. If more ads exist, the setter shows the
            // matching button again; if not, both stay hidden.
            Game.Scene.GetComponent<AndroidAdsComponent>().Had_Ads_More((bool had_More) =>
            {
                if (had_More)
                {
                    IsChinese = GameConst.IsChinese;
                }
                else
                {
                    this.btn_MoreGame_CN.gameObject.SetActive(false);
                    this.btn_MoreGame_EN.gameObject.SetActive(false);
                }
            });
        }
        // The online Chinese build hides the anima_Logo_Google logo and loops the anima_Logo_China
        // one. The other branch does the reverse and also picks a skin.
        if (GameConst.Is_OnLine_Chinese)
        {
            anima_Logo_Google.gameObject.SetActive(false);
            anima_View.Skeleton.SetBonesToSetupPose();
            anima_Logo_China.Skeleton.SetBonesToSetupPose();
            anima_EnterButton.Skeleton.SetBonesToSetupPose();

            anima_View.AnimationState.SetAnimation(0, "animation", true);
            anima_Logo_China.AnimationState.SetAnimation(0, "animation", true);
            anima_EnterButton.AnimationState.SetAnimation(0, "idle", true);
        }
        else
        {
            anima_Logo_China.gameObject.SetActive(false);
            anima_View.Skeleton.SetBonesToSetupPose();
            anima_Logo_Google.Skeleton.SetBonesToSetupPose();
            anima_EnterButton.Skeleton.SetBonesToSetupPose();

            anima_Logo_Google.AnimationState.SetAnimation(0, "animation", true);
            anima_View.AnimationState.SetAnimation(0, "animation", true);
            anima_EnterButton.AnimationState.SetAnimation(0, "idle", true);
            // The skin name is set before Initialize(true), which rebuilds the skeleton so the
            // "cn" or "en" skin takes effect.
            if (GameConst.IsChinese)
            {
                anima_Logo_Google.initialSkinName = "cn";
            }
            else
            {
                anima_Logo_Google.initialSkinName = "en";
            }
            anima_Logo_Google.Initialize(true);
        }

        // OnEnter is scheduled 0.1 s after the loading screen closes.
        LoadingSystem.CloseLoading(4.5f, LoadingType.LoadingType1);
        // Invoke looks the method up by name, so renaming OnEnter silently stops it from running.
        Invoke("OnEnter", 4.6f);
    }
    /// <summary>
    /// Runs after each OnFresh. The icon ad uses the rectangle computed there.
    /// </summary>
    private void OnEnter()
    {
        // On the online Google build the interstitial has an empty placement, and a subscription
        // query sets QuerySubIsComplete when its callback returns; other builds use "splash".
        if (firstEnter)
        {
            firstEnter = false;
            if (GameConst.Is_OnLine_Google)
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Interstitial(true, "");
                Game.Scene.GetComponent<PurchasesComponent>().OnGetSubsState(() =>
                {
                    Log.LogErr(string.Format("查询玩家订阅回调回来======================》   State： {0}", UserBagcomponent.Instan.UserSubscriptionState));
                    GameConst.QuerySubIsComplete = true;
                });
            }
            else
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Interstitial(true, "splash");
            }
        }
        Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Icon(ads_IconWidth, ads_IconHight, ads_Icon_X, ads_Icon_Y);
        // The flag is consumed here, so a subscription result is processed by at most one OnEnter.
        // A result that arrives after this call waits for the next OnFresh.
        if (GameConst.QuerySubIsComplete)
        {
            GameConst.QuerySubIsComplete = false;
            // VIP and trial VIP users who have not yet received today's reward get the
            // subscription panel.
            if (GameConst.IsVip || GameConst.IsVipTril)
            {
                Log.LogErr(string.Format("玩家可以领取今天的订阅奖励  玩家是否是Vip： {0}  玩家是否是在试用Vip： {1}     玩家是否有领取当天的订阅奖励： {2}", GameConst.IsVip, GameConst.IsVipTril, UserBagcomponent.Instan.UserHadReciveSubscriptReward));
                if (!UserBagcomponent.Instan.UserHadReciveSubscriptReward)
                {
                    Game.Scene.GetComponent<UIComponent>().Show<Tips_SubscriptionView>("Tips&UITips_Subscription_Panel&Top").GetComponent<Tips_SubscriptionView>().SetData(UserBagcomponent.Instan.UserSubscriptionState,false,false);
                }
            }
            // Only IsVip is checked here, so a trial VIP without the food package also has non-VIP
            // food removed.
            if (!UserBagcomponent.Instan.UserHadBuy_FoodPackage && !GameConst.IsVip)
            {
                Log.LogErr("玩家没有订阅VIp菜品不能玩");
                UserBagcomponent.Instan.RemoveUserNotVipFood();
            }
            
        }
    }


    /// <summary>
    /// Every button plays the click sound before its action.
    /// </summary>
    private void OnEnterBtnClick(Button btn_Sender)
    {
        SoundSystem.PlaySound(AudioType.BtnClick);
        if (btn_Sender == this.btn_MiniGame)
        {
            TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_Coomingsoon), TipsPopUpType.OneConfrimButton);
        }
        else if(btn_Sender == btn_MoreGame_CN || btn_Sender == btn_MoreGame_EN)
        {
            // Hiding the red point starts the 15 s re-show timer in Update.
            currentShowRedPoint.gameObject.SetActive(false);

            TweenEffect.BtnClickEffect(btn_Sender, false, () =>
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_More();
            });
        }
        else if (btn_Sender == btn_ForParent)
        {
            TweenEffect.BtnClickEffect(btn_Sender, false, () =>
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().ForParentEmail();
            });
        }
        else if (btn_Sender == btn_Enter)
        {
            // The icon ad is hidden before the "open" clip, so it does not stay over the
            // transition.
            Game.Scene.GetComponent<AndroidAdsComponent>().Hidle_Ads_Icon();
            anima_EnterButton.Skeleton.SetBonesToSetupPose();
            // The main panel opens only when "open" completes, and it opens before the home panel
            // is closed.
            anima_EnterButton.AnimationState.SetAnimation(0, "open", false).Complete += (Spine.TrackEntry a) =>
             {
                 anima_View.Skeleton.SetBonesToSetupPose();
                 anima_EnterButton.Skeleton.SetBonesToSetupPose();
                 Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
                 Game.Scene.GetComponent<UIComponent>().Close("View&UIHome_Panel&Home", false);
             };
        }
    }



    /// <summary>
    /// Counts only while the red point exists and is hidden.
    /// </summary>
    private void Update()
    {
        if (currentShowRedPoint != null)
        {
            if (!currentShowRedPoint.activeSelf)
            {
                redPointTimer += Time.deltaTime;
                // At about 60 frames per second the point comes back after roughly 900 frames.
                if (redPointTimer >= 15)
                {
                    currentShowRedPoint.SetActive(true);
                    redPointTimer = 0;
                }
            }
        }
    }

    public override void OnClose()
    {
        base.OnClose();
    }


}
