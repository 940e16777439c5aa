/*
 * Shows a skewer with five food slots that is filled one piece at a time or all at once.
 * InitItemInfo must run first, since it looks up the slots Item1 to Item5, the moving image
 * ItemTween and the tip object. Each call to SetData with a single sprite records that sprite and
 * flies ItemTween into the next slot; when the recorded count reaches five, the kebab-complete
 * callback fires. SetData with a list fills every slot at once. MoveTargetPostion reparents the
 * skewer, with or without tweens, and PegwoodItemRest clears it and hides it for reuse.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 食物串
/// </summary>
public class PegwoodItem : DropItemBase
{
    #region Field
    //需要填充的食物孔洞
    private Image tweenImg;
    /// <summary>
    /// 签子上的食物数量
    /// </summary>
    private const int wegwoodItemCount = 5;
    //需要填充的食物
    private Image[] pwgwoodItems = new Image[wegwoodItemCount];
    /// <summary>
    /// Sprites added since the last reset. The finish callback compares this count, not itemIndex,
    /// with the slot count.
    /// </summary>
    private List<Sprite> itmeSprites = new List<Sprite>();
    private bool canDrop;
    private Color hidleColor = new Color(1, 1, 1, 0);
    private Color showColor = Color.white;
    private string TargetTag;
    /// <summary>
    /// Next slot to fill. It is increased only in the tween callback, so it must stay below five: a
    /// sixth fill before a reset would index past the array.
    /// </summary>
    private int itemIndex = 0;
    private float tweenTimer;
    private Vector3 tweenInitPos;
    #endregion
    public GameObject obj_Tips { get; set; }
    /// <summary>
    /// 获取还是设置tag
    /// </summary>
    public string Tag { get; set; }
    /// <summary>
    /// 串肉列表
    /// </summary>
    public List<Sprite> ItemSprites => itmeSprites;
    /// <summary>
    /// 是否显示提示
    /// </summary>
    public bool ShowTips
    {
        // Requires obj_Tips, which InitItemInfo assigns, so calling this setter earlier would
        // throw.
        set
        {
            obj_Tips.gameObject.SetActive(value);
        }
    }
    public override void InitItemInfo()
    {
        base.InitItemInfo();
        for (int i = 0; i < pwgwoodItems.Length; i++)
        {
            pwgwoodItems[i] = transform.Find($"Item{i + 1}").GetComponent<Image>();
        }
        tweenImg = transform.Find("ItemTween").GetComponent<Image>();
        tweenInitPos = tweenImg.transform.localPosition;

        obj_Tips = transform.Find("Img_Tips").gameObject;
        // Tag copies the tip object's tag, which lets callers compare it with a drop target's tag.
        this.Tag = obj_Tips.tag;
        ShowTips = false;
    }
    #region 烧烤
    public void SetData(Sprite pegwooditmeSprite, Action singleFoodItemFinshComplete, Action kebabcomplete = null)
    {
        this.ShowTips = false;
        tweenImg.sprite = pegwooditmeSprite;
        itmeSprites.Add(pegwooditmeSprite);
        // The callbacks are replaced on every call, so only the latest pair fires for the tween
        // started here.
        singelFoodItemFinshEvent = singleFoodItemFinshComplete;
        kebabCompleteEvent = kebabcomplete;
        KebabTween();
    }
    public void SetData(List<Sprite> sprites)
    {
        itmeSprites.Clear();
        itmeSprites.AddRange(sprites);
        canDrop = false;
        // The list needs at least five sprites, and only the first five are shown. Dragging is
        // turned off.
        for (int i = 0; i < pwgwoodItems.Length; i++)
        {
            pwgwoodItems[i].sprite = itmeSprites[i];
            pwgwoodItems[i].color = showColor;
        }
    }
    public void ChangeItemColor(Color color)
    {
        for (int i = 0; i < pwgwoodItems.Length; i++)
        {
            pwgwoodItems[i].color = color;
        }
    }
    /// <summary>
    /// 进入动画
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="complete"></param>
    public void EnterTween(Vector3 targetPos, Action complete = null)
    {
        this.gameObject.SetActive(true);
        transform.DOLocalMove(targetPos, 0.5f).OnComplete(() =>
        {
            if (complete != null)
            {
                complete();
            }
        });
    }
    /// <summary>
    /// 位移动画
    /// </summary>
    private void KebabTween()
    {
        tweenImg.color = showColor;
        tweenImg.transform.localPosition = tweenInitPos;
        Vector3 targetPos = pwgwoodItems[itemIndex].transform.localPosition;
        // Speed is fixed at 700 units per second: a slot 350 units from the start gives a 0.5 s
        // tween.
        tweenTimer = Vector3.Distance(targetPos, tweenImg.transform.localPosition) / 700f;
        tweenImg.transform.DOLocalMove(targetPos, tweenTimer).OnComplete(() =>
        {
            pwgwoodItems[itemIndex].sprite = tweenImg.sprite;
            pwgwoodItems[itemIndex].color = showColor;
            tweenImg.color = hidleColor;
            tweenImg.transform.localPosition = tweenInitPos;
            // The slot index advances only after the piece lands, which is also when the per-piece
            // callback fires.
            itemIndex++;
            if (singelFoodItemFinshEvent != null)
            {
                singelFoodItemFinshEvent();
            }
            Log.LogErr($"当前串肉的个数..........{itmeSprites.Count}");
            // Example: on the fifth SetData, the list count becomes five, and when that tween
            // lands, kebabCompleteEvent fires after the per-piece callback.
            if (itmeSprites.Count == pwgwoodItems.Length)
            {
                if (kebabCompleteEvent != null)
                {
                    kebabCompleteEvent();
                }
            }
        });
    }
    private Action singelFoodItemFinshEvent;
    private Action kebabCompleteEvent;
    #endregion
    #region 投掷菜至其他节点
    /// <summary>
    /// 移动至指定父节点（用与一键完成时候 移动到节点外面再去移动到盘子里面）
    /// </summary>
    /// <param name="parenttrans"></param>
    public void MoveTargetPostion(Transform parenttrans, Vector3 localpos, bool showtween = false, float size = 1f, float tweentimer = 1f, Action tweencomplete = null)
    {
        // A null parent leaves the skewer untouched, and the callback is not invoked.
        if (parenttrans == null)
        {
            return;
        }
        ShowTips = false;
        this.transform.SetParent(parenttrans);
        if (showtween)
        {
            // Scale, rotation and position tween over the same duration; only the move's
            // completion raises the callback.
            this.transform.DOScale(size, tweentimer);
            this.transform.DOLocalRotate(Vector3.zero, tweentimer);
            transform.DOLocalMove(localpos, tweentimer).OnComplete(() =>
            {
                if (tweencomplete != null)
                {
                    tweencomplete();
                }
            });
        }
        else
        {
            // Without tweening, the transform is set at once and the callback runs in the same
            // call.
            transform.localEulerAngles = Vector3.zero;
            transform.localPosition = localpos;
            transform.localScale = Vector3.one * size;
            if (tweencomplete != null)
            {
                tweencomplete();
            }
        }
    }
    #endregion
    #region 拖拽相关
    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // canDrop is false after a reset or list SetData, so these handlers do nothing until it is
        // set.
        if (!canDrop)
            return;
        base.OnBeginDrag(eventData);

    }
    public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!canDrop)
            return;
        base.OnDrag(eventData);
    }
    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!canDrop)
            return;
        base.OnEndDrag(eventData);
    }
    #endregion
    /// <summary>
    /// 重置
    /// </summary>
    public void PegwoodItemRest()
    {
        itmeSprites.Clear();
        // Restores the state KebabTween needs: no recorded sprites, slot index zero, all slots
        // transparent with no sprite, and the object hidden.
        itemIndex = 0;
        canDrop = false;
        TargetTag = string.Empty;
        tweenImg.transform.localPosition = tweenInitPos;
        tweenImg.color = hidleColor;
        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
        for (int i = 0; i < pwgwoodItems.Length; i++)
        {
            pwgwoodItems[i].color = hidleColor;
            pwgwoodItems[i].sprite = null;
        }
    }
}
