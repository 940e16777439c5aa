/// <summary>
/// 商城与订阅界面共用的枚举
/// </summary>
public static class MyEnum
{
    /// <summary>
    /// 签到天数
    /// </summary>
    public enum SignType
    {
        /// <summary>
        /// 签满七天
        /// </summary>
        SevenDay = 7,
    }

    /// <summary>
    /// 音效类型
    /// </summary>
    public enum SoundType
    {
        /// <summary>
        /// UI按钮点击音效
        /// </summary>
        UI = 18,
    }
}
