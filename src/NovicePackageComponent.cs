/*
 * Shows a one-time starter purchase panel that pays a fixed 200 gold and unlocks food 8. On each
 * show, OnFresh loads the food row and purchase row 1 once, pauses the main view, and fills the
 * icon, name, gold label and price through the isChinese setter. It then styles the buy button
 * through canBuy from the saved UserHadBuy_NovicePackage flag. A buy tap leads to OnPurchases,
 * whose callback marks the purchase, unlocks the food or adds its price to the gold, and animates
 * the gold with ReciveGoldEffect. Closing plays the close tween, closes this panel, and shows the
 * main view. The breathing tween in tips_btn is shared by canBuy, OnBtnClick and CloseView.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NovicePackageComponent : UIBaseComponent
{
    private Transform trans_Bg;
    private Text txt_Title;
    private Text txt_GoldNum;
    private Text txt_FoodName;
    private Text txt_GoldCurrency;
    private Text txt_Btn_Buy_Text;

    private Image img_Food;
    private Image img_Buy;
    private Image img_Mask;

    private Button btn_Buy;
    private Button btn_Close;

    private int goldNum;

    private Color color_MaskInit;

    private Sequence tips_btn;

    /// <summary>
    /// Base gold paid on every purchase; the food's price is added when that food is already
    /// unlocked.
    /// </summary>
    private const int ReciveGoldNum = 200;
    private const int FoodId = 8;

    private PurchasesData purchasesData;
    private FoodData food_Unlock;
    private MainViewComponnent mainViewComponnent;

    /// <summary>
    /// Write-only; it reads purchasesData and food_Unlock, so OnFresh must load both first.
    /// Online-Chinese builds set the RMB price with 元 and the Chinese name and leave txt_GoldNum
    /// untouched. Otherwise value true gives the Chinese name and gold label, with RMB on iOS and
    /// dollars elsewhere. Value false gives the English name and label and the dollar price.
    /// </summary>
    private bool isChinese
    {
        set
        {
            txt_Title.text = LanguageComponent.GetMultilingual(10044);
            if (GameConst.Is_OnLine_Chinese)
            {
                txt_Btn_Buy_Text.text = string.Format("{0}元", purchasesData.Price_RMB);
                txt_FoodName.text = food_Unlock.CN_MenuName;
            }
            else
            {
                if (value)
                {
                    if (GameConst.CurrentPlatform == (int)PlatformType.IOS)
                    {
                        txt_Btn_Buy_Text.text = string.Format("{0}元", purchasesData.Price_RMB);
                    }
                    else
                    {
                        txt_Btn_Buy_Text.text = string.Format("${0}", purchasesData.Price_USA);
                    }
                    txt_FoodName.text = food_Unlock.CN_MenuName;
                    txt_GoldNum.text = string.Format("金币 x {0}", ReciveGoldNum);
                }
                else
                {
                    txt_Btn_Buy_Text.text = string.Format("${0}", purchasesData.Price_USA);
                    txt_FoodName.text = food_Unlock.En_MenuName;
                    txt_GoldNum.text = string.Format("Cions x {0}", ReciveGoldNum);
                }
            }
        }
    }
    /// <summary>
    /// The getter reads the saved purchase flag; the setter only restyles. True clears the material
    /// and starts the breathing tween; false kills the tween and grays the button.
    /// </summary>
    private bool canBuy
    {
        get
        {
            return !UserBagcomponent.Instan.UserHadBuy_NovicePackage;
        }
        set
        {
            if (value)
            {
                img_Buy.material = null;
                tips_btn = TweenEffect.BreatheLoopTweenEffect(btn_Buy.transform, 1f, 1f, 1.1f, 1f);
            }
            else
            {
                if (tips_btn != null)
                {
                    tips_btn.Kill(false);
                }
                img_Buy.material = SpriteAssestComponent.Instan.Mat_Gray;
            }
        }
    }
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Bg = transform.Find("Bg");
        img_Mask = transform.GetComponent<Image>();
        btn_Close = transform.Find("Btn_Close").GetComponent<Button>();
        // Captured once so OnFresh can reset the mask color on every show.
        color_MaskInit = img_Mask.color;

        txt_Title = trans_Bg.Find("txt_Title").GetComponent<Text>();
        txt_GoldCurrency = transform.Find("CurrencyBg_Img").Find("Currency").GetComponent<Text>();
        txt_GoldNum = trans_Bg.Find("txt_ReciveGoldNum").GetComponent<Text>();
        txt_FoodName = trans_Bg.Find("txt_FoodName").GetComponent<Text>();

        img_Food = trans_Bg.Find("Img_Food").GetComponent<Image>();

        btn_Buy = trans_Bg.Find("Btn_Buy").GetComponent<Button>();
        img_Buy = btn_Buy.GetComponent<Image>();
        txt_Btn_Buy_Text = btn_Buy.transform.Find("txt_Buy").GetComponent<Text>();

        btn_Buy.onClick.AddListener(() => { OnBtnClick(btn_Buy); });
        btn_Close.onClick.AddListener(() => { OnBtnClick(btn_Close); });
        // Close stays hidden until the open tween in OnFresh finishes.
        btn_Close.gameObject.SetActive(false);

    }
    public override void OnFresh()
    {
        base.OnFresh();
        img_Mask.color = color_MaskInit;
        txt_GoldCurrency.transform.parent.gameObject.SetActive(false);
        // Both table rows are read once and cached across later shows.
        if (food_Unlock == null)
        {
            food_Unlock = ReadExcelHelper.Instacne.GetFoodDataById(FoodId);
        }
        if(purchasesData == null)
        {
            purchasesData = ReadExcelHelper.Instacne.GetPurchasesDataBuyId(1);
        }
        if (mainViewComponnent == null)
        {
            mainViewComponnent = Game.Scene.GetComponent<UIComponent>().Get("View&UIMain_Panel&Mediu").GetComponent<MainViewComponnent>();
        }
        // Pauses the main view while this panel is up; CloseView shows the main view again.
        mainViewComponnent.InShow = false;
        mainViewComponnent.PersonClientControl.OnPause(true);
        txt_GoldCurrency.text = UserBagcomponent.Instan.GoldString;
        img_Food.sprite = SpriteAssestComponent.Instan.GetFootSprite(food_Unlock.Icon);
        // Order matters: the setter reads food_Unlock and purchasesData, which are loaded above.
        isChinese = GameConst.IsChinese;
        canBuy = !UserBagcomponent.Instan.UserHadBuy_NovicePackage;
        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(trans_Bg, () => { btn_Close.gameObject.SetActive(true); });
    }
    private void OnBtnClick(Button sender)
    {
        SoundSystem.PlaySound(Enum_Sound.Button);
        if (sender == btn_Buy)
        {
            // After the purchase, a tap only plays the sound.
            if (!canBuy)
            {
                return;
            }
            // Stops the breathing loop before the click tween animates the same button.
            if(tips_btn != null)
            {
                tips_btn.Kill(false);
            }
            TweenEffect.BtnClickEffect(sender, false, () => { OnPurchases(); });
        }
        else
        {
            TweenEffect.BtnClickEffect(sender, false, () => { CloseView(); });
        }
    }
    private void OnPurchases()
    {
        goldNum = 0;
        // All reward logic runs only inside this callback, after PurchasesComponent invokes it.
        Game.Scene.GetComponent<PurchasesComponent>().OnPurchaseInApp(purchasesData, (string errcode) =>
        {
            Log.LogErr("玩家购买新手礼包   errcode:  " + errcode);
            UserBagcomponent.Instan.UserHadBuy_NovicePackage = true;
            SaveGameDataHelper.SaveUserHadBuy_NovicePackage();
            // Example: if the food is already unlocked and its price is 50, goldNum becomes 250;
            // otherwise the food is unlocked and goldNum is 200.
            if (UserBagcomponent.Instan.UserUnlockFoodIds.Contains(food_Unlock.Id))
            {
                Log.LogErr("购买新手礼包，已经解锁了该菜品");
                goldNum = ReciveGoldNum + food_Unlock.Price;
            }
            else
            {
                UserBagcomponent.Instan.AddUserUnLockFoodId(food_Unlock.Id);
                goldNum = ReciveGoldNum;
            }
            // With the 200 base, this passes for any non-negative food price.
            if (goldNum > 0)
            {
                ReciveGoldEffect(goldNum, Vector3.zero);
            }
            // Reports the payment with the row id and RMB price after the purchase is granted.
            Game.Scene.GetComponent<PurchasesComponent>().OnStatistics_Pay(purchasesData.Id.ToString(), purchasesData.Price_RMB, 1, 100);
            // The flag is now true, so this grays the button and kills the breathing tween.
            canBuy = !UserBagcomponent.Instan.UserHadBuy_NovicePackage;
        });
    }
    public void ReciveGoldEffect(int goldNum, Vector3 pos)
    {
        txt_GoldCurrency.transform.parent.gameObject.SetActive(true);
        GoldControlComponent goldGroup = GameObjectPool.GetNewGameObject("UI/Item/GoldGroup").GetComponent<GoldControlComponent>();
        // When the coins land, the currency text is refreshed and the bar is hidden half a second
        // later. Invoke finds the method by its name string, so renaming DelayHIdleCurrencyShow
        // would break the hide.
        goldGroup.OnTweenFinshEvent = (int index) => { txt_GoldCurrency.text = UserBagcomponent.Instan.GoldString; Invoke("DelayHIdleCurrencyShow", 0.5f); };
        goldGroup.SetData(goldNum, transform, pos, txt_GoldCurrency.transform, false, false, 0);
    }

    private void DelayHIdleCurrencyShow()
    {
        txt_GoldCurrency.transform.parent.gameObject.SetActive(false);
    }

    private void CloseView()
    {
        SoundSystem.PlaySound(Enum_Sound.Close);
        // Hiding Close at the start of the close animation keeps it from being tapped again while
        // the animation runs.
        btn_Close.gameObject.SetActive(false);
        TweenEffect.TipsViewCloseEffect(trans_Bg, img_Mask, () =>
        {
            if(tips_btn != null)
            {
                tips_btn.Kill(false);
            }
            Game.Scene.GetComponent<UIComponent>().Close("Tips&UITipsNovicePackage_Panel&Top", true);
            Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
        });
    }
}
