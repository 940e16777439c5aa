/*
 * Flies one pooled food image from a start point through a midpoint to an end point while growing
 * it from nothing. It then fires Event_MoveTargetPos and hands itself back to GameObjectPool.
 * SetData drives it all and relies on Awake having cached the Image first.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class BlendStirMoveFoodItem : MonoBehaviour
{
    Image img_Self;
    bool canMove;
    Vector3 pos_WayMid, pos_WayEnd;
    /// <summary>
    /// 移动到目标的回调
    /// </summary>
    public Action Event_MoveTargetPos { get; set; }



    Sprite sprite_Init;
    Sequence move_Tween;

    void Awake()
    {
        img_Self = GetComponent<Image>();
        // Kept so SetData can fall back to the prefab's own sprite when handed null.
        sprite_Init = img_Self.sprite;
    }
    public void SetData(Sprite sprite, Transform parnet, Vector3 pos_init, Vector3 pos_mid, Vector3 pos_end)
    {
        canMove = false;
        if (sprite != null)
        {
            img_Self.sprite = sprite;
        }
        else
        {
            img_Self.sprite = sprite_Init;
        }
        pos_WayMid = pos_mid;
        pos_WayEnd = pos_end;
        transform.SetParent(parnet);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.zero;
        transform.localPosition = pos_init;
        gameObject.SetActive(true);
        OnMoveTween();
    }
    private void OnMoveTween()
    {

        move_Tween = DOTween.Sequence();
        move_Tween.Append(transform.DOScale(1, 0.25f));
        // Inserted at time 0, the 0.4s midpoint move runs alongside the 0.25s scale-up, so the
        // next Append starts at 0.4s and the item lands at 0.8s.
        move_Tween.Insert(0, transform.DOLocalMove(pos_WayMid, 0.4f));
        move_Tween.Append(transform.DOLocalMove(pos_WayEnd, 0.4f));
        move_Tween.AppendCallback(() =>
        {
            Event_MoveTargetPos?.Invoke();
            GameObjectPool.InputPool(gameObject);
        });
    }


}
