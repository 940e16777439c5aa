/*
 * Runs the rate-the-game panel. OnFresh pauses the main view's player control if the main view is
 * showing, and it blocks clicks until the open tween ends. OnBtnClick then accepts one click at a
 * time through canClick. The five-star button either opens the store page or asks
 * AndroidAdsComponent for an in-app rating, depending on GameConst flags, then records and saves
 * that the user has rated and closes. The other two buttons only close. CloseView closes this
 * panel and shows the main view again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips_AppraiseComponent : UIBaseComponent
{
    Transform trans_Mask;
    Transform trans_Bg;
    Button btn_OneToFour;
    Button btn_Five;
    Button btn_Close;

    int receiveGoldNum = 50;//奖励金币数量

    /// <summary>
    /// Set false on each refresh and on each accepted click, and true again only when the open
    /// tween ends or when the in-app rating request starts.
    /// </summary>
    bool canClick;//控制是否可以点击

    const string appraiseUrl = "https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE";


    const string appId_IOS = "YOUR_IOS_APP_ID";

    MainViewComponnent mainViewComponnent;

    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Mask = transform.Find("Img_Mask");
        trans_Bg = trans_Mask.Find("Bg");
        btn_OneToFour = trans_Bg.Find("Btn_OneToFour").GetComponent<Button>();
        btn_Five = trans_Bg.Find("Btn_Five").GetComponent<Button>();
        btn_Close = trans_Bg.Find("Btn_Close").GetComponent<Button>();
        btn_OneToFour.onClick.AddListener(() => { OnBtnClick(btn_OneToFour); });
        btn_Five.onClick.AddListener(() => { OnBtnClick(btn_Five); });
        btn_Close.onClick.AddListener(() => { OnBtnClick(btn_Close); });
    }

    public override void OnFresh()
    {
        base.OnFresh();
        canClick = false;
        if (mainViewComponnent == null)
        {
            // The main view is looked up by its panel key only once and cached across refreshes.
            mainViewComponnent = Game.Scene.GetComponent<UIComponent>().Get("View&UIMain_Panel&Mediu").GetComponent<MainViewComponnent>();
        }

        if (mainViewComponnent != null)
        {
            if (mainViewComponnent.InShow)
            {
                mainViewComponnent.InShow = false;
                mainViewComponnent.PersonClientControl.OnPause(true);
            }
        }
        
        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(trans_Bg, () => 
        {
            canClick = true;
        });
    }

    /// <summary>
    /// 按钮点击
    /// </summary>
    /// <param name="sender"></param>
    void OnBtnClick(Button sender)
    {
        // Refuses clicks during the open tween, and a second click while the first click's press
        // tween is still running.
        if (!canClick)
            return;
        canClick = false;

        SoundSystem.PlaySound(Enum_Sound.Button);
        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            if(sender == btn_Five)
            {
                if (GameConst.Is_OnLine_Google)
                {
                    Application.OpenURL (appraiseUrl);
                    UserBagcomponent.Instan.UserHasAppraise = true;
                    SaveGameDataHelper.SaveUserHasAppraise();
                    CloseView(); 
                }
                else if (GameConst.Is_OnLine_Chinese)
                {
                    // Clicks are enabled again before the request, since this path closes the
                    // panel only from inside the UserAppraise callback.
                    canClick = true;
                    Game.Scene.GetComponent<AndroidAdsComponent>().UserAppraise(()=>
                    {
                        UserBagcomponent.Instan.UserHasAppraise = true;
                        SaveGameDataHelper.SaveUserHasAppraise();
                        CloseView();
                    });
                }
            }
            else if(sender == btn_Close || sender == btn_OneToFour)
            {
                CloseView();
            }
        });
    }

    void CloseView()
    {
        Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_Appraise_Panel&Top", true);
        Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
    }

    public override void OnClose()
    {
        SoundSystem.PlaySound(Enum_Sound.Close);
        base.OnClose();
    }
}
