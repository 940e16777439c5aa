/*
 * Runs the subscription section of the shop. SetData loads the subscription product once, shows
 * the trial button or the subscribe button based on UserSubscriptionState, and fills the price and
 * tip texts through the IsChinese setter. Clicking either button plays the click tween and starts
 * the subscription purchase. The purchase callback marks the reward as received and moves the
 * state to OnTrial. If the trial was already used, it instead unlocks two VIP foods and moves the
 * state to OnSubscription. It then saves, updates the buttons and asks the shop panel to play the
 * gold effect. tisp_Tween holds the looping pulse on whichever button is shown, and OnClose and
 * the purchase callback kill it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using static MyEnum;

public class Shopping_SubComponent : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// The getter reads UserSubscriptionState and is true when the state equals 1. The setter
    /// stores nothing; it only swaps the visible button and its pulse tween.
    /// </summary>
    public bool IsTrail
    {
        get
        {
            return UserBagcomponent.Instan.UserSubscriptionState == 1 ? true : false;
        }
        set
        {
            if (value)
            {
                btn_Trial.gameObject.SetActive(true);
                btn_Suscription.gameObject.SetActive(false);
                // The tween is kept in tisp_Tween so OnClose and a completed purchase can stop it.
                tisp_Tween = TweenEffect.BreatheLoopTweenEffect(btn_Trial.transform, 1, 1f, 1.1f);
            }
            else
            {
                btn_Trial.gameObject.SetActive(false);
                btn_Suscription.gameObject.SetActive(true);

                // The subscribe button pulses only for players who are neither VIP nor on trial.
                // Otherwise any running pulse is killed.
                if (!GameConst.IsVip && !GameConst.IsVipTril)
                {
                    tisp_Tween = TweenEffect.BreatheLoopTweenEffect(btn_Suscription.transform, 1, 1f, 1.1f);
                }
                else
                {
                    if (tisp_Tween != null)
                    {
                        tisp_Tween.Kill();
                    }
                }
            }
        }
    }
    /// <summary>
    /// The assigned value is used only when Is_OnLine_Chinese is false. Online Chinese builds
    /// always write RMB texts from purchasesData.Price_RMB. Otherwise, Android with true also gets
    /// RMB, and every other case writes USD prices and the localized tip texts 10051, 10050 or
    /// 10052.
    /// </summary>
    public bool IsChinese
    {
        set
        {
            if (GameConst.Is_OnLine_Chinese)
            {
                txt_Btn_Sub.text = String.Format("{0}元/周", purchasesData.Price_RMB);
                txt_Btn_Trail2.text = String.Format("之后{0}元/周", purchasesData.Price_RMB);
                if (!GameConst.IsVip && !GameConst.IsVipTril)
                {
                    txt_TrailTips.text = String.Format(" 试玩结束后{0}元/周,自动续订,可随时取消", purchasesData.Price_RMB);
                }
                else
                {
                    if (GameConst.IsVipTril)
                    {
                        txt_TrailTips.text = String.Format(" 剩余{0}天,试玩结束后{1}元/周,自动续订,可随时取消", GameConst.SubRemainingDay, purchasesData.Price_RMB);
                    }
                    else
                    {
                        if (GameConst.IsVip)
                        {
                            // A VIP who is not on trial gets localized text 10052 filled with the
                            // remaining days and no price.
                            txt_TrailTips.text = String.Format(LanguageComponent.GetMultilingual(10052), GameConst.SubRemainingDay);
                        }
                    }
                }
            }
            else
            {
                if (value)
                {
                    // In this Android branch, a VIP who is not on trial keeps the previous tip
                    // text, because only the trial case writes one here.
                    if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
                    {
                        txt_Btn_Sub.text = String.Format("{0}元/周", purchasesData.Price_RMB);
                        txt_Btn_Trail2.text = String.Format("之后{0}元/周", purchasesData.Price_RMB);
                        if (!GameConst.IsVip && !GameConst.IsVipTril)
                        {
                            txt_TrailTips.text = String.Format(" 试玩结束后{0}元/周,自动续订,可随时取消", purchasesData.Price_RMB);
                        }
                        else
                        {
                            if (GameConst.IsVipTril)
                            {
                                txt_TrailTips.text = String.Format(" 剩余{0}天,试玩结束后{1}元/周,自动续订,可随时取消", GameConst.SubRemainingDay, purchasesData.Price_RMB);
                            }
                        }
                    }
                    else
                    {
                        // The label's current text is the format string, so it must still hold a
                        // {0} placeholder from the prefab. Once filled, later calls find no
                        // placeholder and leave the text unchanged.
                        txt_Btn_Sub.text = String.Format(txt_Btn_Sub.text, purchasesData.Price_USA);
                        txt_Btn_Trail2.text = String.Format(txt_Btn_Trail2.text, purchasesData.Price_USA);
                        if (!GameConst.IsVip && !GameConst.IsVipTril)
                        {
                            txt_TrailTips.text = String.Format(LanguageComponent.GetMultilingual(10051), purchasesData.Price_USA);
                        }
                        else
                        {
                            if (GameConst.IsVipTril)
                            {
                                txt_TrailTips.text = String.Format(LanguageComponent.GetMultilingual(10050), GameConst.SubRemainingDay, purchasesData.Price_USA);
                            }
                            else
                            {
                                if (GameConst.IsVip)
                                {
                                    txt_TrailTips.text = String.Format(LanguageComponent.GetMultilingual(10052), GameConst.SubRemainingDay);
                                }
                            }
                        }
                    }
                }
                else
                {
                    txt_Btn_Sub.text = String.Format(txt_Btn_Sub.text, purchasesData.Price_USA);
                    txt_Btn_Trail2.text = String.Format(txt_Btn_Trail2.text, purchasesData.Price_USA);
                    if (!GameConst.IsVip && !GameConst.IsVipTril)
                    {
                        txt_TrailTips.text = String.Format(LanguageComponent.GetMultilingual(10051), purchasesData.Price_USA);
                    }
                    else
                    {
                        if (GameConst.IsVipTril)
                        {
                            txt_TrailTips.text = String.Format(LanguageComponent.GetMultilingual(10050), GameConst.SubRemainingDay, purchasesData.Price_USA);
                        }
                        else
                        {
                            if (GameConst.IsVip)
                            {
                                txt_TrailTips.text = String.Format(LanguageComponent.GetMultilingual(10052), GameConst.SubRemainingDay);
                            }
                        }
                    }
                }
            }

        }

    }

    Transform trans_Center;
    Button btn_Suscription;
    Button btn_Trial;
    Button btn_Recive;

    Text txt_ReciveGoldNum;
    Text txt_TrailTips;
    Text txt_Btn_Sub;
    Text txt_Btn_Trail2;


    /// <summary>
    /// Caches children under Center. The receive button is hidden for good. Trial and subscribe
    /// both lead to the same purchase flow.
    /// </summary>
    private void Awake()
    {
        trans_Center = transform.Find("Center");

        btn_Suscription = trans_Center.Find("Btn_Subscription").GetComponent<Button>();
        btn_Trial = trans_Center.Find("Btn_Trial").GetComponent<Button>();
        btn_Recive = trans_Center.Find("Btn_Recive").GetComponent<Button>();

        txt_ReciveGoldNum = trans_Center.Find("txt_DayReciveGoldNum").GetComponent<Text>();
        txt_TrailTips = trans_Center.Find("txt_TrilTips").GetComponent<Text>();
        txt_Btn_Sub = btn_Suscription.transform.Find("Txt_Subscription").GetComponent<Text>();
        txt_Btn_Trail2 = btn_Trial.transform.Find("Txt_Trial_2").GetComponent<Text>();

        btn_Recive.gameObject.SetActive(false);

        btn_Suscription.onClick.AddListener(() => { OnBtnClick(btn_Suscription); });
        btn_Trial.onClick.AddListener(() => { OnBtnClick(btn_Trial); });

    }

    /// <summary>
    /// Shared between the IsTrail setter, the purchase callback and OnClose. It holds only the most
    /// recently created pulse.
    /// </summary>
    DG.Tweening.Sequence tisp_Tween;
    PurchasesData purchasesData;
    /// <summary>
    /// Shown as "x100" and passed to the shop panel's gold effect after a purchase.
    /// </summary>
    int reciveGoldNum = 100;
    /// <summary>
    /// Must run after Awake, since it writes to the cached Text fields.
    /// </summary>
    public void SetData()
    {
        // The product row is looked up once by the GooglePlaySubScription id and reused on later
        // refreshes.
        if (purchasesData == null)
        {
            purchasesData = ReadExcelHelper.Instacne.GetPurchasesDataBuyId((int)PurchasesProductIdType.GooglePlaySubScription);
        }

        // The trial button shows only while the state is NotTrial; any other state shows the
        // subscribe button.
        IsTrail = UserBagcomponent.Instan.UserSubscriptionState == (int)SubscriptionState.NotTrial ? true : false;

        txt_ReciveGoldNum.text = String.Format("x{0}", reciveGoldNum);

        IsChinese = GameConst.IsChinese;
    }
    void OnBtnClick(Button sender)
    {
        SoundSystem.PlaySound((int)SoundType.UI);

        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            OnPurchaseSubs();
        });
    }

    /// <summary>
    /// The callback's err is only logged. Every call of the callback runs the same reward and state
    /// steps.
    /// </summary>
    void OnPurchaseSubs()
    {
        Game.Scene.GetComponent<PurchasesComponent>().OnPurchaseSubs(purchasesData, (err) =>
        {
            Log.LogErr("订阅发起回调成功   errcode:  " + err);

            UserBagcomponent.Instan.UserHadReciveSubscriptReward = true;

            SaveGameDataHelper.SaveUserHadReciveSubscriptionReward();

            // IsTrail still reads the state from before this purchase, so it chooses trial or full
            // subscription based on the old state.
            if (IsTrail)
            {
                if (tisp_Tween != null)
                {
                    tisp_Tween.Kill();
                }

                UserBagcomponent.Instan.UserSubscriptionState = (int)SubscriptionState.OnTrial;
            }
            else
            {
                // Needs at least two entries in VipUnlockFoodIds; both foods are unlocked before
                // the state becomes OnSubscription.
                UserBagcomponent.Instan.AddUserUnLockFoodId(UserBagcomponent.Instan.VipUnlockFoodIds[0]);
                UserBagcomponent.Instan.AddUserUnLockFoodId(UserBagcomponent.Instan.VipUnlockFoodIds[1]);
                UserBagcomponent.Instan.UserSubscriptionState = (int)SubscriptionState.OnSubscription;
            }

            // The new state is saved first, then the buttons are re-evaluated against it.
            SaveGameDataHelper.SaveUserSubscriptionState();

            IsTrail = UserBagcomponent.Instan.UserSubscriptionState == (int)SubscriptionState.NotTrial ? true : false;


            // Looks up the shop panel by its UI key, so that panel must be registered for the gold
            // effect to play.
            Game.Scene.GetComponent<UIComponent>().Get("View&UIShopping_Panel&Top").GetComponent<ShoppingViewComponent>().ReciveGoldEffect(reciveGoldNum, UnityEngine.Vector3.zero);
        });
    }
    public void OnClose()
    {
        if (tisp_Tween != null)
        {
            tisp_Tween.Kill();
        }
    }

}
