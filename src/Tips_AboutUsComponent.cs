/*
 * Runs the about-us panel. InitViewInfo looks up the background, mask and three buttons once and
 * wires each button to OnBtnClick. OnFresh runs each time the panel is shown: it restores the mask
 * colour, fills the phone and email labels from GameConst.AboutUs, and plays the open sound and
 * tween. A click first plays a press tween. The close button then runs the close tween and closes
 * the panel, and the other buttons pass the stored email or phone number to AndroidAdsComponent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tips_AboutUsComponent : UIBaseComponent
{
    Transform trans_Bg;
    Image img_Mask;
    Button btn_Email;
    Button btn_PhoneNum;
    Button btn_Close;
    Text txt_Email;
    Text txt_PhoneNum;
    Color color_MaskInit;
    string[] msgs;
    string email;
    string phone_Num;

    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Bg = transform.Find("Img_Bg");
        img_Mask =  base.transform.GetComponent<Image>();
        // The mask colour is saved once here so OnFresh can restore it after the close tween,
        // which is given img_Mask, has run on it.
        color_MaskInit = img_Mask.color;
        btn_Email = trans_Bg.Find("Btn_Email").GetComponent<Button>();
        btn_PhoneNum = trans_Bg.Find("Btn_PhoneNum").GetComponent<Button>();
        btn_Close = trans_Bg.Find("Btn_Close").GetComponent<Button>();
        txt_Email = btn_Email.transform.Find("txt_Email").GetComponent<Text>();
        txt_PhoneNum = btn_PhoneNum.transform.Find("txt_PhoneNum").GetComponent<Text>();
        btn_Email.onClick.AddListener(() => { OnBtnClick(btn_Email); });
        btn_PhoneNum.onClick.AddListener(() => { OnBtnClick(btn_PhoneNum); });
        btn_Close.onClick.AddListener(() => { OnBtnClick(btn_Close); });
    }

    public override void OnFresh()
    {
        base.OnFresh();
        img_Mask.color = color_MaskInit;
        if (!string.IsNullOrEmpty(GameConst.AboutUs) && GameConst.AboutUs.Contains(","))
        {
            msgs = GameConst.AboutUs.Split(',');
            if (msgs.Length == 2)
            {
                phone_Num = msgs[0];
                email = msgs[1];
                txt_PhoneNum.text = "客服电话: "+phone_Num;
                txt_Email.text = "客服邮箱: "+email;
            }
        }
        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(trans_Bg);
    }

    void OnBtnClick(Button sender)
    {
        SoundSystem.PlaySound(Enum_Sound.Button);
        TweenEffect.BtnClickEffect(sender, false, () => 
        {
            if(sender == btn_Close)
            {
                TweenEffect.TipsViewCloseEffect(trans_Bg, img_Mask, () =>
                {
                    Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_AboutUs_Panel&Top", true);
                });
            }
            else if(sender == btn_Email)
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().JumpEmail(email);
            }
            else if(sender == btn_PhoneNum)
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().JumpCallPhone(phone_Num);
            }  
        });
    }
}
