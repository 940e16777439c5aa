/*
 * Runs a cooking-pot UI. It spawns pooled food items into the pot, spins and tints them while
 * stirring, moves the pot cover in and out, and shows a spinning tip image and effects. SetData
 * resets per-step flags. ChangeItemSprite fills foodItemList, and OnFoodItemRotateTween is meant
 * to run every frame while stirring. OnFinsh starts the cover's pulse and leads into its exit
 * move. A click on the cover only works after OnPotCoverTipsTween sets potCoverCanOpen, and it
 * then runs the callback that call stored. Close restores colours, transforms and tweens, and
 * passes effects and items to InputPool and OnClose.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CookPotItem : MonoBehaviour
{
	public bool IsPlaySound
	{
		get;
		set;
	}

	private FoodData currentFoodData { get; set; }

	private Transform trans_FoodItem;

	private Transform trans_Bubble;

	private Transform trans_Effect;

	private Transform trans_SpoonArea;

	private Image Img_Tips;

	private Image img_Water1;

	private Image img_Water2;

	private Button btn_PotCover;

	private Vector3 vec_PotCoverInitPos;

	private Vector3 vec_PotCoverTargetPos;

	private Image img_Body1;

	private Image img_Body2;

	private Color color_Gali;

	private Color color_Reyou;

	/// <summary>
	/// True only from the start of a GaliId step until its first item is spawned.
	/// </summary>
	private bool pushGali;

	/// <summary>
	/// Current scale of the Gali item, which OnFoodItemRotateTween shrinks each frame while it is
	/// above zero.
	/// </summary>
	private float size_Gali;

	private float size_Item;

	/// <summary>
	/// Gate for OnPotCoverBtnClick: OnPotCoverTipsTween sets it true, while SetData and
	/// OnPotCoverEnterTween set it false.
	/// </summary>
	private bool potCoverCanOpen;

	public const int MinipizeId = 16;

	public const int YanziDongguaId = 11;

	public const int DongguaTiaoId = 10208;

	public const int XiaId = 10156;

	public const int GaliId = 10178;

	private bool pushOil;

	private List<PotFoodItem> foodItemList = new List<PotFoodItem>();

	private Tween tipsTween;

	private Sequence potCoverTipTween;

	/// <summary>
	/// Stored by OnPotCoverTipsTween and invoked once the cover has moved away after a valid click.
	/// </summary>
	private Action potcoverCllickEvent;

	/// <summary>
	/// Effect objects keyed by effect path; EffectComponent fills it through ShowEffect_ByDic and
	/// InputPool receives it in Close.
	/// </summary>
	private Dictionary<string, GameObject> effectDic = new Dictionary<string, GameObject>();

	private StepEndData stepEndData;

	/// <summary>
	/// First item spawned for a Gali step. The same object is also in foodItemList.
	/// </summary>
	private PotFoodItem foodItem_Gali;

	/// <summary>
	/// Turns raycasting on both pot body images on or off, so the pot either catches or ignores
	/// pointer input.
	/// </summary>
	public bool ShowBodyRacast
	{
		set
		{
			this.img_Body1.raycastTarget = value;
			this.img_Body2.raycastTarget = value;
		}
	}

	private void Awake()
	{
		this.trans_FoodItem = base.transform.Find("FoodItem");
		this.trans_Bubble = base.transform.Find("Bubble");
		this.trans_Effect = base.transform.Find("EffectPos");
		this.trans_SpoonArea = base.transform.Find("SpoonArea");
		this.Img_Tips = base.transform.Find("Tips_Img").GetComponent<Image>();
		this.img_Water1 = base.transform.Find("Water1").GetComponent<Image>();
		this.img_Water2 = base.transform.Find("Water2").GetComponent<Image>();
		this.img_Body1 = base.transform.GetComponent<Image>();
		this.img_Body2 = base.transform.Find("Body_Img").GetComponent<Image>();
		this.btn_PotCover = base.transform.Find("Btn_PotCover").GetComponent<Button>();
		// Both cover positions are captured once, and the cover tweens travel between them.
		this.vec_PotCoverInitPos = this.btn_PotCover.transform.localPosition;
		this.vec_PotCoverTargetPos = base.transform.Find("PotConverTargetPos").localPosition;
		this.btn_PotCover.onClick.AddListener(new UnityAction(this.OnPotCoverBtnClick));
		this.Img_Tips.gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets only flags and references; spawned items and water colours are reset by Close.
	/// </summary>
	public void SetData(StepEndData _stepEndData, FoodData foodData)
	{
		this.IsPlaySound = false;
		this.potCoverCanOpen = false;
		this.foodItemList.Clear();
		this.effectDic.Clear();
		this.stepEndData = _stepEndData;
		this.currentFoodData = foodData;
		this.ShowBodyRacast = true;
	}

	public void OnPotCoverTipsTween(System.Action complete = null)
	{
		this.potCoverCanOpen = true;
		this.btn_PotCover.transform.localScale = Vector3.one;
		this.potCoverTipTween = DOTween.Sequence();
		// The cover pulses 1 to 1.1 to 1 over 0.4 s and loops forever (-1) until another cover
		// tween, a click or Close kills it.
		this.potCoverTipTween.Append(this.btn_PotCover.transform.DOScale(Vector3.one * 1.1f, 0.2f));
		this.potCoverTipTween.Append(this.btn_PotCover.transform.DOScale(Vector3.one, 0.2f));
		this.potCoverTipTween.SetLoops(-1);
		this.potcoverCllickEvent = complete;
	}

	public void OnPotCoverEnterTween(System.Action complete = null)
	{
		if (this.potCoverTipTween != null)
		{
			this.potCoverTipTween.Kill(false);
		}
		// Closing the pot blocks clicks on the cover until the next tips tween.
		this.potCoverCanOpen = false;
		this.btn_PotCover.gameObject.SetActive(true);
		this.btn_PotCover.transform.DOLocalMove(this.vec_PotCoverTargetPos, 0.75f, false).OnComplete(delegate()
		{
			if (complete != null)
			{
				complete();
			}
		});
	}

	public void OnPotCoverLevelTween(System.Action complete = null)
	{
		if (this.potCoverTipTween != null)
		{
			this.potCoverTipTween.Kill(false);
		}
		// Scale is reset because the pulse may have been killed mid-scale, e.g. at 1.05.
		this.btn_PotCover.transform.localScale = Vector3.one;
		this.btn_PotCover.transform.DOLocalMove(this.vec_PotCoverInitPos, 0.75f, false).OnComplete(delegate()
		{
			this.btn_PotCover.gameObject.SetActive(false);
			if (complete != null)
			{
				complete();
			}
		});
	}

	public void OnTipsTween()
	{
		Vector3 euInit = Vector3.zero;
		Vector3 euTarget = new Vector3(0f, 0f, -359f);
		this.Img_Tips.gameObject.SetActive(true);
		// Tweens a local Euler vector from 0 to -359 on z over 1 s, looping. OnUpdate applies it
		// to the tip image and snaps it back to zero at the target.
		this.tipsTween = DOTween.To(() => euInit, delegate(Vector3 x)
		{
			euInit = x;
		}, euTarget, 1f).SetLoops(-1).OnUpdate(delegate()
		{
			this.Img_Tips.transform.localEulerAngles = euInit;
			if (euInit == euTarget)
			{
				euInit = Vector3.zero;
			}
		});
	}

	public void CloseTipsTween()
	{
		// Kills the tween only while it is playing; the image is hidden and its rotation reset
		// either way.
		if (this.tipsTween != null && this.tipsTween.IsPlaying())
		{
			this.tipsTween.Kill(false);
		}
		this.Img_Tips.gameObject.SetActive(false);
		this.Img_Tips.transform.localEulerAngles = Vector3.zero;
	}

	public void OnFoodItemRotateTween()
	{
		// Turns 100 degrees per second clockwise. The step uses deltaTime, so it must be called
		// every frame.
		this.trans_FoodItem.Rotate(-Vector3.forward, Time.deltaTime * 100f);
		if (this.currentFoodData != null && this.currentFoodData.Id == YanziDongguaId)
		{
			// Always lerps from white with t = deltaTime*30, so the tint depends on frame rate,
			// not on elapsed time. At 60 fps t is 0.5, giving a half-red tint.
			this.img_Water1.color = Color.Lerp(Color.white, Color.red, Time.deltaTime * 30f);
			this.img_Water2.color = Color.Lerp(Color.white, Color.red, Time.deltaTime * 30f);
		}
		if (this.foodItem_Gali != null)
		{
			if (this.size_Gali > 0f)
			{
				// Shrinks at 0.8 per second, so a 0.9 item vanishes in about 1.1 s. The last step
				// can leave a slightly negative size, after which shrinking stops.
				this.size_Gali -= Time.deltaTime * 0.8f;
				this.foodItem_Gali.transform.localScale = Vector3.one * this.size_Gali;
			}
			this.img_Water1.color = Color.Lerp(Color.white, this.color_Gali, Time.deltaTime * 30f);
			this.img_Water2.color = Color.Lerp(Color.white, this.color_Gali, Time.deltaTime * 30f);
		}
		// The relish sound starts once per stir; OnStirToolDropEnd and SetData clear the flag.
		if (!this.IsPlaySound)
		{
			this.IsPlaySound = true;
			SoundSystem.PlaySound_Reish(9, 1f);
		}
	}

	public void OnStirToolDropEnd()
	{
		this.IsPlaySound = false;
		SoundSystem.StopSoundPlay_Relish();
	}

	public void PushRelish_ByOil()
	{
		this.pushOil = true;
		ColorUtility.TryParseHtmlString("#FF8C0B", out this.color_Reyou);
		this.img_Water1.color = this.color_Reyou;
		this.img_Water2.color = this.color_Reyou;
	}

	public void ChangeItemSprite(StepData stepData)
	{
		SoundSystem.PlaySound(23);
		if (!this.trans_FoodItem.gameObject.activeSelf)
		{
			this.trans_FoodItem.gameObject.SetActive(true);
		}
		this.pushGali = (stepData.StepFoodId == GaliId);
		if (this.pushGali)
		{
			ColorUtility.TryParseHtmlString("#FF8C0B", out this.color_Gali);
		}
		// A Num of 0 still spawns one item.
		int itemCount = (stepData.Num == 0) ? 1 : stepData.Num;
		for (int i = 0; i < itemCount; i++)
		{
			GameObject newGameObject = GameObjectPool.GetNewGameObject("UI/Item/CanDropFoodItem");
			newGameObject.transform.SetParent(this.trans_FoodItem);
			newGameObject.transform.localEulerAngles = Vector3.zero;
			newGameObject.transform.localPosition = RandomHelper.Random2DPostion(-60f, 60f, 40f, 40f);
			PotFoodItem potFoodItem = newGameObject.GetComponent<PotFoodItem>();
			// Each item gets a random scale in [0.8, 1]. The Gali item's shrink starts from its
			// own value.
			this.size_Item = UnityEngine.Random.Range(0.8f, 1f);
			potFoodItem.SetData(stepData, 0f, this.size_Item);
			potFoodItem.NeedAddForce = true;
			this.foodItemList.Add(potFoodItem);
			// Only the first item of a Gali step becomes foodItem_Gali; a later Gali step replaces
			// the reference.
			if (this.pushGali)
			{
				this.pushGali = false;
				this.size_Gali = this.size_Item;
				this.foodItem_Gali = potFoodItem;
			}
		}
	}

	/// <summary>
	/// Stops item forces and arms the cover. The complete callback runs only after the player
	/// clicks the cover and it has moved back.
	/// </summary>
	public void OnFinsh(System.Action complete = null)
	{
		for (int i = 0; i < this.foodItemList.Count; i++)
		{
			this.foodItemList[i].NeedAddForce = false;
		}
		this.OnPotCoverTipsTween(delegate()
		{
			this.OnPotCoverLevelTween(delegate()
			{
				if (complete != null)
				{
					complete();
				}
			});
		});
	}

	public void ChangeItemEndSprite()
	{
		if (this.stepEndData != null)
		{
			// YanziDongguaId items switch to the DongguaTiaoId sprite and MinipizeId items to
			// XiaId; other dishes keep their sprites.
			if (this.currentFoodData.Id == YanziDongguaId)
			{
				for (int i = 0; i < this.foodItemList.Count; i++)
				{
					this.foodItemList[i].ChangeItemSpriteByStepEndData(DongguaTiaoId, this.stepEndData);
				}
				return;
			}
			if (this.currentFoodData.Id == MinipizeId)
			{
				for (int j = 0; j < this.foodItemList.Count; j++)
				{
					this.foodItemList[j].ChangeItemSpriteByStepEndData(XiaId, this.stepEndData);
				}
			}
		}
	}

	private void OnPotCoverBtnClick()
	{
		if (!this.potCoverCanOpen)
		{
			return;
		}
		SoundSystem.PlaySound(AudioType.BtnClick);
		// Stops the pulse before the cover exits.
		this.potCoverTipTween.Kill(false);
		this.OnPotCoverLevelTween(delegate()
		{
			if (this.potcoverCllickEvent != null)
			{
				this.potcoverCllickEvent();
			}
		});
	}

	public void ShowEffect(string effectType, System.Action complete = null)
	{
		// The star effect passes 1 as the fourth argument, where every other effect passes 1.5.
		if (effectType == "Effect/effect_star")
		{
			Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(this.effectDic, effectType, this.trans_Effect, 1f, 2f, complete);
			return;
		}
		Game.Scene.GetComponent<EffectComponent>().ShowEffect_ByDic(this.effectDic, effectType, this.trans_Effect, 1.5f, 2f, complete);
	}

	public void HidleEffect(string effectType)
	{
		Game.Scene.GetComponent<EffectComponent>().HidleEffect(this.effectDic, effectType);
	}

	public void Close()
	{
		this.Img_Tips.gameObject.SetActive(false);
		this.btn_PotCover.gameObject.SetActive(false);
		this.pushOil = false;
		this.img_Water1.color = Color.white;
		this.img_Water2.color = Color.white;
		this.trans_FoodItem.localEulerAngles = Vector3.zero;
		this.trans_FoodItem.transform.localScale = Vector3.one;
		// The cover snaps back to its start position because Close may come in the middle of a
		// tween.
		this.btn_PotCover.transform.localPosition = this.vec_PotCoverInitPos;
		if (this.potCoverTipTween != null)
		{
			this.potCoverTipTween.Kill(false);
		}
		Game.Scene.GetComponent<EffectComponent>().InputPool(this.effectDic);
		for (int i = 0; i < this.foodItemList.Count; i++)
		{
			this.foodItemList[i].OnClose();
		}
		// The Gali item is already in foodItemList, so OnClose is called on it a second time here.
		this.foodItem_Gali?.OnClose();
		this.foodItem_Gali = null;
		this.foodItemList.Clear();
	}
}
