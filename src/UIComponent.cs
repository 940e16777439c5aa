/*
 * Creates, caches, places and shows UI views keyed by strings of the form file&view&layer. Awake
 * registers every key from UIType.AllView with no object attached. The first Show of a key loads
 * the prefab UI/file/view from Resources, adds the view script T and caches the instance. Every
 * Show then parents the view under the scene object named by the layer part, applies the language
 * and runs the show hooks. UIData parses the key, and uidatas keeps that parsed data per key for
 * later Show calls. Close only calls the view's OnClose, so the instance stays cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// UI 组件
/// </summary>
public class UIComponent : MonoBehaviour
{
    /// <summary>
    /// 缓存所有UI界面集合 key: uistring格式 value：uitype
    /// </summary>
    private readonly Dictionary<string, GameObject> allView = new Dictionary<string, GameObject>();

    /// <summary>
    /// 缓存UI 数据
    /// </summary>
    private readonly Dictionary<string, UIData> uidatas = new Dictionary<string, UIData>();

    /// <summary>
    /// 初始化ui组件
    /// </summary>
    public void Awake()
    {
        // Show, ShowAsync and Get accept only keys registered here. Add would throw if
        // UIType.AllView held a duplicate.
        for (int i = 0; i < UIType.AllView.Length; i++)
        {
            allView.Add(UIType.AllView[i], null);
        }
    }

    /// <summary>
    /// 显示ui
    /// </summary>
    /// <param name="uitype">uistring格式：filename view laye</param>
    /// <returns>返回指定GameObject 对象</returns>
    public GameObject Show<T>(string uitype) where T : UIBaseComponent
    {
        if (string.IsNullOrEmpty(uitype))
        {
            throw new Exception("UI界面为空");
        }
        if (allView.TryGetValue(uitype, out GameObject go))
        {
            // A null cache entry means the view was never created. After this block runs once, the
            // same instance is reused on every later Show.
            if (go == null)
            {
                GameObject view = CreateView(uitype);
                if (view != null)
                {
                    T t = view.AddComponent<T>();
                    t.InitViewInfo();
                }
                allView[uitype] = view;
                go = allView[uitype];
            }
            //设置点击layer
            SetViewLayerAndPostion(go, GameObject.Find(uidatas[uitype].Laye).transform);
            //确保能获取到界面脚本
            UIBaseComponent baseUI = go.GetComponent<UIBaseComponent>();

            //设置当前界面的语言
            baseUI.OnSetViewLanguage(uidatas[uitype].ViewName);

            // A view that is already visible is only refreshed. A hidden view gets OnShow first,
            // so OnFresh runs on every Show.
            if (baseUI.InShow)
            {
                baseUI.OnFresh();
            }
            else
            {
                baseUI.OnShow();
                baseUI.OnFresh();
            }
            return go;
        }
        else
        {
            throw new Exception("不包含指定的ui类型");
        }
    }

    /// <summary>
    /// 异步加载UI界面
    /// </summary>
    public void ShowAsync<T>(string uitype) where T : UIBaseComponent
    {
        if (string.IsNullOrEmpty(uitype))
        {
            throw new Exception("UI界面为空");
        }
        if (allView.TryGetValue(uitype, out GameObject go))
        {
            if (go == null)
            {
                // CreateViewAsync has the instance ready within this call, so the steps that
                // follow match Show. This method returns nothing; Get(uitype) gives the view
                // afterwards.
                GameObject view = CreateViewAsync(uitype);
                if (view != null)
                {
                    T t = view.AddComponent<T>();
                    t.InitViewInfo();
                }
                allView[uitype] = view;
                go = allView[uitype];
            }
            //设置点击layer
            SetViewLayerAndPostion(go, GameObject.Find(uidatas[uitype].Laye).transform);
            //确保能获取到界面脚本
            UIBaseComponent baseUI = go.GetComponent<UIBaseComponent>();

            //设置当前界面的语言
            baseUI.OnSetViewLanguage(uidatas[uitype].ViewName);

            if (baseUI.InShow)
            {
                baseUI.OnFresh();
            }
            else
            {
                baseUI.OnShow();
                baseUI.OnFresh();
            }

            return;
        }
        throw new Exception("不包含指定的ui类型");
    }


    /// <summary>
    /// 创建view主要是判断指定的界面的父节点 如果指定的了 则在父物体为该节点的保证下创建 如果没有则直接创建
    /// </summary>
    /// <param name="uitype">uistring格式：filename view laye </param>
    /// <returns>返回创建以后gameobject</returns>
    private GameObject CreateView(string uitype)
    {
        // For example, "Main&MainView&Canvas" loads the Resources path UI/Main/MainView. The
        // parsed data is stored only when the file part is non-empty.
        UIData uidata = new UIData(uitype);
        GameObject go = null;
        if (!uidata.NullData)
        {
            uidatas[uitype] = uidata;
            go = Resources.Load<GameObject>(uidata.HeadName + "/" + uidata.FileName + "/" + uidata.ViewName);
            go = GameObject.Instantiate(go);
            // Only the root object is put on the UI layer; its children keep their own layers.
            go.layer = LayerMask.NameToLayer("UI");
        }
        return go;
    }

    /// <summary>
    /// 创建异步加载UI界面
    /// </summary>
    /// <param name="uitype">uistring格式：filename view laye</param>
    /// <returns></returns>
    private GameObject CreateViewAsync(string uitype)
    {
        UIData uidata = new UIData(uitype);
        GameObject go = null;
        if (!uidata.NullData)
        {
            uidatas[uitype] = uidata;
            var request = Resources.LoadAsync<GameObject>(uidata.HeadName + "/" + uidata.FileName + "/" + uidata.ViewName);
            // Reading request.asset right away makes Unity finish the load during this call, so at
            // this point the result is known to be either a prefab or null.
            if (request.asset != null)
            {
                go = request.asset as GameObject;
                go = GameObject.Instantiate(go);
                go.layer = LayerMask.NameToLayer("UI");
            }
        }
        return go;
    }

    /// <summary>
    /// 设置view层级以及相关设置
    /// </summary>
    /// <param name="view">指定view</param>
    /// <param name="parnet">指定view父节点</param>
    private void SetViewLayerAndPostion(GameObject view, Transform parnet)
    {
        // SetParent keeps the world position by default, and the scale is then reset to one.
        view.transform.SetParent(parnet);
        view.transform.localScale = Vector3.one;

        RectTransform rect = view.GetComponent<RectTransform>();
        if (rect != null)
        {
            // Zero offsets put the rect's edges on its anchors, so with stretched anchors the view
            // fills the layer object.
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
        }
    }

    /// <summary>
    /// 返回指定的gameobject
    /// </summary>
    public GameObject Get(string uitype)
    {
        // A registered key whose view was never shown returns null, while an unregistered key
        // throws.
        if (allView.TryGetValue(uitype, out GameObject go))
        {
            return go;
        }
        throw new Exception("获取指定的ui类型不存在： " + uitype);
    }
    /// <summary>
    /// 返回所有的gameobject 集合
    /// </summary>
    public List<GameObject> GetAll()
    {
        // The list includes null entries for views that have not been created yet.
        return allView.Values.ToList();
    }

    /// <summary>
    /// 关闭指定的ui
    /// </summary>
    public void Close(string uitype, bool isCloseBtnClick = false)
    {
        // Unknown keys, uncreated views and objects without a UIBaseComponent are all ignored. A
        // closed view stays in allView and is reused by the next Show.
        if (!allView.TryGetValue(uitype, out GameObject go))
        {
            return;
        }
        if (go == null)
        {
            return;
        }

        UIBaseComponent baseUI = go.GetComponent<UIBaseComponent>();
        if (baseUI == null)
        {
            return;
        }
        baseUI.OnClose();
    }
}

/// <summary>
/// UI数据 用于动态加载指定的ui
/// </summary>
public class UIData
{
    /// <summary>
    /// 预制体所在父级文件夹
    /// </summary>
    public string HeadName = "UI";

    /// <summary>
    /// 预制对应的文件名
    /// </summary>
    public string FileName { get; set; }

    /// <summary>
    /// 预制体所在的view 名称
    /// </summary>
    public string ViewName { get; set; }

    /// <summary>
    /// 挂载父节点
    /// </summary>
    public string Laye { get; set; }

    /// <summary>
    /// 判断数据是否真实
    /// </summary>
    public bool NullData { get { return string.IsNullOrEmpty(FileName); } }

    /// <summary>
    /// 装载ui数据
    /// </summary>
    public UIData(string uitype)
    {
        // The key is split on '&': "Main&MainView&Canvas" gives file Main, view MainView and layer
        // Canvas. A wrong part count only logs an error. With fewer than three parts the indexing
        // below throws, and any parts past the third are ignored.
        string[] split = uitype.Split('&');
        if (split.Length != 3)
        {
            Debug.LogError("UI界面指定格式错误.....");
        }
        FileName = split[0];
        ViewName = split[1];
        Laye = split[2];
    }
}
