/*
 * Drives one food piece inside a pot as a 2D physics body. SetData picks the sprite from the step
 * data, sizes the collider and records the piece's world start position. While NeedAddForce is
 * set, Update gives the piece a small outward push every 0.7 s. Dragging moves the piece within
 * limitDistance of its start, and releasing it pushes it along the drag direction. Sauce effect
 * images can be attached, faded frame by frame and returned to the pool together with the piece in
 * OnClose. Sprites can later be swapped when an id matches this piece's CreatePic or AfterPic.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PotFoodItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private RectTransform rect;
    private Rigidbody2D rigidbody2d;
    private Image img_FoodItem;
    private BoxCollider2D boxCollider2D;

    private bool canDrop;
    private Vector3 initPos;//初始化位置
    private Vector3 dropStarPos;//开始抖动菜的位置
    private Vector3 dropEndPos;//结束抖动菜的位置
    private Vector3 currentPos;//当前位置
    private float timer;//间隔时间
    /// <summary>
    /// Largest distance, in world units, that OnDrag lets the piece move from initPos.
    /// </summary>
    private float limitDistance;
    /// <summary>
    /// The color and size fields are scratch values that RelishEffectChangeColorAndSizeTween
    /// overwrites for each effect image.
    /// </summary>
    private Color color;
    private float size;
    //是否需要添加力度
    public bool NeedAddForce { get; set; }
    //食物步骤数据
    private StepData currentStepData;
    //食物渗调料效果图片
    private List<Image> relishEffectImgList = new List<Image>();

    private Tween tween_MoveInit;

    private void Awake()
    {
        img_FoodItem = transform.GetComponent<Image>();
        rect = transform.GetComponent<RectTransform>();
        rigidbody2d = transform.GetComponent<Rigidbody2D>();
        boxCollider2D = transform.GetComponent<BoxCollider2D>();
    }
    /// <summary>
    /// 设置图片
    /// </summary>
    /// <param name="_stepData"></param>
    /// <param name="limitDis"></param>
    /// <param name="size"></param>
    public void SetData(StepData _stepData, float limitDis, float size)
    {
        // The piece starts non-draggable, with raycasts off on its image.
        canDrop = false;

        img_FoodItem.raycastTarget = false;
        currentStepData = _stepData;
        // Starting at 1, above the 0.7 threshold, makes the first Update with NeedAddForce push
        // the piece at once.
        timer = 1;
        //响应图片
        if (currentStepData.CreatePic != 0)
        {
            img_FoodItem.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(currentStepData.CreatePic);
        }
        else if (currentStepData.AfterPic != 0)
        {
            img_FoodItem.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(currentStepData.AfterPic);
        }
        else
        {
            img_FoodItem.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(currentStepData.StepFoodId);
        }
        img_FoodItem.SetNativeSize();
        // The collider is 60% of the scaled native size. Example: a 200x100 sprite with size 0.5
        // gets a 60x30 box.
        boxCollider2D.size = new Vector2(rect.sizeDelta.x * size * 0.6f, rect.sizeDelta.y * size * 0.6f);
        img_FoodItem.transform.localScale = Vector3.one * size;
        limitDistance = limitDis;
        gameObject.SetActive(true);
        // The world position is captured after activation and is the anchor that drag offsets are
        // clamped against.
        initPos = this.transform.position;
    }
    /// <summary>
    /// 加载节点图表
    /// </summary>
    /// <param name="stepData"></param>
    public void PushRilishEffectImg(StepData stepData)
    {
        // This local rect is the effect image's transform, not the piece's, and is used to size
        // the random placement.
        RectTransform rect = null;
        Image effectImg = null;
        Sprite sprite = SpriteAssestComponent.Instan.GetRelishEffectSprite(stepData.StepFoodId == GameConst.ShalajiangId ? "shicai_shalajiang01" : "fengmi01");
        // The integer overload excludes the upper bound, so this adds one or two effect images.
        int effectCount = Random.Range(1, 3);
        for (int i = 0; i < effectCount; i++)
        {
            GameObject obj = GameObjectPool.GetNewGameObject("UI/Relish/Img_RelishEffect");
            effectImg = obj.GetComponent<Image>();
            effectImg.sprite = sprite;
            effectImg.color = Color.white;
            effectImg.SetNativeSize();
            rect = obj.GetComponent<RectTransform>();
            obj.transform.SetParent(this.transform);
            obj.transform.localScale = Vector3.one * UnityEngine.Random.Range(0.8f, 1.2f);
            obj.transform.localEulerAngles = Vector3.zero;
            // Each effect is placed within half its width on either side, and from a third of its
            // height below the centre to half its height above.
            obj.transform.localPosition = RandomHelper.Random2DPostion(-rect.sizeDelta.x / 2, rect.sizeDelta.x / 2, -rect.sizeDelta.y / 3, rect.sizeDelta.y / 2);
            obj.gameObject.SetActive(true);
            relishEffectImgList.Add(effectImg);
        }
    }
    /// <summary>
    /// 更改效果图的颜色 和大小
    /// </summary>
    public void RelishEffectChangeColorAndSizeTween()
    {
        // Meant to run each frame: alpha and scale each drop by 0.2 per second, so a full-scale,
        // opaque effect shrinks to zero in about five seconds. Only scale is clamped at zero.
        for (int i = 0; i < relishEffectImgList.Count; i++)
        {
            color = relishEffectImgList[i].color;
            color.a -= Time.deltaTime * 0.2f;
            relishEffectImgList[i].color = color;

            size = relishEffectImgList[i].transform.localScale.x / 1f;
            size -= Time.deltaTime * 0.2f;

            if (size <= 0)
            {
                size = 0;
            }
            relishEffectImgList[i].transform.localScale = Vector3.one * size;
        }
    }
    //抖动食物
    private void Update()
    {
        if (!gameObject.activeSelf)
            return;
        if (NeedAddForce)
        {
            timer += Time.deltaTime;
            if(timer >=0.7f)
            {
                // The push points from the parent's centre through the piece, with a fixed
                // strength of 0.02 regardless of distance.
                rigidbody2d.AddForce((transform.position - transform.parent.position).normalized * 0.02f);
                timer = 0;
            }
        }
    }
    #region 食材改变
    /// <summary>
    /// 改变食材
    /// </summary>
    /// <param name="foodItemId"></param>
    /// <param name="sprite"></param>
    public void ChangeItemSprite(int foodItemId, Sprite sprite)
    {
        // Only pieces whose CreatePic or AfterPic equals the id change. A null sprite hides the
        // image's object, which is this piece itself.
        if (currentStepData.CreatePic == foodItemId || currentStepData.AfterPic == foodItemId)
        {
            if (sprite == null)
            {
                img_FoodItem.gameObject.SetActive(false);
                return;
            }
            img_FoodItem.sprite = sprite;
            img_FoodItem.SetNativeSize();
        }
    }
    /// <summary>
    /// 根据配置完成步骤来改变食材
    /// </summary>
    /// <param name="changeId"></param>
    /// <param name="stepEndData"></param>
    public void ChangeItemSpriteByStepEndData(int changeId, StepEndData stepEndData)
    {
        if (stepEndData == null)
        {
            Log.LogErr($"替换煮的图片，最终贴图为空  changeId: {changeId}");
            return;
        }
        if (currentStepData.CreatePic == changeId || currentStepData.AfterPic == changeId)
        {
            // Unlike ChangeItemSprite, this keeps the current size instead of calling
            // SetNativeSize.
            img_FoodItem.sprite = stepEndData.EndSprite;
        }
    }
    #endregion
    #region OnDragMethod
    //开始拖拽需要添加的力
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!canDrop)
            return;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, Input.mousePosition, eventData.enterEventCamera, out currentPos))
        {
            dropStarPos = currentPos;
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (!canDrop)
            return;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, Input.mousePosition, eventData.enterEventCamera, out currentPos))
        {
            Vector3 dir = currentPos - initPos;
            // Example: with limitDistance 50 and the pointer 80 units away, the piece sits 50
            // units out along the pointer's direction.
            float distance = Mathf.Clamp(Vector3.Magnitude(dir), 0, limitDistance);
            this.transform.position = initPos + dir.normalized * distance;
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, Input.mousePosition, eventData.enterEventCamera, out currentPos))
        {
            dropEndPos = currentPos;
            // Only the direction from drag start to drag end counts; the force is always 0.02,
            // whatever the drag length.
            rigidbody2d.AddForce((dropEndPos - dropStarPos).normalized * 0.02f);
        }
    }
    #endregion
    /// <summary>
    /// 抖动碰撞音效
    /// </summary>
    /// <param name="collision"></param>
    public void OnCollisionEnter2D(Collision2D collision)
    {
        // Plays the collision sound only for objects tagged Shovel.
        if (collision.gameObject.tag == "Shovel")
        {
            SoundSystem.PlaySound(11);
        }
    }
    public void OnClose()
    {
        // Effect images go back to the pool before the list is cleared, so a pooled piece starts
        // with no attached effects.
        for (int i = 0; i < relishEffectImgList.Count; i++)
        {
            if (relishEffectImgList[i] != null)
            {
                GameObjectPool.InputPool(relishEffectImgList[i].gameObject);
            }
        }
        relishEffectImgList.Clear();
        NeedAddForce = false;
        this.timer = 0;
        GameObjectPool.InputPool(gameObject);
    }
}
