/// <summary>
/// Holds mutable static string keys for the pages where ads can appear: the menu, home and kitchen
/// screens, pause, exit, the loading screens, app switch-out, and level success or failure.
/// </summary>
public static class AdsPageType
{
    // 游戏菜单页面
    public static string PAGE_GIFT = "gift";
    // 主界面
    public static string PAGE_HOME = "home";
    // 厨房主界面
    public static string PAGE_MAIN = "main";
    // 暂停界面
    public static string PAGE_PAUSE = "pause";
    // 退出界面
    public static string PAGE_EXIT = "exit";
    // 厨房加载界面
    public static string PAGE_LOADING = "loading";
    // 转盘加载界面
    public static string PAGE_SWITCHIN = "switchin";
    // 应用切出界面
    public static string PAGE_APPOUT = "appout";
    // 游戏通关界面
    public static string PAGE_SUCCESS = "success";
    // 游戏通关失败界面
    public static string PAGE_FAIL = "failed";
}
