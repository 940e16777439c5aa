/*
 * Picks items at random in proportion to their integer weights, making count independent draws, so
 * the same item can be picked more than once.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// 按权重随机的帮助类
/// </summary>
public static class WeightRandomHelper
{
    /// <summary>
    /// 按转盘各区域的权重 随机获取count个区域
    /// </summary>
    public static List<TurntableEulangleLimitInfo> RandomTurntableWithRotate(List<TurntableEulangleLimitInfo> items, int count)
    {
        List<TurntableEulangleLimitInfo> result = new List<TurntableEulangleLimitInfo>();
        int allWeight = 0;
        for (int i = 0; i < items.Count; i++)
        {
            allWeight += items[i].Weight;
        }
        for (int n = 0; n < count; n++)
        {
            // With weights 2, 3 and 5 the sum is 10. A draw of 4 is not below 2, so it becomes 2,
            // which is below 3, and the second item is picked.
            int randomWeight = Random.Range(0, allWeight);
            for (int i = 0; i < items.Count; i++)
            {
                // When the weights sum to 0, Random.Range(0, 0) returns 0 and no item passes this
                // check, so that draw adds nothing and the result comes back shorter than count.
                if (randomWeight < items[i].Weight)
                {
                    result.Add(items[i]);
                    break;
                }
                randomWeight -= items[i].Weight;
            }
        }
        return result;
    }
}
