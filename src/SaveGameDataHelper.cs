/*
 * Writes single pieces of player state into PlayerPrefs, one key per value, taking most values
 * from UserBagcomponent.Instan and a few from arguments. Keys come from SaveDataType, except
 * free-food entries, which are keyed by food id. Every public method goes through SaveInt,
 * SaveBool or SaveString, and each of these calls PlayerPrefs.Save right after setting, so every
 * call also flushes to disk. Booleans are stored as 1 or 0, and longs and lists are stored as
 * text, so the reading side must use the matching getter and separators.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 保存玩家本地游戏数据 与ReadGameDataHelper的读取一一对应
/// </summary>
public class SaveGameDataHelper
{
    /// <summary>
    /// 保存玩家金币数量
    /// </summary>
    public static void SaveUserCurrency()
    {
        // Gold is stored under an int key, so the reader has to use the int getter for it.
        SaveInt(SaveDataType.UserCurrency, UserBagcomponent.Instan.Gold);
    }

    /// <summary>
    /// 保存玩家已经解锁的菜品 格式: 1,2,3
    /// </summary>
    public static void SaveUserUnlockFoodId()
    {
        // Ids 1, 2 and 3 are joined into "1,2,3".
        SaveString(SaveDataType.UserUnLockFoodId, string.Join(",", UserBagcomponent.Instan.UserUnlockFoodIds));
    }

    /// <summary>
    /// 保存玩家备用菜肴的背包 格式: 位置&食物Id,位置&食物Id
    /// </summary>
    public static void SaveUserFoodDataBag()
    {
        List<string> bagStrs = new List<string>();
        foreach (var item in UserBagcomponent.Instan.UserFoodIdBag)
        {
            // Each bag entry becomes key&value, so slot 2 holding food 7 and slot 5 holding food 3
            // give "2&7,5&3", in the collection's enumeration order.
            bagStrs.Add(string.Format("{0}&{1}", item.Key, item.Value));
        }
        SaveString(SaveDataType.UserFoodDataBag, string.Join(",", bagStrs));
    }

    /// <summary>
    /// 保存玩家烹饪菜品的次数
    /// </summary>
    public static void SaveUserCookFoodCount()
    {
        SaveInt(SaveDataType.CookFoodCount, UserBagcomponent.Instan.CookFoodCount);
    }

    /// <summary>
    /// 保存免费菜数据 key:食物Id 格式: 食物Id,次数,上限次数,是否领取,上次领取时间
    /// </summary>
    public static void SaveFreeFoodItemData(FreeFoodItemInfo info)
    {
        // The key is the food id as text rather than a SaveDataType name, so each food gets its
        // own entry. Food 12 with count 1 and limit 3 is stored under key "12" as "12,1,3,"
        // followed by the received flag and the last time, each written with its own ToString.
        SaveString(info.FoodId.ToString(), string.Format("{0},{1},{2},{3},{4}", info.FoodId, info.Count, info.LimitCount, info.HadRecive, info.LastReciveTimer));
    }

    /// <summary>
    /// 保存玩家是否评价过游戏
    /// </summary>
    public static void SaveUserHasAppraise()
    {
        SaveBool(SaveDataType.HasAppraise, UserBagcomponent.Instan.UserHasAppraise);
    }

    /// <summary>
    /// 保存玩家签到到哪一天
    /// </summary>
    public static void SaveUserLastSignDay(int day)
    {
        SaveInt(SaveDataType.UserLastSignDay, day);
    }

    /// <summary>
    /// 保存玩家上次签到的时间戳
    /// </summary>
    public static void SaveUserLastSignTimerStamp(string timerStamp)
    {
        SaveString(SaveDataType.UserLastSignTimerStamp, timerStamp);
    }

    /// <summary>
    /// 保存玩家音效设置 1开启 0关闭
    /// </summary>
    public static void SaveUserVoiceSetting(bool openVoice)
    {
        SaveBool(SaveDataType.Open_Voice, openVoice);
    }

    /// <summary>
    /// 保存游戏语言 0中文 1英文
    /// </summary>
    public static void SaveGameLaguageType(bool isChinese)
    {
        // The LanguageType enum's int value is stored, not the bool, so the reader gets whichever
        // number that enum gives Chinese or English.
        SaveInt(SaveDataType.GameLaguageType, isChinese ? (int)LanguageType.Chinese : (int)LanguageType.English);
    }

    /// <summary>
    /// 保存新手引导的步骤
    /// </summary>
    public static void SaveGameGuideId(int guideId)
    {
        SaveInt(SaveDataType.Guide, guideId);
    }

    /// <summary>
    /// 保存存钱罐界面是否已经开启
    /// </summary>
    public static void SaveUserHadOpenSavingPotView()
    {
        SaveBool(SaveDataType.UserHadOpenSavingPotView, UserBagcomponent.Instan.UserHadOpenSavingPotView);
    }

    /// <summary>
    /// 保存存钱罐投入的金币总量
    /// </summary>
    public static void SaveUerSavingPotAllGoldNun()
    {
        // The saving pot keeps its total, current and overflow amounts under three separate keys,
        // and each one is written only when its own method is called.
        SaveInt(SaveDataType.SavingPotAllGoldNum, UserBagcomponent.Instan.SavingPotAllGoldNum);
    }

    /// <summary>
    /// 保存存钱罐存入的金币数量
    /// </summary>
    public static void SaveUserSavingPotGoldNum()
    {
        SaveInt(SaveDataType.SavingPotGoldNum, UserBagcomponent.Instan.SavingPotGoldNum);
    }

    /// <summary>
    /// 保存存钱罐溢出的金币数量
    /// </summary>
    public static void SaveUserSavingPotOverflowGoldNum()
    {
        SaveInt(SaveDataType.SavingPotOverflowGoldNum, UserBagcomponent.Instan.SavingPotOverflowGoldNum);
    }

    /// <summary>
    /// 保存存钱罐等级
    /// </summary>
    public static void SavaUserSavingPotLevel()
    {
        SaveInt(SaveDataType.SavePotLevel, UserBagcomponent.Instan.SavePotLevel);
    }

    /// <summary>
    /// 保存玩家上次领取免费金币的时间戳
    /// </summary>
    public static void SaveUserLastReciveGoldTimeStamp()
    {
        // Written as text through ToString rather than SaveInt, so the reader has to parse it
        // back.
        SaveString(SaveDataType.LastReceiveGoldTimeStamp, UserBagcomponent.Instan.LastReceiveGoldTimeStamp.ToString());
    }

    /// <summary>
    /// 保存玩家今日是否可以分享
    /// </summary>
    public static void SaveUserCanShare()
    {
        SaveBool(SaveDataType.UserCanShare, UserBagcomponent.Instan.UserCanShare);
    }

    /// <summary>
    /// 保存玩家是否开启过订阅
    /// </summary>
    public static void SaveUserUnlockSubscription()
    {
        SaveBool(SaveDataType.UserHadUnlockSubscription, UserBagcomponent.Instan.UserHadUnlockSubscription);
    }

    /// <summary>
    /// 保存玩家是否购买过美食家系列
    /// </summary>
    public static void SaveUserHadBuy_FoodPackage()
    {
        SaveBool(SaveDataType.UserHadBuy_FoodPackage, UserBagcomponent.Instan.UserHadBuy_FoodPackage);
    }

    /// <summary>
    /// 保存玩家是否购买过超值特惠
    /// </summary>
    public static void SaveUserHadBuy_NovicePackage()
    {
        SaveBool(SaveDataType.UserHadBuy_NovicePackage, UserBagcomponent.Instan.UserHadBuy_NovicePackage);
    }

    /// <summary>
    /// 保存玩家是否购买过破冰礼包
    /// </summary>
    public static void SaveUserHadBuy_IcebreakingPackage()
    {
        SaveBool(SaveDataType.UserHadBuy_IceBreakingPackage, UserBagcomponent.Instan.UserHadBuy_IceBreakingPackage);
    }

    /// <summary>
    /// 保存玩家当前订阅状态
    /// </summary>
    public static void SaveUserSubscriptionState()
    {
        // The subscription state is stored as a plain int, with no mapping of its values here.
        SaveInt(SaveDataType.UserSubscriptionState, UserBagcomponent.Instan.UserSubscriptionState);
    }

    /// <summary>
    /// 保存玩家是否已经领取当天的订阅奖励
    /// </summary>
    public static void SaveUserHadReciveSubscriptionReward()
    {
        SaveBool(SaveDataType.UserHadReciveSubscriptReward, UserBagcomponent.Instan.UserHadReciveSubscriptReward);
    }

    /// <summary>
    /// 保存玩家上次转盘的时间戳
    /// </summary>
    public static void SaveUserLastTurntableTimer()
    {
        // Unlike the other timestamps, this one is cast to int and stored under an int key, so the
        // reader must use the int getter.
        SaveInt(SaveDataType.UserLastTurntableTimer, (int)UserBagcomponent.Instan.UserLastTurntableTimer);
    }

    /// <summary>
    /// 保存玩家上次登录后的下一个零点时间戳
    /// </summary>
    public static void SaveUserLastLogin_WeeHoursTimestamp(long weeHoursTimestamp)
    {
        // PlayerPrefs has no long setter, so the long is stored as text.
        SaveString(SaveDataType.UserLastLogin_WeeHoursTimestamp, weeHoursTimestamp.ToString());
    }

    /// <summary>
    /// Flushing after every set costs one disk write per value, but the value is persisted as soon
    /// as the call returns.
    /// </summary>
    static void SaveInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    static void SaveBool(string key, bool value)
    {
        // true is stored as 1 and false as 0.
        SaveInt(key, value ? 1 : 0);
    }

    static void SaveString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
