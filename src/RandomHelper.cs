/*
 * Supplies random values for the game: operand counts, 2D positions and z-rotations, a weighted
 * pick of a popup name, a shuffled copy of a pot food list, and the dish a customer orders. The
 * order choice reads UserBagcomponent.Instan for the bag, gold and unlocked dishes, and
 * ReadExcelHelper.Instacne for the full dish id list and prices. Both must be set up, and
 * ReadExcelHelper's tables loaded, before it runs. The shuffle returns one shared static list and
 * the order choice writes two static fields, so each call overwrites what the previous call left
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;



#region 人物参数随机的帮助类

/// <summary>
/// 随机获取相关数值的帮助类
/// </summary>
public static class RandomHelper
{
    #region 点人物点单用到的随机随机帮助方法

    /// <summary>
    /// Scratch state for RandomPersonNeedFoodId; it is reset at the start of each call, so it only
    /// ever holds the last call's values.
    /// </summary>
    static int needFoodId = 0;
    static int index = 0;

    /// <summary>
    /// 随机两个运算数
    /// </summary>
    public static void RandomTwoNum(out int lineNum,out int rowNum,bool justRow)
    {
        int reulstNum1 = 0;
        int reuslotNum2 = 0;

        // Unity's integer Random.Range excludes its upper bound, so each drawn number is 2, 3 or
        // 4. With justRow set, only the row value is drawn and lineNum comes back as 0.
        if (justRow)
        {
            reulstNum1 = Random.Range(2, 5);
        }
        else
        {
            reulstNum1 = Random.Range(2, 5);
            reuslotNum2 = Random.Range(2, 5);
        }

        lineNum = reuslotNum2;
        rowNum = reulstNum1;
    }

    /// <summary>
    /// 随机一道菜品 
    /// 随机规则： 1. 如果食物栏为空的话  则随机一个菜品Id（玩家不拥有的里面随机，如果都拥有了，那么随机一个系统有的：在默认质料充足（默认是最大值）
    /// 2。如果食物栏不为空的话，那么就随机食物栏里面的食物
    /// </summary>
    /// <returns></returns>
    public static int RandomPersonNeedFoodId()
    {
        // Reset first so a stale id from the previous call never leaks into this one.
        needFoodId = 0;
        index = UserBagcomponent.Instan.BagFootIsEmpty();
        //说明有位置存放
        if (index == -1)
        {
            // Picks in ReadExcelHelper table order, not at random: the first dish the player has
            // in neither the unlocked nor the VIP list, or -1 if there is none.
            int foodId = GetNeedFoodId();
            //这说明随机到了，用户没有的食物
            if (foodId != -1)
            {
                //如果说玩家有足够的钱---那么就直接让他点这个
                int needFoodGold = ReadExcelHelper.Instacne.GetFoodDataPriceByFoodDataId(foodId);
                // The price lookup returns -1 for an id missing from the menu table, and any gold
                // of zero or more passes this test.
                if (UserBagcomponent.Instan.Gold >= needFoodGold)
                {
                    needFoodId = foodId;
                }
                else//否则随机一个他自己解锁的
                {
                    // With an empty unlocked list, Random.Range(0, 0) returns 0 and the index
                    // throws, so at least one unlocked dish is required here and at the branch
                    // below.
                    needFoodId = UserBagcomponent.Instan.UserUnlockFoodIds[UnityEngine.Random.Range(0, UserBagcomponent.Instan.UserUnlockFoodIds.Count)];
                }
            }
            else//否则随机一个他自己解锁的
            {
                needFoodId = UserBagcomponent.Instan.UserUnlockFoodIds[UnityEngine.Random.Range(0, UserBagcomponent.Instan.UserUnlockFoodIds.Count)];
            }
        }
        else//食物栏里面有数据
        {
            // Any value other than -1 from BagFootIsEmpty takes this branch, and the dish comes
            // from the RandomGetUserFoodIds property instead.
            needFoodId = UserBagcomponent.Instan.RandomGetUserFoodIds;
        }

        return needFoodId;
    }

    static int GetNeedFoodId()
    {
        int foodId = -1;

        // Linear scan doing a Contains on both owned lists for each table id, so cost grows with
        // table size times owned count.
        for (int i = 0; i < ReadExcelHelper.Instacne.AllFoodId.Count; i++)
        {
            if (!UserBagcomponent.Instan.UserUnlockFoodIds.Contains(ReadExcelHelper.Instacne.AllFoodId[i])&&!UserBagcomponent.Instan.VipUnlockFoodIds.Contains(ReadExcelHelper.Instacne.AllFoodId[i]))
            {
                return foodId = ReadExcelHelper.Instacne.AllFoodId[i];
            }
        }

        return foodId;
    }

    /// <summary>
    /// 随机一个二维空间的坐标
    /// </summary>
    /// <param name="minx"></param>
    /// <param name="maxx"></param>
    /// <param name="miny"></param>
    /// <param name="maxy"></param>
    /// <returns></returns>
    public static Vector3 Random2DPostion(float minx, float maxx, float miny, float maxy)
    {
        var temp = Vector3.zero;
        // Bounds are truncated to int and the integer overload excludes the maximum, so (1.7, 5.2)
        // yields whole x values 1 to 4; z stays 0.
        temp.x = Random.Range((int)minx, (int)maxx);
        temp.y = Random.Range((int)miny, (int)maxy);
        return temp;
    }

    /// <summary>
    /// 随机一个二维空间的欧拉角度（默认只有z方向上有欧拉角改变）
    /// </summary>
    /// <param name="minz"></param>
    /// <param name="maxz"></param>
    /// <returns></returns>
    public static Vector3 Random2DEulerAngles (float minz, float maxz)
    {
        var temp = Vector3.zero;
        // Same truncation as the position helper: (0, 360) yields whole angles 0 to 359, with x
        // and y left at 0.
        temp.z = Random.Range((int)minz, (int)maxz);
        return temp;
    }
    #endregion

    #region 洗食物先用到的随机方法

    /// <summary>
    /// Shared result buffer: every RandomByPotFoodItemList call clears and refills it, then returns
    /// this same instance.
    /// </summary>
    private static List<PotFoodItem> potFoodItems = new List<PotFoodItem>();

    public static List<PotFoodItem> RandomByPotFoodItemList(List<PotFoodItem> randomList)
    {
        if (randomList == null)
        {
            throw new System.Exception("要随机的列表为空...........");
        }
        // Clearing here means a caller still holding an earlier result sees it replaced; copy the
        // list if it must outlive the next call.
        potFoodItems.Clear();
        // Draws every index from 0 to Count-1 exactly once, so the output is a permutation of the
        // input with the same items.
        int[] resultArray = GetRandom(0, randomList.Count, randomList.Count);
        for (int i = 0; i < resultArray.Length; i++)
        {
            potFoodItems.Add(randomList[resultArray[i]]);
        }
        return potFoodItems;
    }

    /// <summary>
    /// 随机弹出弹窗的名字
    /// </summary>
    /// <returns></returns>
    public static string RandomPopViewName()
    {
        // Fallback for counts of 0 or over 4: the first key, or the default key when the
        // collection is empty.
        string resultPopViewName = GameConst.PopViewRotateDic.ElementAtOrDefault(0).Key;
        //弹窗0-100的数据
        int rondomNum = Random.Range(1, 101);
        switch (GameConst.PopViewRotateDic.Count)
        {
            case 1:
                resultPopViewName = GameConst.PopViewRotateDic.ElementAt(0).Key;
                break;
            case 2:
                if (rondomNum <= GameConst.PopViewRotateDic.ElementAt(0).Value)
                {
                    resultPopViewName = GameConst.PopViewRotateDic.ElementAt(0).Key;
                }
                else
                {
                    // The last entry takes every roll above the earlier weights, so it also
                    // absorbs any shortfall when the weights sum to less than 100.
                    resultPopViewName = GameConst.PopViewRotateDic.ElementAt(1).Key;
                }
                break;
            case 3:
                KeyValuePair<string, int> pair0 = GameConst.PopViewRotateDic.ElementAt(0);
                KeyValuePair<string, int> pair1 = GameConst.PopViewRotateDic.ElementAt(1);
                KeyValuePair<string, int> pair2 = GameConst.PopViewRotateDic.ElementAt(2);

                if (rondomNum <= pair0.Value)
                {
                    resultPopViewName = pair0.Key;
                }
                else if (rondomNum > pair0.Value && rondomNum <= pair0.Value + pair1.Value)
                {
                    resultPopViewName = pair1.Key;
                }
                else
                {
                    resultPopViewName = pair2.Key;
                }
                break;
            case 4:

                KeyValuePair<string, int> pair00 = GameConst.PopViewRotateDic.ElementAt(0);
                KeyValuePair<string, int> pair01 = GameConst.PopViewRotateDic.ElementAt(1);
                KeyValuePair<string, int> pair02 = GameConst.PopViewRotateDic.ElementAt(2);
                KeyValuePair<string, int> pair03 = GameConst.PopViewRotateDic.ElementAt(3);

                if (rondomNum <= pair00.Value)
                {
                    resultPopViewName = pair00.Key;
                }
                else if (rondomNum > pair00.Value && rondomNum <= pair00.Value + pair01.Value)
                {
                    resultPopViewName = pair01.Key;
                }
                else if (rondomNum > pair00.Value + pair01.Value && rondomNum <= pair00.Value + pair01.Value + pair02.Value)
                {
                    resultPopViewName = pair02.Key;
                }
                else
                {
                    resultPopViewName = pair03.Key;
                }

                break;
            default:

                break;
        }
        return resultPopViewName;

    }

    /// <summary>
    /// 随机获取n个不同随机数
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    static int[] GetRandom(int min, int max, int count)
    {
        // Partial Fisher–Yates shuffle: fill the pool with min to min+max-1, then each draw takes
        // a random slot from the unused front and moves the last unused value into it. For max 3
        // the pool is [0,1,2]; drawing slot 1 gives 1 and leaves [0,2] in play.
        int[] resutl = new int[max];  //"前面随机结果数组"
        for (int i = 0; i < max; i++)
        {
            resutl[i] = min + i;
        }
        int[] resultArray = new int[count]; //"最终得到的随机结果集合"
        int index = max;
        // count must not exceed max; otherwise the pool empties, Random.Range(0, 0) returns 0, and
        // the swap reads index -1 and throws.
        for (int j = 0; j < count; j++)
        {
            int randomIndex = UnityEngine.Random.Range(0, index);
            resultArray[j] = resutl[randomIndex];
            resutl[randomIndex] = resutl[index = index - 1];
        }
        return resultArray;
    }
    #endregion
}

#endregion
