/*
 * Base class for UI items the player drags. The event system calls the three drag handlers. Each
 * one projects the mouse position onto the item's plane in world space, and each does nothing
 * while the object is inactive. On begin-drag the item is tweened up to 1.1 scale, during the drag
 * it follows the pointer, and on release the point is stored in DropEndPos for subclasses to read.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 拖拽Item基类
/// </summary>
public class DropItemBase : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// 拖动物体
    /// </summary>
    public RectTransform rect { get; set; }

    /// <summary>
    /// 是否显示
    /// </summary>
    public bool InShow { get => gameObject.activeSelf; }

    /// <summary>
    /// 是否能拖拽
    /// </summary>
    public bool Show { set => gameObject.SetActive(value); }

    /// <summary>
    /// 拖动目标点
    /// </summary>
    public Vector3 DropEndPos { get; private set; }

    /// <summary>
    /// 食物放置锅炉的类型
    /// </summary>
    public int FootType { get; set; }

    /// <summary>
    /// 临时点
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// rect is cached before InitItemInfo, so subclass setup and the drag handlers can use it.
    /// </summary>
    public void Awake() {
        rect = transform.GetComponent<RectTransform>();
        InitItemInfo();
    }

    public virtual void InitItemInfo() {

    }

    public virtual void OnBeginDrag(PointerEventData eventData) {
        if (!InShow) return;

        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, Input.mousePosition, eventData.pressEventCamera, out pos)) {
            rect.transform.DOScale(Vector3.one * 1.1f, 0.15f);
        }
    }

    public virtual void OnDrag(PointerEventData eventData) {
        if (!InShow) return;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, Input.mousePosition, eventData.pressEventCamera, out pos)) {
            rect.position = pos;
        }
    }

    public virtual void OnEndDrag(PointerEventData eventData) {
        if (!InShow) return;
        // If the projection fails, DropEndPos keeps its value from the previous drag.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, Input.mousePosition, eventData.pressEventCamera, out pos)) {
            DropEndPos = pos;
        }
    }
}
