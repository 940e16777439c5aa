/*
 * A popup that shows a given image and offers share, email share, save and close, with a Chinese
 * and an English copy of each of the first three buttons. InitViewInfo runs first; it finds the
 * children and wires every button to OnBtnClick. SetData then fetches ShareComponent from
 * Game.Scene, sets the image, shows the buttons for the current language and plays the open
 * animation. Clicks are ignored until that animation ends, and each click plays the press
 * animation before acting. A successful share clears UserCanShare and saves it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tips_ShareComponent : UIBaseComponent
{
    private Transform trans_Bg;
    private Image img_Share;
    private Button btn_Share_CN;
    private Button btn_Share_EN;
    private Button btn_ShareEmail_CN;
    private Button btn_ShareEmail_EN;
    private Button btn_Save_CN;
    private Button btn_Save_EN;
    private Button btn_Close;

    /// <summary>
    /// Only the completion callback of the open animation in SetData sets this to true, and every
    /// SetData call resets it, so clicks during the pop-in are dropped.
    /// </summary>
    private bool canClick = false;
    /// <summary>
    /// The getter reads GameConst.CurrentLanguageType, while the setter stores nothing. Assigning
    /// true only shows the three _CN buttons and hides the three _EN ones, and assigning false does
    /// the opposite.
    /// </summary>
    private bool isChinese
    {
        get
        {
            return GameConst.CurrentLanguageType == 0;
        }
        set
        {
            if (value)
            {
                this.btn_Share_CN.gameObject.SetActive(true);
                this.btn_ShareEmail_CN.gameObject.SetActive(true);
                this.btn_Save_CN.gameObject.SetActive(true);
                this.btn_Share_EN.gameObject.SetActive(false);
                this.btn_ShareEmail_EN.gameObject.SetActive(false);
                this.btn_Save_EN.gameObject.SetActive(false);
            }
            else
            {
                this.btn_Share_CN.gameObject.SetActive(false);
                this.btn_ShareEmail_CN.gameObject.SetActive(false);
                this.btn_Save_CN.gameObject.SetActive(false);
                this.btn_Share_EN.gameObject.SetActive(true);
                this.btn_ShareEmail_EN.gameObject.SetActive(true);
                this.btn_Save_EN.gameObject.SetActive(true);
            }
        }
    }
    private ShareComponent shareComponent;

    public override void InitViewInfo()
    {
        base.InitViewInfo();

        // The image and language buttons are looked up under child "Bg", and the close button
        // directly under this transform. A renamed child makes Find return null, and the
        // GetComponent call after it then throws.
        this.trans_Bg = this.transform.Find("Bg");

        this.img_Share = this.trans_Bg.Find("Img_Share").GetComponent<Image>();
        this.btn_Share_CN = this.trans_Bg.Find("Btn_Share_CN").GetComponent<Button>();
        this.btn_Share_EN = this.trans_Bg.Find("Btn_Share_EN").GetComponent<Button>();
        this.btn_ShareEmail_CN = this.trans_Bg.Find("Btn_ShareEmail_CN").GetComponent<Button>();
        this.btn_ShareEmail_EN = this.trans_Bg.Find("Btn_ShareEmail_EN").GetComponent<Button>();
        this.btn_Save_CN = this.trans_Bg.Find("Btn_Save_CN").GetComponent<Button>();
        this.btn_Save_EN = this.trans_Bg.Find("Btn_Save_EN").GetComponent<Button>();
        this.btn_Close = this.transform.Find("Btn_Close").GetComponent<Button>();

        // Each listener passes its own button, so OnBtnClick can pick the action by comparing
        // references.
        this.btn_Share_CN.onClick.AddListener(() => { this.OnBtnClick(this.btn_Share_CN); });
        this.btn_Share_EN.onClick.AddListener(() => { this.OnBtnClick(this.btn_Share_EN); });

        this.btn_ShareEmail_CN.onClick.AddListener(() => { this.OnBtnClick(this.btn_ShareEmail_CN); });
        this.btn_ShareEmail_EN.onClick.AddListener(() => { this.OnBtnClick(this.btn_ShareEmail_EN); });

        this.btn_Save_CN.onClick.AddListener(() => { this.OnBtnClick(this.btn_Save_CN); });
        this.btn_Save_EN.onClick.AddListener(() => { this.OnBtnClick(this.btn_Save_EN); });

        this.btn_Close.onClick.AddListener(() => { this.OnBtnClick(this.btn_Close); });
    }
    /// <summary>
    /// 初始化 
    /// </summary>
    public void SetData(Sprite shareSprite)
    {
        // Looked up once and kept. Clicks only act after SetData's animation sets canClick, so
        // this field is filled by the time OnBtnClick uses it.
        if (shareComponent == null)
        {
            shareComponent = Game.Scene.GetComponent<ShareComponent>();
        }
        canClick = false;
        this.img_Share.sprite = shareSprite;
        // The visible buttons follow GameConst.IsChinese, not the getter's CurrentLanguageType
        // check.
        isChinese = GameConst.IsChinese;
        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(trans_Bg, () => { canClick = true; });
    }
    private void OnBtnClick(Button sender)
    {
        if (!canClick)
            return;
        SoundSystem.PlaySound(Enum_Sound.Button);
        // lockClick is false, so repeated clicks are not blocked. Each click queues its own action
        // to run after the 0.16 s press animation, made of two 0.08 s steps.
        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            if (sender == this.btn_Share_CN || sender == btn_Share_EN) //分享
            {
                // The image is first saved as "SharePhoto", and sharing starts only inside the
                // save callback with the returned name and path. The third argument, false here
                // and true in the email branch, is the only difference between the two share
                // paths.
                shareComponent.SaveTexture2DToPhoto("SharePhoto", (name, path) =>
                {
                    Log.LogErr($"保存成功 保存的文件路径：  path: {path}");
                    shareComponent.OnShare(path, name, false, () =>
                    {
                        OnShareSucceed();
                    });
                });
            }
            else if (sender == this.btn_ShareEmail_CN || sender == btn_ShareEmail_EN) // email分享
            {
                shareComponent.SaveTexture2DToPhoto("SharePhoto", (name, path) =>
                {
                    Log.LogErr($"保存成功 保存的文件路径：  path: {path}");
                    shareComponent.OnShare(path, name, true, () =>
                    {
                        OnShareSucceed();
                    });
                });
            }
            else if (sender == this.btn_Save_CN || sender == this.btn_Save_EN) // 保存
            {
                // When Is_OnLine_Chinese is set, an interstitial ad tagged "save" is requested,
                // and the save runs either way.
                if (GameConst.Is_OnLine_Chinese)
                {
                    Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Interstitial(false, "save");
                }
                shareComponent.SaveTexture2DToPhoto("SharePhoto", (name, path) =>
                {
                    Log.LogErr($"保存成功 保存的文件路径：  path: {path}");
                    // Saving only shows a success tip and leaves UserCanShare unchanged.
                    TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_SaveSuccessful), TipsPopUpType.OneConfrimButton, false);
                });
            }
            else if (sender == this.btn_Close)  // 关闭
            {
                // The popup is closed by its UI key before the main view is shown, and the ad
                // tagged "photo" follows only when Is_OnLine_Chinese is set.
                Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_Share_Panel&Top", true);
                Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");

                if (GameConst.Is_OnLine_Chinese)
                {
                    Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Interstitial(false, "photo");
                }
            }
        });
    }

    private void OnShareSucceed()
    {
        Log.LogErr("分享成功............");

        // The flag is changed in memory first, because SaveUserCanShare reads the current value
        // from UserBagcomponent.
        UserBagcomponent.Instan.UserCanShare = false;
        SaveGameDataHelper.SaveUserCanShare();
    }

    public override void OnClose()
    {
        SoundSystem.PlaySound(Enum_Sound.Close);
        base.OnClose();
    }
}
