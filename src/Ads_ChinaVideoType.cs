/// <summary>
/// Rewarded-video placement keys use camelCase, unlike the lowercase interstitial keys, so keep the
/// exact casing.
/// </summary>
public static class Ads_ChinaVideoType
{
    /// <summary>
    /// 礼品信息
    /// </summary>
    public const string PAGE_Gift = "gift";

    /// <summary>
    /// 领取金币
    /// </summary>
    public const string PAGE_FreeCoin = "freeCoin";

    /// <summary>
    /// 免费转盘信息
    /// </summary>
    public const string PAGE_FreeDial = "freeDial";

    /// <summary>
    /// 领取食材
    /// </summary>
    public const string PAGE_FreeFood = "freeFood";
}
