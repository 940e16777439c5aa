/*
 * Runs the seven-day sign-in panel. Awake adds a SignItem to each child named 1 to 7, links its
 * SignEvent to OnSignComplete and records the day keys. SetData fills each item, moves the
 * selection particle to the last item of type Achieve and starts both particles, while Update
 * replays the day-seven particle every 8 seconds. OnSignComplete grants day seven's food unlock,
 * or that food's price as gold if it is already unlocked, and grants other days' gold through the
 * shop's gold effect.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 连续签到
/// </summary>
public class Shopping_SignConponent : MonoBehaviour
{
    #region 成员变量
    Dictionary<int, SignItem> signItemDic = new Dictionary<int, SignItem>();
    /// <summary>
    /// Holds day keys 1 to 7 in order, so SetData and OnClose visit the items by day.
    /// </summary>
    private int[] itemKeys = new int[7];
    private ParticleSystem effect_SelectTips;//可选择标示 '可以领取' 这个的特效
    private ParticleSystem effect_DaySevenTips;//基础标志 '算的上是深夜食堂' 这个的特效

    private Image img_Title_CN;
    private Image img_Title_EN;
    private bool isChinese
    {
        set
        {
            img_Title_CN.gameObject.SetActive(value);
            img_Title_EN.gameObject.SetActive(!value);
        }
    }
    #endregion

    #region 初始化
    private void Awake()
    {
        img_Title_CN = transform.Find("Img_SignTitleBg").Find("Img_Title_CN").GetComponent<Image>();
        img_Title_EN = transform.Find("Img_SignTitleBg").Find("Img_Title_EN").GetComponent<Image>();
        effect_SelectTips = transform.Find("effect_caipin1").GetComponent<ParticleSystem>();
        effect_DaySevenTips = transform.Find("effect_caipin").GetComponent<ParticleSystem>();
        SignItem signItem;
        for (int i = 1; i < 8; i++)
        {
            // A new SignItem is added at runtime, so each child named 1 to 7 must exist directly
            // under this panel or Find returns null.
            signItem = transform.Find($"{i}").gameObject.AddComponent<SignItem>();
            signItem.SignEvent = OnSignComplete;
            signItemDic.Add(i, signItem);
            itemKeys[i - 1] = i;
        }

    }

    public void SetData()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < itemKeys.Length; i++)
        {
            // The first argument rises by 10 per day from 15: day 1 passes 15, day 4 passes 45 and
            // day 7 passes 75.
            signItemDic[itemKeys[i]].SetData(i * 10 + 15, itemKeys[i]);
            // If several items are Achieve the last one wins; if none is, the particle keeps the
            // position from an earlier call, or the zero vector on the first call.
            if (signItemDic[itemKeys[i]].ItemType == SignType.Achieve)
                pos_Effect_SelectTips = signItemDic[itemKeys[i]].transform.localPosition;
        }
        effect_SelectTips.transform.localPosition = pos_Effect_SelectTips;
        effect_SelectTips.gameObject.SetActive(true);
        effect_DaySevenTips.gameObject.SetActive(true);
        // The selection particle plays only while the last signed day is below 6, but the
        // day-seven particle plays on every call.
        if (UserBagcomponent.Instan.UserLastSignDay < 6)
            effect_SelectTips.Play();
        effect_DaySevenTips.Play();
        this.isChinese = GameConst.IsChinese;
        timer = 0;
    }

    private Vector3 pos_Effect_SelectTips;
    private float timer;

    /// <summary>
    /// Counts time only while the day-seven particle's object is active, and replays the particle
    /// every 8 seconds; SetData resets the count to zero.
    /// </summary>
    private void Update()
    {
        if (!effect_DaySevenTips.gameObject.activeSelf)
            return;
        timer += Time.deltaTime;
        if (timer >= 8)
        {
            effect_DaySevenTips.Play();
            timer = 0;
        }
    }

    void OnSignComplete(SignItem item)
    {
        int gold = 0;
        // On day seven the item's food is unlocked if the user lacks it, with no gold; otherwise
        // that food's Price is paid. A missing food row is logged and grants nothing.
        if (item.Day == (int)MyEnum.SignType.SevenDay)
        {
            if (item.UnlockFoodData == null)
            {
                Log.LogErr("签到第七天的解锁菜品为空");
                return;
            }
            if (!UserBagcomponent.Instan.UserUnlockFoodIds.Contains(item.UnlockFoodData.Id))
            {
                UserBagcomponent.Instan.AddUserUnLockFoodId(item.UnlockFoodData.Id);
            }
            else
            {
                gold = item.UnlockFoodData.Price;
            }
        }
        else
        {
            gold = item.ReceiveGoldNum;
        }
        if (gold > 0)//给奖励
            Game.Scene.GetComponent<UIComponent>().Get("View&UIShopping_Panel&Top").GetComponent<ShoppingViewComponent>().ReciveGoldEffect(gold);

    }
    #endregion

    /// <summary>
    /// 关闭自己
    /// </summary>
    public void OnClose()
    {
        // Stops both particles, then lets each item close itself, from day 1 to day 7.
        effect_SelectTips.Stop();
        effect_DaySevenTips.Stop();
        for (int i = 0; i < itemKeys.Length; i++)
        {
            signItemDic[itemKeys[i]].OnClose();
        }
    }
}
