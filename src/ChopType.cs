/// <summary>
/// None is 0, so a default or unset ChopType reads as None.
/// </summary>
public enum ChopType
{
    /// <summary>
    /// 无
    /// </summary>
    None = 0,

    /// <summary>
    /// 水平点击3下
    /// </summary>
    Horizontal = 1,

    /// <summary>
    /// 垂直点击4下
    /// </summary>
    Vertical = 2,
}
