/// <summary>
/// Values start at 1, so a default SubscriptionState of 0 matches no named state.
/// </summary>
public enum SubscriptionState
{
    /// <summary>
    /// 未试用状态
    /// </summary>
    NotTrial = 1,

    /// <summary>
    /// 试用中
    /// </summary>
    OnTrial = 2,

    /// <summary>
    /// 非订阅状态
    /// </summary>
    NotSubscription = 3,

    /// <summary>
    /// 订阅ing
    /// </summary>
    OnSubscription = 4,
}
