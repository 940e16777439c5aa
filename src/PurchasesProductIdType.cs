/// <summary>
/// 内购商品Id
/// </summary>
public enum PurchasesProductIdType
{
    /// <summary>
    /// Google Play 订阅
    /// </summary>
    GooglePlaySubScription = 4,
}
