/*
 * Rotates five skewer slots on a grill when the user swipes across it. Awake caches the Pos1–Pos5
 * children, their x positions and their spacing. Update starts a rotation on a left-to-right or
 * right-to-left swipe, unless the grill is paused or a tween is already running. A rotation is a
 * chain of DOTween callbacks from StepStart through Step6: an end pair grows, everything shifts,
 * the pair pulses, all slide to final slots, the pair shrinks, and transItems is reordered before
 * TweenFinshComplete fires. SetData spawns a skewer under each slot and unpauses; RestPegwoodItems
 * pauses and destroys them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GrillComponent : MonoBehaviour
{
    private RectTransform rect;
    /// <summary>
    /// Starting x of each slot, fixed after Awake; Step4 always sends items back onto these five
    /// values.
    /// </summary>
    private float[] chcaePos_X = new float[5];
    /// <summary>
    /// Invariant: transItems[i] sits at chcaePos_X[i] after every completed rotation, because Step6
    /// reorders the list to match Step4's moves.
    /// </summary>
    private List<Transform> transItems = new List<Transform>();  //顺序就代表点个数
    /// <summary>
    /// Signed gap between slot 1 and slot 2; for example, x values -200 and -100 give -100.
    /// </summary>
    private float space_X;
    private Transform trans_Temp;
    private PegwoodItem pegwoodItem_Temp;
    /// <summary>
    /// Filled in spawn order by SetData and not reordered by rotations.
    /// </summary>
    private PegwoodItem[] pegwoodItems = new PegwoodItem[5];

    /// <summary>
    /// 个数小的那一边数组
    /// </summary>
    private int[] twoIndexs = new int[2];
    private int[] threeIndexs = new int[3];

    /// <summary>
    /// Pause blocks swipe input; TweenInPlay blocks a new swipe until Step6 clears it.
    /// </summary>
    public bool Pause { get; set; }
    public bool TweenInPlay { get; set; }

    public Action TweenFinshComplete { get; set; }

    public void Awake()
    {
        rect = transform.GetComponent<RectTransform>();
        //先查找
        transItems.Clear();
        for (int i = 0; i < chcaePos_X.Length; i++)
        {
            trans_Temp = transform.Find($"Pos{i + 1}");
            // The slot tag is set at runtime.
            trans_Temp.tag = "Pegwood"; //预制体上烤架孔位的Tag（刷酱、撒料的目标，子物体是串）
            transItems.Add(trans_Temp);
            chcaePos_X[i] = trans_Temp.localPosition.x;
        }
        space_X = transItems[0].localPosition.x - transItems[1].localPosition.x;
    }

    // Update is called once per frame
    public void Update()
    {
        if (Pause)
        {
            return;
        }
        // Requires the left button held with the pointer inside this rect, measured with
        // Camera.main.
        if (Input.GetMouseButton(0) && RectTransformUtility.RectangleContainsScreenPoint(rect, Input.mousePosition, Camera.main))
        {
            if (GesturesTool.instan.LeftToRight() == 1 && !TweenInPlay)
            {
                ItemMoveToRight();
            }
            else if (GesturesTool.instan.LeftToRight() == 2 && !TweenInPlay)
            {
                ItemMoveToLeft();
            }
        }
    }

    /// <summary>
    /// 物体向右
    /// </summary>
    private void ItemMoveToRight()
    {
        TweenInPlay = true;
        //节点大小改变
        twoIndexs[0] = 0;
        twoIndexs[1] = 1;
        threeIndexs[0] = 2;
        threeIndexs[1] = 3;
        threeIndexs[2] = 4;
        for (int i = 0; i < twoIndexs.Length; i++)
        {
            // Moving the pair to the end of the sibling list draws it over the other three while
            // it crosses.
            transItems[twoIndexs[i]].SetSiblingIndex(transform.childCount);
        }
        StepStart(true);
    }

    /// <summary>
    /// 物体向左
    /// </summary>
    private void ItemMoveToLeft()
    {
        TweenInPlay = true;
        //节点大小改变
        twoIndexs[0] = 3;
        twoIndexs[1] = 4;
        threeIndexs[0] = 0;
        threeIndexs[1] = 1;
        threeIndexs[2] = 2;
        for (int i = 0; i < twoIndexs.Length; i++)
        {
            transItems[twoIndexs[i]].SetSiblingIndex(transform.childCount);
        }
        StepStart(false);
    }

    /// <summary>
    /// 开始
    ///     首先大小缩放
    /// </summary>
    private void StepStart(bool isLeftToRight)
    {
        for (int i = 0; i < twoIndexs.Length; i++)
        {
            // Both scale tweens last 0.5 s, so only the last one carries the continuation.
            if (i == twoIndexs.Length - 1)
            {
                ChangeItemBig(transItems[twoIndexs[i]], () =>
                {
                    Step2(isLeftToRight);
                });
            }
            else
            {
                ChangeItemBig(transItems[twoIndexs[i]]);
            }
        }
    }

    private void Step2(bool isLeftToRight)
    {
        //小的两个节点
        for (int i = 0; i < twoIndexs.Length; i++)
        {
            if (i == twoIndexs.Length - 1)
            {
                // The pair closes to ±space_X/2 around 0 and the three gather at -space_X, 0 and
                // space_X; with space_X = -100 that gives 50, -50 and 100, 0, -100.
                Move(transItems[twoIndexs[i]], 0 + space_X / 2f, () =>
                {
                    Step3(isLeftToRight);
                });
            }
            else
            {
                Move(transItems[twoIndexs[i]], 0 - space_X / 2f);
            }
        }
        //多的三个节点
        for (int i = 0; i < threeIndexs.Length; i++)
        {
            Move(transItems[threeIndexs[i]], 0 + space_X * (i) - space_X);
        }
    }



    /// <summary>
    /// 节点缩小
    /// </summary>
    private void Step3(bool isLeftToRight)
    {
        // The pair shrinks to 1 and then grows back to 1.2 as a pulse before the final move.
        ChangeItemSmall(transItems[twoIndexs[0]]);
        ChangeItemSmall(transItems[twoIndexs[1]], () =>
         {
             ChangeItemBig(transItems[twoIndexs[0]]);
             ChangeItemBig(transItems[twoIndexs[1]], () =>
             {
                 Step4(isLeftToRight);
             });
         });
    }

    private void Step4(bool isLeftToRight)
    {
        //整体移动
        if (isLeftToRight)
        {
            // Rightward: old slots 0,1 go to 3,4 and old 2,3,4 go to 0,1,2.
            Move(transItems[twoIndexs[0]], chcaePos_X[3]);
            Move(transItems[twoIndexs[1]], chcaePos_X[4]);
            Move(transItems[threeIndexs[0]], chcaePos_X[0]);
            Move(transItems[threeIndexs[1]], chcaePos_X[1]);
            Move(transItems[threeIndexs[2]], chcaePos_X[2], () =>
            {
                Step5(isLeftToRight);
            });
        }
        else
        {
            //2  >>  0 1
            //3  >>  2 3 4 
            Move(transItems[twoIndexs[0]], chcaePos_X[0]);
            Move(transItems[twoIndexs[1]], chcaePos_X[1]);
            Move(transItems[threeIndexs[0]], chcaePos_X[2]);
            Move(transItems[threeIndexs[1]], chcaePos_X[3]);
            Move(transItems[threeIndexs[2]], chcaePos_X[4], () =>
            {
                Step5(isLeftToRight);
            });
        }
    }

    private void Step5(bool isLeftToRight)
    {
        ChangeItemSmall(transItems[twoIndexs[0]]);
        // Only the pair was enlarged, so only the pair is scaled back to 1.
        ChangeItemSmall(transItems[twoIndexs[1]], () =>
         {
             Step6(isLeftToRight);
         });
    }

    private void Step6(bool isLeftToright)
    {
        //进行数组调整
        Transform trans_One = transItems[twoIndexs[0]];
        Transform trans_Two = transItems[twoIndexs[1]];
        transItems.Remove(trans_One);
        transItems.Remove(trans_Two);
        //时针偏移
        if (isLeftToright)
        {
            // Rightward [A,B,C,D,E] becomes [C,D,E,A,B]. Leftward with pair D,E, inserting E then
            // D at 0 gives [D,E,A,B,C].
            transItems.Insert(transItems.Count, trans_One);
            transItems.Insert(transItems.Count, trans_Two);
        }
        else
        {
            transItems.Insert(0, trans_Two);
            transItems.Insert(0, trans_One);
        }
        // Cleared only after the list matches the new positions, so the next swipe reads correct
        // indexes.
        TweenInPlay = false;
        TweenFinshComplete?.Invoke();
    }

    /// <summary>
    /// 改变物体的缩放
    /// </summary>
    private void ChangeItemBig(Transform trans, Action compolete = null)
    {
        // Grows to 1.2 over 0.5 s; the callback is optional.
        trans.DOScale(Vector3.one * 1.2f, 0.5f).OnComplete(() =>
        {
            compolete?.Invoke();
        });
    }

    /// <summary>
    /// 改变物体的缩放
    /// </summary>
    private void ChangeItemSmall(Transform trans, Action compolete = null)
    {
        trans.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            compolete?.Invoke();
        });
    }

    /// <summary>
    /// 物体移动
    /// </summary>
    private void Move(Transform trans, float target_x, Action compolete = null)
    {
        // Tweens only local x, over 0.8 s.
        trans.DOLocalMoveX(target_x, 0.8f).OnComplete(() =>
        {
            compolete?.Invoke();
        });
    }


    public void SetData()
    {
        //第一次挤进来制造物品
        for (int i = 0; i < pegwoodItems.Length; i++)
        {
            // Spawned at 1.1 scale under the slot currently at list index i.
            GameObject obj_Pegwood = LoadObjectHelper.LoadUIItemByType("UI/Item/Pegwood", Vector3.zero, transItems[i], true);
            obj_Pegwood.transform.localScale = Vector3.one * 1.1f;
            pegwoodItems[i] = obj_Pegwood.GetComponent<PegwoodItem>();
        }
        foreach (KeyValuePair<int, List<Sprite>> pegwoodData in UserBagcomponent.Instan.PegwoodItmeDataDic)
        {
            // Dictionary keys are used directly as array indexes, so only keys 0–4 map to skewers.
            pegwoodItems[pegwoodData.Key].SetData(pegwoodData.Value);
        }

        Pause = false;   //设置孔开始播放
        TweenInPlay = false;  //开始运行
    }

    public void ChangeItemColor(Color color)
    {
        for (int i = 0; i < pegwoodItems.Length; i++)
        {
            pegwoodItems[i].ChangeItemColor(color);
        }
    }

    /// <summary>
    /// Recolours the PegwoodItem on the first child of a slot. A null transform or a child without
    /// that component is ignored.
    /// </summary>
    public void ChangeItemColor(Transform trans, Color color)
    {
        if (trans != null)
        {
            pegwoodItem_Temp = trans.GetChild(0).GetComponent<PegwoodItem>();
            if (pegwoodItem_Temp != null)
            {
                pegwoodItem_Temp.ChangeItemColor(color);
            }
        }
    }

    public void RestPegwoodItems()
    {
        // Pause is set before destroying so Update cannot start a rotation on removed skewers; the
        // array keeps the destroyed references until SetData refills it.
        Pause = true;
        pegwoodItem_Temp = null;
        for (int i = 0; i < pegwoodItems.Length; i++)
        {
            pegwoodItems[i].PegwoodItemRest();
            GameObject.Destroy(pegwoodItems[i].gameObject);
        }
    }
}
