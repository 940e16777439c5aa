/*
 * Builds the shop panel and decides which of its sections appear each time it is refreshed.
 * OnFresh asks UserBagcomponent whether the player can sign in today, or just fetches a timestamp
 * once the last sign day has reached SevenDay, and then assigns CanSign. The CanSign setter turns
 * on either the subscription section or the free-food and China-platform sections and refreshes
 * the gift section. Child components call ReciveGoldEffect to fly gold into the currency label.
 * While that animation runs, the close button is ignored. Closing tells the child sections to
 * clean up, runs a close tween and switches back to the main view.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using static MyEnum;

public class ShoppingViewComponent : UIBaseComponent
{
    /// <summary>
    /// Write-only switch: each assignment re-runs the whole section setup. True resets the content
    /// position and refreshes the sign section. False hides the sign section. Both branches then
    /// apply the same Is_OnLine_Chinese split.
    /// </summary>
    public bool CanSign
    {
        set
        {
            if (value)
            {
                trans_Content.localPosition = Vector3.one;

                shopping_SignConponent.SetData();

                // The online Chinese setup swaps the subscription section for the free-food and
                // China-platform sections. Free food gets currentTimer, so the timer has to be
                // stored before CanSign is assigned, as OnFresh's sign-check callback does.
                if (GameConst.Is_OnLine_Chinese)
                {
                    shopping_SubComponent.gameObject.SetActive(false);
                    shoppingFreeFoodComponent.gameObject.SetActive(true);
                    shoppingFreeFoodComponent.SetData(currentTimer);

                    shopping_ChinaPlatformComponent.gameObject.SetActive(true);
                    shopping_ChinaPlatformComponent.SetData();
                }
                else
                {
                    shopping_SubComponent.gameObject.SetActive(true);
                    shoppingFreeFoodComponent.gameObject.SetActive(false);
                    shopping_ChinaPlatformComponent.gameObject.SetActive(false);
                    shopping_SubComponent.SetData();
                }
                shopping_PackageComponent.SetData();

                // Horizontal scrolling is allowed only while the sign section is part of the
                // content.
                scrollRect.horizontal = true;
            }
            else
            {
                shopping_SignConponent.gameObject.SetActive(false);

                if (GameConst.Is_OnLine_Chinese)
                {
                    shopping_SubComponent.gameObject.SetActive(false);
                    shoppingFreeFoodComponent.gameObject.SetActive(true);
                    shoppingFreeFoodComponent.SetData(currentTimer);

                    shopping_ChinaPlatformComponent.gameObject.SetActive(true);
                    shopping_ChinaPlatformComponent.SetData();
                }
                else
                {
                    shopping_SubComponent.gameObject.SetActive(true);
                    shoppingFreeFoodComponent.gameObject.SetActive(false);
                    shopping_ChinaPlatformComponent.gameObject.SetActive(false);
                    shopping_SubComponent.SetData();
                }

                shopping_PackageComponent.SetData();

                // With the sign section gone, the scroll view is locked horizontally.
                scrollRect.horizontal = false;
            }

        }
    }

    Transform trans_Content;
    ScrollRect scrollRect;

    Button btn_Close;
    Button btn_IOS_Recive;

    Text txt_Currency;

    Shopping_SignConponent shopping_SignConponent;
    Shopping_SubComponent shopping_SubComponent;
    Shopping_PackageComponent shopping_PackageComponent;
    Shopping_ChinaPlatformComponent shopping_ChinaPlatformComponent;
    Shopping_FreeFoodComponent shoppingFreeFoodComponent;

    /// <summary>
    /// Set by ReciveGoldEffect and cleared by DelayHIdleCurrencyShow 0.5 s after the gold tween
    /// ends; while true, close clicks return early.
    /// </summary>
    bool inRecveGold = false;
    /// <summary>
    /// Timestamp from the sign check or from SystemTimeHelper, passed to the free-food section.
    /// </summary>
    long currentTimer;

    /// <summary>
    /// Caches children by hierarchy path, so the prefab's object names must match these strings. A
    /// missing child makes Find return null and the chained GetComponent throw.
    /// </summary>
    public override void InitViewInfo()
    {
        base.InitViewInfo();

        btn_IOS_Recive = transform.Find("Btn_IOS_Recive").GetComponent<Button>();

        btn_Close = transform.Find("Btn_Close").GetComponent<Button>();

        txt_Currency = transform.Find("CurrencyBg_Img").Find("Currency").GetComponent<Text>();

        scrollRect = transform.Find("Scroll_Panel").GetComponent<ScrollRect>();

        trans_Content = scrollRect.transform.Find("Viewport").Find("Content");

        shopping_SignConponent = trans_Content.Find("Sign").GetComponent<Shopping_SignConponent>();
        shopping_SubComponent = trans_Content.Find("Subscription").GetComponent<Shopping_SubComponent>();
        shopping_PackageComponent = trans_Content.Find("Gift").GetComponent<Shopping_PackageComponent>();
        shoppingFreeFoodComponent = trans_Content.Find("FreeFood").GetComponent<Shopping_FreeFoodComponent>();
        shopping_ChinaPlatformComponent = trans_Content.Find("ChinaPlatform_Pack").GetComponent<Shopping_ChinaPlatformComponent>();
        // Each listener passes its own button so the shared handler can tell them apart.
        btn_IOS_Recive.onClick.AddListener(() => { OnBtnClick(btn_IOS_Recive); });
        btn_Close.onClick.AddListener(() => { OnBtnClick(btn_Close); });

    }

    /// <summary>
    /// Runs on every refresh, so the receive flag and the hidden currency label are reset here, not
    /// in InitViewInfo.
    /// </summary>
    public override void OnFresh()
    {
        base.OnFresh();

        inRecveGold = false;

        btn_IOS_Recive.gameObject.SetActive(false);

        txt_Currency.text = UserBagcomponent.Instan.GoldString;
        txt_Currency.transform.parent.gameObject.SetActive(false);

        // Only players below SevenDay are asked whether they can sign. The callback stores the
        // timer before setting CanSign so the free-food section gets the fresh value.
        if (UserBagcomponent.Instan.UserLastSignDay < (int)MyEnum.SignType.SevenDay)
        {
            UserBagcomponent.Instan.JudgeUserCanSign((canSign, timer) =>
            {
                currentTimer = timer;
                CanSign = canSign;

                Log.LogErr(String.Format("玩家商城是否可以签到： {0}", canSign));
            });
        }
        else
        {
            SystemTimeHelper.GetTimerStamp(timer => currentTimer = timer);
            CanSign = false;
        }
    }


    void OnBtnClick(Button sender)
    {

        SoundSystem.PlaySound((int)SoundType.UI);

        if (sender == btn_Close)
        {
            // Closing is blocked during the gold animation, so the currency label can finish
            // updating and hide itself.
            if (inRecveGold)
            {
                return;
            }
        }

        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            if (sender == btn_Close)
            {
                // For the subscription section, OnClose kills its looping button tween.
                shopping_SignConponent?.OnClose();
                shopping_SubComponent?.OnClose();
                shopping_PackageComponent?.OnClose();
                shopping_ChinaPlatformComponent?.OnClose();

                TweenEffect.TipsViewCloseEffect(transform, null, () =>
                {
                    Game.Scene.GetComponent<UIComponent>().Close("View&UIShopping_Panel&Top", true);
                    Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");

                    if (GameConst.Is_OnLine_Chinese)
                    {
                        Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Interstitial(false, "shop");
                    }
                });
            }
        });
    }

    /// <summary>
    /// Takes a pooled GoldGroup object and animates goldNum coins from pos to the currency label.
    /// When the tween finishes, the label shows the bag's current gold, then hides after 0.5 s.
    /// </summary>
    public void ReciveGoldEffect(int goldNum, Vector3 pos = default)
    {
        inRecveGold = true;
        txt_Currency.transform.parent.gameObject.SetActive(true);

        GoldControlComponent gold = GameObjectPool.GetNewGameObject("UI/Item/GoldGroup").GetComponent<GoldControlComponent>();

        gold.OnTweenFinshEvent = (int index) =>
        {
            txt_Currency.text = UserBagcomponent.Instan.GoldString;

            // Invoke finds the method by its name string, so renaming DelayHIdleCurrencyShow would
            // quietly stop the label from hiding and leave inRecveGold set.
            Invoke("DelayHIdleCurrencyShow", 0.5f);
        };

        gold.SetData(goldNum, transform, pos, txt_Currency.transform, false);
    }

    private void DelayHIdleCurrencyShow()
    {
        txt_Currency.transform.parent.gameObject.SetActive(false);
        inRecveGold = false;
    }

    /// <summary>
    /// Sets the panel's local scale back to one when it closes.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        transform.localScale = Vector3.one;
    }
}
