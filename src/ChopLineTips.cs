/*
 * Shows a guide line across a food image and turns the player's swipes into slicing cuts. Show
 * takes the number of horizontal and vertical cuts, precomputes evenly spaced guide positions, and
 * NextChop places the guide at the next one, doing every vertical cut before any horizontal one
 * and hiding itself when none remain. Update accepts at most one swipe per press. A swipe counts
 * only if its direction matches the guide and the pointer is on the food near the guide line; it
 * then raises Event_Chop with a cut offset and Event_LineOrRowChange with the remaining counts.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 锋利调味之（切片）
/// </summary>
public class ChopLineTips : MonoBehaviour
{
    /// <summary>
    /// 切几刀之后，行列的改变
    /// </summary>
    public Action<int, int> Event_LineOrRowChange { get; set; }
    public Action<bool, int, int/*完成检测事件，是否进入切片状态，由行、列确定 行列均为正*/> Event_Chop { get; set; }
    /// <summary>
    /// Visibility is the GameObject's active flag, so hiding also stops Update from running.
    /// </summary>
    public bool IsShow { get { return gameObject.activeSelf; } set { gameObject.SetActive(value); } }
    private RectTransform rect_Self, rect_FoodItem;
    private Image img_TipsArrow;
    private Tween tween;
    private int lineNum;
    private int rowNum;
    /// <summary>
    /// A 90-degree turn about z lays the guide flat for horizontal cuts.
    /// </summary>
    Vector3 vec_Eu_horizontal = new Vector3(0, 0, 90);
    float tipsArrow_TargetY;
    float tipsArro_InitY;
    List<Vector3> lineTipsPostions = new List<Vector3>();
    List<Vector3> rowTipsPostions = new List<Vector3>();
    TrailingTool trailingTool;
    ChopType needChopType, currentChopType;
    bool judgeChopStar;
    bool mouseBtnUp;
    Vector3 pos_TransInit;
    Vector3 vec_ArrowInitPos;
    Vector3 Pos_finger;

    public void Awake()
    {
        rect_FoodItem = transform.parent.transform.Find("Ingredients_Img").GetComponent<RectTransform>();
        rect_Self = gameObject.GetComponent<RectTransform>();
        img_TipsArrow = transform.Find("TipsArrow_Img").GetComponent<Image>();
        trailingTool = transform.Find("Trailing").GetComponent<TrailingTool>();
        // Starts hidden; the arrow's and guide's rest positions are read next, before Show or
        // NextChop move them.
        gameObject.SetActive(false);
        tipsArro_InitY = img_TipsArrow.transform.localPosition.y;
        vec_ArrowInitPos = img_TipsArrow.transform.localPosition;
        pos_TransInit = transform.localPosition;
    }
    public void Show(int linenum, int rownnum, bool needShowTips = true)
    {
        lineNum = linenum;
        rowNum = rownnum;
        // Reset first because GetTipsPostions measures the guide positions from the current local
        // position.
        transform.localPosition = pos_TransInit;
        transform.localEulerAngles = Vector3.zero;
        // Offset per cut is the texture size divided by cuts plus one; for example, w of 400 with
        // 3 cuts gives 100.
        singleLineOffectCount = CutTextureComponent.w / (linenum * 1f + 1f);
        singleRowOffectCount = CutTextureComponent.h / (rownnum * 1f + 1f);
        currentChopType = ChopType.None;
        if (needShowTips)
        {
            // Indices reset only when tips are shown; with needShowTips false, only the counts and
            // offsets change.
            lineIndex = 0;
            rowIndex = 0;
            GetTipsPostions();
            IsShow = needShowTips;
            NextChop();

            judgeChopStar = true;
            mouseBtnUp = true;
            trailingTool.IsShowTrail = true;
        }

    }

    private void GetTipsPostions()
    {
        lineTipsPostions.Clear();
        rowTipsPostions.Clear();

        // With one cut or none, the guide stays at its rest position.
        if (lineNum <= 1)
        {
            lineTipsPostions.Add(pos_TransInit);
        }
        else
        {
            //获取横切高度
            float height = rect_FoodItem.sizeDelta.y / (lineNum + 1);

            float heigth_init = transform.localPosition.y + rect_FoodItem.sizeDelta.y / 2;

            for (int i = 0; i < lineNum; i++)
            {
                // Guides run top to bottom at equal spacing; height 300 with 2 cuts gives spacing
                // 100 and guides 50 above and 50 below centre.
                lineTipsPostions.Add(new Vector3(transform.localPosition.x, heigth_init - height * (i + 1), transform.localPosition.z));
            }
        }
        if (rowNum <= 1)
        {
            rowTipsPostions.Add(pos_TransInit);
        }
        else
        {
            //获取切片宽度
            float weigth = rect_FoodItem.sizeDelta.x / (rowNum + 1);
            //左边界
            float weigth_init = transform.localPosition.x - rect_FoodItem.sizeDelta.x / 2;
            for (int i = 0; i < rowNum; i++)
            {
                // Left to right the same way; width 300 with 2 cuts puts guides 50 left and 50
                // right of centre.
                rowTipsPostions.Add(new Vector3(weigth_init + weigth * (i + 1), transform.localPosition.y, transform.localPosition.z));
            }
        }
    }
    private void NextChop()
    {
        // Each accepted cut decrements rowNum or lineNum, so vertical guides come first until they
        // run out.
        if (rowNum > 0)
        {
            needChopType = ChopType.Vertical;
        }
        else if (lineNum > 0)
        {
            needChopType = ChopType.Horizontal;
        }
        else
        {
            needChopType = ChopType.None;
        }
        switch (needChopType)
        {
            case ChopType.None:
                IsShow = false;
                break;
            case ChopType.Horizontal:
                transform.localEulerAngles = vec_Eu_horizontal;
                transform.localPosition = lineTipsPostions[lineIndex];
                // The index advances as soon as a guide is placed, so during the first horizontal
                // cut lineIndex is already 1.
                lineIndex++;
                break;
            case ChopType.Vertical:
                transform.localEulerAngles = Vector3.zero;
                transform.localPosition = rowTipsPostions[rowIndex];
                rowIndex++;
                break;
        }
        img_TipsArrow.transform.localPosition = vec_ArrowInitPos;
        if (IsShow)
        {
            // The arrow slides down by two thirds of the guide's height; a 300-high guide moves it
            // 200 units.
            tipsArrow_TargetY = tipsArro_InitY - rect_Self.sizeDelta.y / 2 - rect_Self.sizeDelta.y / 6;
            Vector3 targetpos = new Vector3(img_TipsArrow.transform.localPosition.x, tipsArrow_TargetY, img_TipsArrow.transform.localPosition.z);
            Vector3 intitpos = vec_ArrowInitPos;
            tween?.Kill();
            // Tweens a local copy: each update writes it to the arrow, and reaching the target
            // snaps it back to the start. Killing the old tween first keeps one running.
            tween = DOTween.To(() => intitpos, x => intitpos = x, targetpos, 1f).SetLoops(-1).OnUpdate(() =>
            {
                img_TipsArrow.transform.localPosition = intitpos;
                if (intitpos == targetpos)
                {
                    intitpos = vec_ArrowInitPos;
                }
            });
        }
        else
        {
            if (tween.IsPlaying())
            {
                tween.Kill();
                Log.LogErr("关闭了动画");
            }

        }
    }
    /// <summary>
    /// Leaves the object visible; it resets only the detection, trail, arrow and guide transform.
    /// </summary>
    public void ChopFinsh()
    {
        judgeChopStar = false;
        mouseBtnUp = false;
        trailingTool.IsShowTrail = false;
        img_TipsArrow.transform.localPosition = vec_ArrowInitPos;
        transform.localPosition = pos_TransInit;
        transform.localEulerAngles = Vector3.zero;
        tween.Kill();
    }


    /// <summary>
    /// 行索引
    /// </summary>
    int lineIndex, rowIndex;

    public void Update()
    {
        if (!judgeChopStar) return;

        //点击中
        if (Input.GetMouseButton(0))
        {
            // Cleared when a swipe is recognised and set again on release, so one press yields at
            // most one cut attempt.
            if (!mouseBtnUp) return;
            // Pos_finger is the world point where the pointer ray meets the food's plane; with no
            // hit, the frame is skipped.
            if (!RectTransformUtility.ScreenPointToWorldPointInRectangle(rect_FoodItem, Input.mousePosition, Camera.main, out Pos_finger)) { return; }

            //是否水平移动
            if (GesturesTool.instan.MoveHorizontal())
            {
                //鼠标按下一次结束
                mouseBtnUp = false;
                currentChopType = ChopType.Horizontal;
                JudgeCurrentChopType();

            }
            else if (GesturesTool.instan.MoveVertical())
            {
                //鼠标按下一次结束
                mouseBtnUp = false;
                currentChopType = ChopType.Vertical;
                JudgeCurrentChopType();
            }
        }


        //点击结束
        if (Input.GetMouseButtonUp(0))
        {
            mouseBtnUp = true;
        }
    }
    void JudgeCurrentChopType()
    {
        // A swipe in the wrong direction still uses up the press but changes nothing.
        if (currentChopType == needChopType)
        {
            switch (currentChopType)
            {
                case ChopType.None:
                    break;
                case ChopType.Horizontal:
                    int linenum = GetLineCount();

                    // Zero means the swipe missed the food or the guide, and the same guide stays
                    // for another try.
                    if (linenum > 0)
                    {
                        Event_Chop?.Invoke(true, linenum, 0);
                        lineNum--;
                        // Invoked without a null check, so a handler must be set before any cut
                        // lands.
                        Event_LineOrRowChange.Invoke(lineNum, rowNum);
                        NextChop();
                    }

                    break;
                case ChopType.Vertical:
                    int rownnum = GetRowCount();
                    if (rownnum > 0)
                    {
                        Event_Chop?.Invoke(false, 0, rownnum);
                        rowNum--;
                        Event_LineOrRowChange.Invoke(lineNum, rowNum);
                        NextChop();
                    }
                    break;
            }
        }
    }
    float foodMin_Y, foodMin_X, foodMax_Y, foodMax_X;
    /// <summary>
    /// 计算横切当前应该切到第几个item
    /// </summary>
    /// <returns></returns>
    int GetLineCount()
    {
        foodMin_Y = rect_FoodItem.transform.position.y - rect_FoodItem.sizeDelta.y / 2;
        foodMax_Y = rect_FoodItem.sizeDelta.y / 2 + rect_FoodItem.transform.position.y;

        // Bounds are the food rect's world position plus or minus half its sizeDelta. A pointer on
        // or past an edge, or more than 2 units from the guide, gives 0.
        if (Pos_finger.y <= foodMin_Y || Pos_finger.y >= foodMax_Y) return 0;

        //判断当前划的位置是否在可切线的区域内
        if (Mathf.Abs(Pos_finger.y - transform.position.y) > 2f) return 0;

        //返回当前切片个数
        return Mathf.FloorToInt(singleLineOffectCount * lineIndex);
    }

    /// <summary>
    ///  计算纵切当前应该切到第几个item
    /// </summary>
    /// <returns></returns>
    int GetRowCount()
    {
        foodMin_X = rect_FoodItem.transform.position.x - rect_FoodItem.sizeDelta.x / 2;
        foodMax_X = rect_FoodItem.sizeDelta.x / 2 + rect_FoodItem.transform.position.x;

        if (Pos_finger.x <= foodMin_X || Pos_finger.x >= foodMax_X) return 0;


        //判断当前划的位置是否在可切线的区域内
        if (Mathf.Abs(Pos_finger.x - transform.position.x) > 2f) return 0;
        // The offset grows with the number of guides placed; at 100 per cut, the first vertical
        // cut reports 100 and the second 200.
        return Mathf.FloorToInt(singleRowOffectCount * rowIndex);
    }


    /// <summary>
    /// 单次的行切割偏移量 仅限行
    /// </summary>
    float singleLineOffectCount;
    /// <summary>
    /// 单次列切割图片偏移
    /// </summary>
    float singleRowOffectCount;
}
