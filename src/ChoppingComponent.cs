/*
 * Plays the chopping game over a list of steps, one ingredient per step. SetData stores the steps
 * and resets the index, and after a two-second Invoke, OnEnter calls StepMove. StepMove takes the
 * current step, draws random horizontal and vertical cut counts, and slides in the DropChopItem;
 * when the slide ends, it shows ChopLineTips and advances the index. ChopLineTips reports each cut
 * through OnChop, which slices the texture, and reports the remaining counts through
 * OnFreshLineAndRowNum. When both counts reach zero, a star effect plays, the plate enters and the
 * item becomes draggable. A drop on the plate fills it, and its callback calls StepMove again;
 * once the index passes the last step, the parent panel's OnFinsh runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///【Class】:切菜
///</summary>
public class ChoppingComponent : MonoBehaviour
{
    /// <summary>
    /// 当前步骤数据
    /// </summary>
    public StepData CurentData { get; set; }
    /// <summary>
    /// 特效容器
    /// </summary>
    private Transform trans_Effect;

    /// <summary>
    /// 横行图片容器
    /// </summary>
    private Image img_LineNum;
    /// <summary>
    /// 竖行图片容器
    /// </summary>
    private Image img_Rownum;

    /// <summary>
    /// 横切图片图标容器
    /// </summary>
    private Image img_LineSymbol;
    /// <summary>
    /// 竖切图片图标容器
    /// </summary>
    private Image img_RowSymbol;
    /// <summary>
    /// 叉叉黄色图片
    /// </summary>
    private Sprite sp_YellowX;
    /// <summary>
    /// 叉叉灰色图片
    /// </summary>
    private Sprite sp_GreyX;
    /// <summary>
    /// 特效缓存
    /// </summary>
    private List<GameObject> effectList = new List<GameObject>();
    /// <summary>
    /// 当前步骤列表
    /// </summary>
    private List<StepData> currentStepDatas = new List<StepData>();
    
    #region 记录变量

    /// <summary>
    /// 横行次数
    /// </summary>
    private int lineNum;
    /// <summary>
    /// 竖行次数
    /// </summary>
    private int rowNum;
    /// <summary>
    /// 当前步骤索引
    /// </summary>
    private int index_CurStep;
    /// <summary>
    /// 当前菜品数据
    /// </summary>
    private FoodData CurrentFoodData;
    #endregion

    private ChopLineTips chopLineTips;
    private DropChopItem dropChopItem;
    private ChopVegetablesComponent chopVegetablesComponent;
    /// <summary>
    /// 手指终点变量
    /// </summary>
    private Vector3 pos_FingerTarget;
    private void Awake()
    {
        trans_Effect = transform.Find("EffectPos");

        img_LineNum = transform.Find("Line_Icon").Find("Num_Img").GetComponent<Image>();
        img_LineSymbol = transform.Find("Line_Icon").Find("Symbol_Img").GetComponent<Image>();

        img_Rownum = transform.Find("Row_Icon").Find("Num_Img").GetComponent<Image>();
        img_RowSymbol = transform.Find("Row_Icon").Find("Symbol_Img").GetComponent<Image>();

        // The yellow and grey cross sprites are read from what the prefab shows at start, so the
        // row symbol must start yellow and the line symbol must start grey.
        sp_YellowX = img_RowSymbol.sprite;
        sp_GreyX = img_LineSymbol.sprite;

        chopLineTips = transform.Find("TipsLine_Img").GetComponent<ChopLineTips>();
        dropChopItem = transform.Find("Ingredients_Img").GetComponent<DropChopItem>();
        // ChopLineTips drives the cuts and the count updates, and DropChopItem reports the
        // finished drop; these callbacks are wired once, here.
        dropChopItem.Event_OnDropEnd = OnDropChopFoodInPlate;
        chopLineTips.Event_Chop = OnChop;
        chopLineTips.Event_LineOrRowChange = OnFreshLineAndRowNum;
    }
    /// <summary>
    /// 设置菜品数据
    /// </summary>
    /// <param name="foodData"></param>
    public void SetData(List<StepData> stepDatas, FoodData foodData, Vector3 fingertargetPos)
    {
        pos_FingerTarget = fingertargetPos;
        CurrentFoodData = foodData;
        if (chopVegetablesComponent == null)
        {
            // The parent panel is found once by its UI key and cached; StepMove,
            // OnSignFoodChopFinsh and OnDropChopFoodInPlate all depend on it.
            chopVegetablesComponent = Game.Scene.GetComponent<UIComponent>().Get("Step&ChopVegetables_Panel&Mediu").GetComponent<ChopVegetablesComponent>();
        }
        currentStepDatas.Clear();
        currentStepDatas.AddRange(stepDatas);    
        index_CurStep = 0;
        // OnEnter is invoked by name after 2 seconds, so renaming that method stops the first step
        // from starting without any compile error.
        Invoke("OnEnter", 2);
    }
    /// <summary>
    /// 进入开始 等待相应时间执行第一个步骤
    /// </summary>
    private void OnEnter()
    {
        StepMove();
        ChinaBannerControl.Instance.ShowBanner();
    }
    /// <summary>
    /// 横竖行数变化
    /// </summary>
    /// <param name="line"></param>
    /// <param name="row"></param>
    public void OnFreshLineAndRowNum(int line, int row)
    {

        if (line <= 0)
        {
            img_LineSymbol.sprite = sp_GreyX;
        }
        else
        {
            img_LineSymbol.sprite = sp_YellowX;
        }
        if (row <= 0)
        {
            img_RowSymbol.sprite = sp_GreyX;
        }
        else
        {
            img_RowSymbol.sprite = sp_YellowX;
        }
        img_LineNum.sprite = SpriteAssestComponent.Instan.GetChopTipsNumSprite(line);
        img_Rownum.sprite = SpriteAssestComponent.Instan.GetChopTipsNumSprite(row);
        // StepMove also calls this method with freshly drawn counts, so a draw of 0 and 0 would
        // finish the step straight away.
        if (line == 0 && row == 0)
        {
            Log.LogColorInfo($"菜切完了： ChopFoodItemId: {CurentData.StepFoodId}");
            OnSignFoodChopFinsh();
        }
    }
    /// <summary>
    /// 执行第几步骤
    /// </summary>
    private void StepMove()
    {
        // With 3 steps, the calls at index 0, 1 and 2 start steps, and the fourth call, at index
        // 3, ends the whole game.
        if (index_CurStep >= currentStepDatas.Count)
        {
            chopVegetablesComponent.OnFinsh();
            return;
        }
        CurentData = currentStepDatas[index_CurStep];

        ChopRowFoodItemData chopRowData = ReadExcelHelper.Instacne.GetChopRowFoodItemDataByFoodId(CurrentFoodData.Id);
        // Null row data for this food takes the false branch.
        if(chopRowData != null && chopRowData.FoodItemIds.Contains(CurentData.StepFoodId))
        {
            RandomHelper.RandomTwoNum(out lineNum, out rowNum, true);
        }
        else
        {
            RandomHelper.RandomTwoNum(out lineNum, out rowNum, false);
        }

        OnFreshLineAndRowNum(lineNum, rowNum);

        dropChopItem.OnEnterTween(CurentData, () =>
        {
            chopLineTips.Show(lineNum, rowNum, true);
            // The index advances only once the slide-in is done, so the StepMove that follows a
            // plate drop picks up the next step.
            index_CurStep++;
        });
    }
    /// <summary>
    /// 执行切菜
    /// </summary>
    public void OnChop(bool isline, int lineNum, int rowNum)
    {
        SoundSystem.PlaySound(30);
        if (isline)
        {
            dropChopItem.ChopHorizontal(lineNum);
        }
        else
        {
            dropChopItem.ChopVertical(rowNum);
        }
    }
    /// <summary>
    /// 标记菜切完
    /// </summary>
    private void OnSignFoodChopFinsh()
    {
        // The plate entry and the drag hint start only after the effect completes, so the item
        // cannot be dragged during the effect.
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByList(effectList, "Effect/effect_star", trans_Effect,1,2, () =>
        {
            chopVegetablesComponent.OnPlateEnter();
            dropChopItem.StartDrop(pos_FingerTarget);
        });
    }
    /// <summary>
    /// 将切好得菜放入盘子中
    /// </summary>
    public void OnDropChopFoodInPlate(StepData stepData)
    {
        chopVegetablesComponent.OnPlateLevel(stepData, () =>
        {
            // The next step starts only after the plate has finished taking this food.
            StepMove();
        });
    }

    public void OnClose()
    {
        // Returns the cached star effects to the pool, hides the cut tips and resets the item.
        Game.Scene.GetComponent<EffectComponent>().InputPool(effectList);
        chopLineTips.IsShow = false;
        dropChopItem.OnClose();
    }
}
