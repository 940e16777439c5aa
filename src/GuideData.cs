/*
 * Serializable guide-prompt row: an id together with view and follow text.
 */
using UnityEngine;
/// <summary>
/// 引导提示配置
/// </summary>
[System.Serializable]
public class GuideData
{
    public int Id;
    public string View;
    public string Follow;
}
