/*
 * An egg button and a draggable food item, each of which drives a pooled finger hint.
 * Animation_Egg is placed by SetData and can optionally slide to a target first. Its first click
 * plays "animation", its second plays "animation2", and when that finishes it reports its StepData
 * and world position and destroys itself. DropFoodNeedCreateItem must get SetData (which runs
 * InitItemInfo if needed) before any drag. SetData builds a pooled companion image, and dragging
 * shows that image on top of its siblings. On release, a hit whose tag matches tag_Target raises
 * Event_OnCollision; any other release raises Event_OnDropEnd and tweens the image back. OnClose
 * returns the pooled objects.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Animation_Egg : MonoBehaviour
{
    private Button btn_Self;
    private Spine.Unity.SkeletonGraphic skeletonGraphic;

    private int clickCount;
    private bool isShowTween;
    private Vector3 pos_Init;
    private Vector3 pos_target;

    /// <summary>
    /// Only declared here; nothing in this class reads or assigns it.
    /// </summary>
    private Sequence tips_Tween;
    private StepData stepData;

    /// <summary>
    /// Raised once, after the second-click animation finishes, with the StepData from SetData and
    /// the egg's world position at that moment.
    /// </summary>
    public System.Action<StepData,Vector3> Event_AnimationComplete { get; set; }


    private FingerComponent fingerComponent;
    /// <summary>
    /// Write-only. The finger object is fetched from the pool on the first true and reused until
    /// OnClose drops it. The timer value is passed through as the third ShowClickTips argument: 0
    /// on entry and 3 after the first click.
    /// </summary>
    public bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                fingerComponent?.ShowClickTips(transform, transform.position,timer);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }
    private float timer;
    /// <summary>
    /// The Egg child and the Button must exist on this object, or the lookups here throw before the
    /// click listener is attached.
    /// </summary>
    private void Awake()
    {
        btn_Self = GetComponent<Button>();
        skeletonGraphic = transform.Find("Egg").GetComponent < Spine.Unity.SkeletonGraphic > ();
        btn_Self.onClick.AddListener(OnBtnClick);
    }
    /// <summary>
    /// Resets clickCount, so a reused egg starts its two-click cycle again. Without the enter tween
    /// the egg stays at _localInitPos and _localTargetPos is never used.
    /// </summary>
    public void SetData(StepData _stepData,Transform _parent,Vector3 _localInitPos,Vector3 _localTargetPos,bool _showEnterTween = false)
    {
        stepData = _stepData;
        pos_Init = _localInitPos;
        pos_target = _localTargetPos;
        isShowTween = _showEnterTween;
        transform.SetParent(_parent);
        transform.localScale = Vector3.one;
        transform.localPosition = pos_Init;
        clickCount = 0;
        if (isShowTween)
        {
            OnEnterTween(() =>
            {
                timer = 0f;
                ShowFingerTips = true;
            });
        }
        else
        {
            gameObject.SetActive(true);
            timer = 0f;
            ShowFingerTips = true;
        }
    }
    /// <summary>
    /// Activates the object before starting the 0.85 s local move; a tween on an inactive object
    /// would leave it unseen until it arrived.
    /// </summary>
    private void OnEnterTween(Action complete = null)
    {
        gameObject.SetActive(true);
        transform.DOLocalMove(pos_target, 0.85f).OnComplete(() =>
        {
            complete?.Invoke();
        });
    }
    /// <summary>
    /// clickCount has already been incremented by OnBtnClick, so 1 means first click and 2 means
    /// second. Each branch resets the skeleton to its setup pose so the clip starts from a clean
    /// frame.
    /// </summary>
    private void OnAnimation()
    {
        skeletonGraphic.timeScale = 0.75f;
        SoundSystem.PlaySound(7);
        if (clickCount == 1)
        {
            skeletonGraphic.Skeleton.SetToSetupPose();
            skeletonGraphic.AnimationState.SetAnimation(0, "animation", false);
            // After the first click the hint is shown again with 3 passed as its timing argument,
            // instead of the 0 used on entry.
            timer = 3f;
            ShowFingerTips = true;
        }
        else if (clickCount == 2)
        {
            // The completion handler is the only path to Event_AnimationComplete and OnClose, so
            // the event fires only once the clip has played through.
            skeletonGraphic.Skeleton.SetToSetupPose();
            skeletonGraphic.AnimationState.SetAnimation(0, "animation2", false).Complete += (Spine.TrackEntry trackEntry) =>
             {
                 ShowFingerTips = false;
                 Event_AnimationComplete?.Invoke(stepData, transform.position);
                 OnClose();
             };
        }
    }
    private void OnBtnClick()
    {
        // Clicks after the second are ignored, so a third tap while "animation2" plays cannot
        // restart it or raise the event twice.
        if(clickCount >= 2)
        {
            return;
        }
        clickCount++;
        ShowFingerTips = false;
        OnAnimation();
    }
    /// <summary>
    /// Closes the finger hint before destroying the egg so the pooled finger object is released
    /// rather than left showing.
    /// </summary>
    private void OnClose()
    {
        if (gameObject != null)
        {
            fingerComponent?.OnClose();
            fingerComponent = null;
            Destroy(gameObject);
        }
    }
}
public class DropFoodNeedCreateItem : DropItemBase 
{
    //拖拽物
    private GameObject obj_Child;
    private RectTransform rect_Self;
    private Image img_Self;
    private Image img_Child;


    /// <summary>
    /// Compared against the Unity tag of the UI object under the pointer at drag end; only an exact
    /// match counts as a hit.
    /// </summary>
    private string tag_Target;
    /// <summary>
    /// Sibling slot recorded in SetData and restored in OnEndDrag, after OnBeginDrag has moved the
    /// companion image to the top.
    /// </summary>
    private int childInitLayerIndex;
    private Vector3 size_Init;
    private bool isPlaySound;

    /// <summary>
    /// Gates all three drag handlers. SetData sets it true only after the companion image is built,
    /// and OnClose or a null StepData clears it.
    /// </summary>
    public bool Candrop { get; set; }
    public StepData CurrentStepData { get; set; }
    public System.Action<StepData> Event_OnDropStart { get; set; }
    public System.Action<StepData> Event_OnDrop { get; set; }
    public System.Action<StepData, Vector3> Event_OnCollision { get; set; }
    public System.Action Event_OnDropEnd { get; set; }




    //动画Tween
    private bool showFinger;
    private FingerComponent fingerComponent;
    private Vector3 pos_FingerTarget;
    /// <summary>
    /// Drop hints start at the parent's world position and point to pos_FingerTarget, so
    /// OnMoveTween must set that target before showing the hint.
    /// </summary>
    public bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                fingerComponent?.ShowDropTips(transform.parent, transform.position, pos_FingerTarget, 3f);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitItemInfo()
    {
        // Caches the item's own Image and RectTransform; SetData calls this lazily when img_Self
        // is still null.
        base.InitItemInfo();
        img_Self = GetComponent<Image>();
        rect_Self = GetComponent<RectTransform>();
        size_Init = transform.parent.localScale;
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_stepData"></param>
    public void SetData(StepData _stepData,string _targettag,bool _isPlaySound = true)
    {
        // A null img_Self means InitItemInfo has not run yet.
        if (img_Self == null)
        {
            InitItemInfo();
        }
        CurrentStepData = _stepData;
        tag_Target = _targettag;
        isPlaySound = _isPlaySound;
        // A null StepData hides the whole parent and disables dragging before any sprite lookup
        // could dereference it.
        transform.parent.gameObject.SetActive(_stepData != null);
        if (_stepData == null) { Candrop = false; return; }
        showFinger = false;
        img_Self.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(CurrentStepData.StepFoodId);
        img_Self.SetNativeSize();



        //拖拽物根据层级，加一层使用的道具
        if (obj_Child == null)
        {
            // The companion image is fetched from the pool only once per SetData/OnClose cycle and
            // is reused across repeated SetData calls.
            obj_Child = GameObjectPool.GetNewGameObject("UI/Item/Image");
        }
        if (obj_Child != null)
        {
            obj_Child.transform.SetParent(transform.parent);
            // Placed right after the item under the same parent, so at rest it draws just above
            // the item.
            obj_Child.transform.SetSiblingIndex(transform.GetSiblingIndex() + 1);
            childInitLayerIndex = obj_Child.transform.GetSiblingIndex();
            obj_Child.transform.localPosition = transform.localPosition;
            obj_Child.transform.localEulerAngles = Vector3.zero;
            obj_Child.transform.localScale = Vector3.one;
            img_Child = obj_Child.GetComponent<Image>();
            // Sprite choice for the companion image. StepFoodId 10019 always reuses the item's own
            // sprite. Otherwise a non-zero CreatePic is used first, then a non-zero AfterPic, and
            // the item sprite is the fallback. For example, CreatePic 0 and AfterPic 5 gives the
            // AfterPic sprite.
            if (_stepData.StepFoodId == 10019)
            {
                img_Child.sprite = img_Self.sprite;
            }
            else if (CurrentStepData.CreatePic != 0)
            {
                img_Child.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(CurrentStepData.CreatePic);
            }
            else if (CurrentStepData.AfterPic != 0)
            {
                img_Child.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(CurrentStepData.AfterPic);
            }
            else
            {
                img_Child.sprite = img_Self.sprite;
            }
            img_Child.SetNativeSize();
            // Points the inherited rect at the companion image rather than this item, so whatever
            // the base drag handling does with rect acts on the image.
            rect = obj_Child.GetComponent<RectTransform>();
            //鼠标的射线响应主要受RaycastTarget影响。而实际上射线检测主要是从目标的Graphic来进行检测。
            //鼠标点击图片时为什么有点击到透明的部分也会响应，原因并不是Collider,而是Target Graphic(在Button组件中)造成的。
            obj_Child.gameObject.SetActive(false);
            // Only the item takes raycasts, so the pointer raycast at drag end can reach the drop
            // target instead of stopping on the image being dragged.
            img_Child.raycastTarget = false;
            img_Self.raycastTarget = true;
            Candrop = true;
        }
    }
    /// <summary>
    /// Always stores the finger target, even when no move happens. showFinger, which lets the drag
    /// handlers hide and re-show the hint, is set only when isEnter is true.
    /// </summary>
    public void OnMoveTween(bool isEnter, Vector3 movetargetPos, Vector3 fingertargetpos, Action complete = null)
    {
        pos_FingerTarget = fingertargetpos;
        // Only x is compared. A parent at (200, 50) asked to move to (200, 0) does not move, and
        // the hint and callback fire at once.
        if (transform.parent.localPosition.x == movetargetPos.x)
        {
            if (isEnter)
            {
                showFinger = true;
                ShowFingerTips = true;
            }

            complete?.Invoke();
            return;
        }
        // The hint is shown only after the 0.7 s move ends, so it starts from the parent's final
        // position.
        transform.parent.DOLocalMove(movetargetPos, 0.7f).OnComplete(() =>
        {
            if (isEnter)
            {
                showFinger = true;
                ShowFingerTips = true;
            }
            complete?.Invoke();
        });
    }
    /// <summary>
    /// 开始拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (!Candrop)
        {
            return;
        }
        // The companion image is shown only after the base handler runs and is then moved to the
        // top of the sibling order, as the note on this step states.
        base.OnBeginDrag(eventData);
        obj_Child?.SetActive(true);
        obj_Child?.transform.SetSiblingIndex(transform.parent.childCount);//把拖拽物设置为最后一个子级，永远显示在最上层
        if (isPlaySound)
        {
            SoundSystem.PlaySound(40);
        }
        if(showFinger)
        {
            ShowFingerTips = false;
        }
        // Listeners get the StepData from the last SetData.
        Event_OnDropStart?.Invoke(CurrentStepData);
    }
    /// <summary>
    /// Event_OnDrop fires on every drag update, not once per drop.
    /// </summary>
    public override void OnDrag(PointerEventData eventData)
    {
        if (!Candrop)
        {
            return;
        }
        base.OnDrag(eventData);
        Event_OnDrop?.Invoke(CurrentStepData);
    }

    /// <summary>
    /// The image is restored to its recorded slot and hidden before the hit test, on both the hit
    /// path and the miss path.
    /// </summary>
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (!Candrop)
        {
            return;
        }
        base.OnEndDrag(eventData);
        obj_Child?.transform.SetSiblingIndex(childInitLayerIndex);
        obj_Child?.SetActive(false);
        //进行碰撞检测
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            // Only the topmost object under the pointer is checked, so a matching target covered
            // by another raycast-enabled graphic counts as a miss.
            if (eventData.pointerCurrentRaycast.gameObject.tag == tag_Target)
            {
                // On a hit the image is snapped back to the item's place while still hidden, with
                // no return tween, and the hint stays hidden.
                obj_Child.transform.localPosition = transform.localPosition;
                obj_Child.transform.localScale = Vector3.one;
                if(showFinger)
                {
                    ShowFingerTips = false;
                }
                Event_OnCollision?.Invoke(CurrentStepData, DropEndPos);
                return;
            }
        }
        // A release over nothing, or over a differently tagged object, is handled as a miss.
        Event_OnDropEnd?.Invoke();
        OnReturnTween();
    }
    /// <summary>
    /// The move takes 0.2 s, then the hint comes back (if enabled) and a 0.15 s scale tween to one
    /// follows.
    /// </summary>
    private void OnReturnTween()
    {
        obj_Child.transform.DOLocalMove(transform.localPosition, 0.2f).OnComplete(() =>
        {
            if(showFinger)
            {
                ShowFingerTips = true;
            }
            obj_Child.transform.DOScale(Vector3.one, 0.15f);
        });
    }
    /// <summary>
    /// Returns the image to the pool and drops the finger hint. Calling SetData again afterwards
    /// fetches a fresh image and re-enables dragging.
    /// </summary>
    public void OnClose()
    {
        if (obj_Child != null)
        {
            GameObjectPool.InputPool(obj_Child);
            obj_Child = null;
        }
        fingerComponent?.OnClose();
        fingerComponent = null;
        Candrop = false;
        showFinger = false;
    }
}
