/*
 * Drives the fryer basket in the frying step. It lifts the basket to the target given by SetData
 * and lowers it back to its resting position, fading the oil overlay and toggling the bubbling
 * effect as it goes. It also flies dropped food images into five slot images in turn, and plays a
 * shake on demand. SetData resets the slot counter and finish flag before a round. OnFinsh swaps
 * the slots to the end sprite and completes either through its own lift or at the end of a shake
 * already playing.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 油炸
/// </summary>
public class FriedTuckNet : MonoBehaviour
{
    private Transform trans_Effect;

    private Image img_Tween;
    private Image img_OilTop;
    private Image[] items = new Image[5];


    private Vector3 vec_TargetPos;
    private Vector3 vec_InitPos;
    private Vector3 vec_TweenInitPos;

    private Color color_Hidle = new Color(1, 1, 1, 0);
    private Color color_Show = Color.white;
    /// <summary>
    /// Shake sequence kept so that a new shake starts only once the previous one stops playing, and
    /// so that OnFinsh can tell whether one is running.
    /// </summary>
    private Sequence tuckNetTween;
    /// <summary>
    /// Shake timing is 0.8 seconds up, 0.8 down, then a 0.3-second overlay fade-in, so one shake
    /// lasts 1.9 seconds.
    /// </summary>
    private float tweenTargetTimer = 0.8f;
    private float tweenInitTimer = 0.8f;

    private int indexItem;
    /// <summary>
    /// Original sibling index of the flying image, restored after each push so it returns to its
    /// own layer.
    /// </summary>
    private int index_ImgTweenInitLayer;

    /// <summary>
    /// Set by OnFinsh so the shake's final callback fires stepFinshEvent when a shake was playing
    /// at finish time.
    /// </summary>
    private bool isFinsh;
    private Action stepFinshEvent;
    private StepEndData stepEndData;

    /// <summary>
    /// Effect instances keyed by path and shared with EffectComponent, so HidleEffect and OnClose
    /// reach what ShowEffect spawned.
    /// </summary>
    private Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();


    private void Awake()
    {
        trans_Effect = transform.Find("EffectPos");

        vec_InitPos = transform.localPosition;
        img_Tween = transform.Find("TweenPlateItem").GetComponent<Image>();

        img_OilTop = transform.Find("OilTop").GetComponent<Image>();
        index_ImgTweenInitLayer = img_Tween.transform.GetSiblingIndex();
        vec_TweenInitPos = img_Tween.transform.localPosition;

        for (int i = 0; i < items.Length; i++)
        {
            items[i] = transform.Find(string.Format("plateItem{0}", i + 1)).GetComponent<Image>();
        }

    }

    public void SetData(Vector3 vec_transfromTargetPos, StepEndData _stepEndData)
    {
        indexItem = 0;
        isFinsh = false;
        vec_TargetPos = vec_transfromTargetPos;
        stepEndData = _stepEndData;
    }


    //竹笊篱被拿起
    public void OnTuckNetPickUpTween(Action complete = null)
    {
        // Bubbles hide at once while the 0.1-second overlay fade and the 1-second lift run
        // together; complete waits for the lift.
        HidleEffect("Effect/effect_youpao");

        img_OilTop.DOColor(color_Hidle, 0.1f);
        transform.DOLocalMove(vec_TargetPos, 1f).OnComplete(() =>
        {
            complete?.Invoke();
        });

    }

    //竹笊篱放下
    public void OnTuckNetPutDownTween(Action complete = null)
    {
        img_OilTop.DOColor(color_Show, 0.8f);
        transform.DOLocalMove(vec_InitPos, 1f).OnComplete(() =>
        {
            ShowEffect("Effect/effect_youpao", 3);
            complete?.Invoke();
        });
    }

    //竹笼/锅手震动
    public void OnTuckNetTween()
    {
        // Calls made while a shake is playing are ignored, so input held every frame gives one
        // shake and one sound at a time.
        if (tuckNetTween == null || !tuckNetTween.IsPlaying())
        {
            SoundSystem.PlaySound(11);

            tuckNetTween = DOTween.Sequence();
            tuckNetTween.Append(transform.DOLocalMove(vec_TargetPos, tweenTargetTimer));
            // Inserted at 0.1 seconds, the overlay fade overlaps the lift instead of following it.
            tuckNetTween.Insert(0.1f, img_OilTop.DOColor(color_Hidle, 0.3f));
            tuckNetTween.AppendCallback(() =>
            {
                HidleEffect("Effect/effect_youpao");
            });

            tuckNetTween.Append(transform.DOLocalMove(vec_InitPos, tweenInitTimer));
            tuckNetTween.Append(img_OilTop.DOColor(color_Show, 0.3f));
            tuckNetTween.AppendCallback(() =>
            {
                ShowEffect("Effect/effect_youpao", 3);
                if (isFinsh)
                {
                   
                    // Reached only when OnFinsh ran during this shake; in that case OnFinsh skips
                    // its own lift and relies on this callback.
                    stepFinshEvent?.Invoke();
                }
            });
        }
    }


    //菜放食材
    private void OnPushFoodItemTween(Transform target, Vector3 targetsize, Action complete = null)
    {
        img_Tween.transform.DOScale(targetsize, 0.3f);
        img_Tween.transform.DOLocalMove(target.localPosition, 0.3f).OnComplete(() =>
        {
            // Layer and position are reset before complete runs, and the image hides last, so the
            // slot that complete shows takes its place.
            img_Tween.transform.SetSiblingIndex(index_ImgTweenInitLayer);
            img_Tween.transform.localPosition = vec_TweenInitPos;
            complete?.Invoke();
            img_Tween.gameObject.SetActive(false);
        });
    }

    //推食材图片
    public void PushFoodItemToTuckNet(Vector3 pos, Sprite sprite, Action tweenFinshComplete = null)
    {
        SoundSystem.PlaySound(11);

        img_Tween.transform.position = pos;
        img_Tween.sprite = sprite;
        img_Tween.SetNativeSize();

        // An index equal to the child count makes the image the last sibling, drawing it above the
        // slots during the flight.
        img_Tween.transform.SetSiblingIndex(transform.childCount);
        img_Tween.gameObject.SetActive(true);

        OnPushFoodItemTween(items[indexItem].transform, items[indexItem].transform.localScale, () =>
        {
            items[indexItem].sprite = sprite;
            items[indexItem].SetNativeSize();
            items[indexItem].gameObject.SetActive(true);
            indexItem++;

            tweenFinshComplete?.Invoke();
        });
    }

    //完成步骤
    public void OnFinsh(Action complete = null)
    {
        isFinsh = true;
        stepFinshEvent = complete;

        for (int i = 0; i < items.Length; i++)
        {
            // Every slot gets the end sprite, including slots never filled, which stay inactive; a
            // null stepEndData gives null sprites.
            items[i].sprite = stepEndData?.EndSprite;
            items[i].SetNativeSize();
        }

        // With no shake yet, or the last one stopped, the basket lifts and ends the step itself;
        // otherwise the playing shake's final callback ends it.
        if (tuckNetTween == null)//手还没有摁下//走渐变
        {
            OnTuckNetPickUpTween(() =>
            {
                stepFinshEvent?.Invoke();
            });
        }
        else
        {
            if (tuckNetTween != null && !tuckNetTween.IsPlaying())//准备摁下//走渐变
            {
                OnTuckNetPickUpTween(() =>
                {
                    stepFinshEvent?.Invoke();
                });
            }
        }
    }

    public void ShowEffect(string effectType, float size, Action complete = null)
    {
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, effectType, trans_Effect, size, 2, complete);
    }

    public void HidleEffect(string effectType)
    {
        Game.Scene.GetComponent<EffectComponent>().HidleEffect(effectDic, effectType);
    }

    public void OnClose()
    {
        transform.localPosition = vec_InitPos;
        img_OilTop.color = color_Show;
        img_Tween.transform.localPosition = vec_TweenInitPos;
        img_Tween.transform.localScale = Vector3.one * 1.1f;

        img_Tween.gameObject.SetActive(false);
        img_OilTop.gameObject.SetActive(true);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        Game.Scene.GetComponent<EffectComponent>().InputPool(effectDic);

    }
}
