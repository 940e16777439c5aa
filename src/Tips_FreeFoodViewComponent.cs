/*
 * Runs the free-food panel: a fixed map from food keys to four FreeFoodItem children, refreshed
 * from UserFreeFoodInfoDic with one shared timestamp. FreeFoodItemInfo is the saved record that
 * each item reads and writes. Items report gold through ReciveGoldEffect, which animates coins to
 * the currency bar. Closing returns to the main view or to the menu, depending on how the panel
 * was opened.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FreeFoodItemInfo
{
    /// <summary>
    /// True once Count reaches LimitCount and the slot is not yet claimed. Example: Count 3,
    /// LimitCount 3 and HadRecive false give true.
    /// </summary>
    public bool CanRecive
    {
        get
        {
            return (!HadRecive && !(Count < LimitCount));
        }
    }
    public int FoodId;
    public int Count;
    public int LimitCount;
    public long LastReciveTimer;
    public bool HadRecive { get; set; }
}
public class Tips_FreeFoodViewComponent : UIBaseComponent
{
    /// <summary>
    /// These keys must cover every key in UserFreeFoodInfoDic, because SetData indexes this map
    /// directly and a missing key throws.
    /// </summary>
    private Dictionary<int, FreeFoodItem> freeFoodItemdic = new Dictionary<int, FreeFoodItem>();
    private Transform trans_Bg;
    private Button btn_Close;
    private Image img_Mask;
    private Text txt_Currency;

    private bool mainEnter;

    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Bg = transform.Find("FreeFoodItems");
        btn_Close = transform.Find("Btn_Close").GetComponent<Button>();
        img_Mask = transform.GetComponent<Image>();
        txt_Currency = transform.Find("CurrencyBg_Img").Find("Currency").GetComponent<Text>();
        freeFoodItemdic[5] = trans_Bg.Find("ChaoFan").GetComponent<FreeFoodItem>();
        freeFoodItemdic[10] = trans_Bg.Find("JiZhen").GetComponent<FreeFoodItem>();
        freeFoodItemdic[9] = trans_Bg.Find("JianJiao").GetComponent<FreeFoodItem>();
        freeFoodItemdic[16] = trans_Bg.Find("PiSha").GetComponent<FreeFoodItem>();
        btn_Close.onClick.AddListener(() => { OnBtnClick(btn_Close); });
    }
    /// <summary>
    /// Used in place of OnFresh; isMainEnter decides where closing returns. The items are filled
    /// inside the timestamp callback, which may run after the open tween starts.
    /// </summary>
    public void SetData(bool isMainEnter)
    {
        base.OnFresh();
        mainEnter = isMainEnter;
        txt_Currency.transform.parent.gameObject.SetActive(false);
        SystemTimeHelper.GetTimerStamp((long timer) =>
        {
            foreach (var item in UserBagcomponent.Instan.UserFreeFoodInfoDic)
            {
                freeFoodItemdic[item.Key].SetData(item.Key, timer, ReciveGoldEffect);
            }
        });
        // The mask is reset to white on each open.
        img_Mask.color = Color.white;
        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(trans_Bg, null);
    }
    private void OnBtnClick(Button sender)
    {
        SoundSystem.PlaySound(Enum_Sound.Button);
        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            if (sender == btn_Close)
            {
                TweenEffect.TipsViewCloseEffect(trans_Bg, img_Mask, () =>
                {
                    Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_FreeFood_Panel&Top", true);
                    if (mainEnter)
                    {
                        Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
                    }
                    else
                    {
                        // The menu is shown and its current page is refreshed.
                        Game.Scene.GetComponent<UIComponent>().Show<MenuViewComponent>("View&UIMenu_Panel&Top").GetComponent<MenuViewComponent>().FreshCurrentPage();
                    }
                });
            }
        });
    }

    void ReciveGoldEffect(int goldNum)
    {
        // The text is set before the bar appears, then refreshed again when the coins land.
        txt_Currency.text = UserBagcomponent.Instan.GoldString;
        txt_Currency.transform.parent.gameObject.SetActive(true);
        GoldControlComponent goldGroup = GameObjectPool.GetNewGameObject("UI/Item/GoldGroup").GetComponent<GoldControlComponent>();
        // Invoke finds the method by its name string, so DelayHIdleCurrencyShow must keep this
        // exact name.
        goldGroup.OnTweenFinshEvent = (int index) => { txt_Currency.text = UserBagcomponent.Instan.GoldString; Invoke("DelayHIdleCurrencyShow", 0.5f); };
        goldGroup.SetData(goldNum, transform, Vector3.zero, txt_Currency.transform, false, false, 0);
    }

    private void DelayHIdleCurrencyShow()
    {
        txt_Currency.transform.parent.gameObject.SetActive(false);
    }
}
