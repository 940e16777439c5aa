/*
 * Serializable store-item row: a type, bilingual names and descriptions, an integer RMB price,
 * float HKD and USA prices, an image, and separate Android and iOS keys.
 */
using System;
using UnityEngine;

/// <summary>
/// GooglePlay 支付信息
/// </summary>
[System.Serializable]
public class PurchasesData
{
    public int Id;

    public int PurchasesType;

    public string Name_EN;

    public string Name_CN;

    public string Describe_EN;

    public string Describe_CN;

    public int Price_RMB;

    public float Price_HKD;

    public float Price_USA;

    public string Image;

    public string AndroidKey;

    public string IosKey;


}
