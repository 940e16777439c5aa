/*
 * Shows the free-food rewards. Awake maps four food ids to FreeFoodItem children under "Info".
 * SetData passes each entry of the user's free-food record to the matching item, together with the
 * current timestamp and a callback that plays the shop's gold effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 免费菜品
/// </summary>
public class Shopping_FreeFoodComponent : MonoBehaviour
{
    #region 成员变量

    Dictionary<int, FreeFoodItem> freeFoodItemdic = new Dictionary<int, FreeFoodItem>();
    private Transform trans_Info;

    #endregion

    #region 初始化
    private ShoppingViewComponent shoppingViewComponent;
    void Awake()
    {
        trans_Info = transform.Find("Info");
        //炒饭，肌针，煎蛟， 披萨
        //5 10 9 16
        freeFoodItemdic[5] = trans_Info.Find("ChaoFan").GetComponent<FreeFoodItem>();
        freeFoodItemdic[10] = trans_Info.Find("JiZhen").GetComponent<FreeFoodItem>();
        freeFoodItemdic[9] = trans_Info.Find("JianJiao").GetComponent<FreeFoodItem>();
        freeFoodItemdic[16] = trans_Info.Find("PiSha").GetComponent<FreeFoodItem>();
    }
    public void SetData(long currentTimerStamp)
    {
        // The shop view is looked up by name on the first call and reused after that.
        if (shoppingViewComponent == null)
            shoppingViewComponent = Game.Scene.GetComponent<UIComponent>().Get("View&UIShopping_Panel&Top").GetComponent<ShoppingViewComponent>();
        // Every key in the user's free-food dictionary must be one of the four ids mapped in
        // Awake; any other key makes the indexer throw KeyNotFoundException.
        foreach (var kvp in UserBagcomponent.Instan.UserFreeFoodInfoDic)
        {
            freeFoodItemdic[kvp.Key].SetData(kvp.Key, currentTimerStamp, (int gold) =>
            {
                shoppingViewComponent.ReciveGoldEffect(gold);
            });
        }
    }
    #endregion
}
