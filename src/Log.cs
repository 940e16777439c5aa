using UnityEngine;

/// <summary>
/// 日志输出的帮助类
/// </summary>
public static class Log
{
    /// <summary>
    /// 输出错误日志
    /// </summary>
    public static void LogErr(object message)
    {
        // All output goes out at error level, including informational messages from callers.
        Debug.LogError(message);
    }

    /// <summary>
    /// 输出带颜色的信息日志
    /// </summary>
    public static void LogColorInfo(string message)
    {
        Debug.Log(string.Format("<color=#00ff00>{0}</color>", message));
    }
}
