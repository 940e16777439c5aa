/*
 * Keeps a static pool of hidden customer objects built from five prefab types. LoadPerson fills
 * the pool with one instance of each type. CreatePerson takes a random pooled instance, and builds
 * a new one of a random type first only when the pool is empty. ReturnPool resets an instance,
 * hides it and puts it under Game.Scene before adding it back. New instances from
 * LoadPersonByIndex always enter through ReturnPool, so every pooled object is reset and inactive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 顾客对象池
/// </summary>
public static class PersonPool
{
    /// <summary>
    /// 顾客预制体的种类数量 UI/Person/SkeletonGraphic1 ~ SkeletonGraphic5
    /// </summary>
    private const int personTypeCount = 5;

    /// <summary>
    /// 在池中等待使用的顾客
    /// </summary>
    private static List<PersonClient> poolList = new List<PersonClient>();

    /// <summary>
    /// 加载每种顾客各一个放入对象池
    /// </summary>
    public static void LoadPerson()
    {
        // Clearing drops the references only and destroys nothing, so calling this twice leaves
        // the first five objects in the scene and adds five more.
        poolList.Clear();
        for (int i = 0; i < personTypeCount; i++)
        {
            // Index i loads prefab SkeletonGraphic{i+1}, so i from 0 to 4 covers SkeletonGraphic1
            // to SkeletonGraphic5.
            ReturnPool(LoadPersonByIndex(i));
        }
    }

    /// <summary>
    /// 从对象池随机取出一个顾客 池中没有时新建一个
    /// </summary>
    public static PersonClient CreatePerson()
    {
        if (poolList.Count == 0)
        {
            // Integer Random.Range excludes the upper bound, so this picks a type from 0 to 4, and
            // the new instance is reset and hidden like any pooled one.
            ReturnPool(LoadPersonByIndex(Random.Range(0, personTypeCount)));
        }
        PersonClient person = poolList[Random.Range(0, poolList.Count)];
        // The object handed out is still inactive from ReturnPool, so the caller has to activate
        // it.
        poolList.Remove(person);
        return person;
    }

    /// <summary>
    /// 顾客离开后归还对象池
    /// </summary>
    public static void ReturnPool(PersonClient person)
    {
        if (person == null)
        {
            return;
        }
        person.OnReturPool();
        person.gameObject.SetActive(false);
        person.transform.SetParent(Game.Scene.transform);
        // The Contains check keeps a repeated return from listing the same customer twice, which
        // would let CreatePerson hand it out twice.
        if (!poolList.Contains(person))
        {
            poolList.Add(person);
        }
    }

    /// <summary>
    /// 加载指定种类的顾客 物体名为 SkeletonGraphic{N}(Clone)
    /// </summary>
    private static PersonClient LoadPersonByIndex(int index)
    {
        GameObject obj = LoadObjectHelper.LoadUIItemByType(string.Format("UI/Person/SkeletonGraphic{0}", index + 1), Vector3.zero, null, true);
        // 交互碰撞区是端菜的目标 (DropFoodItem 的 targetTag "Person")
        obj.transform.Find("CollisonAre").tag = "Person";
        PersonClient person = obj.GetComponent<PersonClient>();
        // Falls back to adding the component when the prefab does not carry one.
        if (person == null)
        {
            person = obj.AddComponent<PersonClient>();
        }
        return person;
    }
}
