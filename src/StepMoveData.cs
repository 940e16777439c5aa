/*
 * Serializable row giving a move name and an icon for each id.
 */
using UnityEngine;
using System;

/// <summary>
/// Sprite食物Logo数据
/// </summary>
[System.Serializable]
public class StepMoveData
{
    public int Id;
    public string MoveName;
    public string Icon;
}
