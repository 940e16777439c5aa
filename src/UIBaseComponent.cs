/*
 * Base class for UI panels. InitViewInfo finds an optional LanguageTextCache child,
 * OnSetViewLanguage localizes the view through it, and OnShow and OnClose toggle the object and
 * the InShow flag.
 */
using UnityEngine;
/// <summary>
/// UI基类
/// </summary>
public class UIBaseComponent : MonoBehaviour
{
    /// <summary>
    /// 是否展示
    /// </summary>
    public bool InShow { get; set; }
    private LanguageTextCache languageTextCache;

    /// <summary>
    /// 初始化方法
    /// </summary>
    public virtual void InitViewInfo()
    {
        // An override that skips the base call leaves the cache null, and OnSetViewLanguage then
        // does nothing.
        languageTextCache = transform.Find("LanguageTextCache")?.GetComponent<LanguageTextCache>();
    }

    public void OnSetViewLanguage(string viewName)
    {
        if (languageTextCache != null)
        {
            LanguageComponent.Instan.SetViewLanguage(viewName, languageTextCache);
        }
    }
    /// <summary>
    /// 显示UI
    /// </summary>
    public virtual void OnShow()
    {
        gameObject.SetActive(true);
        InShow = true;
    }


    /// <summary>
    /// 刷新
    /// </summary>
    public virtual void OnFresh() { }

    /// <summary>
    /// 关闭UI
    /// </summary>
    public virtual void OnClose()
    {
        gameObject.SetActive(false);
        // A closed panel is reparented under Game.Root.
        gameObject.transform.SetParent(Game.Root.transform);
        InShow = false;
    }
    /// <summary>
    /// 销毁UI
    /// </summary>
    public virtual void OnDestory() { }



}
