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
		if (image_Self == null)
		{
			InitItemInfo();
		}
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
		ShoMidEffect = this.currentStepData.StepFoodId == 20027 ? true : false;
		OnEnterTween(()=> 
		{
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
		foodItemData = ReadExcelHelper.Instacne.GetFoodItemDataById(this.currentStepData.StepFoodId);
		if(this.currentStepData.StepFoodId== 20027)
		{
			SoundSystem.PlaySound_Reish(11);
		}
		else
		{
			SoundSystem.PlaySound(14);
		}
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
		if (!string.IsNullOrEmpty(foodItemData.effect))
		{
			string path = "Effect/" + foodItemData.effect;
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
		GameObjectPool.InputPool(gameObject);
	}
}
public class KebabDropFoodItemGrid : MonoBehaviour
{
	private DropFoodNeedCreateItem[] dropPlateFoodItems = new DropFoodNeedCreateItem[4];
	private DropFoodNeedCreateItem temp;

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
				currentFingerTarget = GetCurrentFingerTipsItem();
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
			temp = transform.Find(string.Format("Btn_Plate{0}",i + 1)).Find("plateItem").GetComponent<DropFoodNeedCreateItem>();
			temp.Event_OnDropStart = new Action<StepData>(OnItemDropStart);
			temp.Event_OnCollision = new Action<StepData, Vector3>(OnItemCollison);
			temp.Event_OnDropEnd = new Action(OnItemDropEnd);
			dropPlateFoodItems[i] = temp;
		}
	}

	public void SetData(List<StepData> stepDatas,string targetTag)
	{
		FingerTipsFoodIdList.Clear();
		if (kebabViewComponent == null)
		{
			kebabViewComponent = Game.Scene.GetComponent<UIComponent>().Get("Step&UIkebab_Panel&Mediu").GetComponent<KebabViewComponent>();
		}
		for (int i = 0; i < dropPlateFoodItems.Length; i++)
		{
			if (i < stepDatas.Count)
			{
				//绑定数据
				dropPlateFoodItems[i].SetData(stepDatas[i], targetTag, true);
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
		ShowFingerTips = false;
		fingerComponent?.OnClose();
		fingerComponent = null;
	}
}

/// <summary>
/// 卷饼的视图
/// </summary>
public class KebabViewComponent : UIBaseComponent
{
	private Transform trans_Blue;
	private Transform trans_FillPlate;
	private Transform trans_PegwoodInitPos;
	private Transform trans_PegwoodTargetPos;
	private Transform trans_Effect;

	/// <summary>
	/// 放置卷饼的位置<Pegwood>
	/// </summary>
	private Transform[] fillPewoodTrans = new Transform[5];
	//返回按钮
	private Button btn_Back;
	//当前添加索引
	private int pewoodIndex = 0;
	/// <summary>
	/// 当前的步骤数据
	/// </summary>
	private List<StepData> currentStepDatas = new List<StepData>();
	/// <summary>
	/// 卷饼的数量
	/// </summary>
	private const int pegwoodCount = 5;
	/// <summary>
	/// 卷饼集合 <Pegwood>
	/// </summary>
	private List<PegwoodItem> pegwoodItems = new List<PegwoodItem>();

	private List<GameObject> effectList = new List<GameObject>();

	private KebabDropFoodItemGrid kebabDropFoodItemGrid;

	private StepMoveComponent stepMoveComponent;

	///卷饼的位置
	public Vector3 Pos_FingetTarget { get; set; }
	public override void InitViewInfo()
	{
		base.InitViewInfo();
		trans_Blue = transform.Find("Blue_Bg");
		trans_FillPlate = trans_Blue.Find("Fill_Plate");
		kebabDropFoodItemGrid = trans_Blue.Find("KebabFoodSelect").GetComponent<KebabDropFoodItemGrid>();
		trans_PegwoodInitPos = trans_Blue.Find("PegwoodInitPos");
		trans_PegwoodTargetPos = trans_Blue.Find("PegwoodTargetPos");
		btn_Back= trans_Blue.Find("Btn_Back").GetComponent<Button>();
		btn_Back.onClick.AddListener(OnBackBtnClick);
		for (int i = 0; i < fillPewoodTrans.Length; i++)
		{
			fillPewoodTrans[i] = trans_FillPlate.transform.Find(string.Format("Pos{0}", i + 1));
		}
		trans_Effect = trans_FillPlate.Find("Effect");
	}
	/// <summary>
	/// 步骤数据赋值
	/// </summary>
	/// <param name="stepDatas"></param>
	public void SetData(List<StepData>stepDatas)
	{
		if (stepMoveComponent == null)
		{
			stepMoveComponent = Game.Scene.GetComponent<UIComponent>().Get("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>();
		}
		currentStepDatas.Clear();
		pegwoodItems.Clear();
		currentStepDatas.AddRange(stepDatas);
		pewoodIndex = 0;
		for (int i = 0; i < pegwoodCount; i++)
		{
			Transform tran = GameObjectPool.GetNewGameObject("UI/Item/Pegwood").transform;
			tran.SetParent(trans_Blue);
			tran.position = trans_PegwoodInitPos.position;
			tran.localScale = Vector3.one;
			tran.rotation = trans_PegwoodInitPos.rotation;
			tran.gameObject.SetActive(false);
			pegwoodItems.Add(tran.GetComponent<PegwoodItem>());
		}

		kebabDropFoodItemGrid.SetData(currentStepDatas, "Pegwood");
		LoadingSystem.CloseLoading(1.5f, 1);
		Invoke("OnEnter", 2.0f);
	}

	private void OnEnter()
	{
		ChinaBannerControl.Instance.ShowBanner();
		pegwoodItems[pewoodIndex].EnterTween(trans_PegwoodTargetPos.localPosition,()=> 
		{
			Pos_FingetTarget = new Vector3(trans_PegwoodTargetPos.position.x, pegwoodItems[pewoodIndex].obj_Tips.transform.position.y, 0);
			kebabDropFoodItemGrid.ShowFingerTips =true;
			kebabDropFoodItemGrid.transform.SetSiblingIndex(trans_Blue.childCount);
		});	
	}
	public void OnFoodItemDropStart(StepData stepData)
	{
		pegwoodItems[pewoodIndex].ShowTips = true;
	}

	public void OnFoodItemDropEnd()
	{
		pegwoodItems[pewoodIndex].ShowTips = false;
	}
	//修改为放水果
	public void ChangePewoodItemSprite( StepData stepData,Vector3 pos)
	{ 
			Sprite sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.AfterPic);
			pegwoodItems[pewoodIndex].SetData(sprite, ()=> 
			{
				Pos_FingetTarget = new Vector3(trans_PegwoodTargetPos.position.x, pegwoodItems[pewoodIndex].obj_Tips.transform.position.y, 0);
				kebabDropFoodItemGrid.ShowFingerTips = true;
			}, PegwoodNext);
	
		SoundSystem.PlaySound(31);
	}

	private void PegwoodNext()
	{
		if (pewoodIndex >= pegwoodItems.Count - 1)
		{
			//最后一次：进行放置移动,音效打包的时候处理
			pegwoodItems[pewoodIndex].MoveTargetPostion(fillPewoodTrans[pewoodIndex], Vector3.zero, true, 0.7f, 1.2f,()=> 
			{
				//添加成功 进行粒子添加
				Game.Scene.GetComponent<EffectComponent>().ShowEffect("Effect/effect_star", trans_Effect, 2f, () =>
				{
				
					OnFinsh();
				}, 1, -50, true);
			});
		}
		else
		{
			pegwoodItems[pewoodIndex].MoveTargetPostion(fillPewoodTrans[pewoodIndex], Vector3.zero, true, 0.7f, 1.2f,()=> 
			{
				pewoodIndex++;
				//下一个进行进入
				pegwoodItems[pewoodIndex].EnterTween(trans_PegwoodTargetPos.localPosition,()=> 
				{
					Pos_FingetTarget = new Vector3(trans_PegwoodTargetPos.position.x, pegwoodItems[pewoodIndex].obj_Tips.transform.position.y, 0);
					kebabDropFoodItemGrid.ShowFingerTips = true;
					kebabDropFoodItemGrid.transform.SetSiblingIndex(trans_Blue.childCount);
				});
			});
		}
	}

	private void OnBackBtnClick()
	{
		SoundSystem.PlaySound(18);
		TweenEffect.BtnClickEffect(btn_Back, true, ()=> 
		{
			LoadingSystem.ShowLoading(1, true);
			Game.Scene.GetComponent<UIComponent>().Close("Step&UIkebab_Panel&Mediu",true);
			Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
		});
	}

	// 完成一次步骤
	private void OnFinsh()
	{
		Log.LogErr("串完成");
		Game.Scene.GetComponent<UIComponent>().Close("Step&UIkebab_Panel&Mediu", false);
		Game.Scene.GetComponent<UIComponent>().
			Show<StepMoveComponent>("View&UIStepMove_Panel&Top").
			GetComponent<StepMoveComponent>().StepMoveNext();
	}

	public override void OnClose()
	{
		ChinaBannerControl.Instance.HidleBanner(true);
		base.OnClose();
		UserBagcomponent.Instan.AddUserPegwoodData(pegwoodItems);
		Game.Scene.GetComponent<EffectComponent>().InputPool(effectList);
		for (int i = 0; i < pegwoodItems.Count; i++)
		{
			pegwoodItems[i].PegwoodItemRest();
			GameObjectPool.InputPool(pegwoodItems[i].gameObject);
		}
		//收回
		kebabDropFoodItemGrid.OnClose();
		pegwoodItems.Clear();
	}
}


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
		dropBabecueBrush.Event_DropStart = Event_DropStart;
		dropBabecueBrush.Event_DropEnd = Event_DropEnd;
        dropBabecueBrush.Event_OnBrush = Event_OnBrush;
        dropBabecueBrush.Event_FinshComplete = new Action<StepData>((StepData data) =>
        {
            Event_FinshComplete?.Invoke(data);
			dropBabecueBrush.OnParentMoveTween(false, pos_Init, fingettargetpos, () =>
			{
				GameObjectPool.InputPool((transform).gameObject);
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
		img_Self.SetNativeSize();
		//暂定
		if (this.StepData.StepFoodId == 20001)
		{
			trans_Effect.localPosition = new Vector3(0, rect_Self.sizeDelta.y / 2, 0);
		}
		else
		{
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
		GameObjectPool.InputPool(gameObject);
	}
}
