/*
 * Hands out Unix timestamps in seconds through callbacks, and works out the next local midnight
 * after a given timestamp.
 */
using System;

/// <summary>
/// 获取设备时间的帮助类 时间戳单位为秒
/// </summary>
public static class SystemTimeHelper
{
    /// <summary>
    /// 获取设备当前的时间戳
    /// </summary>
    public static void GetTimerStamp(Action<long> complete)
    {
        // The callback runs synchronously with the current UTC seconds, and a null callback is
        // ignored.
        complete?.Invoke(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
    }

    /// <summary>
    /// 获取当前时间之后的下一个零点时间戳
    /// </summary>
    public static void GetNow_ZeroTimerStamp(Action<long> complete)
    {
        GetTimerStamp(timer =>
        {
            complete?.Invoke(GetDay_ZeroTimerSpan(timer));
        });
    }

    /// <summary>
    /// 获取指定时间戳之后的下一个零点时间戳
    /// </summary>
    public static long GetDay_ZeroTimerSpan(long timerStamp)
    {
        // The timestamp is converted to device local time before the date is taken, so 23:30 local
        // time gives 00:00 of the next local day. Exactly midnight also moves on to the following
        // day.
        DateTime day = DateTimeOffset.FromUnixTimeSeconds(timerStamp).LocalDateTime.Date;
        // day keeps Kind Local, so this constructor applies the local offset in force at that
        // midnight.
        return new DateTimeOffset(day.AddDays(1)).ToUnixTimeSeconds();
    }
}
