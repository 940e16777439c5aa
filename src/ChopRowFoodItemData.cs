/*
 * Serializable row whose comma-separated id text is parsed into a cached integer list the first
 * time it is read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 菜品Logo 数据
/// </summary>
[System.Serializable]
public class ChopRowFoodItemData
{
    public int Id;
    public int FoodId;
    public string FoodItemIdString;

    private List<int> foodItemIds;
    public List<int> FoodItemIds
    {
        get
        {
            // The list is parsed only once, so later changes to FoodItemIdString are not seen.
            // "3,7,12" gives [3,7,12] and "5" gives [5]; a blank or non-numeric piece makes
            // int.Parse throw.
            if (foodItemIds == null)
            {
                foodItemIds = new List<int>();

                if (FoodItemIdString.Contains(","))
                {
                    string[] fooItemIdssplit = FoodItemIdString.Split(',');
                    if (fooItemIdssplit == null || fooItemIdssplit.Length == 0) return foodItemIds;
                    for (int i = 0; i < fooItemIdssplit.Length; i++)
                    {
                        foodItemIds.Add(int.Parse(fooItemIdssplit[i]));
                    }
                }
                else
                {
                    foodItemIds.Add(int.Parse(FoodItemIdString));
                }


            }

            return foodItemIds;
        }
    }
}
