using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 引导遮罩的事件穿透 只有点击在目标上时 点击事件穿透遮罩 其余位置被遮罩拦截
/// </summary>
public class EventPenetrateTool : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// 可以穿透的目标
    /// </summary>
    public Image Target;

    /// <summary>
    /// 遮罩是否接收该位置的射线 在目标上返回false 让点击穿透到目标
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Without a target the mask takes every click.
        if (Target == null)
        {
            return true;
        }
        return !RectTransformUtility.RectangleContainsScreenPoint(Target.rectTransform, sp, eventCamera);
    }
}
