/// <summary>
///  平台相关类型
/// </summary>
public  enum PlatformType
{
    /// <summary>
    /// 未知
    /// </summary>
    NON = 1,

    /// <summary>
    /// 编辑器模式
    /// </summary>
    EDITOR = 2,

    /// <summary>
    /// ios平台
    /// </summary>
    IOS = 3,

    /// <summary>
    /// android平台
    /// </summary>
    ANDROID = 4,
}
