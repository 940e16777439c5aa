/// <summary>
/// 音效Id
/// </summary>
public static class AudioType
{
    /// <summary>
    /// 按钮点击
    /// </summary>
    public const int BtnClick = 18;
}
