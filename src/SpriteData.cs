/*
 * Holds the sprites of an atlas prefab and serves them in two ways. By name, it falls back to
 * Resources and caches what it loads. In turn, it cycles through the list with a private cursor.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图集 挂在图集Prefab上 保存图集内的所有精灵
/// </summary>
public class SpriteData : MonoBehaviour
{
    /// <summary>
    /// 图集内的精灵
    /// </summary>
    public List<Sprite> Sprites = new List<Sprite>();

    /// <summary>
    /// 当前播放到的精灵序号
    /// </summary>
    private int spriteIndex = -1;

    /// <summary>
    /// 根据精灵名字得到图集内的精灵 图集内没有时从资源目录加载并存入图集
    /// </summary>
    public Sprite GetSprite(string spriteName)
    {
        for (int i = 0; i < Sprites.Count; i++)
        {
            // Null entries are skipped, so an empty slot in the list does not throw.
            if (Sprites[i] != null && Sprites[i].name == spriteName)
            {
                return Sprites[i];
            }
        }
        // The name is used as a Resources path. Only a sprite that is found gets cached, so a name
        // that fails is looked up again on every call and returns null each time.
        Sprite sprite = Resources.Load<Sprite>(spriteName);
        if (sprite != null)
        {
            Sprites.Add(sprite);
        }
        return sprite;
    }

    /// <summary>
    /// 依次循环得到图集内的精灵 (Loading动画)
    /// </summary>
    public Sprite GetSpeiteByIndex()
    {
        if (Sprites.Count == 0)
        {
            return null;
        }
        // The cursor starts at -1, so the first call returns index 0. With 3 sprites, calls return
        // 0, 1, 2, 0 and so on.
        spriteIndex = (spriteIndex + 1) % Sprites.Count;
        return Sprites[spriteIndex];
    }
}
