/*
 * Shows the saving pot panel: fill progress, a level badge, and receive options that depend on the
 * pot level stored in UserBagcomponent. OnFresh restores the mask, loads the purchase record once,
 * redraws the view and sets the price label. A receive click works only when the pot is full, and
 * then pays out through a plain receive, a rewarded video or a purchase. All three routes end in
 * ReciveGold, which raises the level, empties the pot and flies the gold to the counter. The panel
 * then either refreshes in place or closes to the main view. canClick keeps the locking buttons
 * from starting a second action while one runs.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

public class Tips_SavingPotView : UIBaseComponent
{
    Transform trans_Bg,trans_Pregess,trans_Full, trans_SvaingPotLevel;
    Transform trans_Level1, trans_Level2, trans_Level3;
    Image img_Progess_Full, img_Mask;
    Text txt_Progess, txt_Currency,txt_Btn_Receive_Buy_Text;
    Button btn_Close, btn_Receive, btn_Receive_Video, btn_Receive_Buy, btn_ExplainTips;
    PurchasesData purchasesData;

    Color color_MaskInit;
    bool canClick = false;
    /// <summary>
    /// The setter never reads the value it is given: it switches on the level stored in the bag.
    /// Level 1 shows only plain receive, 2 only video, and 3 both video and buy, each with its own
    /// badge. Any other level leaves the buttons and badges as they were.
    /// </summary>
    public int SavingPotLevel
    {
        get
        {
            return UserBagcomponent.Instan.SavePotLevel;
        }
        set
        {
            switch (UserBagcomponent.Instan.SavePotLevel)
            {
                case 1:
                    btn_Receive.gameObject.SetActive(true);
                    btn_Receive_Video.gameObject.SetActive(false);
                    btn_Receive_Buy.gameObject.SetActive(false);

                    trans_Level1.gameObject.SetActive(true);
                    trans_Level2.gameObject.SetActive(false);
                    trans_Level3.gameObject.SetActive(false);
                    break;
                case 2:
                    btn_Receive.gameObject.SetActive(false);
                    btn_Receive_Video.gameObject.SetActive(true);
                    btn_Receive_Buy.gameObject.SetActive(false);

                    trans_Level1.gameObject.SetActive(false);
                    trans_Level2.gameObject.SetActive(true);
                    trans_Level3.gameObject.SetActive(false);
                    break;
                case 3:
                    btn_Receive.gameObject.SetActive(false);
                    btn_Receive_Video.gameObject.SetActive(true);
                    btn_Receive_Buy.gameObject.SetActive(true);

                    trans_Level1.gameObject.SetActive(false);
                    trans_Level2.gameObject.SetActive(false);
                    trans_Level3.gameObject.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// The getter is worked out live: for example, 500 gold in the pot with a limit of 500 counts
    /// as full. The setter only toggles the full badge and does not change the bag.
    /// </summary>
    public bool IsFull
    {
        get
        {
            return UserBagcomponent.Instan.SavingPotGoldNum >= UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit;
        }
        set
        {
            trans_Full.gameObject.SetActive(value);
        }
    }


    /// <summary>
    /// Online Chinese builds always show the RMB price. Otherwise Chinese on iOS shows RMB, and
    /// every other case formats the USD price into the label's current text. In those cases the
    /// label has to hold a {0} placeholder.
    /// </summary>
    bool isChinese
    {
        set
        {
            if (GameConst.Is_OnLine_Chinese)
            {
                txt_Btn_Receive_Buy_Text.text = string.Format("{0}元", purchasesData.Price_RMB);
            }
            else
            {
                if (value)
                {
                    if (GameConst.CurrentPlatform == (int)PlatformType.IOS)
                    {
                        txt_Btn_Receive_Buy_Text.text = string.Format("{0}元", purchasesData.Price_RMB);
                    }
                    else
                    {
                        txt_Btn_Receive_Buy_Text.text = string.Format(txt_Btn_Receive_Buy_Text.text, purchasesData.Price_USA);
                    }
                }
                else
                {
                    txt_Btn_Receive_Buy_Text.text = string.Format(txt_Btn_Receive_Buy_Text.text, purchasesData.Price_USA);
                }
            }
           
        }
    }

    /// <summary>
    /// Caches every child by path and wires all five buttons into OnBtnClick, so every click goes
    /// through the same canClick gate.
    /// </summary>
    public override void InitViewInfo()
    {
        base.InitViewInfo();

        img_Mask = this.transform.GetComponent<Image>();
        color_MaskInit = img_Mask.color;
        trans_Bg = this.transform.Find("Bg");
        txt_Currency = this.transform.Find("CurrencyBg_Img").Find("Currency").GetComponent<Text>();
        trans_SvaingPotLevel = trans_Bg.Find("SavingPot_Level");
        trans_Level1 = trans_SvaingPotLevel.Find("Img_Level1");
        trans_Level2 = trans_SvaingPotLevel.Find("Img_Level2");
        trans_Level3 = trans_SvaingPotLevel.Find("Img_Level3");
        trans_Pregess = trans_Bg.Find("Pergess");
        trans_Full = trans_Bg.Find("Img_Full");
        img_Progess_Full = trans_Pregess.Find("Progess_Full").GetComponent<Image>();
        txt_Progess = trans_Pregess.Find("txt_Progess").GetComponent<Text>();
        btn_Close = trans_Bg.Find("Btn_Close").GetComponent<Button>();
        btn_Receive = trans_Bg.Find("Btn_Receive").GetComponent<Button>();
        btn_Receive_Video = trans_Bg.Find("Btn_Receive_Video").GetComponent<Button>();
        btn_Receive_Buy = trans_Bg.Find("Btn_Receive_Buy").GetComponent<Button>();
        btn_ExplainTips = trans_Bg.Find("Btn_Tips").GetComponent<Button>();
        txt_Btn_Receive_Buy_Text = btn_Receive_Buy.transform.Find("Txt_Receive_Buy").GetComponent<Text>();
        btn_Close.onClick.AddListener(() =>
        {
            OnBtnClick(btn_Close);
        });
        btn_Receive.onClick.AddListener(() =>
        {
            OnBtnClick(btn_Receive);
        });
        btn_Receive_Video.onClick.AddListener(() =>
        {
            OnBtnClick(btn_Receive_Video);
        });
        btn_Receive_Buy.onClick.AddListener(() =>
        {
            OnBtnClick(btn_Receive_Buy);
        });
        btn_ExplainTips.onClick.AddListener(() =>
        {
            OnBtnClick(btn_ExplainTips);
        });

    }
    /// <summary>
    /// The purchase record with id 3 is loaded only on the first open and reused after that. The
    /// price label is set after the view refresh and needs that record.
    /// </summary>
    public override void OnFresh()
    {
        base.OnFresh();

        img_Mask.color = color_MaskInit;
        if (purchasesData==null)
        {
            purchasesData = ReadExcelHelper.Instacne.GetPurchasesDataBuyId(3);
        }

        OnFreshView();

        isChinese = GameConst.IsChinese;
        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(trans_Bg, null);
    }

    /// <summary>
    /// The text counts overflow gold but the bar does not. For example, a pot of 300 with 50
    /// overflow and a limit of 500 shows "350/500" with a fill of 0.6. The cast to float keeps the
    /// fill from being cut to zero by integer division.
    /// </summary>
    void OnFreshView()
    {
        canClick = true;
        txt_Currency.transform.parent.gameObject.SetActive(false);
        IsFull = UserBagcomponent.Instan.SavingPotGoldNum >= UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit;
        SavingPotLevel = UserBagcomponent.Instan.SavePotLevel;
        txt_Progess.text = string.Format("{0}/{1}", (UserBagcomponent.Instan.SavingPotGoldNum + UserBagcomponent.Instan.SavingPotOverflowGoldNum), UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit);
        img_Progess_Full.fillAmount = (float)UserBagcomponent.Instan.SavingPotGoldNum / UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit;
    }

    void OnBtnClick(Button sender)
    {

        if (!canClick)
        {
            return;
        }
        // Only the explain, video and plain receive buttons lock clicks here; close and buy leave
        // canClick as it is.
        if(sender == btn_ExplainTips || sender == btn_Receive_Video || sender == btn_Receive)
        {
            canClick = false;
        }

        SoundSystem.PlaySound(Enum_Sound.Button);
        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            // The interstitial request for online Chinese builds is sent right away, without
            // waiting for the close tween that runs alongside it.
            if (sender == btn_Close)
            {
                TweenEffect.TipsViewCloseEffect(trans_Bg, img_Mask, ()=> 
                {
                    Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_SavingPot_Panel&Top", true);
                });

                if (GameConst.Is_OnLine_Chinese)
                {
                    Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Interstitial(false,"bank");
                }
                
            }
            else if (sender == btn_ExplainTips)
            {
                // The explain panel's continue button reopens this panel, and OnFresh then re-arms
                // canClick.
                Game.Scene.GetComponent<UIComponent>().Show<Tips_SavingPotExplainComponent>("Tips&UITips_SavingPotExplain_Panel&Top");
                Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_SavingPot_Panel&Top",true);
            }
            else
            {
                // A receive attempt on a pot that is not full shows a tip, and clicks come back
                // only when that tip is confirmed.
                if (!IsFull)
                {
                    TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_SavingPotGoldNotEnough), TipsPopUpType.OneConfrimButton, false, "", () =>
                    {
                        //存满才能领
                        canClick = true;
                    }, null, null);
                }
                else
                {
                    if (sender == btn_Receive)
                    {
                        //正常领取
                        if (GameConst.Is_OnLine_Chinese)
                        {
                            // Online Chinese builds also request an interstitial video, and the
                            // gold is granted without waiting for it.
                            Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_ChinaInterstitialVideoAdType(Ads_ChinaInterstitialVideoAdType.PAGE_Pig);
                        }
                        ReciveGold();
                    }
                    else if (sender == btn_Receive_Video)
                    {
                        // If no "freeCoin" video is loaded, clicks are re-enabled and an error tip
                        // is shown; otherwise the rewarded ad flow runs.
                        Game.Scene.GetComponent<AndroidAdsComponent>().Had_Ads_Video("freeCoin",(bool hasAds)=> 
                        {
                            if (hasAds)
                            {
                                OnAdsReceiveGold();
                            }
                            else
                            {
                                canClick = true;
                                TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_AdsIsNull), TipsPopUpType.OneConfrimButton, false, "", null, null, null);
                            }
                        });
                              
                    }
                    else if (sender == btn_Receive_Buy)
                    {
                        // The buy path logs the pot amount and goes straight to the store
                        // purchase.
                        Log.LogErr(string.Format("购买领取金币........GoldNum：{0}", UserBagcomponent.Instan.SavingPotGoldNum));
                        OnPurchaseInApp();
                    }

                }
            }
        });
    }

    /// <summary>
    /// Flies goldNum coins from the centre of trans_Bg to the currency counter using a pooled
    /// GoldGroup. When they arrive it hides the counter, refreshes the gold text and runs complete
    /// if one was given.
    /// </summary>
    void OnGoldEffect(int goldNum, Action complete = null)
    {
        txt_Currency.transform.parent.gameObject.SetActive(true);
        GoldControlComponent goldGroup = GameObjectPool.GetNewGameObject("UI/Item/GoldGroup").GetComponent<GoldControlComponent>();
        goldGroup.OnTweenFinshEvent = (index) =>
        {
            txt_Currency.transform.parent.gameObject.SetActive(false);
            txt_Currency.text = UserBagcomponent.Instan.GoldString;
            complete?.Invoke();
        };
        goldGroup.SetData(goldNum,trans_Bg, Vector3.zero, txt_Currency.transform, false, false, 0);
    }

    /// <summary>
    /// The reward is read from the current limit before the level is raised and the pot emptied, so
    /// it matches the limit the pot was filled to. When the effect ends, the panel refreshes if the
    /// pot is still shown, which also re-arms canClick; otherwise it closes to the main view.
    /// </summary>
    void ReciveGold()
    {
        int goldNum = UserBagcomponent.Instan.SavingPotCurrentLevelGoldMaxLimit;
        UserBagcomponent.Instan.SavePotLevel++;
        UserBagcomponent.Instan.ChangeUserSavingPotLevel(UserBagcomponent.Instan.SavePotLevel);
        UserBagcomponent.Instan.ReceiveSavingPotGold();
        OnGoldEffect(goldNum, ()=> 
        {
            if (UserBagcomponent.Instan.ShowSavingPot)
            {
                OnFreshView();
            }
            else
            {
                TweenEffect.TipsViewCloseEffect(trans_Bg, img_Mask, () =>
                {
                    Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_SavingPot_Panel&Top", true);
                });
            }
        });
        
    }

    /// <summary>
    /// An ad closed early re-enables clicks and shows a tip; a finished ad calls ReciveGold.
    /// </summary>
    void OnAdsReceiveGold()
    {
        Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Video("freeCoin",()=> 
        {
            canClick = true;
            TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_AdsCloseCanNotReciveGold), TipsPopUpType.OneConfrimButton, false, "", null, null, null);
        }, ()=> 
        {
            ReciveGold();
        });
    }

    /// <summary>
    /// The callback logs errcode, then calls ReciveGold and reports the payment with the record's
    /// id and RMB price plus the literals 1 and 100.0.
    /// </summary>
    void OnPurchaseInApp()
    {
        Game.Scene.GetComponent<PurchasesComponent>().OnPurchaseInApp(purchasesData,(errcode)=> 
        { 
            Log.LogErr("购买存钱罐   Errcode： "+ errcode);
            ReciveGold();
            Game.Scene.GetComponent<PurchasesComponent>().OnStatistics_Pay(purchasesData.Id.ToString(), purchasesData.Price_RMB, 1, 100.0d);
        });
    }
}
