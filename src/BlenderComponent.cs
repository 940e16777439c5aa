/*
 * Runs one blender round: StartLongPress arms the unlock button with a pulsing tip, a click starts
 * stirring, and Update turns elapsed time into progress reported through Event_PressChange. After
 * limitTimer one-second ticks, stirring stops. A normal recipe then sends five
 * BlendStirMoveFoodItem copies into the bowl, each adding progress through
 * Event_PushFoodItemToBowl, while the mango-sauce recipe plays a particle effect and grows the
 * bowl over 5s instead. OnPushFoodItemTween is a separate drop-and-shake animation for added
 * ingredients. OnClose must run between rounds to reset the flags, pushMangguo and the item list.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class BlenderComponent : MonoBehaviour
{
    /// <summary>
    /// Setter only: true lazily takes a finger guide from the pool and points it at the unlock
    /// button, false hides it; OnClose drops the reference so the next true fetches a fresh one.
    /// </summary>
    public bool ShowFingerTips
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();

                fingerComponent?.ShowClickTips(this.transform, btn_UnLock.transform.position, 3f);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }


    private Transform trans_Effect;
    private Transform trans_ImgBlender;
    private Button btn_UnLock;
    private Image img_BowlFood, img_FoodItemTween;
    //按压进度值
    float limitTimer = 3f;
    /// <summary>
    /// Starts at 50; three stirring ticks of +10 bring it to 80, and each bowl item that lands adds
    /// 4 more. OnClose restores 50.
    /// </summary>
    int initPressValue = 50;

    public Action<int> Event_PressChange { get; set; }
    public Action<int> Event_PushFoodItemToBowl { get; set; }

    private Transform trans_Effect_Mangguojiang;
    private GameObject obj_Effect_Manguojiang;
    List<BlendStirMoveFoodItem> blendStirMoveFoodItems = new List<BlendStirMoveFoodItem>();
    /// <summary>
    /// The first three are local positions of markers under this transform, and SetData parents the
    /// flying items to this same transform, so they line up without conversion.
    /// </summary>
    Vector3 pos_TweenStart, pos_TweenMid, pos_TweenEnd, pos_FoodItemTweenStart, pos_FoodItemTweenEnd;
    private float timer = 0;
    float pressTimer;

    float size_PotFoodItem;
    Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();
    private bool stirFinsh = false;
    private bool stirStart = false;
    private bool canClick = false;
    //wei是芒果酱，需要添加芒果
    bool pushMangguo = false;
    Sequence tips_PushFoodItemTween;
    Sequence tips_StirringTween;
    Sequence tips_BtnTipsTween;
    void Awake()
    {
        trans_ImgBlender = transform.Find("Img_Blender");
        btn_UnLock = trans_ImgBlender.Find("Btn_Unlock").GetComponent<Button>();
        img_FoodItemTween = transform.Find("Img_Blender").Find("Img_FoodItemTween").GetComponent<Image>();
        pos_FoodItemTweenStart = img_FoodItemTween.transform.localPosition;
        pos_FoodItemTweenEnd = transform.Find("Img_Blender").Find("Tween_FoodItemEndPos").localPosition;
        pos_TweenStart = transform.Find("Tween_StartPos").localPosition;
        pos_TweenMid = transform.Find("Tween_MidPos").localPosition;
        pos_TweenEnd = transform.Find("Tween_EndPos").localPosition;

        trans_Effect_Mangguojiang = transform.Find("Pos_Effect");
        trans_Effect = transform.Find("Bowl_Img").Find("EffectPos");
        img_BowlFood = transform.Find("Bowl_Img").Find("Img_Food").GetComponent<Image>();

        img_FoodItemTween.gameObject.SetActive(false);
        btn_UnLock.onClick.AddListener(OnUnLockBtnClick);
    }

    public void StartLongPress(StepEndData stepEndData)
    {
        // ShowManguojiangEffect uses this reference, so the mango path relies on this lookup
        // having run.
        if (BlenderStirringViewComponent == null)
        {
            BlenderStirringViewComponent = Game.Scene.GetComponent<UIComponent>().Get("Step&UIBlenderStirring_Panel&Mediu").GetComponent<BlenderStirringViewComponent>();
        }

        stirFinsh = false;
        stirStart = false;
        canClick = true;
        // Only ever set true here and cleared only in OnClose, so OnClose must run before a
        // non-mango round.
        if (stepEndData.EndId == GameConst.ManguojiangId)
            pushMangguo = true;

        img_BowlFood.sprite = stepEndData?.EndSprite;
        OnBtnTipsTween();
    }


    /// <summary>
    /// 点击解锁按钮
    /// </summary>
    private void OnUnLockBtnClick()
    {
        // Clicks count only between StartLongPress and the end of stirring; a second click while
        // stirring is ignored.
        if (!canClick) return;
        if (stirStart) return;//正在搅拌泥返回
        SoundSystem.PlaySound(2);
        // This loop is stopped by OnCloseStirringTween when stirring ends.
        SoundSystem.PlaySound_Loop(8, 1f);
        stirStart = true;
        OnCloseBtnTipTween();
    }


    BlenderStirringViewComponent BlenderStirringViewComponent;
    void Update()
    {
        if (stirFinsh) return;
        if (!stirStart) return;
        timer += Time.deltaTime;
        // Called every frame, but OnStirringTween returns early while its looping sequence plays,
        // so only one pulse runs.
        OnStirringTween();
        // timer gathers frame deltas; on reaching a second it is zeroed, dropping any overshoot,
        // and one tick adds 10 to progress.
        if (timer >= 1)
        {
            pressTimer++;
            initPressValue += 10;
            Event_PressChange?.Invoke(initPressValue);
            Log.LogErr($"当前第{initPressValue}秒了");
            timer = 0;
            // With limitTimer at 3 this is the third tick, so stirring lasts about three seconds
            // after the click.
            if (pressTimer >= limitTimer)
            {
                pressTimer = 0;
                stirFinsh = true;
                canClick = false;
                stirStart = false;
                OnCloseStirringTween();
                if (!pushMangguo)
                {
                    StartCoroutine(CreateStirFinshItem());
                    return;
                }
                ShowManguojiangEffect();
            }
        }
    }
    #region 引导动画 

    public void OnBtnTipsTween()
    {
        ShowFingerTips = true;
        tips_BtnTipsTween = DOTween.Sequence();
        tips_BtnTipsTween.Append(btn_UnLock.transform.DOScale(Vector3.one * 1.1f, 0.2f));
        tips_BtnTipsTween.Append(btn_UnLock.transform.DOScale(Vector3.one, 0.2f));
        // -1 loops forever; only OnCloseBtnTipTween stops it.
        tips_BtnTipsTween.SetLoops(-1);
    }
    public void OnCloseBtnTipTween()
    {
        ShowFingerTips = false;
        if (tips_BtnTipsTween != null && tips_BtnTipsTween.IsPlaying())
        {
            tips_BtnTipsTween.Kill();
        }
        // Restores full size in case the pulse was killed mid-scale.
        btn_UnLock.transform.localScale = Vector3.one;
    }


    private void OnPushFooItemFoodImgTween(StepData stepData, Action complete = null)
    {
        img_FoodItemTween.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.StepFoodId);
        img_FoodItemTween.transform.localPosition = pos_FoodItemTweenStart;
        img_FoodItemTween.gameObject.SetActive(true);
        SoundSystem.PlaySound(29);
        img_FoodItemTween.transform
            .DOLocalMove(pos_FoodItemTweenEnd, 0.2f)
            .OnComplete(() =>
            {
                img_FoodItemTween.gameObject.SetActive(false);
                img_FoodItemTween.transform.localPosition = pos_FoodItemTweenStart;
                complete?.Invoke();
            });
    }


    /// <summary>
    /// With stepData the chopped ingredient drops into the blender over 0.2s before the shake;
    /// without it only the shake plays. complete fires after the shake either way.
    /// </summary>
    public void OnPushFoodItemTween(StepData stepData = null, Action complete = null)
    {
        if (stepData != null)
        {
            OnPushFooItemFoodImgTween(stepData, () =>
             {
                 OnBlenderTipsTween(complete);
             });
            return;
        }
        OnBlenderTipsTween(complete);
    }

    private void OnBlenderTipsTween(Action complete)
    {
        tips_PushFoodItemTween = DOTween.Sequence();
        // Tilts 3 degrees, then -3, then back to 0: 0.4s in total.
        tips_PushFoodItemTween.Append(trans_ImgBlender.DORotate(Vector3.forward * 3, 0.1f));
        tips_PushFoodItemTween.Append(trans_ImgBlender.DORotate(Vector3.forward * -3, 0.15f));
        tips_PushFoodItemTween.Append(trans_ImgBlender.DORotate(Vector3.zero, 0.15f));
        tips_PushFoodItemTween.AppendCallback(() => { complete?.Invoke(); });
    }

    public void OnClosePushFoodItemTween()
    {
        if (tips_PushFoodItemTween != null && tips_PushFoodItemTween.IsPlaying())
        {
            tips_PushFoodItemTween.Kill();
        }
        // Resets the rotation in case the shake was killed partway.
        trans_ImgBlender.localEulerAngles = Vector3.zero;
    }
    public void OnStirringTween()
    {
        if (tips_StirringTween != null && tips_StirringTween.IsPlaying()) return;

        tips_StirringTween = DOTween.Sequence();
        tips_StirringTween.Append(trans_ImgBlender.DOScale(Vector3.one * 1.1f, 0.35f).SetEase(Ease.Linear));
        tips_StirringTween.Append(trans_ImgBlender.DOScale(Vector3.one * 1f, 0.20f).SetEase(Ease.Linear));
        tips_StirringTween.SetLoops(-1);
    }

    public void OnCloseStirringTween()
    {
        SoundSystem.StopPlaySound_Loop();
        if (tips_StirringTween != null && tips_StirringTween.IsPlaying())
        {
            tips_StirringTween.Kill();
        }
        trans_ImgBlender.localScale = Vector3.one;
    }
    #endregion

    IEnumerator CreateStirFinshItem()
    {
        // Spawns one item every 0.5s until five exist; the list is only emptied by OnClose, so
        // without it a later round spawns none.
        while (blendStirMoveFoodItems.Count < 5)
        {
            yield return new WaitForSeconds(0.5f);

            BlendStirMoveFoodItem blendStirMoveFoodItem = GameObjectPool.GetNewGameObject("UI/Item/BlendStirMoveFoodItem").GetComponent<BlendStirMoveFoodItem>();
            blendStirMoveFoodItem.SetData(img_BowlFood.sprite, this.transform, pos_TweenStart, pos_TweenMid, pos_TweenEnd);
            blendStirMoveFoodItem.Event_MoveTargetPos = () =>
            {
                SoundSystem.PlaySound(29);
                // Count is read when an item lands and includes every item spawned so far, not
                // just landed ones: two spawned gives 0.6, four or more the cap of 1.
                size_PotFoodItem = (blendStirMoveFoodItems.Count + 1) * 0.2f;
                if (size_PotFoodItem > 1)
                    size_PotFoodItem = 1;
                img_BowlFood.transform.DOScale(Vector3.one * size_PotFoodItem, 0.15f);

                // The += sits inside the null-conditional call, so progress only grows when a
                // handler is attached.
                Event_PushFoodItemToBowl?.Invoke(initPressValue += 4);
                Log.LogErr($"进度发生变化.. 当前进度： {initPressValue}");
            };
            blendStirMoveFoodItems.Add(blendStirMoveFoodItem);
        }
    }
    public void ShowManguojiangEffect()
    {
        obj_Effect_Manguojiang = Game.Scene.GetComponent<EffectComponent>().ShowEffect("Effect/effect_yeti_manguojiang_InBlender", trans_Effect_Mangguojiang, 5f, () =>
        {
            GameObjectPool.InputPool(obj_Effect_Manguojiang.gameObject);
        }, 1f, -50f, true);
        var effct = obj_Effect_Manguojiang.GetComponent<ParticleSystem>();
        effct.Stop();
        var mainsystem = effct.main;
        mainsystem.startLifetime = (0.8f * GameConst.EffectRotate);
        effct.Play();
        SoundSystem.PlaySound(14);
        // Grows the bowl food to full size over 5s, in place of the five flying items of the
        // normal path.
        img_BowlFood.transform.DOScale(Vector3.one, 5f);
        BlenderStirringViewComponent.ChangeValueTween();
    }


    public void ShowEffect(string effectType, Action complete = null)
    {
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, effectType, trans_Effect, 1f, 2f, complete);
    }
    public void HidelEffect(string effectType)
    {
        Game.Scene.GetComponent<EffectComponent>().HidleEffect(effectDic, effectType);
    }
    public void OnClose()
    {
        stirFinsh = false;
        stirStart = false;
        canClick = false;
        pushMangguo = false;
        initPressValue = 50;
        timer = 0;
        pressTimer = 0;
        size_PotFoodItem = 0;

        img_FoodItemTween.gameObject.SetActive(false);
        fingerComponent?.OnClose();
        fingerComponent = null;
        OnCloseBtnTipTween();
        OnCloseStirringTween();
        img_FoodItemTween.transform.localPosition = pos_FoodItemTweenStart;
        img_FoodItemTween.gameObject.SetActive(false);
        transform.localScale = Vector3.one;
        // Zero scale lets the next round grow the bowl food from nothing.
        img_BowlFood.transform.localScale = Vector3.zero;
        Game.Scene.GetComponent<EffectComponent>().InputPool(effectDic);
        // Emptying the list lets CreateStirFinshItem spawn five items again next round.
        blendStirMoveFoodItems.Clear();

    }
    private FingerComponent fingerComponent;
}
