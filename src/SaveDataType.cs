/// <summary>
/// 与本地存储的KEY不兼容，定义存储本地的字符串常量
/// </summary>
public static class SaveDataType
{

    /// <summary>
    /// 最大解锁的食物ID
    /// </summary>
    public const string UserUnLockFoodId = "UserUnLockFoodId";

    /// <summary>
    /// 食物背包列表
    /// </summary>
    public const string UserFoodDataBag = "UserFoodDataBag";

    /// <summary>
    /// 钱包金币值数据
    /// </summary>
    public const string UserCurrency = "UserCurrency";

    /// <summary>
    /// 食物消耗总次数
    /// </summary>
    public const string CookFoodCount = "CookFoodCount";

    /// <summary>
    /// 添加时用来打开评价引导 10次提示评价
    /// </summary>
    public const string HasAppraise = "HasAppraise";

    /// <summary>
    /// 签到日记录
    /// </summary>
    public const string UserLastSignDay = "UserLastSignDay";

    /// <summary>
    /// 签到日时间戳
    /// </summary>
    public const string UserLastSignTimerStamp = "UserLastSignTimerStamp";

    /// <summary>
    /// 游戏中的音乐声音是否开启 0 1
    /// </summary>
    public const string Open_Voice = "Open_Voice";

    /// <summary>
    /// 游戏内的语言类型 0【中文 1【英文 1 2 3
    /// </summary>
    public const string GameLaguageType = "GameLaguageType";

    /// <summary>
    /// 游戏引导
    /// </summary>
    public const string Guide = "Guide";

    /// <summary>
    /// 聚宝盆界面是否已经开启
    /// </summary>
    public const string UserHadOpenSavingPotView = "UserHadOpenSavingPotView";

    /// <summary>
    /// 聚宝盆金币数量
    /// </summary>
    public const string SavingPotAllGoldNum = "SavingPotAllGoldNum";

    /// <summary>
    /// 聚宝盆中可以领取OK金币数量
    /// </summary>
    public const string SavingPotGoldNum = "SavingPotGoldNum";

    /// <summary>
    /// 聚宝盆邮箱
    /// </summary>
    public const string SavingPotOverflowGoldNum = "SavingPotOverflowGoldNum";

    /// <summary>
    /// 聚宝盆等级，既然和菜谱解锁相同，可以不设，有待调整
    /// </summary>
    public const string SavePotLevel = "SavePotLevel";

    /// <summary>
    /// 使用凌晨的时间戳 来计算 自然天数间隔
    /// </summary>
    public const string UserLastLogin_WeeHoursTimestamp = "UserLastLogin_WeeHoursTimestamp";

    /// <summary>
    /// 用于保底机制的时间记录，小于每日免费3次就回调领取，准确来说保底是每日，游戏每次启动的时间差要大于30分钟才会领取
    /// 3次以上领取金币时 记录一次时间戳，每天24小时-30分钟倒计时
    /// 如果倒计时已为0  可以领取
    /// 如果倒计时未完成 可以领取  但显示倒计时功能
    /// 在2021年 3 6 修改思路 首先是首次启动游戏时时间戳记0
    /// 跳转领取内购站位符的时候，有90秒的CD冷却,且调取服务器领取金币30分钟的冷却，此外第一次调取领取金币会要求设置0时间截留
    /// </summary>
    public const string LastReceiveGoldTimeStamp = "LastReceiveGoldTimeStamp";

    /// <summary>
    /// 每日可以分享一次
    /// </summary>
    public const string UserCanShare = "UserCanShare";

    /// <summary>
    /// 是否开启过订阅，如果开启过 可以判断试用期1,(试用期1和试用期2都和马上又使用的动作)
    /// </summary>
    public const string UserHadUnlockSubscription = "UserHadUnlockSubscription";

    /// <summary>
    /// 是否购买过美食家系列
    /// </summary>
    public const string UserHadBuy_FoodPackage = "UserHadBuy_FoodPackage";

    /// <summary>
    /// 是否购买过超值特惠
    /// </summary>
    public const string UserHadBuy_NovicePackage = "UserHadBuy_NovicePackage";

    /// <summary>
    /// 当前订阅状态
    /// </summary>
    public const string UserSubscriptionState = "UserSubscriptionState";

    /// <summary>
    /// 订阅状态时间切换戳，用于状态切换，8点开启试用期1，8点+24小时开启试用期2，8点+48开启订阅
    /// </summary>
    public const string UserSubscriptTimerStamp = "UserSubscriptTimerStamp";

    /// <summary>
    /// 是否已经领取当天的订阅奖励
    /// </summary>
    public const string UserHadReciveSubscriptReward = "UserHadReciveSubscriptReward";

    /// <summary>
    /// 转盘的计时
    /// </summary>
    public const string UserLastTurntableTimer = "UserLastTurntableTimer";
    /// <summary>
    /// As with every key here, the string equals the constant name. A saved value is found only
    /// under the exact text it was written with, so changing the string leaves data saved under the
    /// old text unread. Keys must stay distinct, since two constants sharing one string would read
    /// and write the same stored entry. The name follows the UserHadBuy_ pattern of the FoodPackage
    /// and NovicePackage purchase flags.
    /// </summary>
    public const string UserHadBuy_IceBreakingPackage = "UserHadBuy_IceBreakingPackage";
}
