/// <summary>
/// Placement keys for interstitial ads, one per page or moment in the game. Values are distinct
/// lowercase strings. Lookups match the string value, not the constant name, so a changed value
/// breaks matching even when the name stays.
/// </summary>
public static class Ads_ChinaInterstitialType
{
    /// <summary>
    /// 广告loading页
    /// </summary>
    public const string PAGE_Splash = "splash";

    /// <summary>
    /// 离线游戏结算
    /// </summary>
    public const string PAGE_Switchin = "switchin";

    /// <summary>
    /// 支付失败
    /// </summary>
    public const string PAGE_Pay = "pay";

    /// <summary>
    /// 点击按钮退出游戏
    /// </summary>
    public const string PAGE_Exit = "exit";

    /// <summary>
    /// 等待待定
    /// </summary>
    public const string PAGE_Noaction = "noaction";

    /// <summary>
    /// 主菜单界面
    /// </summary>
    public const string PAGE_Menu = "menu";

    /// <summary>
    /// 好礼界面
    /// </summary>
    public const string PAGE_Bank = "bank";

    /// <summary>
    /// 商店界面
    /// </summary>
    public const string PAGE_Shop = "shop";

    /// <summary>
    /// 点击按钮返回游戏
    /// </summary>
    public const string PAGE_Back = "back";

    /// <summary>
    /// Same lowercase form as its neighbours, so keep it lowercase if it is ever changed.
    /// </summary>
    public const string PAGE_Save = "save";

    /// <summary>
    /// 设置界面
    /// </summary>
    public const string PAGE_Photo = "photo";

    /// <summary>
    /// 游戏开始前
    /// </summary>
    public const string PAGE_Loading = "loading";

    /// <summary>
    /// 签到页面
    /// </summary>
    public const string PAGE_Signin = "signin";

}
