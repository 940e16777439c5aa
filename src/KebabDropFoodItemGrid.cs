/*
 * Manages four plates, Btn_Plate1 to Btn_Plate4, whose items the player drags onto the current
 * wrap in KebabViewComponent. SetData binds the first four step entries to plates, disables any
 * unused plate, and queues their food ids in FingerTipsFoodIdList. The finger hint points from the
 * plate holding the first queued id to the view's Pos_FingetTarget. An id is removed from the
 * queue when its item collides with the wrap. Drag start and end are forwarded to the view, which
 * toggles the wrap's tip while the hint is hidden and then re-shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class KebabDropFoodItemGrid : MonoBehaviour
{
	/// <summary>
	/// Four slots, matching the four plate children found in Awake. SetData ignores any step
	/// entries beyond four.
	/// </summary>
	private DropFoodNeedCreateItem[] dropPlateFoodItems = new DropFoodNeedCreateItem[4];
	private DropFoodNeedCreateItem dropPlateFoodItem;

	private List<int> FingerTipsFoodIdList = new List<int>();

	private DropFoodNeedCreateItem currentFingerTarget;

	private KebabViewComponent kebabViewComponent;

	private FingerComponent fingerComponent;

	/// <summary>
	/// 显示食物提示手指
	/// </summary>
	public bool ShowFingerTips
	{
		set
		{
			if (value)
			{
				if(fingerComponent==null)
				{
					fingerComponent= GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
				}
				// The target is recomputed each time the hint is shown, so it follows the head of
				// the queue.
				currentFingerTarget = GetCurrentFingerTipsItem();
				// When the queue is empty or no plate matches, no new hint is started.
				if (currentFingerTarget == null)
				{
					return;
				}
				fingerComponent?.ShowDropTips(transform,currentFingerTarget.transform.position, kebabViewComponent.Pos_FingetTarget, 3f);
			}
			else
			{
				fingerComponent?.HidleTips();
			}
		}
	
	}

	private void Awake()
	{
		for (int i = 0; i < dropPlateFoodItems.Length; i++)
		{
			dropPlateFoodItem = transform.Find(string.Format("Btn_Plate{0}",i + 1)).Find("plateItem").GetComponent<DropFoodNeedCreateItem>();
			dropPlateFoodItem.Event_OnDropStart = new Action<StepData>(OnItemDropStart);
			dropPlateFoodItem.Event_OnCollision = new Action<StepData, Vector3>(OnItemCollison);
			dropPlateFoodItem.Event_OnDropEnd = new Action(OnItemDropEnd);
			dropPlateFoodItems[i] = dropPlateFoodItem;
		}
	}

	public void SetData(List<StepData> stepDatas,string targetTag)
	{
		FingerTipsFoodIdList.Clear();
		if (kebabViewComponent == null)
		{
			// The view is looked up by panel name on the first SetData, so that panel must already
			// exist.
			kebabViewComponent = Game.Scene.GetComponent<UIComponent>().Get("Step&UIkebab_Panel&Mediu").GetComponent<KebabViewComponent>();
		}
		for (int i = 0; i < dropPlateFoodItems.Length; i++)
		{
			if (i < stepDatas.Count)
			{
				//绑定数据
				dropPlateFoodItems[i].SetData(stepDatas[i], targetTag, true);
				// The id is read back from the plate after binding, so the queue holds the ids
				// exactly as each plate stores them.
				FingerTipsFoodIdList.Add(dropPlateFoodItems[i].CurrentStepData.StepFoodId);
			}
			else
			{
				dropPlateFoodItems[i].SetData(null, string.Empty, false);
			}
		}
	}
	private DropFoodNeedCreateItem GetCurrentFingerTipsItem()
	{
		if (FingerTipsFoodIdList.Count == 0)
		{
			return null;
		}
		for (int i = 0; i < dropPlateFoodItems.Length; i++)
		{
			if (dropPlateFoodItems[i].CurrentStepData != null)
			{
				// Plates are scanned in order, so if two plates share the head id, the first one
				// is chosen.
				if (dropPlateFoodItems[i].CurrentStepData.StepFoodId == FingerTipsFoodIdList[0])
				{
					return dropPlateFoodItems[i];
				}
			}
		}
		return null;
	}
	private void OnItemDropStart(StepData stepData)
	{
	    kebabViewComponent.OnFoodItemDropStart(stepData); 
		ShowFingerTips = false;
	}
	//添加的位置(卷饼上面)
	private void OnItemCollison(StepData stepData,Vector3 endpos)
	{
		// Remove drops only the first matching entry, so a duplicated id stays queued once for
		// each remaining copy.
		if (FingerTipsFoodIdList.Contains(stepData.StepFoodId))
		{
			FingerTipsFoodIdList.Remove(stepData.StepFoodId);
		}
		kebabViewComponent.ChangePewoodItemSprite(stepData, endpos);
	}
	private void OnItemDropEnd()
	{
		ShowFingerTips = true;
		kebabViewComponent.OnFoodItemDropEnd();
	}

	/// <summary>
	/// 销毁时候调用
	/// </summary>
	public void OnClose()
	{
		for (int i = 0; i < dropPlateFoodItems.Length; i++)
		{
			dropPlateFoodItems[i].OnClose();
		}
		// The hint is hidden before the finger is closed and released.
		ShowFingerTips = false;
		fingerComponent?.OnClose();
		fingerComponent = null;
	}
}
