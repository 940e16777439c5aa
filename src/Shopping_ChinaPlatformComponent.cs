/*
 * Drives two paid packages in the shop: a one-time icebreaking package and a coins package that
 * can be bought again. Awake finds the buttons and labels and sends both clicks to OnBtnClick.
 * SetData, which needs Awake's lookups, loads purchase rows 5 and 6, fills the gold and price
 * labels and starts the breathing tweens. The purchase callback grants gold, and for the
 * icebreaking package it also marks the package bought, saves it and unlocks food 6, or pays that
 * food's price if it is already unlocked. It then plays the shop's gold effect and reports the
 * payment. OnClose kills the tweens and restores button scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 中国平台的礼包界面
/// </summary>
public class Shopping_ChinaPlatformComponent : MonoBehaviour
{
    #region 成员变量

    private Transform trans_Icebreaking_Package;
    private Transform trans_Coins_Package;
    private Button btn_Icebreaking_Buy;
    private Button btn_Coins_Buy;
    private Text txt_IcebreakingGoldNumTips;
    private Text txt_CoinsGoldNumTips;
    private Text txt_Btn_IcebreakingBuy_Tips;
    private Text txt_Btn_CoinsBuy_Tips;
    private PurchasesData purchData_Icebreaking;
    private PurchasesData purchData_Coins;
    private Sequence tips_Icebreaking;
    private Sequence tips_Coins;
    #endregion

    #region 初始化
    /// <summary>
    /// The getter reads the saved flag, while the setter only restyles the button: true grays it
    /// and stops its breathing tween, and false clears the material and starts a new tween.
    /// </summary>
    private bool hadBuyIcebreakingPackage
    {
        get { return UserBagcomponent.Instan.UserHadBuy_IceBreakingPackage; }
        set
        {
            if (value)
            {
                btn_Icebreaking_Buy.transform.GetComponent<Image>().material = SpriteAssestComponent.Instan.Mat_Gray;
                if (tips_Icebreaking != null)
                    tips_Icebreaking.Kill(false);
                // Kill(false) leaves the tween where it stopped, so the scale is reset to one by
                // hand.
                btn_Icebreaking_Buy.transform.localScale = Vector3.one;
            }
            else
            {
                btn_Icebreaking_Buy.transform.GetComponent<Image>().material = null;
                tips_Icebreaking = TweenEffect.BreatheLoopTweenEffect(btn_Icebreaking_Buy.transform);
            }
        }
    }

    void Awake()
    {
        trans_Icebreaking_Package = transform.Find("Icebreaking_Package");
        trans_Coins_Package = transform.Find("Coins_Package");
        btn_Icebreaking_Buy = trans_Icebreaking_Package.Find("Btn_Buy").GetComponent<Button>();
        txt_IcebreakingGoldNumTips = trans_Icebreaking_Package.Find("txt_GoldNum").GetComponent<Text>();
        txt_Btn_IcebreakingBuy_Tips = btn_Icebreaking_Buy.transform.Find("txt_Icebreaking_PackagePrice").GetComponent<Text>();
        btn_Coins_Buy = trans_Coins_Package.Find("Btn_Buy").GetComponent<Button>();
        txt_CoinsGoldNumTips = trans_Coins_Package.Find("txt_GoldNum").GetComponent<Text>();
        txt_Btn_CoinsBuy_Tips = btn_Coins_Buy.transform.Find("txt_Coins_PackagePrice").GetComponent<Text>();

        btn_Icebreaking_Buy.onClick.AddListener(() =>
        {
            OnBtnClick(btn_Icebreaking_Buy);
        });
        btn_Coins_Buy.onClick.AddListener(() =>
        {
            OnBtnClick(btn_Coins_Buy);
        });
    }

    public void SetData()
    {
        // Assigning the saved flag to the property runs its setter, so the button's look matches
        // the stored state when the panel opens.
        hadBuyIcebreakingPackage = UserBagcomponent.Instan.UserHadBuy_IceBreakingPackage;
        tips_Coins = TweenEffect.BreatheLoopTweenEffect(btn_Coins_Buy.transform);
        purchData_Icebreaking = ReadExcelHelper.Instacne.GetPurchasesDataBuyId(5);
        purchData_Coins = ReadExcelHelper.Instacne.GetPurchasesDataBuyId(6);
        // These shown amounts are fixed and must be kept equal to the gold granted in
        // PurchaseInApp: 100 for the icebreaking package and 150 for coins.
        txt_IcebreakingGoldNumTips.text = string.Format("x{0}", 100);
        txt_CoinsGoldNumTips.text = string.Format("x{0}", 150);
        txt_Btn_IcebreakingBuy_Tips.text = string.Format("{0}元", purchData_Icebreaking.Price_RMB);
        txt_Btn_CoinsBuy_Tips.text = string.Format("{0}元", purchData_Coins.Price_RMB);

    }


    /// <summary>
    /// Once the icebreaking package is bought, its button returns before the click sound plays; the
    /// coins button has no such check.
    /// </summary>
    private void OnBtnClick(Button sender)
    {
        if (sender == btn_Icebreaking_Buy)
        {
            if (hadBuyIcebreakingPackage)
                return;
            SoundSystem.PlaySound(AudioType.BtnClick);
            PurchaseInApp(false);
        }
        else if (sender == btn_Coins_Buy)
        {
            SoundSystem.PlaySound(AudioType.BtnClick);
            PurchaseInApp(true);
        }
    }

    /// <summary>
    /// The callback's code is only logged; the grant below runs whatever value the callback
    /// receives.
    /// </summary>
    void PurchaseInApp(bool isCoins)
    {
        PurchasesData _data = isCoins ? purchData_Coins : purchData_Icebreaking;
        Game.Scene.GetComponent<PurchasesComponent>().OnPurchaseInApp(_data, (string code) =>
         {
             Log.LogErr("发起内购回调成功： errcode: " + code);
             int reciveGold = 0;
             // For example, coins gives 150 gold. Icebreaking gives 100 gold and unlocks food 6,
             // or, if food 6 is already unlocked, it adds that food's Price instead, so a Price of
             // 50 gives 150.
             if (isCoins)
                 reciveGold += 150;
             else
             {
                 // The flag is set and saved before any gold is granted, and then the setter is
                 // run again to gray the button and stop its tween.
                 UserBagcomponent.Instan.UserHadBuy_IceBreakingPackage = true;
                 SaveGameDataHelper.SaveUserHadBuy_IcebreakingPackage();
                 hadBuyIcebreakingPackage = UserBagcomponent.Instan.UserHadBuy_IceBreakingPackage;
                 if (UserBagcomponent.Instan.UserIsUnLockFoodId(6))
                     reciveGold += ReadExcelHelper.Instacne.GetFoodDataById(6).Price + 100;
                 else
                 {
                     UserBagcomponent.Instan.AddUserUnLockFoodId(6);
                     reciveGold += 100;
                 }
             }

             if (reciveGold > 0)
                 Game.Scene.GetComponent<UIComponent>().Get("View&UIShopping_Panel&Top").GetComponent<ShoppingViewComponent>().ReciveGoldEffect(reciveGold);
             // The payment is reported with the purchase row's id, its RMB price, a count of 1 and
             // the gold that was just granted.
             Game.Scene.GetComponent<PurchasesComponent>().OnStatistics_Pay(_data.Id.ToString(), _data.Price_RMB, 1, reciveGold);
         });
    }

    #endregion



    /// <summary>
    /// Both buttons are set back to full scale, because Kill(false) can leave them part way through
    /// a breath.
    /// </summary>
    public void OnClose()
    {
        if (tips_Coins != null)
            tips_Coins.Kill(false);
        btn_Coins_Buy.transform.localScale = Vector3.one;
        if (tips_Icebreaking != null)
            tips_Icebreaking.Kill(false);
        btn_Icebreaking_Buy.transform.localScale = Vector3.one;
    }
}
