public static class Ads_ChinaInterstitialVideoAdType
{
    public static // 精准广告指定小猪存钱罐
        string PAGE_Pig = "pig";
    public  // 暂停游戏广告
        static string PAGE_Pause = "pause";
}
