/*
 * Runs a freezer mini-game screen. SetData chooses the food sprite and schedules OnEnter. OnEnter
 * starts a bouncing hint over the tray. A qualifying gesture over the tray slides and shrinks the
 * tray in, closes the door, then swaps to a spinning hint and enables handle turning. Update turns
 * drag motion around the handle into accumulated rotation and drives a progress dial; at -180
 * degrees it shows the end sprite, opens the door, returns the tray and calls OnFinsh, which plays
 * a star effect and moves to the next step view. The flags finsh, canDropHandle, isIceShowEffect
 * and soundIsPlayer gate these phases, and OnClose restores the layout.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FrozenViewComponent : UIBaseComponent {

    private Transform trans_Refrigerator;
    private RectTransform rect_Handle;
    private RectTransform rect_Tray;

    private Transform trans_Handle;
    private Transform trans_Tray;
    private Transform trans_Door;
    private Transform trans_Progess;
    private Transform trans_TipsTary;
    private Transform trans_TipsHandle;
    private Transform trans_EffectIce;
    private Transform trans_EffectTray;

    private Button btn_Back;

    private Image img_PotFoodItem;
    private Image img_Ice_FoodItem;

    private Vector3 vec_DoorClosePos;
    private Vector3 vec_TrayClosePos;
    private Vector3 vec_TipsTargetPos;
    private Vector3 vec_DoorOpenPos;
    private Vector3 vec_TrayOpenPos;
    private Vector3 vec_TipsInitPos;

    /// <summary>
    /// Makes the looping crank sound start only once per drag; it is cleared on release, on
    /// completion and in OnClose.
    /// </summary>
    private bool soundIsPlayer = false;

    private bool TipsTrayShow
    {
        get
        {
            return trans_TipsTary.gameObject.activeSelf;
        }
        set
        {
            trans_TipsTary.gameObject.SetActive(value);
        }
    }
    private bool TipsHandleShow
    {
        get
        {
            return trans_TipsHandle.gameObject.activeSelf;
        }
        set
        {
            trans_TipsHandle.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// True shows the ice image and hides the pot's parent object; false does the reverse. Either
    /// way the visible image receives sp_FoodItem, so that field must be set before assigning.
    /// </summary>
    private bool showIce
    {
        get
        {
            return this.img_Ice_FoodItem.gameObject.activeSelf;
        }
        set
        {
            if (value)
            {
                this.img_Ice_FoodItem.gameObject.SetActive(true);
                this.img_PotFoodItem.transform.parent.gameObject.SetActive(false);
                this.img_Ice_FoodItem.sprite = sp_FoodItem;
                this.img_Ice_FoodItem.SetNativeSize();
            }
            else
            {
                this.img_Ice_FoodItem.gameObject.SetActive(false);
                this.img_PotFoodItem.transform.parent.gameObject.SetActive(true);
                this.img_PotFoodItem.sprite = sp_FoodItem;
                this.img_PotFoodItem.SetNativeSize();
            }

        }
    }

    public override void InitViewInfo() {
        base.InitViewInfo();

        trans_Refrigerator = transform.Find("BG").Find("Refrigerator");
        btn_Back = transform.Find("BG").Find("Btn_Back").GetComponent<Button>();

        trans_Handle = trans_Refrigerator.Find("Handle");
        this.rect_Handle = trans_Handle.GetComponent<RectTransform>();
        trans_EffectIce = trans_Refrigerator.Find("IceEffectPos");

        trans_Tray = trans_Refrigerator.Find("Tray");
        this.rect_Tray = trans_Tray.GetComponent<RectTransform>();
        trans_EffectTray = trans_Tray.Find("EffectPos");

        trans_Door = trans_Refrigerator.Find("Door");
        trans_Progess = trans_Door.Find("ProgessHandle");
        trans_TipsTary = trans_Refrigerator.Find("Tips");
        trans_TipsHandle = trans_Refrigerator.Find("RotateTips");

        // Closed positions come from marker children. Open positions are whatever the door and
        // tray have at init, so the prefab must start in its open layout.
        vec_DoorClosePos = trans_Refrigerator.Find("DoorClosePos").localPosition;
        vec_TrayClosePos = trans_Refrigerator.Find("TrayClosePos").localPosition;
        vec_TipsTargetPos = trans_Refrigerator.Find("TipsTargetPos").localPosition;

        vec_DoorOpenPos = trans_Door.localPosition;
        vec_TrayOpenPos = trans_Tray.localPosition;
        vec_TipsInitPos = this.trans_TipsTary.localPosition;

        img_PotFoodItem = trans_Tray.Find("Pot").Find("FoodImg").GetComponent<Image>();
        img_Ice_FoodItem = trans_Tray.Find("Ice_FoodItem").GetComponent<Image>();

        btn_Back.onClick.AddListener(OnBtnClick);

        // With these values the dial moves 1.8 / 18 = 0.1 degree per degree of handle turn, so
        // reaching -180 takes 1800 degrees of clockwise turning, the same as allAngle.
        this.progessSingleAugle = 1.8f;
        this.handleSingleAugle = 18f;
    }

    /// <summary>
    /// Sums only clockwise turning; counter-clockwise drags rotate the handle sprite but never
    /// reduce this total.
    /// </summary>
    float handleValidRotate = 0;
    float handleSingleAugle;
    float progessSingleAugle;

    float cross;
    float angle;
    int dir;
    Vector3 v1;
    Vector3 v2;
    Vector3 mousepos;
    Vector3 premousePos;

    Vector3 eu_HandleInit;
    Vector3 eu_ProgessInit;
    /// <summary>
    /// The spinning hint goes from 0 to -360 degrees around z each loop.
    /// </summary>
    Vector3 eu_RotateTipsTarget = new Vector3(0, 0, -360);

    /// <summary>
    /// Tray scale while it sits inside the closed freezer; OnTrayLevelTween scales it back to 1.
    /// </summary>
    float size_TrayCloseSize = 0.8f;

    Vector3 currentPos;

    Sprite sp_FoodItem;

    StepEndData stepEndData;

    bool isIceShowEffect = false;
    bool canDropHandle = false;
    bool finsh = false;

    int allAngle = 1800;

    Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();

    public void SetData(List<StepData> stepDatas, StepEndData _stepEndData)
    {
        // Resets the phase flags, because OnClose leaves finsh and canDropHandle as they were.
        finsh = false;
        canDropHandle = false;
        isIceShowEffect = true;
        stepEndData = _stepEndData;

        // The current handle and dial angles become the base that Update adds rotation to.
        eu_HandleInit = trans_Handle.localEulerAngles;
        eu_ProgessInit = trans_Progess.localEulerAngles;
        handleValidRotate = 0f;
        // Only stepDatas[0] is read, so an empty list throws here; a nonzero AfterPic picture wins
        // over StepFoodId.
        if (stepDatas[0].AfterPic != 0)
        {
            this.sp_FoodItem = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepDatas[0].AfterPic);

        }
        else
        {
            this.sp_FoodItem = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepDatas[0].StepFoodId);
        }

        // The ice layout is chosen if either the food id or the after picture equals
        // GameConst.IceId.
        this.showIce = (stepDatas[0].StepFoodId == GameConst.IceId || stepDatas[0].AfterPic == GameConst.IceId);

        LoadingSystem.CloseLoading(1.5f);
        // Invoked by method name after 2 seconds; CancelInvoke in OnClose drops it if the view
        // closes first.
        Invoke("OnEnter", 2f);
    }

    /// <summary>
    /// 初始化动画 两个Tips
    /// </summary>
    private void OnEnter()
    {
        OnTipsTweenEnter();
        ChinaBannerControl.Instance.ShowBanner();
    }

    void OnBtnClick()
    {
        SoundSystem.PlaySound(AudioType.BtnClick);
        TweenEffect.BtnClickEffect(btn_Back, true, () =>
        {
            LoadingSystem.ShowLoading();
            Game.Scene.GetComponent<UIComponent>().Close("Step&UIFrozen_Panel&Mediu", true);
            Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
        }
        );
    }

    Tween tween_Tips;
    private void OnTipsTweenEnter()
    {
        Vector3 init = this.vec_TipsInitPos;

        TipsTrayShow = true;

        // The tween animates a captured local copy of the start position, and OnUpdate writes it
        // onto the hint each frame. It loops without end until OnTipsTweenLevel or OnClose kills
        // it.
        tween_Tips = DOTween.To(()=> { return init; }, x => init = x, vec_TipsTargetPos, 0.8f).SetLoops(-1).OnUpdate(() =>
        {
            this.trans_TipsTary.localPosition = init;
            if (init == vec_TipsTargetPos)
            {
                init = vec_TipsInitPos;
            }
        });
    }

    private void OnTipsTweenLevel()
    {
        if (tween_Tips != null && tween_Tips.IsPlaying())
        {
            tween_Tips.Kill();
        }

        // Hiding the tray hint also disarms the tray check in Update, which tests TipsTrayShow.
        TipsTrayShow = false;
    }
    Tween tween_RotateTips;
    private void OnRotateTipsTween()
    {
        Vector3 init = Vector3.zero;

        TipsHandleShow = true;

        // Same pattern as the tray hint, spinning the handle hint from 0 to -360 degrees every 0.8
        // seconds.
        tween_RotateTips = DOTween.To(() => { return init; }, x => init = x, eu_RotateTipsTarget, 0.8f).SetLoops(-1).OnUpdate(() =>
        {
            this.trans_TipsHandle.localEulerAngles = init;
            if (init == eu_RotateTipsTarget)
            {
                init = Vector3.zero;
            }
        });
    }
    private void OnRotateTipsTweenClose()
    {
        if (tween_RotateTips != null && tween_RotateTips.IsPlaying())
        {
            tween_RotateTips.Kill();
        }

        TipsHandleShow = false;
    }

    /// <summary>
    /// 打开TrayView
    /// </summary>
    private void OnTrayEnterTween(Action complete = null)
    {
        // Scale and move run side by side for 0.65 seconds; only the move's completion calls back.
        trans_Tray.DOScale(Vector3.one * size_TrayCloseSize, 0.65f);
        trans_Tray.DOLocalMove(vec_TrayClosePos, 0.65f).OnComplete(() =>
        {

            if (complete != null)
            {
                complete();
            }
        });
    }

    /// <summary>
    /// 关闭Tray
    /// </summary>
    private void OnTrayLevelTween(Action complete = null)
    {
        trans_Tray.DOScale(Vector3.one, 0.65f);
        trans_Tray.DOLocalMove(vec_TrayOpenPos, 0.65f).OnComplete(() =>
        {
            if (complete != null)
            {
                complete();
            }
        });
    }

    private void OnOpenDoorTween(Action complete = null)
    {
        SoundSystem.PlaySound(3);
        this.trans_Door.transform.DOLocalMove(vec_DoorOpenPos, 0.65f).OnComplete(() =>
        {
            if (complete != null)
            {
                complete();
            }
        });
    }
    private void OnCloseDoorTween(Action complete = null)
    {
        SoundSystem.PlaySound(3);
        this.trans_Door.transform.DOLocalMove(vec_DoorClosePos, 0.65f).OnComplete(() =>
        {
            if (complete != null)
            {
                complete();
            }
        });
    }

    public void Update()
    {
        if (!InShow)
        {
            return;
        }

        if (finsh)
        {
            return;
        }

        // Fires once: the tray hint must be visible, the button held, the pointer inside the tray
        // rect and ButtomToTop must return 1. OnTipsTweenLevel then hides the hint at once, so
        // later frames fail the first test.
        if (TipsTrayShow && Input.GetMouseButton(0) && RectTransformUtility.RectangleContainsScreenPoint(rect_Tray, Input.mousePosition, Camera.main) && GesturesTool.instan.ButtomToTop() == 1)
        {
            OnTipsTweenLevel();
            OnTrayEnterTween(() => {

                OnCloseDoorTween(() =>
                {
                    // The door closing is the last step before input on the handle is enabled.
                    OnRotateTipsTween();
                    canDropHandle = true;
                });
            });
        }

        if (canDropHandle)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Records the press point on the handle's plane as the previous point. The steam
                // effect shows once per press until release re-arms it.
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect_Handle, Input.mousePosition, Camera.main, out currentPos))
                {
                    premousePos = currentPos;

                    if (isIceShowEffect)
                    {
                        isIceShowEffect = false;
                        ShowIceEffect("Effect/effect_zhengqi");
                    }
                }
            }

            if (Input.GetMouseButton(0))
            {

                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect_Handle, Input.mousePosition, Camera.main, out currentPos))
                {
                    if (this.TipsHandleShow)
                    {
                        OnRotateTipsTweenClose();
                    }

                    mousepos = currentPos;
                    // v1 and v2 run from the handle's centre to the previous and current points.
                    // The z of their cross product gives the turn direction, and Vector3.Angle
                    // gives the unsigned angle, 0 to 180. For example, v1 = (1,0) and v2 = (0,-1)
                    // give a cross of -1, so dir is -1 and the angle is 90: a 90 degree clockwise
                    // turn.
                    v1 = premousePos - rect_Handle.transform.position;
                    v2 = mousepos - rect_Handle.transform.position;
                    cross = v1.x * v2.y - v1.y * v2.x;
                    angle = Vector3.Angle(v1.normalized, v2.normalized);
                    // A zero cross counts as clockwise, but then the angle is usually 0 and adds
                    // nothing.
                    dir = cross > 0 ? 1 : -1;
                    if (dir < 0)
                    {
                        if (!soundIsPlayer)
                        {
                            SoundSystem.PlaySound_Loop(43, 1);
                            soundIsPlayer = true;
                        }
                        handleValidRotate += angle * dir;
                        // For example, a total of -900 gives -900 / 18 * 1.8 = -90 on the dial;
                        // the clamp keeps it within -180 to 0.
                        this.eu_ProgessInit.z = handleValidRotate / handleSingleAugle * progessSingleAugle;
                        eu_ProgessInit.z = Mathf.Clamp(eu_ProgessInit.z, -180, 0);
                        trans_Progess.localEulerAngles = eu_ProgessInit;
                        //进度完成 
                        if (eu_ProgessInit.z == -180)
                        {
                            if (stepEndData != null)
                            {
                                if (this.showIce)
                                {
                                    this.img_Ice_FoodItem.sprite = stepEndData.EndSprite;
                                }
                                else
                                {
                                    this.img_PotFoodItem.sprite = stepEndData.EndSprite;
                                }

                            }
                            // Setting finsh makes Update return early from now on, so the
                            // finishing chain below starts only once.
                            finsh = true;
                            canDropHandle = false;
                            soundIsPlayer = false;
                            SoundSystem.StopPlaySound_Loop();
                            SoundSystem.PlaySound(37);
                            HidleEffect("Effect/effect_zhengqi");
                            // Order of steps: door opens, then tray slides out, then OnFinsh.
                            OnOpenDoorTween(() => {
                                OnTrayLevelTween(() =>
                                {

                                    OnFinsh();
                                });
                            });
                        }
                    }
                    // The handle sprite follows turns in both directions, limited to ±1800
                    // degrees.
                    eu_HandleInit.z += angle * dir;
                    eu_HandleInit.z = Mathf.Clamp(eu_HandleInit.z, -allAngle, allAngle);
                    this.trans_Handle.transform.localEulerAngles = eu_HandleInit;
                    premousePos = mousepos;
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Release keeps the progress made, hides the steam effect, re-arms it for the next
                // press and stops the loop sound.
                isIceShowEffect = true;
                HidleEffect("Effect/effect_zhengqi");
                soundIsPlayer = false;
                SoundSystem.StopPlaySound_Loop();
            }
        }
    }

    /// <summary>
    /// 显示冰状态动画
    /// </summary>
    void ShowIceEffect(string effectType)
    {
        // effectDic holds the effect objects this view creates, shared by show, hide and the pool
        // return in OnClose.
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, effectType, this.trans_EffectIce, 1f, 2f);
    }
    /// <summary>
    /// 显示冰激凌展示完成动画
    /// </summary>
    void ShowTrayEffect(string effectType, Action complete = null)
    {
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, effectType, this.trans_EffectTray, 1, 2, complete);
    }

    void HidleEffect(string effectType)
    {
        Game.Scene.GetComponent<EffectComponent>().HidleEffect(effectDic, effectType);
    }

    /// <summary>
    /// 完成
    /// </summary>
    void OnFinsh()
    {
        Log.LogErr("制作完成........");
        ShowTrayEffect("Effect/effect_star", () =>
        {
            Game.Scene.GetComponent<UIComponent>().Close("Step&UIFrozen_Panel&Mediu");
            // Closes this panel, shows the step move view and advances it with StepMoveNext.
            Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>().StepMoveNext();
        });
    }

    public override void OnClose()
    {
        ChinaBannerControl.Instance.HidleBanner(true);
        // Cancels a pending OnEnter if the view closes during the entry delay.
        CancelInvoke();
        base.OnClose();

        Game.Scene.GetComponent<EffectComponent>().InputPool(effectDic);
        tween_Tips?.Kill();
        tween_RotateTips?.Kill();

        // Puts the door, tray, hint and dial back to the open layout captured in InitViewInfo.
        this.trans_Door.localPosition = this.vec_DoorOpenPos;
        this.trans_Tray.localPosition = this.vec_TrayOpenPos;
        this.trans_TipsTary.localPosition = this.vec_TipsInitPos;
        this.trans_Progess.localEulerAngles = Vector3.zero;
        trans_Handle.localEulerAngles = Vector3.zero;
        trans_TipsHandle.localEulerAngles = Vector3.zero;
        TipsTrayShow = false;
        TipsHandleShow = false;

        soundIsPlayer = false;
    }
}
