/*
 * Classifies swipes from the primary mouse button. LateUpdate records pos_Down on the first frame
 * the button is held and clears isPress on release, and it stores the pointer position every frame
 * in pos_LastFrame. The query methods compare moveOffset, the offset from pos_Down, against
 * minMoveDistance on each axis. Because this runs in LateUpdate, queries made in Update compare
 * against the previous frame's position. instan holds whichever instance ran Awake last.
 */
using UnityEngine;

/// <summary>
/// 屏幕手势工具 每帧读取鼠标(手指)的位置 判断按下后的滑动方向
/// </summary>
public class GesturesTool : MonoBehaviour
{
    public static GesturesTool instan;

    /// <summary>
    /// 判定为滑动的最小距离
    /// </summary>
    private const float minMoveDistance = 30f;

    /// <summary>
    /// 按下时的位置
    /// </summary>
    private Vector3 pos_Down;

    /// <summary>
    /// 上一帧的位置
    /// </summary>
    private Vector3 pos_LastFrame;

    /// <summary>
    /// 是否处于按下状态（已记录按下位置）
    /// </summary>
    private bool isPress;

    /// <summary>
    /// 按下后的滑动距离 未按下时为0
    /// </summary>
    private Vector3 moveOffset
    {
        get
        {
            if (isPress && Input.GetMouseButton(0))
            {
                // On the first frame of a press, isPress is still false until LateUpdate runs, so
                // a query made in Update gets zero.
                return Input.mousePosition - pos_Down;
            }
            return Vector3.zero;
        }
    }

    public void Awake()
    {
        instan = this;
    }

    public void LateUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            if (!isPress)
            {
                isPress = true;
                pos_Down = Input.mousePosition;
            }
        }
        else
        {
            isPress = false;
        }
        pos_LastFrame = Input.mousePosition;
    }

    /// <summary>
    /// 按下状态下 鼠标这一帧是否移动了
    /// </summary>
    public bool MouseIsMove()
    {
        return Input.GetMouseButton(0) && Input.mousePosition != pos_LastFrame;
    }

    /// <summary>
    /// 是否水平滑动
    /// </summary>
    public bool MoveHorizontal()
    {
        Vector3 offset = moveOffset;
        // An offset of (40, 25) counts as horizontal, since 40 ≥ 30 and 40 > 25. (20, 10) is too
        // short for either axis. (35, 35) is neither, because ties fail the strict comparison.
        return Mathf.Abs(offset.x) >= minMoveDistance && Mathf.Abs(offset.x) > Mathf.Abs(offset.y);
    }

    /// <summary>
    /// 是否垂直滑动
    /// </summary>
    public bool MoveVertical()
    {
        Vector3 offset = moveOffset;
        return Mathf.Abs(offset.y) >= minMoveDistance && Mathf.Abs(offset.y) > Mathf.Abs(offset.x);
    }

    /// <summary>
    /// 水平滑动方向 1:从左往右 2:从右往左 0:没有水平滑动
    /// </summary>
    public int LeftToRight()
    {
        if (!MoveHorizontal())
        {
            return 0;
        }
        // moveOffset is read again here. Within the same frame it returns the value just checked,
        // so a positive x gives 1 and a negative x gives 2.
        return moveOffset.x > 0 ? 1 : 2;
    }

    /// <summary>
    /// 是否从下往上滑动 1:从下往上 0:没有
    /// </summary>
    public int ButtomToTop()
    {
        if (MoveVertical() && moveOffset.y > 0)
        {
            return 1;
        }
        return 0;
    }
}
