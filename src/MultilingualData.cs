/*
 * Serializable text row holding the Chinese and English strings for one id.
 */
using UnityEngine;

/// <summary>
/// 中英文切换文字
/// </summary>
[System.Serializable]
public class MultilingualData
{
    public int Id;
    public string CN;
    public string EN;
}
