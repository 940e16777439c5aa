/*
 * Drives a drag-to-sprinkle item. SetData sizes the sprite, places the effect anchor and tweens
 * the item to pos_Target, then enables dragging and the finger hint. A drop on tag_Target moves it
 * to pos_TweenStay and tilts it by eu_Target, and raises Event_EffectStart. The configured effect
 * plays, Event_EffectEnd is raised, and the item rotates back, flies upward, raises Event_Level
 * and pools itself. Other drops tween it back to pos_Target. Event_OnDropStrat and Event_OnDropEnd
 * bracket every drag accepted while candrop is true, whether the drop hits or misses.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// 撒料类型
/// </summary>
public class FoodType_Three : DropItemBase
{
	private Transform trans_Effect;
	private RectTransform rect_Self;
	private Image img_Self;
	private string tag_Target;
	private bool candrop;
	private Vector3 pos_Init;

	private Vector3 pos_Target;
	private Vector3 pos_TweenStay;

	private StepData StepData;
	/// <summary>
	/// A 50 degree Z tilt used for pouring while the item is at pos_TweenStay.
	/// </summary>
	private Vector3 eu_Target = new Vector3(0, 0, 50);

	private FoodItemData foodItemData;
	GameObject effect;
	private FingerComponent fingerComponent;

	private Vector3 pos_FingerTarget;
	public bool ShowFingerTips
	{
		set
		{
			if (value)
			{
				if (fingerComponent == null)
				{
					fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
				}
				fingerComponent?.ShowDropTips(transform, transform.position, pos_FingerTarget, 3f);
			}
			else
			{
				fingerComponent?.HidleTips();
			}
		}
	}	
	/// <summary>
	/// 开始拖拽
	/// </summary>
	public Action Event_OnDropStrat { get; set; }
	/// <summary>
	/// 拖拽结束
	/// </summary>
	public Action Event_OnDropEnd { get; set; }
	/// <summary>
	/// 放置动画开始
	/// </summary>
	public Action<StepData> Event_EffectStart { get; set; }
	/// <summary>
	/// 放置动画结束
	/// </summary>
	public Action<StepData> Event_EffectEnd { get; set; }

	/// <summary>
	/// 层级下降
	/// </summary>
	public Action<StepData> Event_Level { get; set; }
	public override void InitItemInfo()
	{
		base.InitItemInfo();
		trans_Effect = transform.Find("EffectPos");
		img_Self = transform.GetComponent<Image>();
		rect_Self = GetComponent<RectTransform>();
	}
	public void SetData(StepData _stepdata,Transform trans_Parent,Vector3 initPos,Vector3 targetpos,Vector3 posTweenStayPos,Vector3 fingertargetpos, string targetTag)
	{
		// A null img_Self means InitItemInfo has not run on this pooled instance yet.
		if (img_Self == null)
		{
			InitItemInfo();
		}
		candrop = false;
		pos_FingerTarget = fingertargetpos;
		this.StepData = _stepdata;
		pos_Init = initPos;

		pos_Target = targetpos;
		pos_TweenStay = posTweenStayPos;
		tag_Target = targetTag;
		transform.SetParent(trans_Parent);
		transform.localEulerAngles = Vector3.zero;
		transform.localPosition = pos_Init;
		transform.localScale= Vector3.one;

		img_Self.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(this.StepData.StepFoodId);
		// SetNativeSize must come before the anchor code below, which reads the resulting
		// sizeDelta.
		img_Self.SetNativeSize();
		//暂定
		if (this.StepData.StepFoodId == GameConst.ShalajiangId)
		{
			// For ShalajiangId the effect sits at the top centre. For example, a 200x120 sprite
			// gives an anchor of (0, 60, 0).
			trans_Effect.localPosition = new Vector3(0, rect_Self.sizeDelta.y / 2, 0);
		}
		else
		{
			// Other foods use the upper-left area. For example, a 300x90 sprite gives (-100, 30,
			// 0).
			trans_Effect.localPosition = new Vector3(-rect_Self.sizeDelta.x/3, rect_Self.sizeDelta.y / 3, 0);
		}
		img_Self.raycastTarget = true;
		gameObject.SetActive(true);
		//执行动画
		OnEnterTween(()=> 
		{
			ShowFingerTips = true;
			candrop = true;
		});
	}

	///后进入视图的动画
	public void OnEnterTween(Action complete=null)
	{
		transform.DOLocalMove(pos_Target, 0.8f).OnComplete(() =>
		{
			complete?.Invoke();
		});
	}

	///层级变换动画
	private void OnLevelTween()
	{
		transform.DOLocalRotate(Vector3.zero, 0.6f).OnComplete(()=> 
		{
			// Local Y becomes Screen.height + 50, so on a 1920 px tall screen the target is Y 1970
			// in the parent's space.
			transform.DOLocalMoveY(Screen.height + 50, 0.8f).OnComplete(()=> 
			{
				//进行层级变换
				Event_Level?.Invoke(this.StepData);
				OnClose();
			});
		});
	}

	public void OnDropEndTween()
	{
		transform.DOLocalMove(pos_Target, 0.2f).OnComplete(() =>
		{
			ShowFingerTips = true;
			transform.DOScale(Vector3.one, 0.15f);
		});
	}
	public override void OnBeginDrag(PointerEventData eventData)
	{
		if (!candrop)
		{
			return;
		}
		base.OnBeginDrag(eventData);
		// Raycasts are disabled during the drag so the drop raycast reports the object under the
		// pointer, not this item.
		img_Self.raycastTarget = false;
		ShowFingerTips = false;
		Event_OnDropStrat?.Invoke();
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		if (!candrop)
		{
			return;
		}
		base.OnEndDrag(eventData);
		if (eventData.pointerCurrentRaycast.gameObject != null)
		{
			if (eventData.pointerCurrentRaycast.gameObject.tag == tag_Target)
			{
				// Further drags are blocked while the effect and level tweens run.
				candrop = false;
				ShowFingerTips = false;
				ShowEffect();
			}
			else
			{
				OnDropEndTween();
			}
		}
		else
		{
			OnDropEndTween();
		}
		img_Self.raycastTarget = true;
		// This fires for both hit and miss drops, after raycasts are restored.
		Event_OnDropEnd?.Invoke();
	}

	private void ShowEffect()
	{
		transform.localPosition = pos_TweenStay;
		transform.DOLocalRotate(eu_Target, 0.6f).OnComplete(()=> 
		{
			Event_EffectStart?.Invoke(this.StepData);
			SoundSystem.PlaySound(14);
			foodItemData = ReadExcelHelper.Instacne.GetFoodItemDataById(this.StepData.StepFoodId);
            if (!string.IsNullOrEmpty(foodItemData.effect))
            {
				string path = "Effect/" + foodItemData.effect;
				// The effect is stored so OnClose can return it to the pool. Its callback raises
				// Event_EffectEnd and starts the exit tween.
				effect = Game.Scene.GetComponent<EffectComponent>().ShowEffect(path, trans_Effect, 2, () =>
				{
					Event_EffectEnd?.Invoke(this.StepData);
					OnLevelTween();
				},1,-50,true);
            }
            else
            {
				Event_EffectEnd?.Invoke(this.StepData);
				OnLevelTween();
			}
		});
	}

	public void OnClose()
	{
		fingerComponent?.OnClose();
		fingerComponent = null;
		if(effect!=null)
		{
			Game.Scene.GetComponent<EffectComponent>().InputPool(effect);
			effect = null;
		}
		// The item pools itself only after the finger and effect have been released.
		GameObjectPool.InputPool(gameObject);
	}
}
