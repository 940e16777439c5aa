/// <summary>
/// Holds the two interstitial video ad placement keys as static strings.
/// </summary>
public static class Ads_ChinaInterstitialVideoAdType
{
    // 精准广告指定小猪存钱罐
    public static string PAGE_Pig = "pig";
    // 暂停游戏广告
    public static string PAGE_Pause = "pause";
}
