/// <summary>
/// 限时道具状态
/// </summary>
public enum FreeItemState
{
    /// <summary>
    /// 可视频
    /// </summary>
    CanPlayerVideo = 1,

    /// <summary>
    /// 发视频后点击按钮 开始倒计时
    /// </summary>
    DownTimer = 2,

    /// <summary>
    /// 计时结束，可以领取
    /// </summary>
    CanRecive = 3,

    /// <summary>
    /// 领取完道具失效 (转动转盘)
    /// </summary>
    HadRecive = 4,
}
