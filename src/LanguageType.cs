/// <summary>
/// 语言类型
/// </summary>
public enum LanguageType
{
    /// <summary>
    /// 中文
    /// </summary>
    Chinese = 0,

    /// <summary>
    /// 英文
    /// </summary>
    English = 1,
}
