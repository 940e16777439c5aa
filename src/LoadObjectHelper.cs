/*
 * Instantiates prefabs from Resources, either a single one by path or every prefab in a folder.
 * Each instance goes under the given parent, or under the Game.Scene root when no parent is given.
 * The instance's local transform is then reset and its active state is set.
 */
using UnityEngine;

/// <summary>
/// 动态加载指定的物体
/// </summary>
public class LoadObjectHelper
{
    /// <summary>
    /// 初始化加载指定的Prefab 
    /// </summary>
    /// <param name="uiitmetype">指定prefab相对路径</param>
    /// <param name="initpos">初始化位置</param>
    /// <param name="transParent">父节点</param>
    /// <returns>返回加载的物体</returns>
    public static GameObject LoadUIItemByType(string uiitmetype, Vector3 initpos, Transform transParent = null, bool isShow = true)
    {
        // The path is relative to a Resources folder. A missing asset reaches the throw below
        // instead of being returned as null.
        GameObject obj = Resources.Load<GameObject>(uiitmetype);
        if (obj != null)
        {
            if (transParent != null)
            {
                obj = GameObject.Instantiate(obj, transParent);
            }
            else
            {
                obj = GameObject.Instantiate(obj, Game.Scene.transform);
            }
            // Instantiate with a parent keeps the prefab's own local values, so they are
            // overwritten here with the given position, zero rotation and unit scale.
            obj.transform.localPosition = initpos;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(isShow);
        }
        else
        {
            throw new System.Exception("没有加载到指定的GameObject  Url: " + uiitmetype);
        }
        return obj;
    }

    /// <summary>
    /// 加载资源文件夹里的所有物体到 初始化位置下
    /// </summary>
    /// <param name="directoryName">相对路径</param>
    /// <param name="initpos">初始化位置</param>
    /// <param name="size">物体大小</param>
    /// <param name="parent">父节点 默认直接放在Scene节点下面</param>
    /// <param name="ishow">默认是否显示</param>
    /// <returns>返回指定目录下的GameObject集合 这里受prefab内层级结构影响 如果 Prefab内嵌了五层目录 那么它只会加载最里层的那一级目录下的物体 （Unity unknownError）</returns>
    public static GameObject[] LoadItemByDirectory(string directoryName, Vector3 initpos, float size = 1, Transform parent = null, bool ishow = false)
    {
        // A missing or empty folder yields an empty array, so unlike the single loader this method
        // never throws for a bad path.
        GameObject[] gos = Resources.LoadAll<GameObject>(directoryName);
        for (int i = 0; i < gos.Length; i++)
        {
            GameObject go = default;
            if (parent == null)
            {
                go = GameObject.Instantiate<GameObject>(gos[i], Game.Scene.transform);
            }
            else
            {
                go = GameObject.Instantiate<GameObject>(gos[i], parent);
            }

            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localPosition = initpos;
            go.transform.localScale = Vector3.one * size;
            go.SetActive(ishow);
            // The array's prefab references are replaced by their instances, so the returned array
            // holds scene objects. The size argument scales all three axes equally.
            gos[i] = go;
        }
        return gos;
    }
}
