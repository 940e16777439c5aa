/*
 * Runs the settings popup: a sliding sound toggle, plus buttons for exchange, about us and close.
 * OnFresh places the toggle knob without animation, shows about us only when the remote switch
 * allows it, and arms clicks. Toggling sound stores and saves the setting, switches audio on or
 * off, and slides the knob. Clicks stay locked until that slide ends. Exchange and about us open
 * another panel on top and unlock at once; close tweens out and returns to the main view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tips_SettingComponent : UIBaseComponent
{
    Transform trans_Bg, trans_Voice, trans_OpenVoice, trans_CloseVoice;

    Image img_Mask;
    Button btn_ChangeVoice,btn_Exchange,btn_AboutUs,btn_Close;
    Color color_MaskInit;
    /// <summary>
    /// The x position the knob slides to, taken from the open or the close label.
    /// </summary>
    float target_X;
    bool canClick = false;
    /// <summary>
    /// The getter reads the setting from the bag. The setter writes and saves it, then slides the
    /// knob for 0.1 s. Clicks unlock only when the slide completes, so the toggle cannot be hit
    /// again mid-move.
    /// </summary>
    bool voiceIsOpen
    {
        get
        {
            return UserBagcomponent.Instan.Open_Voice;
        }
        set
        {
            UserBagcomponent.Instan.Open_Voice = value;
            SaveGameDataHelper.SaveUserVoiceSetting(value);

            if (value)
            {
                target_X = trans_OpenVoice.localPosition.x;
            }
            else
            {
                target_X = trans_CloseVoice.localPosition.x;
            }

            btn_ChangeVoice.transform.DOLocalMoveX(target_X,0.1f).OnComplete(()=> 
            {
                canClick = true;
            });
        }
    }


    public override void InitViewInfo()
    {
        base.InitViewInfo();

        trans_Bg = this.transform.Find("Img_Bg");
        img_Mask = this.transform.GetComponent<Image>();
        color_MaskInit = img_Mask.color;
        trans_Voice = trans_Bg.Find("Voice");
        trans_OpenVoice = trans_Voice.Find("Voice_Bg").Find("txt_Open");
        trans_CloseVoice = trans_Voice.Find("Voice_Bg").Find("txt_Close");
        btn_ChangeVoice = trans_Voice.Find("Voice_Bg").Find("Btn_ChangeVoice").GetComponent<Button>();
        btn_Exchange = trans_Bg.Find("Btn_Exchange").GetComponent<Button>();
        btn_AboutUs = trans_Bg.Find("Btn_AboutUs").GetComponent<Button>();
        btn_Close = trans_Bg.Find("Btn_Close").GetComponent<Button>();

        btn_ChangeVoice.onClick.AddListener(()=> 
        {
            OnBtnClick(btn_ChangeVoice);
        });
        btn_Exchange.onClick.AddListener(()=> 
        {
            OnBtnClick(btn_Exchange);
        });
        btn_AboutUs.onClick.AddListener(()=> 
        {
            OnBtnClick(btn_AboutUs);
        });
        btn_Close.onClick.AddListener(()=> 
        {
            OnBtnClick(btn_Close);
        });
    }

    /// <summary>
    /// The knob is snapped straight to the label matching the stored setting, with no tween. The
    /// about us button's visibility arrives later through an asynchronous switch callback.
    /// </summary>
    public override void OnFresh()
    {
        base.OnFresh();

        if (UserBagcomponent.Instan.Open_Voice)
        {
            btn_ChangeVoice.transform.localPosition = trans_OpenVoice.localPosition;
        }
        else
        {
            btn_ChangeVoice.transform.localPosition = trans_CloseVoice.localPosition;
        }

        img_Mask.color = color_MaskInit;

        Game.Scene.GetComponent<AndroidAdsComponent>().GetSwithcState(SwitchStateType.AboutUs,(unlock)=> 
        {
            btn_AboutUs.gameObject.SetActive(unlock);
        });
        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(trans_Bg,null);
        canClick = true;
    }

    void OnBtnClick(Button sender)
    {
        if (!canClick)
        {
            return;
        }
        // Each accepted click locks input until its branch unlocks it, either through the voice
        // slide or straight away for the panels that open on top.
        canClick = false;
       
        SoundSystem.PlaySound(Enum_Sound.Button);
        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            if (sender == btn_Close)
            {
               // Unlocking is not needed here, because the panel is closed and the main view shown
               // once the tween ends.
               TweenEffect.TipsViewCloseEffect(trans_Bg, img_Mask, ()=> 
               {
                   Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_Setting_Panel&Top", true);
                   Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
               });
               
            }
            else if (sender == btn_ChangeVoice)
            {
                if (voiceIsOpen)
                {
                    //变关
                    SoundSystem.Voice_Close();
                    // Audio is switched off before the stored flag changes; the flag's setter then
                    // saves it and moves the knob.
                    voiceIsOpen = false;
                }
                else
                {
                    //变开
                    SoundSystem.Voice_Open();
                    voiceIsOpen = true;
                    // After opening the voice, background track 35 is started at volume 0.7.
                    SoundSystem.PlayBgm(35);
                    SoundSystem.ChangeVolume_Bgm(0.7f);
                }
            }
            else if (sender == btn_AboutUs)
            {
                // Clicks unlock right away, since this settings panel stays open under the about
                // us panel.
                Game.Scene.GetComponent<UIComponent>().Show<Tips_AboutUsComponent>("Tips&UITips_AboutUs_Panel&Top");
                canClick = true;
            }
            else if(sender == btn_Exchange)
            {
                // Clicks unlock right away here too, since this panel stays open under the
                // exchange panel.
                Game.Scene.GetComponent<UIComponent>().Show<Tips_ExchangeComponent>("Tips&UITips_Exchange_Panel&Top");
                canClick = true;
            }

           
        });
    }
}
