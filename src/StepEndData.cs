/*
 * Serializable end-step row; EndSprite fetches the sprite for EndId from the global sprite
 * component on every read.
 */
using UnityEngine;
/// <summary>
/// 菜品结束Item Logo数据
/// </summary>
[System.Serializable]
public class StepEndData
{
    public int Id;
    public int MenuId;

    public int EndId;
    public Sprite EndSprite { get { return SpriteAssestComponent.Instan.GetChopFoodItemSprite(EndId); } }
}
