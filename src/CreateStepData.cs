/*
 * Builds a StepData with only the food id and the two picture ids set; every other field keeps its
 * default.
 */
using UnityEngine;

/// <summary>
/// 勺盖数据属性扩展
/// </summary>
public static class CreateStepData
{
    public static StepData Create(int StepFoodId, int creatPic, int AfterPic)
    {
        return new StepData
        {
            StepFoodId = StepFoodId,
            CreatePic = creatPic,
            AfterPic = AfterPic
        };
    }
}
