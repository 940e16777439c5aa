using UnityEngine;

/// <summary>
/// 菜品Logo和动画数据
/// </summary>
[System.Serializable]
public class FoodItemData
{
    /// <summary>
    /// Public fields are what Unity serializes, so renaming one drops stored values.
    /// </summary>
    public int Id;
    public string FoodName;
    public string Icon;

    public string Icon_EN;
    //特效聚集在指定流程 完成之后播放一遍
    public string effect;

}
