/*
 * Runs the grating stage of a chopping level, working through a list of step data one entry at a
 * time. For each step the grater slides in and a drop-food item enters toward it. The drop-food
 * callbacks toggle a looping hint and create child food pieces. When the child component reports
 * the step's pieces done, the grater and food leave, a star effect plays, the shared chopping
 * panel brings in its plate and the pieces fall onto it. When the plate leaves, StepMove takes the
 * next entry, and after the last one the panel's OnFinsh is called. SetData starts the sequence
 * after a 2 s delay.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// 磨砂控制
/// </summary>
public class GratringComponent : MonoBehaviour
{
  public StepData CurentData { get; set; }
  private Transform trans_Tips;
  private Transform trans_Grater;
  private Transform trans_GraterDropFoodTarget;
  private Transform trans_GraterTarget;
  private Vector3 pos_TipsInit;
  private Vector3 pos_TipsTarget;
  private Vector3 pos_GraterInit;
  private Vector3 pos_GraterTarget;
  private Vector3 pos_GraterDropFoodTarget;
  private int index_CurStep;
  private Vector3 pos_FingerInit;
  private Sequence tips_Tween;
  private GraterDropFood graterDropFood;
  private GraterFoodChildComponent graterFoodChildComponent;
  private ChopVegetablesComponent chopVegetablesComponent;
  private Vector3 pos_PlatePos;
  /// <summary>
  /// Passed as the count argument to graterFoodChildComponent.SetData for every step.
  /// </summary>
  private int limitCount = 12;
  private List<StepData> currentStepDatas = new List<StepData>();

  /// <summary>
  /// Write-only: true restarts the looping hint from its start position, false stops it and hides
  /// it.
  /// </summary>
  public bool ShowTips
  {
    set
    {
      if (value)
      {
        OnTipsTween();
      }
      else
      {
        OnCloseTipsTween();
      }
    }
  }
  private void Awake()
  {
    trans_Tips = transform.Find("Img_Tips");
    trans_Grater = transform.Find("Img_Grater");
    // The same tag string is passed to graterDropFood.OnEnterTween in StepMove, so the two must
    // stay equal.
    trans_Grater.tag = "ChopGrater"; //预制体上刨子的碰撞（Tag、触发器）
    trans_Grater.GetComponent<BoxCollider2D>().isTrigger = true;
    trans_GraterTarget = transform.Find("Pos_GraterTarget");
    trans_GraterDropFoodTarget = transform.Find("Pos_GraterDropFoodTarget");

    pos_GraterInit = trans_Grater.localPosition;
    pos_GraterTarget = trans_GraterTarget.localPosition;
    pos_GraterDropFoodTarget = trans_GraterDropFoodTarget.localPosition;
    pos_TipsInit = trans_Tips.localPosition;
    pos_TipsTarget = transform.Find("Pos_TipsTarget").localPosition;

    graterFoodChildComponent = transform.Find("Img_GraterFoodChild").GetComponent<GraterFoodChildComponent>();

    // A world position captured once, before any tween moves the child; OnSignStepEnd uses it as
    // the start of the drop.
    pos_FingerInit = graterFoodChildComponent.transform.position;

    graterDropFood = transform.Find("Img_GraterDropFood").GetComponent<GraterDropFood>();
    // The callbacks are wired once in Awake, so each later SetData call reuses the same handlers.
    graterDropFood.Event_CreateSignChild = OnGraterSignChild;

    graterDropFood.Event_OnDropStart = () =>
    {
      ShowTips = true;
    };

    graterDropFood.Event_OnCloseTips = () =>
    {
      ShowTips = false;
    };

    graterFoodChildComponent.Event_SignStepEnd = OnSignStepEnd;
    graterFoodChildComponent.Event_DropEnd = OnGrarerFoodChildDropEnd;
  }

  public void SetData(List<StepData> stepDatas, Vector3 fingertargetPos)
  {
    // The panel is looked up by name only once, then cached.
    if (chopVegetablesComponent == null)
    {
      chopVegetablesComponent = Game.Scene.GetComponent<UIComponent>().Get("Step&ChopVegetables_Panel&Mediu").GetComponent<ChopVegetablesComponent>();
    }
    currentStepDatas.Clear();
    pos_PlatePos = fingertargetPos;
    currentStepDatas.AddRange(stepDatas);
    // The index and list are reset here, so the component can be given a new list and run again.
    index_CurStep = 0;
    trans_Tips.gameObject.SetActive(false);
    // A pending OnEnter is cancelled by CancelInvoke in OnClose if the stage closes within the 2 s
    // delay.
    Invoke("OnEnter", 2f);
  }

  private void OnEnter()
  {
    StepMove();
    ChinaBannerControl.Instance.ShowBanner();
  }

  /// <summary>
  /// 切换到下一个步骤
  /// </summary>
  public void StepMove()
  {
    // Finish branch. With an empty list, the first StepMove comes straight here: the drop food
    // leaves, then the grater returns, then OnFinsh is called.
    if (index_CurStep >= currentStepDatas.Count)
    {
      graterDropFood.OnLevelTween(() =>
      {
        OnGraterLevelTween(() =>
        {
          chopVegetablesComponent.OnFinsh();
        });
      });
      return;
    }
    CurentData = currentStepDatas[index_CurStep];
    OnGraterEnterTween(() =>
    {
      graterDropFood.OnEnterTween(CurentData, "ChopGrater", "ChopGraterFoodChild",
      pos_GraterDropFoodTarget, trans_Grater.position, () =>
      {
        // The index advances only once the drop-food entry completes. With two steps it reaches 2
        // after the second entry, so the next StepMove takes the finish branch.
        index_CurStep++;
      });
    });
  }

  /// <summary>
  /// 磨砂刷创建步骤子食物
  /// </summary>
  private void OnGraterSignChild(StepData stepData)
  {
    SoundSystem.PlaySound(6);
    graterFoodChildComponent.SetData(true, "Plate", limitCount, -16f, 40f,
    -47f, 26f, -22f, 11f);
    graterFoodChildComponent.OnCreateChild(stepData);
  }

  /// <summary>
  /// 磨砂食物子食物完成
  /// </summary>
  private void OnSignStepEnd(StepData stepData)
  {
    // Each stage waits for the one before it: the drop food leaves, the grater returns, the star
    // effect plays, the plate enters, and then the pieces fall from pos_FingerInit to the plate.
    graterDropFood.OnLevelTween(() =>
    {
      OnGraterLevelTween(() =>
      {
        graterFoodChildComponent.ShowEffect("Effect/effect_star", () =>
        {
          chopVegetablesComponent.OnPlateEnter(() =>
          {
            graterFoodChildComponent.StartDrop(pos_FingerInit, pos_PlatePos);
          });
        });
      });
    });
  }

  /// <summary>
  /// 切菜盘子食物下落动画
  /// </summary>
  private void OnGrarerFoodChildDropEnd()
  {
    // The plate leaves with the finished step's data before StepMove replaces CurentData.
    chopVegetablesComponent.OnPlateLevel(CurentData, () =>
    {
      StepMove();
    });
  }

  /// <summary>
  /// 切菜者位置动画
  /// </summary>
  private void OnGraterEnterTween(Action complete = null)
  {
    trans_Grater.DOLocalMove(pos_GraterTarget, 0.65f).OnComplete(() =>
    {
      complete?.Invoke();
    });
  }

  private void OnGraterLevelTween(Action complete = null)
  {
    trans_Grater.DOLocalMove(pos_GraterInit, 0.65f).OnComplete(() =>
    {
      complete?.Invoke();
    });
  }
  private void OnTipsTween()
  {
    // The hint is put back at its start before a new sequence begins, so a restart never continues
    // from mid-path.
    trans_Tips.localPosition = pos_TipsInit;
    trans_Tips.gameObject.SetActive(true);
    tips_Tween?.Kill();
    tips_Tween = DOTween.Sequence();
    tips_Tween.Append(trans_Tips.DOLocalMove(pos_TipsTarget, 1f));
    tips_Tween.AppendCallback(() =>
    {
      trans_Tips.localPosition = pos_TipsInit;
    });
    // A loop count of -1 repeats forever: each pass moves from start to target over 1 s, then
    // jumps back.
    tips_Tween.SetLoops(-1);
  }

  private void OnCloseTipsTween()
  {
    if (tips_Tween != null && tips_Tween.IsPlaying())
    {
      tips_Tween.Kill();
    }
    trans_Tips.gameObject.SetActive(false);
  }

  public void OnClose()
  {
    // Cancels a pending OnEnter as well as other Invoke calls on this component.
    CancelInvoke();
    tips_Tween?.Kill();
    trans_Tips.gameObject.SetActive(false);
    trans_Tips.localPosition = pos_TipsInit;
    trans_Grater.localPosition = pos_GraterInit;
    graterFoodChildComponent.OnClose();
    graterDropFood.OnClose();
  }
}
