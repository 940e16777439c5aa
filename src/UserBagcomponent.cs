/*
 * Keeps the player's account state: gold, a bag mapping slots to food ids, unlocked recipe ids,
 * the savings pot, sign-in and free-gold timing, and purchase flags. Instan is set in Awake and
 * read globally. Mutating methods save the changed part straight away through SaveGameDataHelper,
 * and gold changes raise OnUserGoldChangeEvent. A bag slot holding 0 counts as empty. Time checks
 * ask SystemTimeHelper.GetTimerStamp for the current stamp and report their answer through
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// 用户的背包
/// </summary>
public class UserBagcomponent : MonoBehaviour
{
    /// <summary>
    /// 全局控制组件
    /// </summary>
    public static UserBagcomponent Instan;

    /// <summary>
    /// 玩家金币数量
    /// </summary>
    public int Gold { get; set; }

    /// <summary>
    /// 非VIP解锁的菜品Id
    /// </summary>
    public List<int> VipUnlockFoodIds = new List<int>() { 19, 20 };

    /// <summary>
    /// key 动态bubble位置 value 食物ID
    /// </summary>
    public Dictionary<int, int> UserFoodIdBag = new Dictionary<int, int>();

    /// <summary>
    /// 用户已经解锁的食谱集合
    /// </summary>
    public List<int> UserUnlockFoodIds = new List<int>();

    /// <summary>
    /// 已经解锁的食谱Pegwood数据缓存
    /// </summary>
    public Dictionary<int, List<Sprite>> PegwoodItmeDataDic = new Dictionary<int, List<Sprite>>() { { 0, new List<Sprite>() }, { 1, new List<Sprite>() }, { 2, new List<Sprite>() }, { 3, new List<Sprite>() }, { 4, new List<Sprite>() } };

    /// <summary>
    /// 金币变化事件   true增加/false消耗   （金币变化量）
    /// </summary>
    public Action<bool, int> OnUserGoldChangeEvent;
    /// <summary>
    /// 用户转换货币G文本
    /// </summary>
    public string GoldString { get { return Gold.ToString(); } }

    /// <summary>
    /// 用户存钱罐状态
    /// </summary>
    public bool UserHadOpenSavingPotView { get; set; }

    /// <summary>
    /// 用户点击存钱罐界面后是否显示存钱罐
    /// </summary>
    public bool ShowSavingPot
    {
        // This is true for levels 3 and below, including 0. Raising SavePotLevel past 3 hides the
        // pot and turns AddSavingPotGold into a no-op.
        get { return SavePotLevel <= 3; }
    }

    /// <summary>
    ///  玩家当前已经投入的金币数量
    /// </summary>
    public int SavingPotAllGoldNum { get; set; }

    /// <summary>
    /// 存钱罐存入金币数量
    /// </summary>
    public int SavingPotGoldNum { get; set; }

    /// <summary>
    /// 存钱罐溢出的金币数量
    /// </summary>
    public int SavingPotOverflowGoldNum { get; set; }

    /// <summary>
    /// 用户存钱罐等级
    /// </summary>
    public int SavePotLevel { get; set; }

    /// <summary>
    /// 用户存钱罐金币上限
    /// </summary>
    public int SavingPotCurrentLevelGoldMaxLimit
    {
        get
        {
            // Levels 1, 2 and 3 cap the pot at 10, 30 and 100. Any other level, including 0, gives
            // a cap of 1000.
            switch (SavePotLevel)
            {
                case 1:
                    return 10;
                case 2:
                    return 30;
                case 3:
                    return 100;
                default:
                    return 1000;
            }
        }
    }

    /// <summary>
    /// 玩家上次领取免费金币的时间戳
    /// </summary>
    public long LastReceiveGoldTimeStamp { get; set; }

    /// <summary>
    /// 玩家是否可以分享  每日只可以分享一次
    /// </summary>
    public bool UserCanShare { get; set; }

    /// <summary>
    /// 用户烹饪菜品的次数
    /// </summary>
    public int CookFoodCount { get; set; }

    /// <summary>
    /// 玩家是否评价过游戏
    /// </summary>
    public bool UserHasAppraise { get; set; }

    /// <summary>
    /// 解锁权限卡
    /// </summary>
    public bool UserHadUnlockSubscription { get; set; }

    /// <summary>
    /// 用户已经购买了10道菜和3元卡
    /// </summary>
    public bool UserHadBuy_FoodPackage { get; set; }

    /// <summary>
    /// 用户已经购买了新手大礼包
    /// </summary>
    public bool UserHadBuy_NovicePackage { get; set; }

    /// <summary>
    /// 用户领取了权限卡奖励
    /// </summary>
    public bool UserHadReciveSubscriptReward { get; set; }

    /// <summary>
    /// 用以记录用户订阅权限卡状态  0 未开启  1 冰块(免票) 2黄金(1.5) 3像素（双倍）
    /// </summary>
    public int UserSubscriptionState { get; set; }

    /// <summary>
    /// 用以记录用户订阅时间戳
    /// </summary>
    public long UserSubscriptTimerStamp { get; set; }

    /// <summary>
    /// 破冰礼包购买
    /// </summary>
    public bool UserHadBuy_IceBreakingPackage { get; set; }

    /// <summary>
    /// 玩家是否打开音效
    /// </summary>
    public bool Open_Voice { get; set; }

    /// <summary>
    /// 玩家每日领取的金币次数
    /// </summary>
    public int EverydayReceiveGoldCount { get; set; }

    /// <summary>
    /// 玩家已经签到到哪一天了
    /// </summary>
    public int UserLastSignDay { get; set; }

    /// <summary>
    /// 玩家上次签到的时间戳 判断是否可以签到
    /// </summary>
    public string UserLastSignTimerStamp { get; set; }

    /// <summary>
    /// 用户上次点击转盘时间
    /// </summary>
    public long UserLastTurntableTimer { get; set; }

    /// <summary>
    /// 随机获取一个解锁的食谱Id
    /// </summary>
    public int RandomGetUserFoodIds
    {
        get
        {
            // The list is rebuilt first. Random.Range with integers excludes the upper bound, so
            // every index can be picked. With no food in the bag, it picks index 0 of an empty
            // list and throws.
            GetUserFoodBagIds();
            return userFoodBagIdList[UnityEngine.Random.Range(0, userFoodBagIdList.Count)];
        }
    }
    /// <summary>
    /// 已经拥有的菜品id list
    /// </summary>
    private List<int> userFoodBagIdList = new List<int>();

    /// <summary>
    /// 免费食谱集合  顺序
    /// </summary>
    public List<int> FreeFoodIds = GameConst.FreeFoodLimitDic.Keys.ToList();

    /// <summary>
    /// 玩家领取的免费食物信息 key:食物Id
    /// </summary>
    public Dictionary<int, FreeFoodItemInfo> UserFreeFoodInfoDic = new Dictionary<int, FreeFoodItemInfo>();

    /// <summary>
    /// 初始化
    /// </summary>
    public void Awake()
    {
        // Whichever instance wakes last becomes the global one.
        Instan = this;
    }

    /// <summary>
    /// 为玩家添加指定金币数量
    /// </summary>
    public void AddGold(int goldNum)
    {
        // Gold is clamped to 99999 after the addition, but the event still reports the requested
        // amount. For example, 99990 plus 50 ends at 99999 yet reports 50.
        Gold += goldNum;

        //判断用户金币数量是否大于最大限制 如果大于最大限制 那么重置为最大值
        if (Gold >= 99999)
        {
            Gold = 99999;
        }
        OnUserGoldChangeEvent?.Invoke(true, goldNum);

        //保存数据
        SaveGameDataHelper.SaveUserCurrency();
    }

    /// <summary>
    /// 玩家消耗指定数量的金币
    /// </summary>
    public void ConsumeGold(int goldNum)
    {
        // The method does not refuse when gold is short. 30 minus 50 ends at 0, and the event
        // still reports 50.
        Gold -= goldNum;
        if (Gold <= 0)
        {
            Gold = 0;
        }
        OnUserGoldChangeEvent?.Invoke(false, goldNum);
        //保存数据
        SaveGameDataHelper.SaveUserCurrency();
    }

    /// <summary>
    /// 添加用户解锁的食物
    /// </summary>
    /// <param name="foodDataId"></param>
    public void AddUserUnLockFoodId(int foodDataId)
    {
        // Accepted ids are 1 to 20, and anything else throws. A duplicate id is logged and nothing
        // is saved.
        if (foodDataId <= 0 || foodDataId > 20)
        {
            throw new Exception("非法菜品Id");
        }
        if (UserUnlockFoodIds.Contains(foodDataId))
        {
            Log.LogErr($"玩家已经解锁了该菜品： id: {foodDataId}");
            return;
        }
        UserUnlockFoodIds.Add(foodDataId);
        SaveGameDataHelper.SaveUserUnlockFoodId();
    }

    /// <summary>
    /// 去除用户非VIP 解锁的食物数据
    /// </summary>
    public void RemoveUserNotVipFood()
    {
        // This is skipped when GameConst.Is_OnLine_Chinese is set. Otherwise the ids in
        // VipUnlockFoodIds (19 and 20 by default) are removed, and the list is saved even if
        // nothing changed.
        if (GameConst.Is_OnLine_Chinese)
        {
            return;
        }

        for (int i = 0; i < VipUnlockFoodIds.Count; i++)
        {
            if (UserUnlockFoodIds.Contains(VipUnlockFoodIds[i]))
            {
                UserUnlockFoodIds.Remove(VipUnlockFoodIds[i]);
            }
        }
        SaveGameDataHelper.SaveUserUnlockFoodId();
    }

    /// <summary>
    /// 用户是否解锁了该食谱
    /// </summary>
    public bool UserIsUnLockFoodId(int fooddataId)
    {
        if (UserUnlockFoodIds.Contains(fooddataId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 添加指定的食物 到指定容器序列 默认添加到空碗序号
    /// </summary>
    public void AddFoodInBag(int foodId)
    {
        if (foodId <= 0 || foodId > 20)
        {
            throw new Exception("非法菜品Id");
        }
        // This takes the first slot holding 0 in the dictionary's enumeration order. An empty
        // dictionary, or one with no 0 slot, counts as full.
        int key = BagFootFull();
        if (key == -1)
        {
            Log.LogErr("食物已满");
            return;
        }
        // Cooking food 1 also sets the global IsCookOnFood flag.
        if (foodId == 1)
        {
            GameConst.IsCookOnFood = true;
        }
        //添加指定食物
        UserFoodIdBag[key] = foodId;
        //保存玩家背包
        SaveGameDataHelper.SaveUserFoodDataBag();

        //更改用户食物烹饪次数
        CookFoodCount++;
        //保存用户食物烹饪次数
        SaveGameDataHelper.SaveUserCookFoodCount();
    }

    /// <summary>
    /// 用户消耗背包内指定的食物数据
    /// </summary>
    public void ConsumBagFood(int foodId, int key)
    {
        int seq = -1;
        foreach (var item in UserFoodIdBag)
        {
            if (item.Value == foodId && item.Key == key)
            {
                seq = item.Key;
            }
        }
        // The slot is emptied by writing 0, which BagFootFull then treats as free.
        UserFoodIdBag[seq] = default;

        SaveGameDataHelper.SaveUserFoodDataBag();
    }

    /// <summary>
    /// 用户添加存钱罐里金币数量
    /// </summary>
    public void AddSavingPotGold(int goldNum, bool isResiveAdd = false)
    {
        // Nothing happens while ShowSavingPot is false.
        if (!ShowSavingPot)
        {
            return;
        }
        // Example at level 2 (cap 30) with 25 stored: adding 10 gives 35, so 30 stays in the pot
        // and 5 is added to the overflow total.
        int overflowNum = 0;

        //判断存入完成之后 是否大于该等级已经能够存入的上限
        if (SavingPotGoldNum + goldNum > SavingPotCurrentLevelGoldMaxLimit)
        {
            //计算溢出数量
            overflowNum = SavingPotGoldNum + goldNum - SavingPotCurrentLevelGoldMaxLimit;
            //当前等级实际数量
            SavingPotGoldNum = SavingPotCurrentLevelGoldMaxLimit;
            //记录溢出了数量
            SavingPotOverflowGoldNum += overflowNum;
        }
        else
        {
            SavingPotGoldNum += goldNum;
        }

        // The lifetime total counts only fresh deposits. Re-deposits from ReceiveSavingPotGold
        // pass true and skip it.
        if (!isResiveAdd)
        {
            SavingPotAllGoldNum += goldNum;
            //保存用户投入总量
            SaveGameDataHelper.SaveUerSavingPotAllGoldNun();
        }

        //保存玩家存入情况
        SaveGameDataHelper.SaveUserSavingPotGoldNum();
        //保存玩家溢出情况
        SaveGameDataHelper.SaveUserSavingPotOverflowGoldNum();
    }

    /// <summary>
    /// 用户领取存钱罐每日赠与的金币
    /// </summary>
    public void ReceiveSavingPotGold()
    {
        // The overflow is read and reset before it is re-deposited, so it is not counted twice.
        // For example, a cap of 30 with 45 overflow leaves 30 in the pot and 15 as overflow.
        int goldNum = SavingPotOverflowGoldNum;
        //重置溢出数量
        SavingPotOverflowGoldNum = default;
        //重置当前金币存储数量
        SavingPotGoldNum = default;

        // The saves that follow still matter when the pot is hidden, because AddSavingPotGold then
        // returns before saving the two resets above.
        AddSavingPotGold(goldNum, true);

        //保存玩家存入情况
        SaveGameDataHelper.SaveUserSavingPotGoldNum();
        //保存玩家溢出情况
        SaveGameDataHelper.SaveUserSavingPotOverflowGoldNum();
    }

    /// <summary>
    /// 改变用户存钱罐等级
    /// </summary>
    public void ChangeUserSavingPotLevel(int targetLevel)
    {
        // There is no range check, and any value above 3 hides the pot.
        SavePotLevel = targetLevel;
        SaveGameDataHelper.SavaUserSavingPotLevel();
    }

    /// <summary>
    /// 用户存储Pegwood 子物体组装的相关Sprite
    /// </summary>
    public void AddUserPegwoodData(List<PegwoodItem> pegwoodItems)
    {
        // All five lists are cleared first, then list i gets item i's sprites. The keys run only
        // from 0 to 4, so a sixth item throws.
        int[] _keys = PegwoodItmeDataDic.Keys.ToArray();
        for (int i = 0; i < _keys.Length; i++)
        {
            PegwoodItmeDataDic[_keys[i]].Clear();
        }
        for (int i = 0; i < pegwoodItems.Count; i++)
        {
            PegwoodItmeDataDic[i].AddRange(pegwoodItems[i].ItemSprites);
        }
    }

    /// <summary>
    /// 判断背包食物是否已满 如果已满 返回 -1 否则 返回食物key;
    /// </summary>
    public int BagFootFull()
    {
        // This returns a free slot key rather than a bool; -1 means no slot holds 0.
        foreach (var item in UserFoodIdBag)
        {
            if (item.Value == 0)
            {
                return item.Key;
            }
        }
        return -1;
    }

    /// <summary>
    /// 判断背包食物是否为空 如果为空 那么返回 -1 否则返回可用的food key;
    /// </summary>
    public int BagFootIsEmpty()
    {
        // Returns the first slot holding food, or -1 when no slot does.
        foreach (var item in UserFoodIdBag)
        {
            if (item.Value > 0)
            {
                return item.Key;
            }
        }
        return -1;
    }

    /// <summary>
    /// 用户查询背包里的食物 返回背包食物Id集合
    /// </summary>
    public List<int> GetUserFoodBagIds()
    {
        // The same private list is refilled and returned, so a reference held by a caller changes
        // on the next call. Duplicates are kept: two slots holding food 3 give [3, 3], which
        // doubles its chance in RandomGetUserFoodIds.
        userFoodBagIdList.Clear();
        foreach (var item in UserFoodIdBag)
        {
            if (item.Value > 0)
            {
                userFoodBagIdList.Add(item.Value);
            }
        }
        return userFoodBagIdList;
    }

    /// <summary>
    /// 用户判断是否可以签到
    /// </summary>
    public void JudgeUserCanSign(Action<bool, long> complete)
    {
        //获取时间戳
        SystemTimeHelper.GetTimerStamp(timer =>
        {
            // An empty stored stamp means there was no earlier sign-in, so signing is allowed.
            if (string.IsNullOrEmpty(UserLastSignTimerStamp))
            {
                complete?.Invoke(true, timer);
                return;
            }

            //获取下一次零时时间戳时间
            long nextDay_DayZeroTimerSpan = SystemTimeHelper.GetDay_ZeroTimerSpan(Convert.ToInt64(UserLastSignTimerStamp));

            // Signing is allowed once the current stamp reaches the boundary that
            // GetDay_ZeroTimerSpan derives from the last sign-in stamp. The current stamp is
            // passed to the callback in both cases. Convert.ToInt64 throws if the stored string is
            // not numeric.
            if (timer >= nextDay_DayZeroTimerSpan)
            {
                complete?.Invoke(true, timer);
                return;
            }
            complete?.Invoke(false, timer);
        });
    }

    /// <summary>
    /// 用户进行签到
    /// </summary>
    /// <param name="day">签到天数</param>
    /// <param name="timerStamp">时间戳</param>
    public void UserSign(int day, string timerStamp)
    {
        // The values are stored and saved as given. The stamp stays a string, which
        // JudgeUserCanSign parses back with Convert.ToInt64.
        UserLastSignDay = day;
        UserLastSignTimerStamp = timerStamp;
        SaveGameDataHelper.SaveUserLastSignDay(UserLastSignDay);
        SaveGameDataHelper.SaveUserLastSignTimerStamp(UserLastSignTimerStamp);
    }

    /// <summary>
    /// 判断用户是否可以领取免费金币 如果可以  执行canReciveGold 委托 否则 执行 cannotReciveGold委托
    /// </summary>
    public void UserCanReceiveGold(Action canReciveGold, Action cannotReciveGold = null)
    {
        SystemTimeHelper.GetTimerStamp(timer =>
        {
            // Receiving is allowed once 120 stamp units have passed since
            // LastReceiveGoldTimeStamp; for example, a last stamp of 1000 allows it from 1120 on.
            // This method does not update that stamp.
            if (timer >= LastReceiveGoldTimeStamp + 120L)
            {
                canReciveGold?.Invoke();
                return;
            }
            cannotReciveGold?.Invoke();
        });
    }
}
