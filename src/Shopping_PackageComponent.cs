/*
 * Handles two one-time paid packages, novice and food. Awake finds the buttons, their backgrounds
 * and the price labels. SetData loads purchase rows 1 and 2, assigns the saved bought flags so the
 * property setters gray bought buttons or start breathing tweens, and sets IsChinese to format the
 * prices. A click on an unbought package starts a purchase. Its callback saves the flag, unlocks
 * foods or turns foods the user already has into gold, plays the shop's gold effect and reports
 * the payment. OnClose kills both tweens.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 礼包
/// </summary>
public class Shopping_PackageComponent : MonoBehaviour
{
    #region 成员变量

    Transform trans_Food;
    Transform trans_Novice;
    Button btn_FoodBuy;
    Button btn_NoviceBuy;
    Text txt_FoodPrice;
    Text txt_NovicePrice;
    Image img_Btn_FoodBuyBg;
    Image img_Btn_NoviceBuyBg;
    Text txt_NoviceGoldNum;
    /// <summary>
    /// Base gold in the novice package, granted before any refund for its food.
    /// </summary>
    const int noviceGoldNum = 200;
    const int food_PurchasesId = 2;
    const int novice_PurchasesId = 1;
    /// <summary>
    /// Food id unlocked by the novice package; if the user already has it, its Price is added as
    /// gold instead.
    /// </summary>
    const int novice_UnlFoodId = 8;

    /// <summary>
    /// Set to zero at the start of each PurchasesInApp and filled in later by that purchase's
    /// callback.
    /// </summary>
    int goldNum;
    FoodData temp;
    Sequence tips_Food;
    Sequence tips_Novice;
    #endregion

    #region 初始化
    public PurchasesData food_PurchasesData;
    private PurchasesData novice_PurchasesData;
    /// <summary>
    /// Write-only. On the online Chinese build, or on iOS when the value is true, prices show in
    /// RMB with a 元 suffix. Every other case uses the label's current text as a format string
    /// filled with Price_USA, so the label must hold a {0} placeholder. Once it has been formatted
    /// the placeholder is gone, and later assignments leave the text as it is.
    /// </summary>
    public bool IsChinese
    {
        set
        {
            if (GameConst.Is_OnLine_Chinese)
            {
                txt_FoodPrice.text = string.Format("{0}元", food_PurchasesData.Price_RMB);
                txt_NovicePrice.text = string.Format("{0}元", novice_PurchasesData.Price_RMB);
            }
            else
            {
                if (value)
                {
                    if (GameConst.CurrentPlatform == (int)PlatformType.IOS)
                    {
                        txt_FoodPrice.text = string.Format("{0}元", food_PurchasesData.Price_RMB);
                        txt_NovicePrice.text = string.Format("{0}元", novice_PurchasesData.Price_RMB);
                    }
                    else
                    {
                        txt_FoodPrice.text = string.Format(txt_FoodPrice.text, food_PurchasesData.Price_USA);
                        txt_NovicePrice.text = string.Format(txt_NovicePrice.text, novice_PurchasesData.Price_USA);
                    }
                }
                else
                {
                    txt_FoodPrice.text = string.Format(txt_FoodPrice.text, food_PurchasesData.Price_USA);
                    txt_NovicePrice.text = string.Format(txt_NovicePrice.text, novice_PurchasesData.Price_USA);
                }
            }
        }
    }
    /// <summary>
    /// The getter reads the saved flag, while the setter only restyles the button: true grays it
    /// and, if a tween exists, kills the tween and resets its scale, and false clears the material
    /// and starts a breathing tween.
    /// </summary>
    public bool UserHadBuyNovicePackage
    {
        get { return UserBagcomponent.Instan.UserHadBuy_NovicePackage; }
        set
        {
            if (value)
            {
                img_Btn_NoviceBuyBg.material = SpriteAssestComponent.Instan.Mat_Gray;
                if (tips_Novice != null)
                {
                    tips_Novice.Kill(false);
                    btn_NoviceBuy.transform.localScale = Vector3.one;
                }

            }
            else
            {
                img_Btn_NoviceBuyBg.material = null;
                tips_Novice = TweenEffect.BreatheLoopTweenEffect(btn_NoviceBuy.transform);
            }
        }
    }
    /// <summary>
    /// Follows the same pattern as UserHadBuyNovicePackage, for the food package button.
    /// </summary>
    public bool UserHadBuyFoodPackage
    {
        get { return UserBagcomponent.Instan.UserHadBuy_FoodPackage; }
        set
        {
            if (value)
            {
                img_Btn_FoodBuyBg.material = SpriteAssestComponent.Instan.Mat_Gray;
                if (tips_Food != null)
                {
                    tips_Food.Kill(false);
                    btn_FoodBuy.transform.localScale = Vector3.one;
                }
            }
            else
            {
                img_Btn_FoodBuyBg.material = null;
                tips_Food = TweenEffect.BreatheLoopTweenEffect(btn_FoodBuy.transform);
            }
        }
    }
    private void Awake()
    {
        trans_Food = transform.Find("Food_Package");
        trans_Novice = transform.Find("Novice_Package");
        btn_FoodBuy = trans_Food.Find("Btn_Buy").GetComponent<Button>();
        btn_NoviceBuy = trans_Novice.Find("Btn_Buy").GetComponent<Button>();
        img_Btn_FoodBuyBg = btn_FoodBuy.GetComponent<Image>();
        img_Btn_NoviceBuyBg = btn_NoviceBuy.GetComponent<Image>();
        txt_FoodPrice = btn_FoodBuy.transform.Find("txt_Food_PackagePrice").GetComponent<Text>();
        txt_NovicePrice = btn_NoviceBuy.transform.Find("txt_Novice_PackagePrice").GetComponent<Text>();
        txt_NoviceGoldNum = trans_Novice.Find("txt_GoldNum").GetComponent<Text>();

        btn_FoodBuy.onClick.AddListener(() =>
        {
            OnBtnClick(btn_FoodBuy);
        });
        btn_NoviceBuy.onClick.AddListener(() =>
        {
            OnBtnClick(btn_NoviceBuy);
        });
    }
    public void SetData()
    {
        // Purchase rows are read on the first call, and again on any call where either row is
        // still null.
        if (food_PurchasesData == null || novice_PurchasesData == null)
        {
            food_PurchasesData = ReadExcelHelper.Instacne.GetPurchasesDataBuyId(food_PurchasesId);
            novice_PurchasesData = ReadExcelHelper.Instacne.GetPurchasesDataBuyId(novice_PurchasesId);
        }
        // Assigning the saved flags to the properties runs their setters, so button styling
        // matches what is stored.
        UserHadBuyNovicePackage = UserBagcomponent.Instan.UserHadBuy_NovicePackage;
        UserHadBuyFoodPackage = UserBagcomponent.Instan.UserHadBuy_FoodPackage;
        // This must come after the purchase rows are loaded, because the setter reads their
        // prices.
        IsChinese = GameConst.IsChinese;
    }


    private void OnBtnClick(Button sender)
    {
        // The click sound plays even when the package is already bought and the click is then
        // ignored.
        SoundSystem.PlaySound(AudioType.BtnClick);
        if (sender == btn_FoodBuy)
        {
            if (UserHadBuyFoodPackage)
                return;
            PurchasesInApp(false);
        }
        else
        {
            if (UserHadBuyNovicePackage)
                return;
            PurchasesInApp(true);
        }
    }

    private void PurchasesInApp(bool isNovicePackage)
    {
        PurchasesData _data = null;
        goldNum = 0;
        if (isNovicePackage)
        {
            _data = novice_PurchasesData;
        }
        else
        {
            _data = food_PurchasesData;
        }
        Game.Scene.GetComponent<PurchasesComponent>().OnPurchaseInApp(_data, (string err) =>
        {
            Log.LogErr("发起内购回调成功： errcode: " + err);
            // For example, the novice package gives 200 gold and unlocks food 8, or, if food 8 is
            // already unlocked, it gives 200 plus that food's Price, so a Price of 30 gives 230.
            if (isNovicePackage)
            {
                UserBagcomponent.Instan.UserHadBuy_NovicePackage = true;
                SaveGameDataHelper.SaveUserHadBuy_NovicePackage();
                temp = ReadExcelHelper.Instacne.GetFoodDataById(novice_UnlFoodId);
                if (UserBagcomponent.Instan.UserUnlockFoodIds.Contains(temp.Id))
                {
                    goldNum = noviceGoldNum + temp.Price;
                }
                else
                {
                    UserBagcomponent.Instan.AddUserUnLockFoodId(temp.Id);
                    goldNum = noviceGoldNum;
                }
                UserHadBuyNovicePackage = UserBagcomponent.Instan.UserHadBuy_NovicePackage;
            }
            else
            {
                UserBagcomponent.Instan.UserHadBuy_FoodPackage = true;
                SaveGameDataHelper.SaveUserHadBuy_FoodPackage();
                // The food package goes through food ids 1 to 18: each id the user already has
                // adds its Price as gold, and each missing id is unlocked. With ids 1 and 2 owned
                // at prices 10 and 20, the user gets 30 gold and ids 3 to 18 are unlocked.
                for (int i = 1; i < 19; i++)
                {
                    if (UserBagcomponent.Instan.UserUnlockFoodIds.Contains(i))
                    {
                        temp = ReadExcelHelper.Instacne.GetFoodDataById(i);
                        goldNum += temp.Price;
                    }
                    else
                    {
                        UserBagcomponent.Instan.AddUserUnLockFoodId(i);
                    }
                }
                UserHadBuyFoodPackage = UserBagcomponent.Instan.UserHadBuy_FoodPackage;
            }
            // Gold can be zero when the food package unlocks every food, so the effect is skipped,
            // but the payment is still reported with that zero.
            if (goldNum > 0)
                Game.Scene.GetComponent<UIComponent>().Get("View&UIShopping_Panel&Top").GetComponent<ShoppingViewComponent>().ReciveGoldEffect(goldNum);
            Game.Scene.GetComponent<PurchasesComponent>().OnStatistics_Pay(_data.Id.ToString(), _data.Price_RMB, 1, goldNum);
        });
    }
    public void OnClose()
    {
        // Kills whichever breathing tweens have been started; button scale is not changed here.
        if (tips_Food != null)
            tips_Food.Kill(false); if (tips_Novice != null)
            tips_Novice.Kill(false);
    }
    #endregion
}
