/*
 * Serializable text row: a view name, a text object name, and Chinese and English strings.
 */
using UnityEngine;
/// <summary>
/// 语言数据
/// </summary>
[System.Serializable]
public class LanguageData
{
    public int Id;
    public string ViewName;
    public string TextGameObjName;
    public string CN;
    public string EN;
}
