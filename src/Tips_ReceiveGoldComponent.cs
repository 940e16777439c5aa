/*
 * Shows a gold reward popup and hands out the gold once a rewarded video finishes. SetData fills
 * in the amount, restores the mask colour and plays the open tween; when that tween ends, Update
 * starts spinning the light effect. Either confirm button just closes the popup. The video button
 * plays an ad, checking first that one exists unless mainEnter is set. When the ad finishes, the
 * receive time is saved and gold flies to the currency counter, and the popup closes half a second
 * later. canClick lets only one action run at a time, and closing returns to the main view only
 * when mainEnter was set.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

public class Tips_ReceiveGoldComponent : UIBaseComponent {
    Transform trans_Bg, trans_Effect;
    Button btn_Video, btn_ConfromMid, btn_ComfromRight;
    Image img_Mask;
    Text txt_ReceiveGoldNum, txt_Currency;

    int goldNum;
    Color color_MaskInit;
    /// <summary>
    /// Setting true shows the video and right confirm buttons, hides the middle confirm and starts
    /// a looping breathe tween on the video button; setting false reverses this and kills the
    /// tween. The getter reads the video button's active state, so it only reflects what was last
    /// set.
    /// </summary>
    bool hadVideo
    {
        set
        {
            if (value)
            {
                btn_Video.gameObject.SetActive(true);
                btn_ComfromRight.gameObject.SetActive(true);
                btn_ConfromMid.gameObject.SetActive(false);

                tips_Video = TweenEffect.BreatheLoopTweenEffect(btn_Video.transform, 1.0f, 1, 1.1f, 1.0f);
            }
            else
            {
                btn_Video.gameObject.SetActive(false);
                btn_ComfromRight.gameObject.SetActive(false);
                btn_ConfromMid.gameObject.SetActive(true);

                if (tips_Video != null)
                {
                    tips_Video.Kill(false);
                }
            }
        }
        get
        {
            return btn_Video.gameObject.activeSelf;
        }
    }
    bool mainEnter;
    /// <summary>
    /// Read every frame by Update. It is set true when the open tween completes and false by any
    /// accepted click.
    /// </summary>
    bool lightRotate = false;
    /// <summary>
    /// Gates OnBtnClick. It is armed by SetData, cleared by each accepted click, and re-armed on ad
    /// failures or when the gold effect finishes.
    /// </summary>
    bool canClick = false;

    Sequence tips_Video = null;

    public override void InitViewInfo()
    {
        base.InitViewInfo();

        // The mask colour is cached here so SetData can restore it on each reopen, since CloseView
        // hands the mask to the close tween.
        img_Mask = this.transform.GetComponent<Image>();
        color_MaskInit = img_Mask.color;
        trans_Bg = this.transform.Find("Bg");
        trans_Effect = trans_Bg.Find("Img_Effect");
        txt_Currency = this.transform.Find("CurrencyBg_Img").Find("Currency").GetComponent<Text>();
        txt_ReceiveGoldNum = trans_Bg.Find("Txt_GoldNum").GetComponent<Text>();
        btn_Video = trans_Bg.Find("Btn_Receive_Video").GetComponent<Button>();
        btn_ConfromMid = trans_Bg.Find("Btn_Confrom_Mid").GetComponent<Button>();
        btn_ComfromRight = trans_Bg.Find("Btn_Confrom_Right").GetComponent<Button>();

        // Every listener routes into OnBtnClick with its own button, so one handler can tell the
        // three apart by reference.
        btn_Video.onClick.AddListener(()=> 
        {
            OnBtnClick(btn_Video);
        });
        btn_ConfromMid.onClick.AddListener(()=> 
        {
            OnBtnClick(btn_ConfromMid);
        });
        btn_ComfromRight.onClick.AddListener(()=> 
        {
            OnBtnClick(btn_ComfromRight);
        });
    }

    /// <summary>
    /// Needs InitViewInfo to have run first, because it touches the cached buttons and texts. Each
    /// call re-arms clicks and offers the video option again.
    /// </summary>
    public void SetData(int _goldNum, bool _isMainEnter)
    {
        goldNum = _goldNum;
        mainEnter = _isMainEnter;
        canClick = true;

        img_Mask.color = color_MaskInit;
        txt_Currency.transform.parent.gameObject.SetActive(false);
        txt_Currency.text = UserBagcomponent.Instan.GoldString;
        txt_ReceiveGoldNum.text = GameConst.IsChinese ? string.Format("金币x {0}", goldNum) : string.Format("Goldx {0}",goldNum);
        hadVideo = true;

        SoundSystem.PlaySound(Enum_Sound.Submit);
        // The light only starts spinning after the open tween, from a zero angle, so it never
        // turns while the panel is still scaling in.
        TweenEffect.TipsViewEffect(trans_Bg,()=> 
        {
            lightRotate = true;
            trans_Effect.localEulerAngles = Vector3.zero;
        });
    }

    void OnBtnClick(Button sender)
    {
        if (!canClick)
        {
            return;
        }
        // canClick is cleared before the click tween so repeated taps are ignored. CancelInvoke
        // also drops any pending DelayHIdleCurrencyShow.
        canClick = false;
        CancelInvoke();
        SoundSystem.PlaySound(Enum_Sound.Button);
        lightRotate = false;

        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            if (sender == btn_ComfromRight || sender == btn_ConfromMid)
            {
                //确认
                CloseView();
            }
            else if (sender == btn_Video)
            {
                //视频
                if (mainEnter)
                {
                    // When entered from the main view, the availability check is skipped and the
                    // video plays at once. The video option is hidden first so it cannot be
                    // offered twice.
                    hadVideo = false;
                    PlayVideo();
                }
                else
                {
                    // Asks asynchronously whether a "freeCoin" video is loaded. If none is, an
                    // error tip is shown and clicks are re-enabled so the player can confirm
                    // instead.
                    Game.Scene.GetComponent<AndroidAdsComponent>().Had_Ads_Video("freeCoin",(bool hasVideo)=> 
                    {
                        if (hasVideo)
                        {
                            hadVideo = false;
                            PlayVideo();
                        }
                        else
                        {
                            TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_AdsIsNull), TipsPopUpType.OneConfrimButton, false, "", null, null, null);
                            canClick = true;
                        }
                    });
                }
            }
        });
    }
    /// <summary>
    /// The first callback handles an ad closed early: it shows a tip and re-enables clicks once
    /// that tip is confirmed. The second callback grants the reward. It fetches and saves the
    /// timestamp asynchronously, and the gold effect starts without waiting for that save.
    /// </summary>
    void PlayVideo()
    {
        Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Video("freeCoin", ()=> 
        {
            Log.LogErr("视频广告被关闭");
            TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_AdsCloseCanNotReciveGold), TipsPopUpType.OneConfrimButton, false, "", ()=> 
            {
                canClick = true;
            }, null, null);
        }, ()=> 
        {
            SystemTimeHelper.GetTimerStamp((timer)=> 
            {
                UserBagcomponent.Instan.LastReceiveGoldTimeStamp = timer;
                SaveGameDataHelper.SaveUserLastReciveGoldTimeStamp();
            });
            //领取金币
            ReciveGoldEffect(goldNum);

        });
    }


    void Update()
    {
        if (lightRotate)
        {
            // Turns the effect at 75 degrees per second about the z axis, scaled by deltaTime; for
            // example, 2 seconds gives 150 degrees.
            trans_Effect.transform.Rotate(-Vector3.forward * Time.deltaTime * 75.0f);
        }
    }

    void ReciveGoldEffect(int goldNum)
    {
        txt_Currency.transform.parent.gameObject.SetActive(true);
        // The finish event briefly re-enables clicks and shows the new gold total, then schedules
        // the close after 0.5 s. A click in that half second runs CancelInvoke in OnBtnClick and
        // so cancels the scheduled close.
        GoldControlComponent goldGroup = GameObjectPool.GetNewGameObject("UI/Item/GoldGroup").GetComponent<GoldControlComponent>();
        goldGroup.OnTweenFinshEvent = (index) =>
        {
            canClick = true;
            txt_Currency.text = UserBagcomponent.Instan.GoldString;
            Invoke("DelayHIdleCurrencyShow", 0.5f);
        };
        goldGroup.SetData(goldNum, transform, Vector3.zero, txt_Currency.transform, false, false, 0);
    }

    /// <summary>
    /// Called only through Invoke by its string name, so renaming it means changing that string
    /// too.
    /// </summary>
    void DelayHIdleCurrencyShow()
    {
        canClick = false;
        txt_Currency.transform.parent.gameObject.SetActive(false);
        CloseView();
    }
    /// <summary>
    /// Kills the breathe tween, then plays the close tween. After the tween it resets the light
    /// rotation, closes this panel by its key and reopens the main view if mainEnter was set.
    /// </summary>
    void CloseView()
    {
        if (tips_Video != null)
        {
            tips_Video.Kill(false);
        }
        SoundSystem.PlaySound(Enum_Sound.Close);
        TweenEffect.TipsViewCloseEffect(trans_Bg, img_Mask,()=> 
        {
            trans_Effect.localEulerAngles = Vector3.zero;
            Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_ReceiveGold_Panel&Top",true);
            if (mainEnter)
            {
                Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
            }
        });
    }

}
