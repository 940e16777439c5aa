/// <summary>
/// 签到列表项状态
/// </summary>
public enum SignType
{

    /// <summary>
    /// 未达成状态 天气图达标 按钮天气图没有显示的时候
    /// </summary>
    NotAchieve = 1,

    /// <summary>
    /// 可领取状态 天气图达标  按钮天气图显示的时候
    /// </summary>
    Achieve = 2,

    /// <summary>
    /// 已签到 奖励图显示
    /// </summary>
    Signed = 3,
}
