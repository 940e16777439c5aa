/// <summary>
/// 开关 枚举
/// </summary>
public struct SwitchStateType
{
    /// <summary>
    /// 评价
    /// </summary>
    public const string Appraise = "showMarket";

    /// <summary>
    /// 关于我们
    /// </summary>
    public const string AboutUs = "kefu";

    /// <summary>
    /// 公众号
    /// </summary>
    public const string WeChat = "wechat";

    /// <summary>
    /// 分享
    /// </summary>
    public const string Share = "share";

    /// <summary>
    /// 奔奔机
    /// </summary>
    public const string OpenTurntable = "littlegame";

    /// <summary>
    /// 日本玛法卡支付
    /// </summary>
    public const string JudagePay = "pay_estimate";
}
