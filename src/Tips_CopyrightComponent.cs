using UnityEngine;

public class Tips_CopyrightComponent : UIBaseComponent
{
    public override void OnFresh()
    {
        //显示版权屏2.5秒后进入主页
        base.OnFresh();
        Invoke("Close", 2.5f);
    }

    /// <summary>
    /// Called by name through Invoke.
    /// </summary>
    private void Close()
    {
        Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_Copyright_Panel&Top", true);
        LoadingSystem.ShowLoading(1, false);
        Game.Scene.GetComponent<UIComponent>().Show<HomePageViewComponent>("View&UIHome_Panel&Home");
    }

}
