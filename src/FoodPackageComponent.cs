/*
 * Shows a one-time purchase panel for a food bundle and delivers its contents once the purchase
 * callback fires. Each time the panel is shown, OnFresh loads purchase row 2 once, pauses the main
 * view, fills the price and text through the isChinese setter, and styles the buy button through
 * canBuy from the saved UserHadBuy_FoodPackage flag. A buy tap runs the click tween and then
 * OnPurchases. The purchase callback marks the bundle bought, unlocks the listed foods not yet
 * owned, and turns the owned ones into gold shown by ReciveGoldEffect. tips_btn holds the
 * breathing tween shared by canBuy, OnBtnClick and CloseView.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FoodPackageComponent : UIBaseComponent
{
    private Transform trans_Bg;
    private Text txt_Title;
    private Text txt_Tips;
    private Text txt_Btn_BuyText;
    private Text txt_GoldCurrency;

    private Image img_Buy;
    private Image img_Mask;

    private Button btn_Buy;
    private Button btn_Close;
    private Color color_MaskInit;
    private int reciveGoldNum;
    /// <summary>
    /// Looping breathe tween on the buy button; started when canBuy is set true and killed when
    /// buying is disabled, when the button is tapped, or when the panel closes.
    /// </summary>
    private Sequence tips_btn;

    private PurchasesData purchasesData;
    private FoodData tempFoodData;

    private MainViewComponnent mainViewComponnent;
    /// <summary>
    /// Write-only; it reads purchasesData, so it must be set after OnFresh loads that row.
    /// Online-Chinese builds always show the RMB price with the 元 suffix and ignore value;
    /// otherwise value true shows RMB on iOS and the dollar price elsewhere, and value false always
    /// shows dollars. Title and tips come from the language table in every case.
    /// </summary>
    private bool isChinese
    {
        set
        {
            if (GameConst.Is_OnLine_Chinese)
            {
                txt_Btn_BuyText.text = string.Format("{0}元", purchasesData.Price_RMB);
            }
            else if (value)
            {
                if (GameConst.CurrentPlatform == (int)PlatformType.IOS)
                {
                    txt_Btn_BuyText.text = string.Format("{0}元", purchasesData.Price_RMB);
                }
                else
                {
                    txt_Btn_BuyText.text = string.Format("${0}", purchasesData.Price_USA);
                }
            }
            else
            {
                txt_Btn_BuyText.text = string.Format("${0}", purchasesData.Price_USA);
            }
            txt_Title.text = LanguageComponent.GetMultilingual(10045);
            txt_Tips.text = LanguageComponent.GetMultilingual(10046);
        }
    }
    /// <summary>
    /// The getter reads the saved purchase flag; the setter only restyles the button. True clears
    /// the material and starts the breathing tween; false kills the tween and applies the gray
    /// material.
    /// </summary>
    private bool canBuy
    {
        get
        {
            return !UserBagcomponent.Instan.UserHadBuy_FoodPackage;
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
                    // Kill(false) stops the tween where it is, without jumping it to its end
                    // state.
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
        // The mask is the Image on the root; its starting color is captured so OnFresh can reset
        // the mask to it on every show.
        img_Mask = transform.GetComponent<Image>();
        btn_Close = transform.Find("Btn_Close").GetComponent<Button>();
        color_MaskInit = img_Mask.color;

        txt_Title = trans_Bg.Find("txt_Title").GetComponent<Text>();
        txt_Tips = trans_Bg.Find("txt_Tips").GetComponent<Text>();
        txt_GoldCurrency = transform.Find("CurrencyBg_Img").Find("Currency").GetComponent<Text>();

        btn_Buy = trans_Bg.Find("Btn_Buy").GetComponent<Button>();
        img_Buy = btn_Buy.transform.GetComponent<Image>();
        txt_Btn_BuyText = btn_Buy.transform.Find("txt_Buy").GetComponent<Text>();

        btn_Buy.onClick.AddListener(() => { OnBtnClick(btn_Buy); });
        btn_Close.onClick.AddListener(() => { OnBtnClick(btn_Close); });
        // Close stays hidden until the open tween finishes; the callback in OnFresh shows it.
        btn_Close.gameObject.SetActive(false);
    }
    public override void OnFresh()
    {
        base.OnFresh();
        img_Mask.color = color_MaskInit;
        // The currency bar stays hidden until a gold reward is animated.
        txt_GoldCurrency.transform.parent.gameObject.SetActive(false);
        // The table row is read once and cached across shows.
        if (purchasesData == null)
        {
            purchasesData = ReadExcelHelper.Instacne.GetPurchasesDataBuyId(2);
        }
        if (mainViewComponnent == null)
        {
            mainViewComponnent = Game.Scene.GetComponent<UIComponent>().Get("View&UIMain_Panel&Mediu").GetComponent<MainViewComponnent>();
        }
        // Pauses the main view while this panel is up; CloseView shows the main view again.
        mainViewComponnent.InShow = false;
        mainViewComponnent.PersonClientControl.OnPause(true);
        // Order matters: this setter reads purchasesData, which is loaded above.
        isChinese = GameConst.IsChinese;
        canBuy = !UserBagcomponent.Instan.UserHadBuy_FoodPackage;
        txt_GoldCurrency.text = UserBagcomponent.Instan.GoldString;
        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(trans_Bg, () => { btn_Close.gameObject.SetActive(true); });
    }
    private void OnBtnClick(Button sender)
    {
        SoundSystem.PlaySound(Enum_Sound.Button);
        if (sender == btn_Buy)
        {
            // Once the bundle is bought, a tap only plays the sound.
            if (!canBuy)
            {
                return;
            }
            // Stops the breathing loop before the click tween animates the same button.
            if (tips_btn != null)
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
        reciveGoldNum = 0;
        // All reward logic runs only inside this callback, after PurchasesComponent invokes it.
        Game.Scene.GetComponent<PurchasesComponent>().OnPurchaseInApp(purchasesData, (string errcode) =>
        {
            Log.LogErr("玩家购买菜品礼包   errcode:  " + errcode);
            UserBagcomponent.Instan.UserHadBuy_FoodPackage = true;
            SaveGameDataHelper.SaveUserHadBuy_FoodPackage();
            // Example: if the list holds three foods and two are already unlocked with prices 30
            // and 40, the third is unlocked and 70 gold is animated.
            for (int i = 0; i < GameConst.FoodPackUnlockFoodIds.Length; i++)
            {
                if (UserBagcomponent.Instan.UserUnlockFoodIds.Contains(GameConst.FoodPackUnlockFoodIds[i]))
                {
                    tempFoodData = ReadExcelHelper.Instacne.GetFoodDataById(GameConst.FoodPackUnlockFoodIds[i]);
                    reciveGoldNum += tempFoodData.Price;
                }
                else
                {
                    UserBagcomponent.Instan.AddUserUnLockFoodId(GameConst.FoodPackUnlockFoodIds[i]);
                }
            }
            if (reciveGoldNum > 0)
            {
                ReciveGoldEffect(reciveGoldNum, Vector3.zero);
            }
            Game.Scene.GetComponent<PurchasesComponent>().OnStatistics_Pay(purchasesData.Id.ToString(), purchasesData.Price_RMB, 1, 100);
            // The flag is now true, so this grays the button and kills the breathing tween.
            canBuy = !UserBagcomponent.Instan.UserHadBuy_FoodPackage;
        });
    }
    public void ReciveGoldEffect(int goldNum, Vector3 pos)
    {
        txt_GoldCurrency.transform.parent.gameObject.SetActive(true);
        GoldControlComponent goldGroup = GameObjectPool.GetNewGameObject("UI/Item/GoldGroup").GetComponent<GoldControlComponent>();
        // Invoke finds the method by its name string, so renaming DelayHIdleCurrencyShow would
        // stop the bar from hiding.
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
            if (tips_btn != null)
            {
                tips_btn.Kill(false);
            }
            Game.Scene.GetComponent<UIComponent>().Close("Tips&UITipsFoodPackage_Panel&Top", true);
            Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
        });
    }
}
