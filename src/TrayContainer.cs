/*
 * Collects finished food images on a tray. SetData stores a limit that only chooses the layout.
 * Each OnCreateFoodItem call takes an image from the pool, picks its sprite from the end data or
 * the step's AfterPic, and places it either into two horizontal rows or into a grid, then invokes
 * its callback before returning. Items pile up in FoodItemList until OnClose returns them, along
 * with the cached effects, to their pools.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用于放置食材的盘子
/// </summary>
public class TrayContainer : MonoBehaviour
{
    /// <summary>
    /// 特效容器
    /// </summary>
    private Transform trans_Effect;
    /// <summary>
    /// 普通食材生成的容器
    /// </summary>
    private GridLayoutGroup gridLayoutGroup1;
    /// <summary>
    /// 食材生成容器
    /// </summary>
    private HorizontalLayoutGroup horizontalLayoutGroup1;
    /// <summary>
    /// 第二列食材生成容器
    /// </summary>
    private HorizontalLayoutGroup horizontalLayoutGroup2;

    /// <summary>
    /// 生成的食材列表
    /// </summary>
    private List<GameObject> FoodItemList = new List<GameObject>();

    /// <summary>
    /// 食材特效
    /// </summary>
    private Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// 最大生成量
    /// </summary>
    private int limitChildCount;
    /// <summary>
    /// 食材数据
    /// </summary>
    private StepData stepData;
    /// <summary>
    /// 最终食材数据
    /// </summary>
    private StepEndData stepEndData;

    /// <summary>
    /// 是否是汤圆饺子
    /// </summary>
    public bool IsTangguoJiaozi
    {
        // Because && binds tighter than ||, this is true when end data exists with a matching
        // EndId, or when the step's AfterPic matches. stepData is read whenever the first part is
        // false.
        get { return stepEndData != null && stepEndData.EndId == GameConst.TangguoJiaoziId || stepData.AfterPic == GameConst.TangguoJiaoziId; }
    }
    /// <summary>
    /// 是否是兔丝肌蛋
    /// </summary>
    public bool IsTusijiDan
    {
        // Uses the same grouping as IsTangguoJiaozi, checked against TusijiDanId.
        get { return stepEndData != null && stepEndData.EndId == GameConst.TusijiDanId || stepData.AfterPic == GameConst.TusijiDanId; }
    }

    private void Awake()
    {
        trans_Effect = transform.Find("EffectPos");
        gridLayoutGroup1 = transform.Find("FoodItemGrid1").GetComponent<GridLayoutGroup>();
        horizontalLayoutGroup1 = transform.Find("FoodItemGrid2").GetComponent<HorizontalLayoutGroup>();
        horizontalLayoutGroup2 = transform.Find("FoodItemGrid3").GetComponent<HorizontalLayoutGroup>();
    }

    /// <summary>
    /// 设置最大生成量
    /// </summary>
    /// <param name="limitCount"></param>
    public void SetData(int limitCount)
    {
        // Only compared with 2 in OnCreateFoodItem; it never stops items from being added.
        limitChildCount = limitCount;
    }

    /// <summary>
    /// 生成食材照片
    /// </summary>
    public void OnCreateFoodItem(StepData _stepData,StepEndData _stepEndData, Action complete = null)
    {
        //1.存储stepData和stepEndData
        stepData = _stepData;
        stepEndData = _stepEndData;
        //2.获取物体实例化
        GameObject itemGo =  GameObjectPool.GetNewGameObject("UI/Item/FoodItemImg");
        var itemImage= itemGo.GetComponent<Image>();
        //3.加载图片
        if (stepEndData != null)
        {
            // End data takes priority; without it, the sprite comes from the step's AfterPic id.
            itemImage.sprite = stepEndData.EndSprite;
        }
        else
        {
            itemImage.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.AfterPic);
        }
        
        //4.设置大小和父物体
        itemImage.SetNativeSize();
        //汤圆
        if (limitChildCount > 2)
        {
            // Above a limit of 2, matching items are turned 90 degrees; others get zero rotation,
            // so a pooled object's earlier rotation is cleared.
            if (IsTangguoJiaozi)
            {
                itemGo.transform.localEulerAngles = new Vector3(0, 0, 90);
            }
            else
            {
                itemGo.transform.localEulerAngles = Vector3.zero;
            }
            // The count is checked before adding. With a limit of 4, the first two items go to the
            // first row and the third and fourth go to the second.
            if (FoodItemList.Count < 2)
                itemGo.transform.SetParent(horizontalLayoutGroup1.transform);
            else
                itemGo.transform.SetParent(horizontalLayoutGroup2.transform);
        }
        else
        {
            var rectTransform = itemGo.GetComponent<RectTransform>();
            //兔丝
            if(IsTusijiDan)
            {
                // The native size shrinks to 65 percent on both axes, so a 200 by 100 image
                // becomes 130 by 65.
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTransform.sizeDelta.x * 0.65f);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rectTransform.sizeDelta.y * 0.65f);
            }
            itemGo.transform.localEulerAngles = Vector3.zero;
            itemGo.transform.SetParent(gridLayoutGroup1.transform);
            // The grid's cell size follows the latest item, so every cell takes the size of the
            // most recent image.
            gridLayoutGroup1.cellSize = new Vector2(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y);
        }
        // GridLayoutGroup组件会重置比例，重新设置比例
        itemGo.transform.localScale = Vector3.one;
        //5.激活该物体
        itemGo.gameObject.SetActive(true);
        //放入食材列表中
        FoodItemList.Add(itemGo);
        //回调
        complete?.Invoke();
    }

    /// <summary>
    /// 播放特效显示方法.
    /// </summary>
    /// <param name="effectType">特效类型.指的是特效预制体的资源路径.</param>
    /// <param name="complete">完成回调.</param>
    public void ShowEffect(string effectType, Action complete = null)
    {
        // Effects are cached in effectDic and shown at the EffectPos child.
        Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(effectDic, effectType, trans_Effect, 1f, 2f,complete);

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
    /// Ons the close.
    /// </summary>
    public void OnClose()
    {
        Game.Scene.GetComponent<EffectComponent>().InputPool(effectDic);
        // The created images go back to the pool, and the list is cleared for the next dish.
        GameObjectPool.InputPool(FoodItemList);
        FoodItemList.Clear();
    }
}
