/// <summary>
/// Each value spells its constant's name exactly. Code that compares or stores these strings
/// depends on that exact text, so change values only together with it.
/// </summary>
public static class AdsType
{
    /// <summary>
    /// 插屏广告
    /// </summary>
    public const string Ads_Icon = "Ads_Icon";

    /// <summary>
    /// 推荐界面Banner广告
    /// </summary>
    public const string Ads_More = "Ads_More";

    /// <summary>
    /// 全局Banner广告
    /// </summary>
    public const string Ads_Banner = "Ads_Banner";

    /// <summary>
    /// 原生广告
    /// </summary>
    public const string Ads_Native = "Ads_Native";

    /// <summary>
    /// 全屏广告
    /// </summary>
    public const string Ads_Interstitial = "Ads_Interstitial";

    /// <summary>
    /// 视频广告
    /// </summary>
    public const string Ads_Video = "Ads_Video";
}
