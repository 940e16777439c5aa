/*
 * While IsShowTrail is on and the primary button is held, moves this object each frame to the
 * pointer's world position. IsShowTrail also shows or hides the object.
 */
using UnityEngine;

/// <summary>
/// 切菜时跟随手指划动的拖尾
/// </summary>
public class TrailingTool : MonoBehaviour
{
    private bool isShowTrail;

    /// <summary>
    /// 是否显示拖尾
    /// </summary>
    public bool IsShowTrail
    {
        get { return isShowTrail; }
        set
        {
            isShowTrail = value;
            // Setting false deactivates the object, which also stops Update from running.
            gameObject.SetActive(value);
        }
    }

    public void Update()
    {
        if (!isShowTrail || !Input.GetMouseButton(0))
        {
            return;
        }
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The object keeps its own depth, so only x and y follow the pointer.
        pos.z = transform.position.z;
        transform.position = pos;
    }
}
