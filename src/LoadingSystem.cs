/*
 * Opens and closes the shared loading panel by its UI key, choosing behaviour from a loading type;
 * only LoadingType1 has a panel, while LoadingType2 closes as a no-op.
 */
using UnityEngine;
public class LoadingType
{
    public const int LoadingType1 = 1;
    public const int LoadingType2 = 2;

}
public static class LoadingSystem
{
    public static void ShowLoading(int loadingType = LoadingType.LoadingType1, bool showNativeAds = true)
    {
        switch (loadingType)
        {
            case LoadingType.LoadingType1:
                if (GameConst.Is_OnLine_Chinese)
                {
                    // The Chinese online build always asks for ads whatever showNativeAds says; if
                    // neither online flag is set, no panel is shown, and types other than
                    // LoadingType1 do nothing.
                    Game.Scene.GetComponent<UIComponent>().Show<LoadingViewComponent>("View&UILoading_Panel&TopMost").GetComponent<LoadingViewComponent>().SetData(true);
                }
                else if (GameConst.Is_OnLine_Google)
                {
                    Game.Scene.GetComponent<UIComponent>().Show<LoadingViewComponent>("View&UILoading_Panel&TopMost").GetComponent<LoadingViewComponent>().SetData(showNativeAds);
                }

                break;
        }
    }

    public static void CloseLoading(float time = 1.5f, int loadingType = LoadingType.LoadingType1)
    {
        switch (loadingType)
        {
            case LoadingType.LoadingType1:
                // Looks up the same key that ShowLoading opened, so the two strings must match;
                // the panel then closes after time seconds, 1.5 by default.
                LoadingViewComponent loadingView = Game.Scene.GetComponent<UIComponent>().Get("View&UILoading_Panel&TopMost").GetComponent<LoadingViewComponent>();
                if(loadingView != null)
                {
                    loadingView.CloseView(time);
                }
                break;
            case LoadingType.LoadingType2:

                break;
            default:
                // Any type other than the two defined constants only logs this error.
                Log.LogErr("没有找到匹配的Loading界面类型.........");
                break;
        }
    }
}
