/*
 * Shows one food in a menu grid and handles clicks on it. SetData fills the name, price and icon
 * and sets Lock from the user's unlocked food ids, and Lock's setter picks the gray material and
 * which badges show, with different rules for the Chinese and Google online flags. A click on a
 * locked food opens free-food, subscription, gold-unlock or gold-gift tips; a click on an unlocked
 * one closes the menu and opens the step panel with this food. ItemTipsTween pulses the icon, and
 * OnClose resets it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuFoodItem : MonoBehaviour
{
    GameObject price;
    Text txt_FoodName;
    public FoodData currentFoodData { get; set; }
    Image img_Food;
    Button btn_Item;
    GameObject lockIcon;
    Text txt_Price;
    Image img_Vip;

    GameObject obj_Video;
    Text txt_Video;

    /// <summary>
    /// A food counts as VIP only when the Google online flag is set.
    /// </summary>
    bool isVipFood
    {
        get
        {
            if (currentFoodData == null)
            {
                return false;
            }
            return UserBagcomponent.Instan.VipUnlockFoodIds.Contains(currentFoodData.Id) && GameConst.Is_OnLine_Google;
        }
    }
    /// <summary>
    /// A food counts as free only when the Chinese online flag is set.
    /// </summary>
    bool isFreeFoodId
    {
        get
        {
            if (currentFoodData == null)
            {
                return false;
            }
            return UserBagcomponent.Instan.FreeFoodIds.Contains(currentFoodData.Id) && GameConst.Is_OnLine_Chinese;
        }
    }
    /// <summary>
    /// The getter reads the user bag each time rather than a stored flag; the setter changes
    /// visuals only and records no unlock. In the Chinese build free foods show the video badge and
    /// others show price and lock, while elsewhere VIP foods show the VIP badge instead of the
    /// price, always with the lock.
    /// </summary>
    public bool Lock
    {
        get
        {
            return !UserBagcomponent.Instan.UserUnlockFoodIds.Contains(currentFoodData.Id);
        }
        set
        {
            if (!value)
            {
                img_Food.material = null;
                price.SetActive(false);
                img_Vip.gameObject.SetActive(false);
                lockIcon.SetActive(false);
                obj_Video.gameObject.SetActive(false);
                txt_Video.gameObject.SetActive(false);
            }
            else
            {
                img_Food.material = SpriteAssestComponent.Instan.Mat_Gray;
                if (GameConst.Is_OnLine_Chinese)
                {
                    if (isFreeFoodId)
                    {
                        img_Vip.gameObject.SetActive(false);
                        price.SetActive(false);
                        lockIcon.SetActive(false);
                        obj_Video.SetActive(true);
                        txt_Video.gameObject.SetActive(true);
                    }
                    else
                    {
                        price.SetActive(true);
                        lockIcon.SetActive(true);
                        img_Vip.gameObject.SetActive(false);
                        obj_Video.SetActive(false);
                        txt_Video.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (isVipFood)
                    {
                        price.SetActive(false);
                        img_Vip.gameObject.SetActive(true);
                    }
                    else
                    {
                        price.SetActive(true);
                        img_Vip.gameObject.SetActive(false);
                    }
                    lockIcon.SetActive(true);
                    obj_Video.gameObject.SetActive(false);
                    txt_Video.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// A hidden cell counts as empty; Awake hides every cell until SetData gives it data.
    /// </summary>
    bool Null
    {
        get
        {
            return !gameObject.activeSelf;
        }
    }
    /// <summary>
    /// Mirrored base scale, so icons flipped on x stay flipped through the pulse and after OnClose.
    /// </summary>
    Vector3 page1ScaleOne = new Vector3(-1, 1, 1);
    Sequence sequence_Tips;
    /// <summary>
    /// Caches children and hides the cell, so cells without data stay invisible and Null stays
    /// true.
    /// </summary>
    public void Awake()
    {
        price = transform.Find("Price").gameObject;
        lockIcon = transform.Find("Lock").gameObject;
        img_Food = transform.Find("Food_Img").GetComponent<Image>();
        img_Vip = transform.Find("Img_Vip").GetComponent<Image>();
        btn_Item = transform.GetComponent<Button>();
        txt_Price = price.transform.Find("txt_Price").GetComponent<Text>();
        txt_FoodName = transform.Find("Img_FoodNameBg").Find("txt_FoodName").GetComponent<Text>();
        obj_Video = transform.Find("Video").gameObject;
        txt_Video = transform.Find("txt_Video").GetComponent<Text>();
        gameObject.SetActive(false);
        btn_Item.onClick.AddListener(OnMenuItemBtnClick);
    }

    /// <summary>
    /// Null data hides the cell instead of clearing its texts.
    /// </summary>
    public void SetData(FoodData foodData)
    {
        currentFoodData = foodData;
        if (currentFoodData != null)
        {
            txt_FoodName.text = GameConst.IsChinese ? currentFoodData.CN_MenuName : currentFoodData.En_MenuName;
            txt_Price.text = string.Format("{0}", currentFoodData.Price);
            gameObject.SetActive(true);
            img_Food.sprite = SpriteAssestComponent.Instan.GetFootSprite(currentFoodData.Icon);
            if (UserBagcomponent.Instan.UserIsUnLockFoodId(currentFoodData.Id))
            {
                Lock = false;
            }
            else
            {
                Lock = true;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetNull()
    {
        gameObject.SetActive(false);
        currentFoodData = null;
    }
    private void OnMenuItemBtnClick()
    {
        if (Null)
        {
            return;
        }
        // Stops a running pulse before the click is handled.
        if (sequence_Tips != null && sequence_Tips.IsPlaying())
        {
            sequence_Tips.Kill();
        }
        Log.LogErr("有效点击   点击到的菜品名字:  " + currentFoodData.CN_MenuName);
        // A result of -1 from BagFootFull blocks every click, even on locked foods.
        if (UserBagcomponent.Instan.BagFootFull() == -1)
        {
            TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_FoodBagFull), TipsPopUpType.OneConfrimButton);
            Log.LogErr("背包已满......");
            return;
        }
        GuideSystem.HidleGuide();
        // Free food is checked before VIP, and gold unlocking applies only when neither matches.
        if (Lock)
        {
            if (isFreeFoodId)
            {
                Game.Scene.GetComponent<UIComponent>().Show<Tips_FreeFoodViewComponent>("Tips&UITips_FreeFood_Panel&Top").GetComponent<Tips_FreeFoodViewComponent>().SetData(false);
            }
            else if (isVipFood)
            {
                Game.Scene.GetComponent<UIComponent>().Show<Tips_SubscriptionView>("Tips&UITips_Subscription_Panel&Top").GetComponent<Tips_SubscriptionView>().SetData(UserBagcomponent.Instan.UserSubscriptionState, false);
            }
            else
            {
                if (UserBagcomponent.Instan.Gold >= currentFoodData.Price)
                {
                    // The confirm callback records the unlock, clears the lock visuals, plays the
                    // sound and deducts the price.
                    TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_UnlockFoodTips), TipsPopUpType.TwoConfrinAndCancelButton, true, string.Empty, () =>
                    {
                        UserBagcomponent.Instan.AddUserUnLockFoodId(currentFoodData.Id);
                        Lock = false;
                        img_Food.material = null;
                        SoundSystem.PlaySound(17);
                        UserBagcomponent.Instan.ConsumeGold(currentFoodData.Price);
                        Game.Scene.GetComponent<EffectComponent>().ShowEffect("Effect/effect_jiesuo", btn_Item.transform, 1.2f, null, 1f, -50);
                    });
                }
                else
                {
                    // The integer overload of Random.Range excludes its upper bound, so the gift
                    // offered is 10 to 15 gold.
                    Game.Scene.GetComponent<UIComponent>().Show<Tips_ReceiveGoldComponent>("Tips&UITips_ReceiveGold_Panel&Top").GetComponent<Tips_ReceiveGoldComponent>().SetData(UnityEngine.Random.Range(10, 16), false);
                }
            }
        }
        else
        {
            SoundSystem.PlaySound(AudioType.BtnClick);
            ShowStepMoveView();
        }
    }

    /// <summary>
    /// Closes the menu, shows loading and the step panel, then passes this food to the panel
    /// through Get.
    /// </summary>
    private void ShowStepMoveView()
    {
        Game.Scene.GetComponent<UIComponent>().Close("View&UIMenu_Panel&Top", true);
        LoadingSystem.ShowLoading(1, false);
        Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top");
        Log.LogErr(string.Format("当前制作的菜品   name:  {0}    Id:    {1}", currentFoodData.CN_MenuName, currentFoodData.Id));
        Game.Scene.GetComponent<UIComponent>().Get("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>().SetNeedCookFoodData(currentFoodData);
    }

    /// <summary>
    /// The base scale follows the sign of the icon's x scale, so a mirrored icon pulses between
    /// (-1,1,1) and 1.2 times that.
    /// </summary>
    public void ItemTipsTween(bool isPage1)
    {
        if (img_Food.transform.localScale.x < 0)
        {
            OnChangeScaleTween(page1ScaleOne, page1ScaleOne * 1.2f);
        }
        else
        {
            OnChangeScaleTween(Vector3.one, Vector3.one * 1.2f);
        }
    }

    /// <summary>
    /// Two pulses to 1.2 times scale and back, each leg 0.25 s, one second in all.
    /// </summary>
    private void OnChangeScaleTween(Vector3 initScale, Vector3 targetScale)
    {
        sequence_Tips = DOTween.Sequence();
        sequence_Tips.Append(img_Food.transform.DOScale(targetScale, 0.25f));
        sequence_Tips.Append(img_Food.transform.DOScale(initScale, 0.25f));
        sequence_Tips.Append(img_Food.transform.DOScale(targetScale, 0.25f));
        sequence_Tips.Append(img_Food.transform.DOScale(initScale, 0.25f));
    }

    private void OnTipsRotateTween()
    {
    }

    /// <summary>
    /// Clears the rotation, stops the pulse and snaps the icon back to unit scale while keeping its
    /// mirroring.
    /// </summary>
    public void OnClose()
    {
        transform.localEulerAngles = Vector3.zero;
        if (sequence_Tips != null && sequence_Tips.IsPlaying())
        {
            sequence_Tips.Kill();
        }
        if (img_Food.transform.localScale.x < 0)
        {
            img_Food.transform.localScale = page1ScaleOne;
        }
        else
        {
            img_Food.transform.localScale = Vector3.one;
        }
        img_Food.transform.localEulerAngles = Vector3.zero;
    }
}
