/// <summary>
/// Codes fall in numeric blocks with gaps: 10000–10002, 10021–10034, 10041–10055, 10071–10072 and
/// 10081–10082. Despite the err_ prefix, several codes report success or plain tips rather than
/// failures, such as a save succeeding or a reward being received. Every value must stay unique.
/// Duplicate constants cannot both be used as case labels in one switch.
/// </summary>
public static class ErrorCode
{
    /// <summary>
    /// 广告回调为null
    /// </summary>
    public const int err_AdsIsNull = 10000;

    /// <summary>
    /// EveryDay领取奖励大于3次了
    /// </summary>
    public const int err_EveryDataReceiveGoldThanThree = 10001;

    /// <summary>
    /// 过时领取
    /// </summary>
    public const int err_ReciveGoldInCD = 10002;

    /// <summary>
    /// 金币不足
    /// </summary>
    public const int err_GoldNotEnough = 10021;

    /// <summary>
    /// 背包已满
    /// </summary>
    public const int err_FoodBagFull = 10022;

    /// <summary>
    /// 领取到免费奖励
    /// </summary>
    public const int err_ReceiveGold_Free = 10023;

    /// <summary>
    /// 领取到广告奖励
    /// </summary>
    public const int  err_ReceiveGold_Video= 10024;

    /// <summary>
    /// 领取到付费奖励
    /// </summary>
    public const int err_ReceiveGold_Money = 10025;

    /// <summary>
    /// 即将到来
    /// </summary>
    public const int err_Coomingsoon = 10026;

    /// <summary>
    /// vip解锁食物
    /// </summary>
    public const int err_VipUnlockFood = 10027;

    /// <summary>
    /// 保存成功
    /// </summary>
    public const int err_SaveSuccessful = 10028;

    /// <summary>
    /// 游戏常规提示提示
    /// </summary>
    public const int err_GameTips = 10029;

    /// <summary>
    /// 没有分享平台可以分享
    /// </summary>
    public const int err_NotPlatformTOShare = 10030;

    /// <summary>
    /// 10031 to 10034 continue the 10021 block with no gap.
    /// </summary>
    public const int err_MyGameScreenshot = 10031;
    public const int err_RestoreIPAFaile = 10032;
    public const int err_CannotPayment = 10033;
    public const int err_ShareFaile = 10034;

    /// <summary>
    /// 当前日不能签到，天数距离上次太久
    /// </summary>
    public const int err__CurrentDayCanNotSign = 10041;

    /// <summary>
    /// 不能购买相关物品
    /// </summary>
    public const int err_CanNotPurchase = 10042;

    /// <summary>
    /// sku为String.NUll或Empty
    /// </summary>
    public const int err_SkuIsNullOrEmpty = 10043;

    /// <summary>
    /// 超值特惠已购买
    /// </summary>
    public const int err_NovicePackage = 10044;

    /// <summary>
    /// 大厨特惠已购买
    /// </summary>
    public const int err_FoodPackage = 10045;

    /// <summary>
    /// 解锁全部食物恐怖特惠已购买
    /// </summary>
    public const int err_UnlockAllFood = 10046;

    /// <summary>
    /// 解锁食物
    /// </summary>
    public const int err_UnLock = 10047;

    /// <summary>
    /// 解锁菜谱
    /// </summary>
    public const int err_UnlockFoodTips = 10048;

    /// <summary>
    /// 已领取奖励
    /// </summary>
    public const int err_HadReciveSignReward = 10049;

    /// <summary>
    /// 试用期内 又点击了试用 ，表示已经开启订阅，只是之前存在的金币被消耗完，界面刷新
    /// </summary>
    public const int err_TrilTips_OnTril = 10050;

    /// <summary>
    /// 领取前提，订阅前提
    /// </summary>
    public const int err_TrilTips_NotSubscription = 10051;

    /// <summary>
    /// 领取前提，订阅前提
    /// </summary>
    public const int err_TrilTips_OnSubscription = 10052;

    /// <summary>
    /// err_Recived and err_Recive differ only by the trailing d, while their values 10053 and 10054
    /// differ.
    /// </summary>
    public const int err_Recived = 10053;

    public const int err_Recive = 10054;

    /// <summary>
    /// 10055 ends the 10041 block, and the next block starts at 10071.
    /// </summary>
    public const int err_PayFail = 10055;

    /// <summary>
    /// 聚宝盆金币不足,需要提示不能去领取
    /// </summary>
    public const int err_SavingPotGoldNotEnough = 10071;

    /// <summary>
    /// 广告关闭不能领取,
    /// </summary>
    public const int err_AdsCloseCanNotReciveGold = 10072;

    /// <summary>
    /// This block holds navigation results (quit, go back) rather than failures.
    /// </summary>
    public const int err_QuitGame = 10081;//退出游戏
    public const int err_ReturnLastView = 10082;//返回上一个界面
}
