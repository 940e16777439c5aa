/*
 * Runs a single baking step as a small state machine. SetData resets the view and shows the food
 * sprite. After a delayed OnEnter, the player taps the tray to slide it into the oven, then taps
 * the switch to start baking. The flags canPushFood, foodInOven and isBaking gate the clicks so
 * they only act in order, and each stage clears its own flag before it starts its tween. While
 * baking, Update fills a progress bar over bakeTime, then swaps in the end sprite and slides the
 * tray back. OnFinsh then closes this panel and advances the step flow. OnClose cancels pending
 * work and restores positions and scales.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 7：烘焙
/// </summary>
public class BackViewComponent : UIBaseComponent
{
    private Transform trans_Oven;
    private Transform trans_OvenFoodPos;

    private Button btn_Back;
    private Button btn_Tray;
    private Button btn_Switch;

    private Image img_FoodItem;
    private Image img_Progess;

    /// <summary>
    /// The tray's local position, captured once in InitViewInfo. SetData and OnClose restore it
    /// because the tray is tweened into the oven during a run.
    /// </summary>
    private Vector3 vec_TrayInitPos;

    private StepEndData stepEndData;

    /// <summary>
    /// Holds whichever breathing hint loop is current: first on the tray, then on the switch.
    /// OnCloseTipsTween kills it before the next hint is assigned.
    /// </summary>
    private Sequence tween_Tips;
    private Tween tween_Tray;

    //可以把食物放进烤箱
    private bool canPushFood;
    //食物已经放进烤箱 可以开火
    private bool foodInOven;
    //正在烘焙
    private bool isBaking;

    /// <summary>
    /// Seconds baked so far. It is reset to 0 by SetData and only advances while isBaking is true.
    /// </summary>
    private float timer;

    //烘焙需要的时间
    private const float bakeTime = 5f;

    public override void InitViewInfo()
    {
        base.InitViewInfo();

        btn_Back = transform.Find("BG").Find("Btn_Back").GetComponent<Button>();
        btn_Tray = transform.Find("BG").Find("Btn_Tray").GetComponent<Button>();
        img_FoodItem = btn_Tray.transform.Find("FoodImg").GetComponent<Image>();

        trans_Oven = transform.Find("BG").Find("Oven");
        trans_OvenFoodPos = trans_Oven.Find("FoodPos");
        btn_Switch = trans_Oven.Find("Btn_Switch").GetComponent<Button>();
        img_Progess = trans_Oven.Find("Progess_Img").GetComponent<Image>();

        // This must be read before any tween moves the tray, because every later restore uses this
        // value.
        vec_TrayInitPos = btn_Tray.transform.localPosition;

        btn_Back.onClick.AddListener(() => { OnBtnClick(btn_Back); });
        btn_Tray.onClick.AddListener(() => { OnBtnClick(btn_Tray); });
        btn_Switch.onClick.AddListener(() => { OnBtnClick(btn_Switch); });
    }

    public void SetData(List<StepData> stepDatas, StepEndData _stepEndData)
    {
        stepEndData = _stepEndData;
        // Resetting every flag, the timer and the progress fill lets a reused view start again at
        // the first stage.
        canPushFood = false;
        foodInOven = false;
        isBaking = false;
        timer = 0;
        img_Progess.fillAmount = 0;
        btn_Tray.transform.localPosition = vec_TrayInitPos;

        // An AfterPic of 0 means the step has no processed picture, so the sprite falls back to
        // StepFoodId. Only the first entry of stepDatas is read, so the list must be non-empty.
        if (stepDatas[0].AfterPic != 0)
        {
            img_FoodItem.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepDatas[0].AfterPic);
        }
        else
        {
            img_FoodItem.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepDatas[0].StepFoodId);
        }
        img_FoodItem.SetNativeSize();

        LoadingSystem.CloseLoading(1.5f);
        // OnEnter fires 2 s later, after the loading screen closes at 1.5 s. Until then
        // canPushFood is false and tray taps do nothing. CancelInvoke in OnClose stops it if the
        // view closes early.
        Invoke("OnEnter", 2f);
    }

    /// <summary>
    /// 进入 提示把食物放进烤箱
    /// </summary>
    private void OnEnter()
    {
        canPushFood = true;
        tween_Tips = TweenEffect.BreatheLoopTweenEffect(btn_Tray.transform);
        ChinaBannerControl.Instance.ShowBanner();
    }

    private void OnBtnClick(Button sender)
    {
        if (sender == btn_Back)
        {
            SoundSystem.PlaySound(AudioType.BtnClick);
            TweenEffect.BtnClickEffect(btn_Back, true, () =>
            {
                LoadingSystem.ShowLoading();
                Game.Scene.GetComponent<UIComponent>().Close("Step&UIBack_Panel&Mediu", true);
                Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
            });
        }
        else if (sender == btn_Tray && canPushFood)
        {
            //食物放进烤箱
            canPushFood = false;
            // The flag is cleared and the hint is killed before the move, so further taps during
            // the 0.5 s slide are ignored.
            OnCloseTipsTween();
            SoundSystem.PlaySound(23);
            // The breathing tween may have been stopped mid-pulse, so the scale is reset to
            // normal.
            btn_Tray.transform.localScale = Vector3.one;
            btn_Tray.transform.DOMove(trans_OvenFoodPos.position, 0.5f).OnComplete(() =>
            {
                // The switch only becomes active once the tray has reached the oven, not while it
                // is still moving.
                foodInOven = true;
                tween_Tips = TweenEffect.BreatheLoopTweenEffect(btn_Switch.transform);
            });
        }
        else if (sender == btn_Switch && foodInOven)
        {
            //开火烘焙
            foodInOven = false;
            OnCloseTipsTween();
            btn_Switch.transform.localScale = Vector3.one;
            SoundSystem.PlaySound(10);
            // The looped sound keeps playing until Update stops it on completion, or until
            // OnClose.
            SoundSystem.PlaySound_Loop(12, 1f);
            isBaking = true;
        }
    }

    private void Update()
    {
        // InShow comes from the base class. While the view is hidden, baking does not advance.
        if (!InShow)
            return;

        if (!isBaking)
            return;

        timer += Time.deltaTime;
        // For example, after 2.5 s the fill is 2.5 / 5 = 0.5, and it reaches 1 at 5 s.
        img_Progess.fillAmount = timer / bakeTime;
        if (timer >= bakeTime)
        {
            // Clearing isBaking first makes this completion block run only once.
            isBaking = false;
            SoundSystem.StopPlaySound_Loop();
            SoundSystem.PlaySound(37);
            // Without end data, the tray keeps the sprite set in SetData.
            if (stepEndData != null)
            {
                img_FoodItem.sprite = stepEndData.EndSprite;
                img_FoodItem.SetNativeSize();
            }
            // The tween is stored so OnClose can kill it. OnFinsh runs only when the slide back
            // completes.
            tween_Tray = btn_Tray.transform.DOLocalMove(vec_TrayInitPos, 0.5f).OnComplete(OnFinsh);
        }
    }

    private void OnCloseTipsTween()
    {
        if (tween_Tips != null)
        {
            tween_Tips.Kill();
            tween_Tips = null;
        }
    }

    /// <summary>
    /// 完成
    /// </summary>
    private void OnFinsh()
    {
        Log.LogErr("烘焙完成........");
        // A 1 s star effect plays on the tray. Its callback then closes this panel and tells the
        // step-move panel to advance.
        Game.Scene.GetComponent<EffectComponent>().ShowEffect("Effect/effect_star", btn_Tray.transform, 1f, () =>
        {
            Game.Scene.GetComponent<UIComponent>().Close("Step&UIBack_Panel&Mediu", false);
            Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>().StepMoveNext();
        });
    }

    public override void OnClose()
    {
        ChinaBannerControl.Instance.HidleBanner(true);
        SoundSystem.StopPlaySound_Loop();
        // This cancels a pending OnEnter, so a view closed during loading never starts its hint or
        // banner.
        CancelInvoke();
        base.OnClose();

        OnCloseTipsTween();
        // Killing the return slide keeps OnFinsh from running after the view has closed.
        tween_Tray?.Kill();
        canPushFood = false;
        foodInOven = false;
        isBaking = false;
        btn_Tray.transform.localPosition = vec_TrayInitPos;
        btn_Tray.transform.localScale = Vector3.one;
        btn_Switch.transform.localScale = Vector3.one;
    }
}
