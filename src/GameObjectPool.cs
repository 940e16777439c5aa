/*
 * Pools UI objects by their load-type string. GetNewGameObject reuses an instance that is inactive
 * and parented directly under Game.Scene, or loads a new one through LoadObjectHelper and records
 * it. InputPool deactivates objects and reparents them under Game.Scene, which is what makes them
 * reusable. Objects are never removed from the lists. tempGameObjectList and tempObj are shared
 * scratch fields.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用物体对象池
/// </summary>
public static class GameObjectPool {
    /// <summary>
    /// 对象池
    /// </summary>
    private static Dictionary<string, List<GameObject>> objPool = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 临时对象
    /// </summary>
    private static List<GameObject> tempGameObjectList;
    /// <summary>
    /// 临时对象
    /// </summary>
    private static GameObject tempObj;

    public static GameObject GetNewGameObject(string gameObjectType) {
        // On the first request for a type, a list is created holding the newly loaded object,
        // which is returned to the caller as in use.
        if (!objPool.ContainsKey(gameObjectType)) {
            var objs = new List<GameObject>();
            var obj = LoadObjectHelper.LoadUIItemByType(gameObjectType, Vector3.zero, null, false);
            objs.Add(obj);
            objPool.Add(gameObjectType, objs);
            return obj;
        }

        tempGameObjectList = objPool[gameObjectType];
        return GetCanUseGameobject(gameObjectType, tempGameObjectList);
    }

    /// <summary>
    /// 返回对象池
    /// </summary>
    /// <param name="obj"></param>
    public static void InputPool(GameObject obj) {
        if (obj == null) {
            Log.LogErr($"返回对象池是Obj为空..........");
            return;
        }
        // Returning an object does not add it to any list; an object that was never obtained
        // through GetNewGameObject is not tracked.
        obj.gameObject.SetActive(false);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.SetParent(Game.Scene.transform);
    }

    /// <summary>
    /// 返回对象池
    /// </summary>
    /// <param name="objs"></param>
    public static void InputPool(List<GameObject> objs) {
        if (objs == null) {
            Log.LogErr($"返回对象池是Obj为空..........");
            return;
        }

        for (int i = 0; i < objs.Count; i++) {
            objs[i].gameObject.SetActive(false);
            objs[i].transform.SetParent(Game.Scene.transform);
            objs[i].transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// The loop does not break, so the last idle match wins. Example: for [A idle, B active, C
    /// idle], C is returned.
    /// </summary>
    private static GameObject GetCanUseGameobject(string objType, List<GameObject> objList) {
        var isCreate = true;
        tempObj = null;
        for (int i = 0; i < objList.Count; i++) {
            if (!objList[i].gameObject.activeSelf && objList[i].transform.parent == Game.Scene.transform) {
                isCreate = false;
                tempObj = objList[i].gameObject;
            }
        }

        // A new instance is loaded and appended only when no object in the list is idle.
        if (isCreate) {
            tempObj = LoadObjectHelper.LoadUIItemByType(objType, Vector3.zero, null, false);
            objList.Add(tempObj);
        }

        return tempObj;
    }
}
