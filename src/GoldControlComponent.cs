/*
 * Plays a coin reward. SetData credits the gold at once and spawns 20 pooled coins, four per
 * anchor across the five anchors. It shows a "+N" label that fades and slides, can fly the anchors
 * in first, and can play a star effect before setting startMove. Update then launches one coin
 * every 0.05 seconds from the end of the list toward the target. Once all coins are launched, each
 * coin's completion reaches MoveToTargetPosComplete, which raises OnTweenFinshEvent with the
 * caller's index and pools this object. Awake must find the named children before SetData runs.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币飞行效果组件
/// </summary>
public class GoldControlComponent : MonoBehaviour
{
    Transform[] trans_GoldPos = new Transform[5];
    Transform[] trans_GoldEndPos = new Transform[5];
    /// <summary>
    /// Holds the design positions of the entry anchors, so each SetData can reset them before they
    /// tween in again.
    /// </summary>
    Vector3[] pos_GoldEndPosInit = new Vector3[5];

    List<Gold> goldObjList = new List<Gold>();

    Transform trans_GoldNum;
    Text txt_GoldNum;
    Image img_GoldIcon;
    Transform parent_Tans;

    /// <summary>
    /// Fully transparent white, the colour the icon fades to.
    /// </summary>
    Color color_Hidle_Img = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
    Color color_Init;
    Color color_Hidle_Text;

    Vector3 pos_TextTarget;
    Vector3 pos_TextInit;
    Vector3 targetPos;

    //是否开始移动标识
    bool startMove = false;
    float timer;/// 发射计数器
    int goldNum;//金币数量

    //正在移动的金币
    int moveIndex;
    //处于进场动画的索引
    int enterTweenIndex;
    //当前父对象的索引
    int chiledParentIndex;
    //当前组件的下标
    int currentIndex;

    /// <summary>
    /// Each group of four coins takes the next anchor, so goldCount / 4 must not exceed the five
    /// anchors.
    /// </summary>
    const int goldCount = 20;

    public Action<int> OnTweenFinshEvent;

    void Awake()
    {
        for (int i = 0; i < trans_GoldPos.Length; i++)
        {
            trans_GoldPos[i] = transform.Find(string.Format("GoldPos{0}", i + 1));
        }

        for (int i = 0; i < trans_GoldEndPos.Length; i++)
        {
            trans_GoldEndPos[i] = transform.Find(string.Format("GoldPos{0}_EndPos", i + 1));
            pos_GoldEndPosInit[i] = trans_GoldEndPos[i].localPosition;
        }

        trans_GoldNum = transform.Find("GoldNum");
        txt_GoldNum = trans_GoldNum.Find("txt_GoldNum").GetComponent<Text>();
        img_GoldIcon = txt_GoldNum.transform.Find("Img_GoldIcon").GetComponent<Image>();

        color_Init = txt_GoldNum.color;
        color_Hidle_Text = new Color(color_Init.r, color_Init.g, color_Init.b, 0);

        pos_TextInit = trans_GoldNum.localPosition;
        pos_TextTarget = this.transform.Find("Pos_TxtGoldNumTarget").localPosition;

        //初始化的时候 将金币的Img 隐藏了
        img_GoldIcon.color = color_Hidle_Img;
        txt_GoldNum.color = color_Hidle_Text;
    }

    public void SetData(int goldcount, Transform parent, Vector3 pos, Transform target, bool isShowEnterTween = false, bool isShowEffect = true, int _index = 0)
    {
        //每次使用组件时，将集合清空;
        goldObjList.Clear();
        // Gold is added to the bag before any animation, so the balance is already updated while
        // the coins fly.
        this.goldNum = goldcount;
        UserBagcomponent.Instan.AddGold(goldNum);
        // The target is captured as a world position now, so later movement of the target is not
        // followed.
        targetPos = target.position;
        this.transform.SetParent(parent);
        this.transform.position = pos;
        this.transform.localScale = Vector3.one;

        currentIndex = _index;

        //将子对象的下标复位
        chiledParentIndex = 0;

        //将进场动画父物体的位置数据复位
        for (int i = 0; i < pos_GoldEndPosInit.Length; i++)
        {
            trans_GoldEndPos[i].localPosition = pos_GoldEndPosInit[i];
        }

        //添加20个对象
        for (int i = 0; i < goldCount; i++)
        {
            //每4个金币分配一个父物体
            if (i % 4 == 0)
            {
                // With the entry tween, coins start on the offset End anchors, which
                // OnGoldEnterTween moves onto the GoldPos positions; otherwise they sit on GoldPos
                // directly. Coin i uses anchor i / 4, so coins 0–3 use anchor 0 and coins 16–19
                // use anchor 4.
                parent_Tans = isShowEnterTween ? trans_GoldEndPos[chiledParentIndex] : trans_GoldPos[chiledParentIndex];
                parent_Tans.gameObject.SetActive(true);
                chiledParentIndex += 1;
            }

            GameObject go = GameObjectPool.GetNewGameObject("UI/Item/Gold");
            go.transform.SetParent(parent_Tans);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            goldObjList.Add(go.GetComponent<Gold>());
        }

        if (goldObjList.Count > 0)
        {
            // Launching runs from the last coin backwards, so with 20 coins moveIndex starts at
            // 19.
            moveIndex = goldObjList.Count - 1;
        }
        else
        {
            moveIndex = -1;
        }
        this.gameObject.SetActive(true);

        if (isShowEnterTween)
        {
            enterTweenIndex = 0;
            // The steps run in order: the anchors fly in, the label's 2-second move finishes, and
            // the star effect finishes (if shown). Only then does Update start launching coins.
            StartCoroutine(OnGoldEnterTween(() =>
            { 
                SetGoldNumTextAnimator(goldcount, () =>
                {
                    if (isShowEffect)
                    {
                        // The star's 2-second lifetime timer sets startMove. If the pool returns
                        // nothing, ShowEffect calls back at once, so the coins still launch.
                        Game.Scene.GetComponent<EffectComponent>().ShowEffect("Effect/effect_star", parent, 2f, () =>
                        {
                            startMove = true;
                        }, 0.5f, -100, false);
                    }
                    else
                    {
                        startMove = true;
                    }
                });
            }));
            return;
        }

        SetGoldNumTextAnimator(goldcount, () =>
        {
            if (isShowEffect)
            {
                Game.Scene.GetComponent<EffectComponent>().ShowEffect("Effect/effect_star", parent, 2f, () =>
                {
                    startMove = true;
                }, 0.5f, -100, false);
            }
            else
            {
                startMove = true;
            }
        });
    }

    void SetGoldNumTextAnimator(int goldnum, Action complete = null)
    {
        txt_GoldNum.text = string.Format("+{0}", goldnum);

        txt_GoldNum.color = color_Init;
        img_GoldIcon.color = Color.white;
        trans_GoldNum.localPosition = pos_TextInit;
        // The colours fade over 5 seconds while the label moves for only 2, so complete fires
        // while the label is still partly visible.
        txt_GoldNum.DOColor(color_Hidle_Text, 5);
        img_GoldIcon.DOColor(color_Hidle_Img, 5);
        trans_GoldNum.transform.DOLocalMove(pos_TextTarget, 2).OnComplete(() =>
        {
            complete?.Invoke();
        });
    }

    private IEnumerator OnGoldEnterTween(Action complete)
    {
        while (enterTweenIndex < trans_GoldEndPos.Length)
        {
            // Anchors tween in one by one, 0.08 seconds apart, each over 0.1 seconds. complete
            // runs about 0.4 seconds in, right after the last tween starts and before it finishes.
            yield return new WaitForSeconds(0.08f);
            trans_GoldEndPos[enterTweenIndex].DOLocalMove(trans_GoldPos[enterTweenIndex].localPosition, 0.1f).SetEase(Ease.OutBack);
            enterTweenIndex++;
        }
        complete?.Invoke();
    }

    void Update()
    {
        if (startMove == false)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        if (goldObjList.Count == 0)
        {
            return;
        }

        if (moveIndex == -1)
        {
            return;
        }

        // At most one coin launches per frame, because the timer resets to zero after each launch.
        // At high frame rates, 20 coins take about one second.
        timer += Time.deltaTime;
        if (timer >= 0.05f)
        {
            goldObjList[moveIndex].Move(targetPos, MoveToTargetPosComplete);
            moveIndex--;

            if (moveIndex < 0)
            {
                // Clearing startMove stops Update. From here on, coin completions can finish the
                // component.
                startMove = false;
                Log.LogErr("所有的金币都移动完了............");
                //播放声音
                SoundSystem.PlaySound(Enum_Sound.Coins);
            }
            timer = 0;
        }
    }

    //金币移动完成回调 所有金币都已发出后，回收组件
    void MoveToTargetPosComplete()
    {
        // Coins that finish before the last launch are ignored because moveIndex is still 0 or
        // more. The first completion after that, while this object is active, raises the event and
        // pools it, possibly while later coins are still flying.
        if (moveIndex < 0 && gameObject.activeSelf)
        {
            Log.LogErr("金币动画播放完了.............");
            OnTweenFinshEvent?.Invoke(currentIndex);
            GameObjectPool.InputPool(this.gameObject);
        }
    }
}
