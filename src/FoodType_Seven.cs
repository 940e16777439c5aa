/*
 * Implements a draggable food item for a pouring step. SetData places it at initPos and tweens it
 * to pos_Target; only then does it enable dragging and show a finger hint toward pos_FingerTarget.
 * A drop on an object tagged tag_Target snaps the item to pos_TweenStay, tilts it, and plays a
 * sound and the food's configured effect. It then raises Event_EffectFinsh, rotates back, returns
 * to pos_Init, raises Event_Level and puts itself back in the pool. Any other drop tweens it back
 * to pos_Target. canDrop gates every drag handler, so input is ignored while tweens run.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class FoodType_Seven : DropItemBase
{
	private Transform trans_Effect_Mid;
	private Transform trans_EffectPos;
	private Image img_FoodItem;
	private Image image_Self;
	private string tag_Target;
	/// <summary>
	/// The Z tilt applied while the item sits at pos_TweenStay, before the effect plays.
	/// </summary>
	private Vector3 eu_RotateTarget= new Vector3(0,0,30);
	private bool canDrop;

	GameObject effect;
	GameObject effect_Reyou;
	private FoodItemData foodItemData;

	private Vector3 pos_TweenStay;
	private Vector3 pos_Init;
	private Vector3 pos_Target;
	private Vector3 pos_FingerTarget;
	private FingerComponent fingerComponent;
	public bool ShowFinger
	{
		set
		{
			if (value)
			{
				if (fingerComponent == null)
				{
					// The finger is taken from the pool on first use and then reused. OnClose
					// returns it and clears the reference.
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
	public bool ShoMidEffect
	{
		set
		{
			if (value)
			{
				trans_Effect_Mid.gameObject.SetActive(true);
				// The reference is kept so the finish step in OnShowEffectTween can stop the
				// relish sound and return this effect to the pool.
				effect_Reyou=Game.Scene.GetComponent<EffectComponent>().ShowEffect("Effect/effect_youpao_Bowl", trans_Effect_Mid, 0.5f, null, 1f, -50, true);
			}
			else
			{
				trans_Effect_Mid.gameObject.SetActive(false);
			}
		}
	}

	public Action<StepData> Event_EffectFinsh { get; set; }
	public Action Event_Level { get; set; }
	private StepData currentStepData { get; set; }

	public override void InitItemInfo()
	{
		base.InitItemInfo();
		image_Self = GetComponent<Image>();
		trans_EffectPos = transform.Find("Effect_Pos");
		trans_Effect_Mid = transform.Find("Effect_Pos_Mid");
		img_FoodItem = transform.Find("Food_Img").GetComponent<Image>();
	}

	public void SetData(StepData stepData,Transform parent,Vector3 initPos,Vector3 targetPos,Vector3 tweenStayPos,Vector3 fingerTargetPos,string targetTag)
	{
		// A null image_Self means InitItemInfo has not yet run on this pooled instance, so the
		// child lookups happen here instead.
		if (image_Self == null)
		{
			InitItemInfo();
		}
		// Dragging stays blocked until the enter tween completes.
		canDrop = false;
		this.currentStepData = stepData;
		pos_Init = initPos;
		pos_Target = targetPos;
		this.pos_TweenStay = tweenStayPos;
		this.pos_FingerTarget=fingerTargetPos;
		this.tag_Target = targetTag;
		transform.SetParent(parent);
		transform.localEulerAngles = Vector3.zero;
		transform.localPosition = pos_Init;
		transform.localScale= Vector3.one;
		img_FoodItem.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(this.currentStepData.StepFoodId);
		img_FoodItem.gameObject.SetActive(true);
		gameObject.SetActive(true);
		// The middle effect is shown only when the food is ReYouId; for any other food the mid
		// anchor is hidden.
		ShoMidEffect = this.currentStepData.StepFoodId == GameConst.ReYouId;
		OnEnterTween(()=> 
		{
		// Raycasts are re-enabled so the item can receive drag events once it has arrived.
		image_Self.raycastTarget = true;
		canDrop = true;		
		});
	}
	///后进入视图的动画
	private void OnEnterTween(Action complete=null)
	{
		transform.DOLocalMove(pos_Target, 1.0f).OnComplete(() =>
		{
			complete?.Invoke();
			ShowFinger = true;
		});
	}

	///层级变换动画
	private void OnLevelTween()
	{
		transform.DOLocalMove(pos_Init, 0.8f).OnComplete(() =>
		{
			Event_Level?.Invoke();
			OnClose();
		});
	}

	//摆放动画
	private void OnShowEffectTween(Action complete=null)
	{
		// The food's config row supplies the effect name checked below.
		foodItemData = ReadExcelHelper.Instacne.GetFoodItemDataById(this.currentStepData.StepFoodId);
		if(this.currentStepData.StepFoodId== GameConst.ReYouId)
		{
			SoundSystem.PlaySound_Reish(11);
		}
		else
		{
			SoundSystem.PlaySound(14);
		}
		// Both branches end here. It hides the food image, stops the relish sound and pools the
		// bowl effect if one exists, then reports the step. After that it rotates upright and runs
		// OnLevelTween.
		Action finsh = () =>
			{
				img_FoodItem.gameObject.SetActive(false);
				if(effect_Reyou != null)
				{
					SoundSystem.StopSoundPlay_Relish();
					///入对象池
					GameObjectPool.InputPool(effect_Reyou);
					effect_Reyou = null;
				}
				Event_EffectFinsh?.Invoke(this.currentStepData);
				transform.DOLocalRotate(Vector3.zero, 0.75f).OnComplete(() =>
				{
					OnLevelTween();
				});
			};
		// With no effect configured, the finish runs at once instead of waiting for an effect
		// callback.
		if (!string.IsNullOrEmpty(foodItemData.effect))
		{
			string path = "Effect/" + foodItemData.effect;
			// The path is "Effect/" plus the configured name, and finsh is passed to ShowEffect as
			// its callback.
			effect= Game.Scene.GetComponent<EffectComponent>().ShowEffect(path, trans_EffectPos, 3, finsh, 1f, -50f,true);
		}
		else
		{
			finsh();
		}
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		if (!canDrop)
		{
			return;
		}
		base.OnBeginDrag(eventData);
		// Raycasts are turned off during the drag, so the pointer raycast at drop time hits the
		// object underneath. OnEndDrag compares that object's tag with tag_Target.
		image_Self.raycastTarget = false;
		SoundSystem.PlaySound(40);
		ShowFinger = false;
	}
	public override void OnDrag(PointerEventData eventData)
	{
		if (!canDrop)
		{
			return;
		}
		base.OnDrag(eventData);
	}
	 private void OnDropEndTween()
	{
		transform.DOLocalMove(pos_Target, 0.2f).OnComplete(()=> 
		{
			ShowFinger = true;
			transform.DOScale(Vector3.one, 0.15f);
		});
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		if (!canDrop)
		{
			return;
		}
		base.OnEndDrag(eventData);
		if (eventData.pointerCurrentRaycast.gameObject != null)
		{
			if (eventData.pointerCurrentRaycast.gameObject.tag == tag_Target) 
			{
				// Further drags are blocked for the rest of the pour and return sequence.
				canDrop = false;
				transform.localPosition = pos_TweenStay;
				transform.DOLocalRotate(eu_RotateTarget, 0.8f).OnComplete(() =>
				{
					OnShowEffectTween();
				});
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
		// Raycasts are restored on every accepted drop path, hit or miss.
		image_Self.raycastTarget = true;
	}

    public void OnClose()
	{
		canDrop = false;
		if(effect!=null)
		{
			Game.Scene.GetComponent<EffectComponent>().InputPool(effect);
			effect = null;
		}
		transform.localEulerAngles = Vector3.zero;
		ShowFinger = false;
		fingerComponent?.OnClose();
		fingerComponent = null;
		// The GameObject is returned to the pool last, after the effect and finger have been
		// released.
		GameObjectPool.InputPool(gameObject);
	}
}
