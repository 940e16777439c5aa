/*
 * Drives one noodle-pressing station. OnPushPaste loads a step, shows its food image and starts a
 * pulsing tip on the unlock button, and that tip turns on CanCreate. A click is accepted only
 * while CanCreate is true, and the click clears it, so each press waits for its animation. When
 * the step's BiaoPi equals NoodleId, a Spine animation plays once and the station finishes.
 * Otherwise each press flies one noodle image to a target point, raises Event_CreateSingleNoodle
 * and drops a copy onto the plate, repeating the tip until limitCount plate noodles exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;

/// <summary>
/// 压面的compontnes
/// </summary>
public class NoodlePress : MonoBehaviour
{
    /// <summary>
    /// The trans body.
    /// </summary>
    private Transform trans_Body;
    /// <summary>
    /// The trans Tips.
    /// </summary>
    private Transform trans_Tips;
    /// <summary>
    /// 面条的位置.
    /// </summary>
    private Transform trans_NoodleInit;
    /// <summary>
    /// 面条放置的位置.
    /// </summary>
    private Transform trans_NoodleTarget;
    /// <summary>
    /// 解锁区域.
    /// </summary>
    private Transform trans_UnLock;
    /// <summary>
    /// 盘子的位置.
    /// </summary>
    private Transform trans_FillPlate;
    /// <summary>
    /// 盘子的特效.
    /// </summary>
    private Transform trans_EffectPos;
    /// <summary>
    /// 盘子的大小数据.
    /// </summary>
    private RectTransform rect_FillPlate;
    /// <summary>
    /// 动画食材显示的容器.
    /// </summary>
    private Transform trans_NoodleAnimationPos;
    /// <summary>
    /// 面条的动画
    /// </summary>
    private SkeletonGraphic noodle_SkeletonGraphic;
    /// <summary>
    /// The btn unlock.
    /// </summary>
    private Button btn_Unlock;
    /// <summary>
    /// 需要压面的食材.
    /// </summary>
    private Image img_FoodItem;

    /// <summary>
    /// 面条的id
    /// </summary>
    private const int NoodleId = 10201;
    /// <summary>
    /// 当前压面的总数量.
    /// </summary>
    private int limitCount;

    /// <summary>
    /// The step data.
    /// </summary>
    private StepData stepData;

    /// <summary>
    /// 食材生成的位置
    /// </summary>
    private Vector3 pos_FoodItemInit;

    /// <summary>
    /// 食材列表.
    /// </summary>
    private List<GameObject> noodleItemList = new List<GameObject>();

    /// <summary>
    /// 食材特效
    /// </summary>
    private Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// 按钮解锁提示Tween.
    /// </summary>
    private Sequence btnTips_Tween;

    /// <summary>
    /// 手势提示脚本.
    /// </summary>
    private FingerComponent fingerComponent;
    /// <summary>
    /// 是否播放压面的动画 true：是，false:不是
    /// </summary>
    private bool IsNoodles
    {
        // Reads stepData, so reading it before OnPushPaste has stored a step dereferences a null
        // field.
        get { return stepData.BiaoPi == NoodleId; }
    }

    /// <summary>
    /// 是否显示手势
    /// </summary>
    public bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                // The finger guide is fetched from the pool once and kept until OnClose clears the
                // reference, so repeated true values reuse the same guide.
                if (fingerComponent == null)
                {
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                // Points the guide at the unlock button's world position; the 3f is passed
                // unchanged to ShowClickTips.
                fingerComponent?.ShowClickTips(transform, btn_Unlock.transform.position, 3f);
            }
            else
                fingerComponent?.HidleTips();
        }
    }

    /// <summary>
    /// 设置是否可点击.
    /// </summary>
    /// <value><c>true</c> if can create; otherwise, <c>false</c>.</value>
    private bool canCreate;
    public bool CanCreate
    {
        get { return canCreate; }
        set
        {
            // Built from a zeroed ColorBlock struct, so any field not set here, such as the fade
            // duration, stays zero.
            var colors = new ColorBlock();
            colors.normalColor = Color.white;
            colors.highlightedColor = Color.white;
            colors.disabledColor = Color.white;
            // Enabled presses flash yellow at a 2.5 multiplier; disabled presses stay white, so
            // the button looks inert while it still receives clicks, which OnBtnClick then
            // ignores.
            if (value)
            {
                colors.pressedColor = Color.yellow;
                colors.selectedColor = Color.yellow;
                colors.colorMultiplier = 2.5f;
                btn_Unlock.colors = colors;
            }
            else
            {
                colors.pressedColor = Color.white;
                colors.selectedColor = Color.white;
                colors.colorMultiplier = 2.5f;
                btn_Unlock.colors = colors;
            }
            canCreate = value;
        }
    }

    /// <summary>
    /// 是否显示提示.
    /// </summary>
    public bool ShowTip
    {
        set
        {
            trans_Tips.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// 生产压面后的食材.
    /// </summary>
    public Action<Vector3, StepData> Event_CreateSingleNoodle { get; set; }

    /// <summary>
    /// Child lookups use fixed names, and each chained GetComponent or Find call expects that child
    /// to exist.
    /// </summary>
    private void Awake()
    {
        //加载组件
        trans_NoodleInit = transform.Find("Pos_NoodleInit");
        trans_NoodleTarget = transform.Find("Pos_NoodleTarget");
        trans_Tips = transform.Find("Img_Tips");
        trans_FillPlate = this.transform.Find("FillPlate");
        rect_FillPlate = trans_FillPlate.GetComponent<RectTransform>();
        trans_EffectPos = trans_FillPlate.Find("EffectPos");
        trans_Body = transform.Find("Img_Body");
        trans_UnLock = trans_Body.Find("UnLock");
        btn_Unlock = trans_UnLock.Find("Btn_Unlock").GetComponent<Button>();
        img_FoodItem = this.transform.Find("Img_Food").GetComponent<Image>();
        // The image's starting local position is stored so OnPushPaste and OnClose can undo the
        // downward press moves.
        pos_FoodItemInit = img_FoodItem.transform.localPosition;
        trans_NoodleAnimationPos = trans_FillPlate.Find("Animation_Noodle_Pos");

        //1.提示设置
        ShowTip = false;
        //2.添加按钮
        btn_Unlock.onClick.AddListener(OnBtnClick);
        //3.默认不显示食材
        img_FoodItem.gameObject.SetActive(false);
        // Clicks are ignored from the start until OnPushPaste starts the button tip.
        CanCreate = false;
    }

    /// <summary>
    /// 开始压面.
    /// </summary>
    public void OnPushPaste(StepData _stepData, int _limitCount)
    {
        //音效
        SoundSystem.PlaySound(23);
        img_FoodItem.gameObject.SetActive(true);
        stepData = _stepData;
        // limitCount is how many plate noodles the surface path needs before it finishes; the
        // Spine path does not read it.
        limitCount = _limitCount;
        var sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.StepFoodId);
        if (sprite != null)
        {
            img_FoodItem.sprite = sprite;
        }
        // Puts the image back at its start, because earlier presses moved it down.
        img_FoodItem.transform.localPosition = pos_FoodItemInit;
        //加载动画
        if (IsNoodles)
        {
            // Loaded only for the noodle step. A new instance is loaded on every call that meets
            // the condition, and OnClose destroys only the one last stored.
            noodle_SkeletonGraphic = LoadObjectHelper.LoadUIItemByType("UI/Animation_Item/Animation_Noodle", Vector3.zero, trans_NoodleAnimationPos, false).GetComponent<SkeletonGraphic>();
        }
        //按钮效果
        OnBtnTipsTween();
    }

    /// <summary>
    /// 按钮被点击时.
    /// </summary>
    private void OnBtnClick()
    {
        // Blocks clicks while an animation runs. In this class CanCreate becomes true again only
        // through OnBtnTipsTween.
        if (!CanCreate)
            return;
        SoundSystem.PlaySound(2);
        OnCloseBtnTipsTween();
        //1)生成压面
        if (IsNoodles)
        {
            // The image sinks 60 units over 2 seconds while the Spine animation plays. The two run
            // independently, and only the animation's completion calls OnFinsh.
            img_FoodItem.transform.DOLocalMoveY(img_FoodItem.transform.localPosition.y - 60f, 2f);
            OnNoodleTween(() =>
            {
                OnFinsh();
            });
        }
        else
        {
            // Each surface press sinks the image 15 units, and the moves add up: after three
            // presses it sits 45 below where OnPushPaste put it.
            OnPasteTweenBySurface(() =>
            {
                OnCreateSignleNoodle();
            });
        }
        // Cleared right after the animation starts, so further clicks return early until the tip
        // tween restarts.
        CanCreate = false;
    }

    /// <summary>
    /// 播放特效显示方法.
    /// </summary>
    /// <param name="effectType">特效类型.指的是特效预制体的资源路径.</param>
    /// <param name="complete">完成回调.</param>
    public void ShowEffect(string effectType, Action complete = null)
    {
        // Effects are cached in effectDic and placed at the plate's EffectPos child; the 1f and 2f
        // are passed unchanged to EffectComponent.
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, effectType, trans_EffectPos, 1f, 2f, complete);
    }

    /// <summary>
    /// 隐藏特效.
    /// </summary>
    /// <param name="effectType">Effect type.</param>
    public void HidleEffect(string effectType)
    {
        Game.Scene.GetComponent<EffectComponent>().HidleEffect(effectDic, effectType);
    }

    /// <summary>
    /// 生产外部面条
    /// </summary>
    private Transform OnCreateSignleNoodle()
    {
        //音效
        SoundSystem.PlaySound(29);
        // The flying noodle starts at the init point with zero scale, so OnPressNoodleItemTween
        // grows it from nothing while it moves.
        var noodle = GameObjectPool.GetNewGameObject("UI/Item/FoodItemImg").transform;
        var noodleImage = noodle.GetComponent<Image>();
        //加载图片
        noodleImage.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.BiaoPi);
        //设置位置
        noodleImage.SetNativeSize();
        // Local position, scale and rotation are all set right after parenting, so the earlier
        // pose of the pooled object does not carry over.
        noodle.SetParent(transform);
        noodle.localPosition = trans_NoodleInit.localPosition;
        noodle.localScale = Vector3.zero;
        noodle.localEulerAngles = Vector3.zero;
        noodle.gameObject.SetActive(true);
        //加载压力动画
        OnPressNoodleItemTween(noodle);
        return noodle;
    }

    /// <summary>
    /// 生产内部面条
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="stepData">Step data.</param>
    private void OnPlateCreateSingleNoodle(Vector3 pos, StepData stepData)
    {
        //1.加载图片
        var noodle = GameObjectPool.GetNewGameObject("UI/Item/FoodItemImg").transform;
        var noodleImage = noodle.GetComponent<Image>();
        // Uses BiaoPi, the same sprite id as the flying noodle, so the plate copy matches it. If
        // no sprite is found, the pooled image keeps whatever sprite it had.
        var sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.BiaoPi);
        if (sprite != null)
        {
            noodleImage.sprite = sprite;
        }
        noodleImage.SetNativeSize();
        //2.设置位置
        noodle.position = pos;
        // Parenting keeps the world position, so the copy starts exactly where the flying noodle
        // ended and then tweens in the plate's local space.
        noodle.SetParent(trans_FillPlate, true);
        noodle.localScale = Vector3.one * 0.5f;
        noodle.localEulerAngles = Vector3.zero;

        //3.随机位置在此区间
        Vector3 endPos = RandomHelper.Random2DPostion(rect_FillPlate.sizeDelta.x * -0.1f, rect_FillPlate.sizeDelta.x * 0.1f, rect_FillPlate.sizeDelta.y * -0.1f, rect_FillPlate.sizeDelta.y * 0.1f);
        // endPos is a local offset around the plate's origin, within a tenth of the plate size
        // each way. For a 400 by 300 plate, the bounds passed are -40 to 40 on x and -30 to 30 on
        // y.
        OnPlateNoodleItemTween(noodle, endPos, () =>
        {
            // A noodle is counted only after its plate tween lands, not when the press starts.
            noodleItemList.Add(noodle.gameObject);
            // With limitCount 3, the third noodle to land finishes the station; earlier landings
            // restart the button tip and re-enable clicks.
            if (noodleItemList.Count >= limitCount)
            {
                OnFinsh();
            }
            else
            {
                OnBtnTipsTween();
            }
        });
    }

    /// <summary>
    /// 面条的tween.
    /// </summary>
    /// <param name="complete">Complete.</param>
    private void OnNoodleTween(Action complete = null)
    {
        // Without a loaded skeleton, nothing plays and complete is never invoked.
        if (noodle_SkeletonGraphic != null)
        {
            noodle_SkeletonGraphic.gameObject.SetActive(true);
            // Resetting to the setup pose makes a replay start from the initial pose instead of
            // where the last run stopped.
            noodle_SkeletonGraphic.Skeleton.SetToSetupPose();
            noodle_SkeletonGraphic.timeScale = 0.5f;
            // Plays at half speed on track 0 without looping, so Complete fires once when the
            // single pass ends.
            noodle_SkeletonGraphic.AnimationState.SetAnimation(0, "animation", false).Complete += (a) =>
            {
                Log.LogErr("面条动画播放完了..........");
                complete?.Invoke();
            };
        }
    }
    /// <summary>
    /// 平面揉搓动画.
    /// </summary>
    private void OnPasteTweenBySurface(Action complete = null)
    {
        // Moves relative to the current position, which is why repeated presses accumulate.
        img_FoodItem.transform.DOLocalMoveY(img_FoodItem.transform.localPosition.y - 15f, 0.35f).OnComplete(() =>
        {
            complete?.Invoke();
        });
    }

    /// <summary>
    /// 压盘子的面条动画.
    /// </summary>
    /// <param name="noodle">Noodle.</param>
    private void OnPlateNoodleItemTween(Transform noodle, Vector3 targetLocalPos, Action complete = null)
    {
        if (noodle == null)
            return;
        SoundSystem.PlaySound(13);
        noodle.gameObject.SetActive(true);
        // Moves in the plate's local space, which matches the endPos built in
        // OnPlateCreateSingleNoodle.
        noodle.DOLocalMove(targetLocalPos, 0.8f).OnComplete(() =>
        {
            complete?.Invoke();
        });
    }

    /// <summary>
    /// 压布面条的动画.
    /// </summary>
    /// <param name="noodle">Noodle.</param>
    private void OnPressNoodleItemTween(Transform noodle)
    {
        if (noodle == null)
            return;
        // Scale and move both last 1 second, so the noodle reaches half size as it arrives. Only
        // the move's completion triggers the follow-up.
        noodle.DOScale(Vector3.one * 0.5f, 1);
        noodle.DOLocalMove(trans_NoodleTarget.localPosition, 1).OnComplete(() =>
        {
            // The world position is read before the noodle returns to the pool, so both the event
            // and the plate copy start where it landed.
            Event_CreateSingleNoodle?.Invoke(noodle.position, stepData);
            OnPlateCreateSingleNoodle(noodle.position, stepData);
            GameObjectPool.InputPool(noodle.gameObject);
        });
    }

    /// <summary>
    /// 解锁提示按钮tween.
    /// </summary>
    public void OnBtnTipsTween()
    {
        ShowFingerTips = true;
        // Each call creates and stores a new looping sequence, replacing the reference to any
        // earlier one.
        btnTips_Tween = DOTween.Sequence();
        // Each loop grows the unlock area to 1.1 over 0.65 seconds and back to 1 over 0.5 seconds;
        // -1 repeats it until the sequence is killed.
        btnTips_Tween.Append(trans_UnLock.DOScale(1.1f, 0.65f));
        btnTips_Tween.Append(trans_UnLock.DOScale(1f, 0.5f));
        btnTips_Tween.SetLoops(-1);
        // This is the only line in this class that sets CanCreate to true, so clicks work only
        // after a tip has started.
        CanCreate = true;
    }

    /// <summary>
    /// 关闭解锁提示按钮tween.
    /// </summary>
    private void OnCloseBtnTipsTween()
    {
        ShowFingerTips = false;
        // Only a playing sequence is killed. The scale is then forced back to 1, so stopping
        // mid-pulse leaves no enlarged button.
        if (btnTips_Tween != null && btnTips_Tween.IsPlaying())
        {
            btnTips_Tween.Kill();
        }
        trans_UnLock.localScale = Vector3.one;
    }

    /// <summary>
    /// 压面完成.
    /// </summary>
    private void OnFinsh()
    {
        Log.LogErr("压面完成了");
        ShowEffect("Effect/effect_star", () =>
        {
            // After the star effect ends, completion passes to the PressureNoodleViewComponent
            // found under this panel key.
            Game.Scene.GetComponent<UIComponent>().Get("Step&UIPressureNoodle_Panel&Mediu").GetComponent<PressureNoodleViewComponent>().OnFinsh();
        });
    }

    public void OnClose()
    {
        CanCreate = false;
        img_FoodItem.transform.localPosition = pos_FoodItemInit;
        OnCloseBtnTipsTween();
        img_FoodItem.gameObject.SetActive(false);
        // The guide is closed and dropped, so the next ShowFingerTips fetches a fresh one from the
        // pool.
        fingerComponent?.OnClose();
        fingerComponent = null;
        // Effects cached in effectDic are handed back through EffectComponent.
        Game.Scene.GetComponent<EffectComponent>().InputPool(effectDic);
        // The Spine object is destroyed, unlike the plate noodles, which go back to the pool.
        if (noodle_SkeletonGraphic != null && noodle_SkeletonGraphic.gameObject != null)
            UnityEngine.Object.Destroy(noodle_SkeletonGraphic.gameObject);
        // The list is emptied so the landed count for the next OnPushPaste starts at zero.
        GameObjectPool.InputPool(noodleItemList);
        noodleItemList.Clear();
    }

}
