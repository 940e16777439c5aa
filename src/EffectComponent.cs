/*
 * Shows particle effects taken from GameObjectPool under a parent and hands them back to the pool.
 * ShowEffect places an instance at the parent's origin with a z offset and scale. When none of its
 * particle systems loops, it starts a timer that returns the instance to the pool and then runs
 * the callback; looping effects stay up until the caller hides or pools them. ShowEffect_ByDic and
 * ShowEffect_ByList cache shown effects per type, so a repeat call under the same parent
 * re-activates the cached object. The HidleEffect and InputPool overloads hide or release those
 * caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EffectComponent : MonoBehaviour
{
    ParticleSystem[] particleSystems;

    private bool isfinsh;

    private bool isLoop;

    /// <summary>
    ///  简单的特效显示
    /// </summary>
    /// <param name="effectType">特效Name</param>
    /// <param name="parnet">插入到指定的父节点</param>
    /// <param name="lifetime">特效显示的时间</param>
    /// <param name="complete">当特效播放完毕后，需要增加的自定义操作</param>
    /// <param name="size">特效显示的大小</param>
    public GameObject ShowEffect(string effectType, Transform parnet, float lifetime = 0.5f, Action complete = null, float size = 1, float offsetz = -50, bool _isPlaySound = true)
    {
        GameObject effect = GameObjectPool.GetNewGameObject(effectType);

        // When the pool yields nothing, the callback still runs at once and null is returned, so
        // code waiting on completion still proceeds.
        if (effect == null)
        {
            if (complete != null)
            {
                complete();
            }
            return null;
        }
        // 设置特效的父节点
        effect.transform.SetParent(parnet);
        Vector3 pos = Vector3.zero;
        pos.z = offsetz;
        effect.transform.localPosition = pos;
        effect.transform.localScale = Vector3.one * size;
        effect.SetActive(true);
        isLoop = false;
        particleSystems = effect.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in particleSystems)
        {
            // A single looping system marks the whole effect as looping. In that case no timer
            // starts, no sound plays, and ShowEffect never calls complete.
            if (item.main.loop)
            {
                isLoop = true;
                break;
            }
        }

        if (!isLoop)
        {
            // The sound plays only for this one effect name and only when _isPlaySound is set;
            // GoldControlComponent passes false to skip it.
            if (_isPlaySound && effectType == "Effect/effect_star")
            {
                SoundSystem.PlaySound(15);
            }

            StartCoroutine(JuageParticleSystemLifeTime(lifetime, effect, complete));
        }

        return effect;
    }

    IEnumerator JuageParticleSystemLifeTime(float lifetime, GameObject obj, Action complete)
    {
        // After lifetime seconds the effect is pooled even if particles are still emitting, and
        // only then does the callback run.
        yield return new WaitForSeconds(lifetime);
        GameObjectPool.InputPool(obj);
        complete?.Invoke();
    }


    /// <summary>
    ///  显示特效： 基于Dic
    /// </summary>
    /// <param name="effectDic"></param>
    /// <param name="effectType"></param>
    /// <param name="parent"></param>
    /// <param name="size"></param>
    /// <param name="lifetimer"></param>
    /// <param name="complete"></param>
    public GameObject ShowEffect_ByDic(Dictionary<string, GameObject> effectDic, string effectType, Transform parent, float size = 1, float lifetimer = 2, Action complete = null)
    {
        if (effectDic == null)
        {
            throw new Exception("显示特效集合为空");
        }
        GameObject result = null;
        // A cached entry is reused only while it sits under the same parent. Reuse only
        // re-activates the object: no timer starts and complete is not called. Otherwise a fresh
        // effect replaces the dictionary entry.
        if (effectDic.ContainsKey(effectType) && effectDic[effectType].transform.parent == parent)
        {
            result = effectDic[effectType];
            result.SetActive(true);
        }
        else
        {
            result = ShowEffect(effectType, parent, lifetimer, complete, size);
            effectDic[effectType] = result;
        }
        return result;
    }

    /// <summary>
    /// 显示特效:  基于List
    /// </summary>
    /// <param name="effects"></param>
    /// <param name="effectType"></param>
    /// <param name="parent"></param>
    /// <param name="size"></param>
    /// <param name="lifetimer"></param>
    /// <param name="complete"></param>
    public GameObject ShowEffect_ByList(List<GameObject> effects, string effectType, Transform parent, float size = 1, float lifetimer = 2, Action complete = null)
    {
        if (effects == null)
        {
            throw new Exception("显示特效集合为空");
        }
        GameObject effect;
        if (effects.Count == 0)
        {
            effect = ShowEffect(effectType, parent, lifetimer, complete, size);
            effects.Add(effect);
        }
        else
        {
            // The lookup is by name and returns the first instance of this type. If that instance
            // sits under another parent, a new one is appended, so the list can hold several of
            // the same type.
            int index = JudgeEffectListTool(effects, effectType);
            if (index == -1 || effects[index].transform.parent != parent)
            {
                effect = ShowEffect(effectType, parent, lifetimer, complete, size);
                effects.Add(effect);
            }
            else
            {
                effect = effects[index];
                effect.SetActive(true);
            }
        }
        return effect;
    }

    /// <summary>
    /// 隐藏之前显示的特效
    /// </summary>
    /// <param name="effectType"></param>
    public void HidleEffect(Dictionary<string, GameObject> effectDic, string effectType)
    {
        if (effectDic == null)
        {
            throw new Exception("隐藏特效集合为空");
        }
        // A missing type is only logged, while a null collection throws.
        if (!effectDic.ContainsKey(effectType))
        {
            Log.LogErr("隐藏特效,集合中不包含指定的特效类型;   " + effectType);
            return;
        }
        effectDic[effectType].SetActive(false);
    }

    /// <summary>
    /// 隐藏之前显示的特效:基于List
    /// </summary>
    /// <param name="effectType"></param>
    public void HidleEffect(List<GameObject> effects, string effectType)
    {
        if (effects == null)
        {
            throw new Exception("隐藏特效集合为空");
        }
        int index = JudgeEffectListTool(effects, effectType);
        if (index == -1)
        {
            Log.LogErr("隐藏特效,集合中不包含指定的特效类型;   " + effectType);
            return;
        }
        effects[index].SetActive(false);
    }


    /// <summary>
    /// 将特效放入对象池
    /// </summary>
    /// <param name="effect"></param>
    public void InputPool(GameObject effect)
    {
        GameObjectPool.InputPool(effect);
    }

    /// <summary>
    ///  将列队中的特效放入集合
    /// </summary>
    public void InputPool(List<GameObject> effects)
    {
        // The list is cleared after pooling so its entries are not shown again once the pool holds
        // them.
        GameObjectPool.InputPool(effects);
        effects.Clear();
    }

    GameObject[] values;
    /// <summary>
    /// 将字典中的特效放入集合
    /// </summary>
    /// <param name="effectDic"></param>
    public void InputPool(Dictionary<string, GameObject> effectDic)
    {
        // Values are copied to an array first, and the dictionary is cleared only after every
        // value has been pooled.
        values = effectDic.Values.ToArray();

        for (int i = 0; i < values.Length; i++)
        {
            GameObjectPool.InputPool(values[i]);
        }
        effectDic.Clear();
    }


    /// <summary>
    ///  判断当前的特效列队中是否存储的有指定的特效
    ///  -1: 不存在指定的特效；  n:在特效列队中的下标
    /// </summary>
    /// <param name="effects"></param>
    /// <param name="effectType"></param>
    /// <returns></returns>
    int JudgeEffectListTool(List<GameObject> effects, string effectType)
    {
        int result = -1;
        for (int i = 0; i < effects.Count; i++)
        {
            // Matches an object whose name is effectType followed by "(Clone)", the suffix
            // Instantiate adds. With effectType "Effect/effect_star", the compared name is
            // "Effect/effect_star(Clone)". The first match wins.
            if (effects[i].name == (effectType + "(Clone)"))
            {
                return result = i;
            }
        }
        return result;
    }

}
