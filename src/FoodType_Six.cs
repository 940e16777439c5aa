/*
 * Wraps a child DropBabecueBrush. SetData places the item under parent at initpos and copies the
 * drag and brush callbacks into the brush, then starts the brush's move tween toward targetpos.
 * When the brush reports completion, Event_FinshComplete is raised, the item moves back toward
 * pos_Init, and then it returns to the pool. The events must be assigned before SetData is called,
 * because their values are copied at that moment.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class FoodType_Six : MonoBehaviour
{
	private DropBabecueBrush dropBabecueBrush;
	private Vector3 pos_Init;
	private Vector3 pos_Tagrget;

	public Action Event_DropStart { get; set; }
	public Action Event_DropEnd { get; set; }
	public Action<StepData> Event_FinshComplete { get; set; }
    public Action<Transform> Event_OnBrush { get ; set ; }

    private void Awake()
	{
		dropBabecueBrush = transform.Find("Brush").GetComponent<DropBabecueBrush>();
	}

	/// <summary>
	/// 设置数据
	/// </summary>
	/// <param name="stepData"></param>
	/// <param name="parent"></param>
	/// <param name="initpos"></param>
	/// <param name="targetpos"></param>
	public void SetData(StepData stepData,Transform parent,Vector3 initpos,Vector3 targetpos,Vector3 fingettargetpos,string tartaget,float timer)
	{
		pos_Init = initpos;
		pos_Tagrget = targetpos;
		transform.SetParent(parent);
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localPosition = pos_Init;
		// These copy the delegates' current values. Reassigning the properties afterwards does not
		// reach the brush until the next SetData.
		dropBabecueBrush.Event_DropStart = Event_DropStart;
		dropBabecueBrush.Event_DropEnd = Event_DropEnd;
        dropBabecueBrush.Event_OnBrush = Event_OnBrush;
        dropBabecueBrush.Event_FinshComplete = new Action<StepData>((StepData data) =>
        {
            Event_FinshComplete?.Invoke(data);
			// After the completion event, the brush tweens back toward pos_Init, and only when
			// that tween finishes is this object pooled.
			dropBabecueBrush.OnParentMoveTween(false, pos_Init, fingettargetpos, () =>
			{
				GameObjectPool.InputPool(gameObject);
			});
        });
		dropBabecueBrush.SetData(stepData,tartaget,timer);
		gameObject.SetActive(true);
		dropBabecueBrush.OnParentMoveTween(true,pos_Tagrget, fingettargetpos,null);
	}

	/// <summary>
	/// 关闭
	/// </summary>
	public void OnClose()
	{
		dropBabecueBrush?.OnClose();
		GameObjectPool.InputPool(gameObject);
	}
}
