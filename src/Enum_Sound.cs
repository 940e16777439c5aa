/// <summary>
/// 弹窗音效Id
/// </summary>
public static class Enum_Sound
{
    /// <summary>
    /// 弹窗打开
    /// </summary>
    public const int Submit = 29;

    /// <summary>
    /// 按钮点击
    /// </summary>
    public const int Button = 18;

    /// <summary>
    /// 弹窗关闭
    /// </summary>
    public const int Close = 32;

    /// <summary>
    /// 领取金币
    /// </summary>
    public const int Coins = 24;
}
