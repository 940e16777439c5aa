public static class AdsPageType
{
    public // 游戏菜单页面
        static string PAGE_GIFT = "gift";
    public // 主界面
        static string PAGE_HOME = "home";
    public // 厨房主界面
        static string PAGE_MAIN = "main";
    public // 暂停界面
        static string PAGE_PAUSE = "pause";
    public // 退出界面
        static string PAGE_EXIT = "exit";
    public // 厨房加载界面
        static string PAGE_LOADING = "loading";
    public // 转盘加载界面
        static string PAGE_SWITCHIN = "switchin";
    public // 应用切出界面
        static string PAGE_APPOUT = "appout";
    public // 游戏通关界面
        static string PAGE_SUCCESS = "success";
    public // 游戏通关失败界面
        static string PAGE_FAIL = "failed";
}
