/*
 * Runs the redeem-code panel. OnFresh clears the input, loads the current gold text into a hidden
 * currency label and plays the open tween. Pressing Exchange sends the trimmed code to
 * PurchasesComponent.OnRemptionCode. On success, the returned reward id becomes food unlocks and a
 * gold total, and a positive total plays a gold-flying effect toward the currency label, which is
 * shown briefly and then hidden again. The inExchange flag blocks every click, close included,
 * from the Exchange press until the request fails, the reward yields no gold, or the gold tween
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tips_ExchangeComponent : UIBaseComponent
{
    Transform trans_Bg;
    Image img_Mask;
    InputField input_ExchangeCode;
    Button btn_Exchange;
    Button btn_Close;
    Text txt_Currency;

    bool inExchange;
    Color color_MaskInit;
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Bg = transform.Find("Img_BG");
        txt_Currency = transform.Find("CurrencyBg_Img").Find("Currency").GetComponent<Text>();
        img_Mask = base.transform.GetComponent<Image>();
        color_MaskInit = img_Mask.color;
        input_ExchangeCode = trans_Bg.Find("Input_ExchangeCode").GetComponent<InputField>();
        btn_Exchange = trans_Bg.Find("Btn_Exchange").GetComponent<Button>();
        btn_Close = trans_Bg.Find("Btn_Close").GetComponent<Button>();
        btn_Exchange.onClick.AddListener(() => { OnBtnClick(btn_Exchange); });
        btn_Close.onClick.AddListener(() => { OnBtnClick(btn_Close); });
    }

    public override void OnFresh()
    {
        base.OnFresh();
        inExchange = false;
        input_ExchangeCode.text = "";
        txt_Currency.text = UserBagcomponent.Instan.GoldString;
        txt_Currency.transform.parent.gameObject.SetActive(false);
        img_Mask.color = color_MaskInit;

        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(trans_Bg);
    }

    void OnBtnClick(Button sender)
    {
        if (inExchange)
            return;

        SoundSystem.PlaySound(Enum_Sound.Button);
        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            if(sender == btn_Close)
            {
                TweenEffect.TipsViewCloseEffect(trans_Bg, img_Mask, () => 
                {
                    Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_Exchange_Panel&Top", true);
                });
            }
            else if(sender == btn_Exchange)
            {
                inExchange = true;
                Exchange(input_ExchangeCode.text.Trim());
            }
        });
    }

    void Exchange(string code)
    {
        Game.Scene.GetComponent<PurchasesComponent>().OnRemptionCode(code, (sus, str) => 
        {
            if(sus)
            {
                int totalGold = 0;
                Log.LogErr("兑换成功==========>  msg： "+str);
                // Each case grants fixed gold, food unlocks, or both; an id not listed here leaves
                // totalGold at 0.
                switch (str)
                {
                    case "1":
                        // A food that is already unlocked is paid out at its Price in gold instead
                        // of being granted twice. For example, if food 8 is owned and its Price is
                        // 300, case "1" yields 300 + 200 = 500 gold.
                        if(UserBagcomponent.Instan.UserUnlockFoodIds.Contains(8))
                        {
                            FoodData fd = ReadExcelHelper.Instacne.GetFoodDataById(8);
                            totalGold += fd.Price;
                        }
                        else
                        {
                            UserBagcomponent.Instan.AddUserUnLockFoodId(8);
                        }

                         totalGold += 200;
                       
                        break;
                    case "2":
                        // Each id in GameConst.FoodPackUnlockFoodIds is unlocked, or paid out at
                        // its Price if already owned, so totalGold here is only the sum of those
                        // payouts and is 0 when every food was new.
                        for (int i = 0; i < GameConst.FoodPackUnlockFoodIds.Length; i++)
                        {
                            if (UserBagcomponent.Instan.UserUnlockFoodIds.Contains(GameConst.FoodPackUnlockFoodIds[i]))
                            {
                                totalGold += ReadExcelHelper.Instacne.GetFoodDataById(GameConst.FoodPackUnlockFoodIds[i]).Price;
                            }
                            else
                            {
                                UserBagcomponent.Instan.AddUserUnLockFoodId(GameConst.FoodPackUnlockFoodIds[i]);
                            }
                        }
                        break;
                    case "3":
                        totalGold = 100;
                        break;
                    case "5":
                        // Same rule as case "1" but for food 6, checked through UserIsUnLockFoodId
                        // instead of the UserUnlockFoodIds list.
                        if(UserBagcomponent.Instan.UserIsUnLockFoodId(6))
                        {
                            FoodData fd = ReadExcelHelper.Instacne.GetFoodDataById(6); 
                            totalGold += fd.Price;
                        }
                        else
                        {
                            UserBagcomponent.Instan.AddUserUnLockFoodId(6);
                            
                        }
                        totalGold += 100;
                        break;
                    case "6":
                        totalGold =150;
                        break;
                }

                // With no gold to show, such as a pack whose foods were all new, the flag is
                // cleared at once so the panel takes clicks again.
                if(totalGold > 0)
                    ReciveGoldEffect(totalGold);
                else
                    inExchange = false;
            }
            else
            {
                inExchange = false;
                TipsSystem.ShowTips("兑换失败!", 1, false);
            }
        });
    }

    void ReciveGoldEffect(int goldNum)
    {
        // The label is refreshed before the effect starts, and the gold tween then flies from this
        // panel's origin to the label. Its finish callback refreshes the label again and hides it
        // 0.5 seconds later through Invoke, which calls DelayHIdleCurrencyShow by name.
        txt_Currency.text = UserBagcomponent.Instan.GoldString;
        txt_Currency.transform.parent.gameObject.SetActive(true);
        GoldControlComponent goldGroup = GameObjectPool.GetNewGameObject("UI/Item/GoldGroup").GetComponent<GoldControlComponent>();
        goldGroup.OnTweenFinshEvent = (value) =>
        {
            inExchange = false;
            txt_Currency.text = UserBagcomponent.Instan.GoldString;
            Invoke("DelayHIdleCurrencyShow", 0.5f);
        };
        goldGroup.SetData(goldNum, this.transform, Vector3.zero, txt_Currency.transform, false, false);
    }

    void DelayHIdleCurrencyShow()
    {
        txt_Currency.transform.parent.gameObject.SetActive(false);
    }

    public override void OnClose()
    {
        base.OnClose();
        input_ExchangeCode.text = "";
    }
}
