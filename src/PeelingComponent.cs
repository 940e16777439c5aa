/*
 * Runs the peeling stage, working through a list of step data in order. For each step the peel
 * item is set up and moved to its target. Each collision it reports creates child food pieces and
 * counts toward peelCount. For food id 10013 the item goes back to its start and comes in again
 * after each hit until the count is reached; for other foods a finger hint stays on while the
 * count is below it. When the child component reports the step done, a star effect plays, the
 * plate enters and the pieces drop onto it. When the plate leaves, the item returns to its start
 * and the next step begins; after the last step the panel's OnFinsh is called.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// 去皮控制
/// </summary>
public class PeelingComponent : MonoBehaviour
{

  private Vector3 pos_PeelFoodInit;
  private Vector3 pos_PeelFoodTarget;
  private Vector3 pos_Plate;
  private GraterFoodChildComponent graterFoodChildComponent;
  private DropFoodNeedCreateItem dropFoodNeedCreateItem;
  private int index_CurStep;
  private ChopVegetablesComponent chopVegetablesComponent;
  /// <summary>
  /// Reset to 4 at each step and passed to the child component as its count.
  /// </summary>
  private int peelCount = 4;
  private int currentCount = 0;
  public StepData CurrentStepData { get; set; }
  private List<StepData> currentStepDatas = new List<StepData>();
  private void Awake()
  {
    graterFoodChildComponent = transform.Find("Img_PeelFoodChild").GetComponent<GraterFoodChildComponent>();
    dropFoodNeedCreateItem = transform.Find("Img_Peel").Find("FoodItem").GetComponent<DropFoodNeedCreateItem>();
    // The tag goes on the parent object, and the same string is passed to
    // dropFoodNeedCreateItem.SetData in StepMove.
    dropFoodNeedCreateItem.transform.parent.tag = "ChopPeel"; //预制体上的Tag（拖放目标）
    // The parent's start position is where OnMoveTween(false, ...) sends the item back and where
    // OnClose snaps it.
    pos_PeelFoodInit = dropFoodNeedCreateItem.transform.parent.localPosition;
    pos_PeelFoodTarget = transform.Find("Pos_ImgPeelTarget").localPosition;
    dropFoodNeedCreateItem.Event_OnDropStart = (StepData data) =>
    {
      SoundSystem.PlaySound(5);
      graterFoodChildComponent.ShowTips = true;
    };
    dropFoodNeedCreateItem.Event_OnDropEnd = () => { graterFoodChildComponent.ShowTips = false; };
    dropFoodNeedCreateItem.Event_OnCollision = OnPeelFoodCollision;
    graterFoodChildComponent.Event_SignStepEnd = OnPeelSignStepFinsh;
    graterFoodChildComponent.Event_DropEnd = OnFoodChildPushPlate;
  }
  public void SetData(List<StepData> stepDatas, Vector3 fingertargetPos)
  {
    if (chopVegetablesComponent == null)
    {
      chopVegetablesComponent = Game.Scene.GetComponent<UIComponent>().Get("Step&ChopVegetables_Panel&Mediu").GetComponent<ChopVegetablesComponent>();
    }
    currentStepDatas.Clear();
    pos_Plate = fingertargetPos;
    currentStepDatas.AddRange(stepDatas);
    index_CurStep = 0;
    currentCount = 0;
    Invoke("OnEnter", 2f);
  }

  private void OnEnter()
  {
    StepMove();
    ChinaBannerControl.Instance.ShowBanner();
  }
  private void StepMove()
  {
    // With an empty list, OnFinsh is called directly after the 2 s delay, with no leave tween.
    if (index_CurStep >= currentStepDatas.Count)
    {
      chopVegetablesComponent.OnFinsh();
      return;
    }
    CurrentStepData = currentStepDatas[index_CurStep];
    peelCount = 4;
    currentCount = 0;
    dropFoodNeedCreateItem.SetData(CurrentStepData, "ChopPeel", false);
    dropFoodNeedCreateItem.OnMoveTween(true, pos_PeelFoodTarget, graterFoodChildComponent.transform.position, () =>
    {
      // The index advances when the item's entry tween completes, not when the step finishes.
      index_CurStep++;
    });
  }

  private void OnPeelFoodCollision(StepData stepData, Vector3 pos)
  {
    graterFoodChildComponent.ShowTips = false;
    // SetData and OnCreateChild run again on every collision, with the same arguments each time.
    graterFoodChildComponent.SetData(false, "Plate", peelCount, -25f, 25f,
    -22f, 40f, 0f, 0f);
    graterFoodChildComponent.OnCreateChild(stepData);
    // Example for id 10013 with peelCount 4: hits 1 to 3 send the item back and bring it in again;
    // after hit 4, currentCount is 4 and the item stays at its start.
    if (stepData.StepFoodId == 10013)
    {
      dropFoodNeedCreateItem.OnMoveTween(false, pos_PeelFoodInit, graterFoodChildComponent.transform.position, () =>
      {
        currentCount++;
        if (currentCount < peelCount)
        {
          dropFoodNeedCreateItem.OnMoveTween(true, pos_PeelFoodTarget, graterFoodChildComponent.transform.position, null);
        }
      });
      return;
    }
    currentCount++;
    // For other foods the item stays where it is; the hint shows after hits 1 to 3 and is hidden
    // after hit 4.
    dropFoodNeedCreateItem.ShowFingerTips = currentCount < peelCount;
  }

  /// <summary>
  /// 切菜食物子食物完成
  /// </summary>
  private void OnPeelSignStepFinsh(StepData stepData)
  {
    dropFoodNeedCreateItem.OnClose();
    graterFoodChildComponent.ShowEffect("Effect/effect_star", () =>
    {
      chopVegetablesComponent.OnPlateEnter(() =>
      {
        // The pieces drop from the child component's current world position, not from a position
        // cached in Awake.
        graterFoodChildComponent.StartDrop(graterFoodChildComponent.transform.position, pos_Plate);
      });
    });
  }

  /// <summary>
  /// 切菜盘子食物下落动画
  /// </summary>
  private void OnFoodChildPushPlate()
  {
    // The item goes back to its start while the plate leaves with the finished step's data, before
    // StepMove replaces CurrentStepData.
    dropFoodNeedCreateItem.OnMoveTween(false, pos_PeelFoodInit, graterFoodChildComponent.transform.position, null);
    chopVegetablesComponent.OnPlateLevel(CurrentStepData, () =>
    {
      Log.LogErr("切菜下一步骤");
      StepMove();
    });
  }

  public void OnClose()
  {
    // Only the index is reset here; SetData and StepMove reset currentCount.
    index_CurStep = 0;
    dropFoodNeedCreateItem.transform.parent.localPosition = pos_PeelFoodInit;
    graterFoodChildComponent?.OnClose();
    dropFoodNeedCreateItem.OnClose();
  }

}
