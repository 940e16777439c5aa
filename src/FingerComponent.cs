/*
 * Shows a Spine finger hint under a given parent. In drop mode it slides repeatedly from a start
 * point to a target; in click mode it plays a looping "click" animation in place. Both public
 * entry points kill a playing slide sequence, reset the transform and make the finger fully
 * transparent. They then start a coroutine that waits the delay before the tween methods make it
 * visible. The delay, start and target positions are shared fields: the entry points write them,
 * and the coroutine and the slide loop read them later. HidleTips undoes the display, and OnClose
 * also returns the object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FingerComponent : MonoBehaviour
{
    private RectTransform rectTransform;
    private Spine.Unity.SkeletonGraphic skeletonGraphic;

    private Sequence drop_Tips;

    /// <summary>
    /// White with zero alpha, so the finger stays invisible during the delay even though its object
    /// is already active.
    /// </summary>
    private Color color_Hidle = new Color(1, 1, 1, 0);
    private Color color_Show = Color.white;

    private void Awake()
    {
        skeletonGraphic = GetComponent<Spine.Unity.SkeletonGraphic>();

        rectTransform = GetComponent<RectTransform>();


    }

    Vector3 pos_Init;
    Vector3 pos_target;

    float deletyTimer;
    public void ShowDropTips(Transform _parent, Vector3 initPos, Vector3 _targetPos , float timer = 3f)
    {
        if (drop_Tips != null && drop_Tips.IsPlaying())
        {
            drop_Tips.Kill();
        }

        // Only a delay of exactly 0 becomes 0.5 seconds; any other value, including a negative
        // one, passes through unchanged.
        this.deletyTimer = timer;

        if(deletyTimer == 0)
        {
            deletyTimer = 0.5f;
        }

        transform.SetParent(_parent);

        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;

        gameObject.SetActive(true);

        this.pos_Init = initPos;
        this.pos_target = _targetPos;
        transform.position = pos_Init;

        skeletonGraphic.color = color_Hidle;
        try
        {
            // StartCoroutine needs the object active in the hierarchy; under an inactive parent no
            // coroutine starts and the finger stays active but transparent.
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine(StartFingerShowTips(true));
            }
        }
        catch (System.Exception e)
        {
            Log.LogErr(e.Message);
        }
    }



    public void ShowClickTips(Transform parent, Vector3 initPos , float timer = 3f)
    {
        if (drop_Tips != null && drop_Tips.IsPlaying())
        {
            drop_Tips.Kill();
        }
        this.deletyTimer = timer;

        if (deletyTimer == 0)
        {
            deletyTimer = 0.5f;
        }

        transform.SetParent(parent);
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;
        gameObject.SetActive(true);

        this.pos_Init = initPos;

        // The target is one world unit below the start point, but the click path never reads
        // pos_target.
        this.pos_target = initPos;
        pos_target.y--;
        transform.position = pos_Init;

        skeletonGraphic.color = color_Hidle;

        try
        {
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine(StartFingerShowTips(false));
            }
        }
        catch (System.Exception e)
        {
            Log.LogErr(e.Message);
        }
    }

    public void HidleTips()
    {
        if (drop_Tips != null && drop_Tips.IsPlaying())
        {
            drop_Tips.Kill();
        }

        // Resets the pose and restores full opacity before deactivating; each Show call sets alpha
        // back to zero itself.
        this.skeletonGraphic.Skeleton.SetToSetupPose();
        skeletonGraphic.color = color_Show;

        gameObject.SetActive(false);
        try
        {
            // Unity already stops a component's coroutines when its GameObject is deactivated,
            // which the line above does.
            if (this.gameObject.activeInHierarchy)
            {
                StopCoroutine("StartFingerShowTips");
            }
        }
        catch (System.Exception e)
        {
            Log.LogErr(e.Message);
        }
    }

    /// <summary>
    /// 延时播出tips ， 玩家点击的时候
    /// </summary>
    IEnumerator StartFingerShowTips(bool isdrop)
    {

        // StartCoroutine runs this body up to the first yield at once, so the delay is the
        // deletyTimer value at the moment of the Show call.
        yield return new WaitForSeconds(deletyTimer);
        if (isdrop)
        {
            OnDropTipsTween();
        }
        else
        {
            OnClickTipsTween();
        }
    }

    private void OnDropTipsTween()
    {
        skeletonGraphic.Skeleton.SetToSetupPose();
        skeletonGraphic.AnimationState.SetAnimation(0, "idle", true);
        skeletonGraphic.color = color_Show;

        drop_Tips?.Kill();
        // One loop is a 1.2 second move to pos_target followed by an instant snap back to
        // pos_Init; SetLoops(-1) repeats it until the next Show or hide kills it.
        drop_Tips = DOTween.Sequence();
        drop_Tips.Append(transform.DOMove(pos_target, 1.2f));
        drop_Tips.AppendCallback(() =>
        {
            transform.position = pos_Init;
        });
        drop_Tips.SetLoops(-1);
    }

    private void OnClickTipsTween()
    {
        skeletonGraphic.Skeleton.SetToSetupPose();
        skeletonGraphic.AnimationState.SetAnimation(0, "click", true);
        skeletonGraphic.color = color_Show;
    }

    public void OnClose()
    {
        // Hiding first makes the pooled object inactive and stops its sequence before it is handed
        // to the pool.
        HidleTips();

        GameObjectPool.InputPool(this.gameObject);
    }
}
