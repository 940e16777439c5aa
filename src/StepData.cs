/*
 * Serializable cooking-step row: menu id, step name and order, three food names, food id with its
 * order and type, two picture ids, and further integer fields.
 */
using UnityEngine;

/// <summary>
/// 勺盖数据
/// </summary>
[System.Serializable]
public class StepData
{
    public int Id;

    public int MenuId;

    public string StepName;

    public int StepOrder;

    public string NameFood1;

    public int StepFoodId;

    public int FoodOrder;

    public int FoodType;

    public string NameFood2;

    public int CreatePic;
    public string NameFood3;
    public int AfterPic;
    public int Num;
    public int BiaoPi;
    public int Opportunity;
}
