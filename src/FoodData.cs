using System;
using UnityEngine;

/// <summary>
/// 菜单数据
/// </summary>
[System.Serializable]
public class FoodData
{
    /// <summary>
    /// 菜单ID
    /// </summary>
    public int Id;

    /// <summary>
    /// 菜单中文
    /// </summary>
    public string CN_MenuName;

    /// <summary>
    /// 菜单英文
    /// </summary>
    public string En_MenuName;

    /// <summary>
    /// 菜单主页图标
    /// </summary>
    public string Icon;

    /// <summary>
    /// 详细步骤图片1 食谱主页图标
    /// </summary>
    public string Step;

    /// <summary>
    /// 菜单类型
    /// </summary>
    public int Distinguish;

    /// <summary>
    /// 详细步骤id
    /// </summary>
    public string StepId;

    /// <summary>
    /// 结束步骤id
    /// </summary>
    public string StepEnd;

    /// <summary>
    /// 费用
    /// </summary>
    public int Price;

    /// <summary>
    /// 卖出价格
    /// </summary>
    public int SellPrice;

    /// <summary>
    /// 状态
    /// </summary>
    public int State;

    /// <summary>
    /// 版本
    /// </summary>
    public int Level;
}
