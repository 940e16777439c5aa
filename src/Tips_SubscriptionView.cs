/*
 * A Unity popup that offers the weekly subscription or free trial and hands out a gold reward to
 * members. InitViewInfo must run first: it finds the child widgets and wires all four buttons to
 * OnBtnClick. SetData then loads the purchase row, picks the visible buttons through ViewShowType,
 * styles the reward button through CanRecive, fills the price labels through isChinese, and plays
 * the open sound and tween. A click runs its action after the click tween; buying or claiming
 * plays ReciveGoldEffect, saves the new state and closes. tips_Btn, reciveGoldNum and
 * isMainViewEnter carry state from SetData to the click and close handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tips_SubscriptionView : UIBaseComponent
{
    private Transform trans_Bg;
    private Transform trans_Center;
    private Button btn_Close;
    private Button btn_Suscription;
    private Button btn_Trial;
    private Button btn_Recive;

    private Image img_Btn_Recive;
    private Image img_Mask;

    private Text txt_Btn_Recive;
    private Text txt_Currency;
    private Text txt_ReciveGoldNum;
    private Text txt_TrailTips;
    private Text txt_Btn_Subscription_Text;
    private Text txt_Btn_TrailTips2;

    /// <summary>
    /// Loaded from the purchases table with id 4 on the first SetData and reused after that; the
    /// price labels and OnPurchaseSubs both read it.
    /// </summary>
    private PurchasesData purchasesData;
    /// <summary>
    /// A looping breathe tween on the trial or subscribe button. It is killed before a purchase
    /// starts and again when the view closes.
    /// </summary>
    private Sequence tips_Btn;

    /// <summary>
    /// Set by ViewShowType to 100 or 40. It is shown as "x100" or "x40" and passed to
    /// ReciveGoldEffect as the gold amount.
    /// </summary>
    private int reciveGoldNum = 0;
    private bool isMainViewEnter = false;
    /// <summary>
    /// Captured once in InitViewInfo so that SetData can put the mask back to this color each time
    /// the view opens.
    /// </summary>
    private Color color_MaskInit;

    /// <summary>
    /// 是否为国服
    /// </summary>
    private bool isChinese
    {
        // Write-only. When GameConst.Is_OnLine_Chinese is true, the assigned value is ignored and
        // RMB text is written. Otherwise value picks the branch: true on Android gives RMB text,
        // and true on other platforms or false gives USD text from the localized strings.
        set
        {
            if (GameConst.Is_OnLine_Chinese)
            {
                this.txt_Btn_Subscription_Text.text = $"{this.purchasesData.Price_RMB}元/周";
                this.txt_Btn_TrailTips2.text = $"之后{this.purchasesData.Price_RMB}元/周";

                // Three cases: neither VIP nor trial, on trial (adds the remaining days), or VIP
                // (only the remaining days). When both flags are set, the trial case wins.
                if (!GameConst.IsVip && !GameConst.IsVipTril)
                {
                    this.txt_TrailTips.text = $" 试玩结束后{this.purchasesData.Price_RMB}元/周,自动续订,可随时取消";
                }
                else if (GameConst.IsVipTril)
                {
                    this.txt_TrailTips.text = $" 剩余{GameConst.SubRemainingDay}天,试玩结束后{this.purchasesData.Price_RMB}元/周,自动续订,可随时取消";
                }
                else if (GameConst.IsVip)
                {
                    this.txt_TrailTips.text = string.Format(LanguageComponent.GetMultilingual(10052), GameConst.SubRemainingDay);
                }
            }
            else
            {
                if (value)
                {
                    // This Android branch has no VIP case, so a VIP user keeps whatever
                    // txt_TrailTips already held.
                    if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
                    {
                        this.txt_Btn_Subscription_Text.text = $"{this.purchasesData.Price_RMB}元/周";
                        this.txt_Btn_TrailTips2.text = $"之后{this.purchasesData.Price_RMB}元/周";

                        if (!GameConst.IsVip && !GameConst.IsVipTril)
                        {
                            this.txt_TrailTips.text = $" 试玩结束后{this.purchasesData.Price_RMB}元/周,自动续订,可随时取消";
                        }
                        else if (GameConst.IsVipTril)
                        {
                            this.txt_TrailTips.text = $" 剩余{GameConst.SubRemainingDay}天,试玩结束后{this.purchasesData.Price_RMB}元/周,自动续订,可随时取消";
                        }
                    }
                    else
                    {
                        // The label's current text is the format string. A text such as "{0}/week"
                        // with Price_USA 4.99 becomes "4.99/week". Once filled, the text has no
                        // placeholder left, so a later call leaves it as it is.
                        this.txt_Btn_Subscription_Text.text = string.Format(this.txt_Btn_Subscription_Text.text, this.purchasesData.Price_USA);
                        this.txt_Btn_TrailTips2.text = string.Format(this.txt_Btn_TrailTips2.text, this.purchasesData.Price_USA);

                        if (!GameConst.IsVip && !GameConst.IsVipTril)
                        {
                            this.txt_TrailTips.text = string.Format(LanguageComponent.GetMultilingual(10051), this.purchasesData.Price_USA);
                        }
                        else if (GameConst.IsVipTril)
                        {
                            this.txt_TrailTips.text = string.Format(LanguageComponent.GetMultilingual(10050), GameConst.SubRemainingDay, this.purchasesData.Price_USA);
                        }
                        else if (GameConst.IsVip)
                        {
                            this.txt_TrailTips.text = string.Format(LanguageComponent.GetMultilingual(10052), GameConst.SubRemainingDay);
                        }
                    }
                }
                else
                {
                    // Same USD formatting as the non-Android branch above, used when the assigned
                    // value is false.
                    this.txt_Btn_Subscription_Text.text = string.Format(this.txt_Btn_Subscription_Text.text, this.purchasesData.Price_USA);
                    this.txt_Btn_TrailTips2.text = string.Format(this.txt_Btn_TrailTips2.text, this.purchasesData.Price_USA);

                    if (!GameConst.IsVip && !GameConst.IsVipTril)
                    {
                        this.txt_TrailTips.text = string.Format(LanguageComponent.GetMultilingual(10051), this.purchasesData.Price_USA);
                    }
                    else if (GameConst.IsVipTril)
                    {
                        this.txt_TrailTips.text = string.Format(LanguageComponent.GetMultilingual(10050), GameConst.SubRemainingDay, this.purchasesData.Price_USA);
                    }
                    else if (GameConst.IsVip)
                    {
                        this.txt_TrailTips.text = string.Format(LanguageComponent.GetMultilingual(10052), GameConst.SubRemainingDay);
                    }
                }
            }

        }
    }
    public SubscriptionState ViewShowType
    {

        set
        {
            // A value outside these four cases leaves the buttons and reciveGoldNum untouched, but
            // the gold text below is still rewritten. Example: OnTrial shows only Recive and sets
            // 40, so the text reads "x40".
            switch (value)
            {
                case SubscriptionState.NotTrial:
                    this.btn_Trial.gameObject.SetActive(true);
                    this.btn_Close.gameObject.SetActive(true);
                    this.btn_Suscription.gameObject.SetActive(false);
                    this.btn_Recive.gameObject.SetActive(false);
                    this.reciveGoldNum = 100;
                    break;
                case SubscriptionState.OnTrial:
                    this.btn_Recive.gameObject.SetActive(true);
                    this.btn_Trial.gameObject.SetActive(false);
                    this.btn_Suscription.gameObject.SetActive(false);
                    this.btn_Close.gameObject.SetActive(false);
                    this.reciveGoldNum = 40;
                    break;
                case SubscriptionState.NotSubscription:
                    this.btn_Close.gameObject.SetActive(true);
                    this.btn_Suscription.gameObject.SetActive(true);
                    this.btn_Recive.gameObject.SetActive(false);
                    this.btn_Trial.gameObject.SetActive(false);
                    this.reciveGoldNum = 100;
                    break;
                case SubscriptionState.OnSubscription:
                    this.btn_Recive.gameObject.SetActive(true);
                    this.btn_Close.gameObject.SetActive(false);
                    this.btn_Trial.gameObject.SetActive(false);
                    this.btn_Suscription.gameObject.SetActive(false);
                    this.reciveGoldNum = 40;
                    break;
            }
            this.txt_ReciveGoldNum.text = $"x{reciveGoldNum}";

            // Runs after the switch, so a view opened from the main view always has a close
            // button, even in OnTrial or OnSubscription.
            if (this.isMainViewEnter)
            {
                this.btn_Close.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 是否可以领取奖励
    /// </summary>
    public bool CanRecive
    {
        set
        {
            // Non-members get no change here, so the button keeps its previous material and text.
            if (GameConst.IsVip || GameConst.IsVipTril)
            {
                if (value)
                {
                    this.img_Btn_Recive.material = null;
                    this.txt_Btn_Recive.text = LanguageComponent.GetMultilingual(10054);
                }
                else
                {
                    // A gray material and the 10053 text mark the reward as already taken.
                    // Assigning null restores the default material.
                    this.img_Btn_Recive.material = SpriteAssestComponent.Instan.Mat_Gray;
                    this.txt_Btn_Recive.text = LanguageComponent.GetMultilingual(10053);
                }
            }
        }
        get
        {
            // True only for a VIP or trial user who has not yet claimed, so the check gives the
            // same answer for both.
            if (!GameConst.IsVip && !GameConst.IsVipTril)
                return false;
            else
            {
                return !UserBagcomponent.Instan.UserHadReciveSubscriptReward;
            }
        }
    }
    public override void InitViewInfo()
    {
        base.InitViewInfo();

        // The mask Image sits on this component's own object. Every Find path below must match the
        // prefab; a missing child makes Find return null, and the GetComponent call after it then
        // throws.
        this.img_Mask = this.transform.GetComponent<Image>();
        this.color_MaskInit = this.img_Mask.color;
        this.trans_Bg = this.transform.Find("Bg");
        this.btn_Close = this.trans_Bg.Find("Btn_Close").GetComponent<Button>();

        this.trans_Center = this.trans_Bg.Find("Center");
        btn_Suscription = this.trans_Center.Find("Btn_Subscription").GetComponent<Button>();
        btn_Trial = this.trans_Center.Find("Btn_Trial").GetComponent<Button>();
        btn_Recive = this.trans_Center.Find("Btn_Recive").GetComponent<Button>();

        img_Btn_Recive = this.btn_Recive.GetComponent<Image>();
        txt_Btn_Recive = this.btn_Recive.transform.Find("Txt_Recive").GetComponent<Text>();
        txt_Currency = this.transform.Find("CurrencyBg_Img").Find("Currency").GetComponent<Text>();

        this.txt_Btn_Subscription_Text = this.btn_Suscription.transform.Find("Txt_Subscription").GetComponent<Text>();
        this.txt_TrailTips = this.trans_Center.Find("txt_TrilTips").GetComponent<Text>();
        this.txt_ReciveGoldNum = this.trans_Center.Find("txt_DayReciveGoldNum").GetComponent<Text>();
        this.txt_Btn_TrailTips2 = this.btn_Trial.transform.Find("Txt_Trial_2").GetComponent<Text>();

        // Each lambda passes its own button, so OnBtnClick can tell them apart by reference.
        this.btn_Close.onClick.AddListener(() => { OnBtnClick(this.btn_Close); });
        this.btn_Suscription.onClick.AddListener(() => { OnBtnClick(this.btn_Suscription); });
        this.btn_Trial.onClick.AddListener(() => { OnBtnClick(this.btn_Trial); });
        this.btn_Recive.onClick.AddListener(() => { OnBtnClick(this.btn_Recive); });
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void SetData(int subscriptionState, bool _mainViewEnter = true, bool _isMenuEnter = false)
    {
        // Loaded lazily so the isChinese setter below has prices to format.
        if (this.purchasesData == null)
            this.purchasesData = ReadExcelHelper.Instacne.GetPurchasesDataBuyId(4);

        // The currency panel stays hidden until ReciveGoldEffect shows it.
        this.txt_Currency.transform.parent.gameObject.SetActive(false);
        this.img_Mask.color = this.color_MaskInit;

        this.isMainViewEnter = _mainViewEnter;

        this.txt_Currency.text = UserBagcomponent.Instan.GoldString;
        // Entries from the main view or the menu only ever offer a purchase: NotTrial shows the
        // trial button, and every other state shows the subscribe button. Other entries show the
        // given state as it is, including the Recive layouts.
        if (this.isMainViewEnter || _isMenuEnter)
        {
            if ((SubscriptionState)subscriptionState == SubscriptionState.NotTrial)
            {
                this.ViewShowType = SubscriptionState.NotTrial;

                this.tips_Btn = TweenEffect.BreatheLoopTweenEffect(this.btn_Trial.transform, 1);
            }
            else
            {
                this.ViewShowType = SubscriptionState.NotSubscription;

                this.tips_Btn = TweenEffect.BreatheLoopTweenEffect(this.btn_Suscription.transform, 1);
            }
        }
        else
        {
            this.ViewShowType = (SubscriptionState)subscriptionState;
        }

        // Assigned after ViewShowType has chosen the buttons. isChinese comes after purchasesData
        // is loaded, because its setter reads the prices.
        this.CanRecive = !UserBagcomponent.Instan.UserHadReciveSubscriptReward;
        this.isChinese = GameConst.IsChinese;

        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(trans_Bg);
    }
    private void OnBtnClick(Button sender)
    {
        SoundSystem.PlaySound(Enum_Sound.Button);
        // The action runs in the click tween's callback, so nothing happens until that tween
        // finishes.
        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            if (sender == this.btn_Close) //按钮关闭此界面
            {
                this.CloseView();
            }
            else if (sender == this.btn_Trial)
            {
                if (tips_Btn != null)
                {
                    tips_Btn.Kill();
                }
                this.OnSubscription(sender, true);
            }
            else if (sender == this.btn_Suscription)
            {
                if (tips_Btn != null)
                {
                    tips_Btn.Kill();
                }
                this.OnSubscription(sender, false);
            }
            else if (sender == this.btn_Recive)    //领取订阅奖励
            {
                // The claimed flag is set and saved before the animation starts. A second tap
                // during the animation therefore fails this check and grants nothing.
                if (!this.CanRecive)
                    return;

                UserBagcomponent.Instan.UserHadReciveSubscriptReward = true;
                SaveGameDataHelper.SaveUserHadReciveSubscriptionReward();
                this.ReciveGoldEffect(this.reciveGoldNum, sender, () =>
                {
                    this.CanRecive = false;

                    // A trial user whose close button is hidden (not opened from the main view)
                    // stays on the view after claiming, with Recive swapped for Subscribe. Every
                    // other case closes the view.
                    if (!this.btn_Close.gameObject.activeSelf && UserBagcomponent.Instan.UserSubscriptionState == (int)SubscriptionState.OnTrial)
                    {
                        this.btn_Close.gameObject.SetActive(true);

                        this.btn_Recive.gameObject.SetActive(false);
                        this.btn_Suscription.gameObject.SetActive(true);
                    }
                    else
                    {
                        this.CloseView();
                    }
                });
            }
        });
    }

    private void OnSubscription(Button sender, bool isTril)
    {
        // The callback logs errorCode and then, whatever its value, marks the reward claimed,
        // plays the gold effect and changes the saved subscription state.
        Game.Scene.GetComponent<PurchasesComponent>().OnPurchaseSubs(this.purchasesData, (errorCode) =>
        {
            Log.LogErr($"发起订阅回调  errcode： {errorCode}");
            UserBagcomponent.Instan.UserHadReciveSubscriptReward = true;
            SaveGameDataHelper.SaveUserHadReciveSubscriptionReward();
            this.ReciveGoldEffect(this.reciveGoldNum, sender, () =>
            {
                if (isTril)
                {
                    // The trial writes state 2. A subscription writes state 4 and unlocks the
                    // first two VipUnlockFoodIds, so that list needs at least two entries.
                    UserBagcomponent.Instan.UserSubscriptionState = 2;
                }
                else
                {
                    UserBagcomponent.Instan.AddUserUnLockFoodId(UserBagcomponent.Instan.VipUnlockFoodIds[0]);
                    UserBagcomponent.Instan.AddUserUnLockFoodId(UserBagcomponent.Instan.VipUnlockFoodIds[1]);
                    UserBagcomponent.Instan.UserSubscriptionState = 4;
                }
                SaveGameDataHelper.SaveUserSubscriptionState();

                // The saved int is cast back to SubscriptionState, which refreshes the buttons and
                // gold text before the close tween plays.
                ViewShowType = (SubscriptionState)UserBagcomponent.Instan.UserSubscriptionState;
                this.CloseView();
            });
        });
    }

    /// <summary>
    /// 播放奖励领取动画
    /// </summary>
    private void ReciveGoldEffect(int goldNum, Button effectBtn, Action complete = null)
    {
        SoundSystem.PlaySound(Enum_Sound.Coins);
        // Shows the currency panel as the target the coins fly to; DelayHIdleCurrencyShow hides it
        // again.
        this.txt_Currency.transform.parent.gameObject.SetActive(true);
        GoldControlComponent controlComponent = GameObjectPool.GetNewGameObject("UI/Item/GoldGroup").GetComponent<GoldControlComponent>();
        // The finish callback is assigned before SetData starts the animation. When it runs, it
        // refreshes the gold text from the bag and waits before calling complete.
        controlComponent.OnTweenFinshEvent = (index) =>
        {
            Log.LogErr("订阅奖励领取成功......");
            this.txt_Currency.text = UserBagcomponent.Instan.GoldString;
            StartCoroutine(DelayHIdleCurrencyShow(complete));
        };
        controlComponent.SetData(goldNum, effectBtn.transform, effectBtn.transform.position, this.txt_Currency.transform);
    }

    private IEnumerator DelayHIdleCurrencyShow(Action complete = null)
    {
        // Keeps the updated gold total visible for half a second before the panel hides and
        // complete runs.
        yield return new WaitForSeconds(0.5f);
        this.txt_Currency.transform.parent.gameObject.SetActive(false);
        complete?.Invoke();
        this.StopCoroutine("DelayHIdleCurrencyShow");
    }
    private void CloseView()
    {
        SoundSystem.PlaySound(Enum_Sound.Close);
        // The panel is closed by its key only after the close tween ends. The breathe tween is
        // killed in the same callback, and the main panel is shown again when the view was opened
        // from it.
        TweenEffect.TipsViewCloseEffect(this.trans_Bg, this.img_Mask, () =>
        {
            Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_Subscription_Panel&Top", true);
            if (this.tips_Btn != null)
                this.tips_Btn.Kill();
            if (isMainViewEnter)
            {
                Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
            }
        });
    }
}
