/*
 * Runs the shared message popup that TipsSystem.ShowTips opens. The panel has two layouts, a plain
 * one under Bg and one under Had_Ads with a slot for a native ad, and ShowAds switches which one
 * is active. SetData stores the three callbacks, fills the chosen layout's title and text, picks
 * the visible buttons from the type value and plays the open tween. When ads are requested, it
 * first asks AndroidAdsComponent whether a native ad is available and falls back to the plain
 * layout if not. Clicks are refused until the open tween ends; one click then closes the panel and
 * invokes the matching callbacks.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class Tips_PopupComponent : UIBaseComponent
{
    private int tipType;
    /// <summary>
    /// Setting the type shows either the single centre confirm button or the confirm-and-cancel
    /// pair in the plain layout; any other value is logged and leaves both the field and the
    /// buttons unchanged.
    /// </summary>
    public int TipType
    {
        get
        {
            return tipType;
        }
        private set
        {
            switch (value)
            {
                case TipsPopUpType.OneConfrimButton:
                    tipType = value;
                    btn_Cancel.gameObject.SetActive(false);
                    btn_Confirm_Left.gameObject.SetActive(false);
                    btn_Confirm_Mid.gameObject.SetActive(true);
                    break;
                case TipsPopUpType.TwoConfrinAndCancelButton:
                    tipType = value;
                    btn_Cancel.gameObject.SetActive(true);
                    btn_Confirm_Left.gameObject.SetActive(true);
                    btn_Confirm_Mid.gameObject.SetActive(false);
                    break;
                default:
                    Log.LogErr($"提示弹窗的类型错误:  Type:  {value}");
                    break;
            }
        }
    }
    
    /// <summary>
    /// Same button switch for the ad layout, but write-only and without a stored field; an unknown
    /// value changes nothing and logs nothing.
    /// </summary>
    public int AdsTipsType
    {
        set
        {
            switch (value)
            {
                case TipsPopUpType.OneConfrimButton:
                    btn_Cancel_HadAds.gameObject.SetActive(false);
                    btn_Confirm_HadAds.gameObject.SetActive(false);
                    btn_Btn_Confirm_Mid_HadAds.gameObject.SetActive(true);
                    break;
                case TipsPopUpType.TwoConfrinAndCancelButton:
                    btn_Cancel_HadAds.gameObject.SetActive(true);
                    btn_Confirm_HadAds.gameObject.SetActive(true);
                    btn_Btn_Confirm_Mid_HadAds.gameObject.SetActive(false);
                    break;
            }
        }
    }
    /// <summary>
    /// Read from whether the ad layout is active, so it reflects what is on screen and not what
    /// SetData was asked for; OnClose uses it to decide whether to hide the native ad.
    /// </summary>
    public bool ShowAds
    {
        get
        {
            return trans_Had_Ads.gameObject.activeSelf;
        }
        set
        {
            if (value)
            {
                trans_BG.gameObject.SetActive(false);
                trans_Had_Ads.gameObject.SetActive(true);
            }
            else
            {
                trans_BG.gameObject.SetActive(true);
                trans_Had_Ads.gameObject.SetActive(false);
            }
        }
    }
  
    public Transform trans_BG;
    Button btn_Confirm_Left;
    Button btn_Confirm_Mid;
    Button btn_Cancel;
    Text txt_Title;
    Text txt_Context;
    Image img_Mask;

    Transform trans_Had_Ads;
    Text txt_Title_HadAds;
    Text txt_Context_HadAds;
    Button btn_Confirm_HadAds;
    Button btn_Cancel_HadAds;
    Button btn_Btn_Confirm_Mid_HadAds;
    RectTransform rect_Ads;
    int ads_Width;
    int ads_Height;
    Vector3 pos_Ads;

    Color color_MaskInit;

    System.Action confirmEvent;
    System.Action cancelEvent;
    System.Action closeEvent;

    bool canClick;//控制是否可以点击

    bool needShowAds;//控制显示广告
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        img_Mask = transform.GetComponent<Image>();
        color_MaskInit = img_Mask.color;
        trans_BG = transform.Find("Bg");
        btn_Confirm_Left = trans_BG.Find("Btn_Confirm_Left").GetComponent<Button>();
        btn_Confirm_Mid = trans_BG.Find("Btn_Confirm_Mid").GetComponent<Button>();
        btn_Cancel = trans_BG.Find("Btn_Cancel").GetComponent<Button>();
        txt_Title = trans_BG.Find("TitleBG").Find("txt_Title").GetComponent<Text>();
        txt_Context = trans_BG.Find("txt_Context").GetComponent<Text>();

        trans_Had_Ads = transform.Find("Had_Ads");
        txt_Title_HadAds = trans_Had_Ads.Find("TitleBG").Find("txt_Title_HadAds").GetComponent<Text>();
        txt_Context_HadAds = trans_Had_Ads.Find("txt_Context_HadAds").GetComponent<Text>();
        btn_Confirm_HadAds = trans_Had_Ads.Find("Btn_Confirm_Left").GetComponent<Button>();
        btn_Cancel_HadAds = trans_Had_Ads.Find("Btn_Cancel").GetComponent<Button>();
        btn_Btn_Confirm_Mid_HadAds = trans_Had_Ads.Find("Btn_Confirm_Mid").GetComponent<Button>();
        rect_Ads = trans_Had_Ads.Find("Ads_Native").GetComponent<RectTransform>();

        btn_Confirm_Left.onClick.AddListener(() => { OnBtnClick(btn_Confirm_Left); });
        btn_Confirm_Mid.onClick.AddListener(() => { OnBtnClick(btn_Confirm_Mid); });
        btn_Cancel.onClick.AddListener(() => { OnBtnClick(btn_Cancel); });


        btn_Confirm_HadAds.onClick.AddListener(() => { OnBtnClick(btn_Confirm_HadAds); });
        btn_Cancel_HadAds.onClick.AddListener(() => { OnBtnClick(btn_Cancel_HadAds); });
        btn_Btn_Confirm_Mid_HadAds.onClick.AddListener(() => { OnBtnClick(btn_Btn_Confirm_Mid_HadAds); });

        // Must follow the button lookups above, because the TipType setter toggles those buttons;
        // it gives the plain layout a single-button set before the first SetData.
        TipType = TipsPopUpType.OneConfrimButton;
    }

    /// <summary>
    /// 设置提示信息
    /// </summary>
    /// <param name="context">需要显示的内容</param>
    /// <param name="tipstype">按钮显示的类型</param>
    /// <param name="confrimcomplete">点击确定按钮执行的事件</param>
    /// <param name="cancelcomplete">点击取消按钮执行的事件</param>
    /// <param name="closecomplete">弹窗关闭后执行的事件</param>
    public void SetData(string context, int tipstype, bool showAds,string titletext = "", System.Action confrimcomplete = null, System.Action cancelcomplete = null, System.Action closecomplete = null)
    {
        // The panel can be shown again for a new message, so clicks are blocked and the previous
        // callbacks and mask colour are replaced before anything is shown.
        canClick = false;
        needShowAds = showAds;
        confirmEvent = confrimcomplete;
        cancelEvent = cancelcomplete;
        closeEvent = closecomplete;

        img_Mask.color = color_MaskInit;

        if (needShowAds)
        {
            // The layout is chosen only inside this callback, so with showAds true nothing is
            // filled or tweened until AndroidAdsComponent answers.
            Game.Scene.GetComponent<AndroidAdsComponent>().Had_Ads_Native((hasAds) =>
            {
                if (hasAds)
                {
                    ShowAds = true;
                    AdsTipsType = tipstype;
                    txt_Context_HadAds.text = context;
                    if (string.IsNullOrEmpty(titletext))
                        txt_Title_HadAds.text = LanguageComponent.GetMultilingual(ErrorCode.err_GameTips);
                    else
                        txt_Title_HadAds.text = titletext;

                    TweenEffect.TipsViewEffect(transform, () =>
                    {
                        canClick = true;
                       

                        // The native ad is placed after the open tween, once the slot sits in its
                        // final spot. Its size is scaled by the screen ratios, and its
                        // screen-space centre is moved back by half that size to the lower-left
                        // corner. For example, a 600x400 slot with both ratios 1.5, centred at
                        // (540, 960), gives 900x600 at (90, 660).
                        ads_Width = (int)(rect_Ads.sizeDelta.x * GameConst.ScreenWidthRatate);
                        ads_Height = (int)(rect_Ads.sizeDelta.y * GameConst.ScreenHeightRatate);
                        pos_Ads = Camera.main.WorldToScreenPoint(rect_Ads.position);
                        int posx = (int)(pos_Ads.x - ads_Width / 2f);
                        int posy = (int)(pos_Ads.y - ads_Height / 2f);
                        Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Native(ads_Width, ads_Height, posx, posy);
                    });
                }
                else
                {
                    ShowAds = false;
                    TipType = tipstype;
                    txt_Context.text = context;
                    if (string.IsNullOrEmpty(titletext))
                        txt_Title.text = LanguageComponent.GetMultilingual(ErrorCode.err_GameTips);
                    else
                        txt_Title.text = titletext;

                    TweenEffect.TipsViewEffect(transform, () =>
                    {
                        canClick = true;
                    });
                }
            });
        }
        else
        {
            
            ShowAds = false;
            TipType = tipstype;
            txt_Context.text = context;
            if (string.IsNullOrEmpty(titletext))
                txt_Title.text = LanguageComponent.GetMultilingual(ErrorCode.err_GameTips);
            else
                txt_Title.text = titletext;

            TweenEffect.TipsViewEffect(transform, () =>
            {
                canClick = true;
            });
        }
        // The open sound plays at once, even while the layout is still waiting for the ad
        // callback.
        SoundSystem.PlaySound(Enum_Sound.Submit);
        
    }
    void OnBtnClick(Button sender)
    {
        if (!canClick)
            return;
        canClick = false;

        SoundSystem.PlaySound(Enum_Sound.Button);
        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            // The close tween and the callbacks start together. confirmEvent or cancelEvent runs
            // right after the press tween, while closeEvent runs for every button, but only after
            // the panel has been closed.
            TweenEffect.TipsViewCloseEffect(transform, img_Mask, () =>
            {
                Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_Popup_Panel&PopUp", true);
                closeEvent?.Invoke();
            });

            if (sender == btn_Confirm_Left || sender == btn_Confirm_Mid || sender == btn_Confirm_HadAds || sender == btn_Btn_Confirm_Mid_HadAds)
            {
                confirmEvent?.Invoke();
            }
            else if (sender == btn_Cancel || sender == btn_Cancel_HadAds)
            {
                cancelEvent?.Invoke();
            }
        });
    }

    public override void OnClose()
    {
        SoundSystem.PlaySound(Enum_Sound.Close);
        // The native ad is hidden only if the ad layout was the one on screen.
        if(ShowAds)
        {
            Game.Scene.GetComponent<AndroidAdsComponent>().Hidle_Ads_Native();
        }
        base.OnClose();
    }
}
