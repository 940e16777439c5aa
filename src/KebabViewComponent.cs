/*
 * Runs the wrap-filling step. SetData takes five Pegwood wraps from the pool, parks them hidden at
 * PegwoodInitPos, and binds the food grid. After a delayed OnEnter, the wrap at pewoodIndex tweens
 * in. Each successful drop calls ChangePewoodItemSprite, which hands the wrap its food's AfterPic
 * sprite along with two callbacks: one re-shows the finger hint, the other is PegwoodNext.
 * PegwoodNext moves the wrap into its Fill_Plate slot and brings in the next one; after the last
 * wrap, a star effect plays and OnFinsh advances the step flow. pewoodIndex is the cursor that
 * every callback reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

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
		// Resetting the cursor makes a reopened view start at the first wrap.
		pewoodIndex = 0;
		for (int i = 0; i < pegwoodCount; i++)
		{
			// Each SetData takes five fresh wraps from the pool. OnClose returns them and clears
			// the list.
			Transform tran = GameObjectPool.GetNewGameObject("UI/Item/Pegwood").transform;
			tran.SetParent(trans_Blue);
			tran.position = trans_PegwoodInitPos.position;
			tran.localScale = Vector3.one;
			tran.rotation = trans_PegwoodInitPos.rotation;
			tran.gameObject.SetActive(false);
			pegwoodItems.Add(tran.GetComponent<PegwoodItem>());
		}

		kebabDropFoodItemGrid.SetData(currentStepDatas, "Pegwood");
		LoadingSystem.CloseLoading(1.5f, LoadingType.LoadingType1);
		// OnEnter runs 2 s later, after the loading screen closes at 1.5 s.
		Invoke("OnEnter", 2.0f);
	}

	private void OnEnter()
	{
		ChinaBannerControl.Instance.ShowBanner();
		pegwoodItems[pewoodIndex].EnterTween(trans_PegwoodTargetPos.localPosition,()=> 
		{
			// The hint target takes its x from the wrap's target position and its y from the
			// current wrap's tip object. The grid reads this when it shows its finger.
			Pos_FingetTarget = new Vector3(trans_PegwoodTargetPos.position.x, pegwoodItems[pewoodIndex].obj_Tips.transform.position.y, 0);
			kebabDropFoodItemGrid.ShowFingerTips =true;
			// A sibling index equal to childCount moves the grid to the end, so it draws above the
			// wraps parented to trans_Blue.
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
			// The wrap gets the step's AfterPic sprite, not its StepFoodId sprite.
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
		// With five wraps the last index is 4. Once the fifth wrap is filled, this branch plays
		// the finishing effect instead of bringing in another wrap.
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
				// The cursor advances only after the move completes, so callbacks that run before
				// then still see the previous wrap.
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
		SoundSystem.PlaySound(AudioType.BtnClick);
		TweenEffect.BtnClickEffect(btn_Back, true, ()=> 
		{
			LoadingSystem.ShowLoading(LoadingType.LoadingType1, true);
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
		// The wraps are passed to the user bag before the loop below resets them and returns them
		// to the pool.
		UserBagcomponent.Instan.AddUserPegwoodData(pegwoodItems);
		Game.Scene.GetComponent<EffectComponent>().InputPool(effectList);
		for (int i = 0; i < pegwoodItems.Count; i++)
		{
			pegwoodItems[i].PegwoodItemRest();
			GameObjectPool.InputPool(pegwoodItems[i].gameObject);
		}
		//收回
		kebabDropFoodItemGrid.OnClose();
		// Clearing the list lets the next SetData fill it with five new pooled wraps.
		pegwoodItems.Clear();
	}
}
