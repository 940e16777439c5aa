/*
 * Runs the step-by-step cooking flow for one dish. SetNeedCookFoodData parses the dish's
 * comma-separated step fields into lists and dictionaries, fills a five-slot or seven-slot row of
 * StepMoveItem icons, and schedules MoveStep. MoveStep opens the operation panel that matches the
 * step at the shared static index. StepMoveNext later plays the current icon's finish tween,
 * advances the index, and either unlocks the next icon and calls MoveStep again or calls OnFinsh
 * once every step is done. StepMoveItem holds one icon's step id, its gray or colored look, and
 * its finish-fill and unlock animations.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class StepMoveComponent : UIBaseComponent
{
    private Image img_Food;
    private Transform trans_Center1;
    private Transform trans_Center2;
    private Text txt_FoodNameTitle;
    /// <summary>
    /// Static index into stepList for the step now in progress, shared by every instance.
    /// SetNeedCookFoodData resets it to 0, and only the finish-tween callbacks in MoveNext advance
    /// it.
    /// </summary>
    public static int CuurenStepMoveIndex { get; set; }

    /// <summary>
    /// 当前菜品需要的操作步骤
    /// </summary>
    private FoodData CurrentCookFoodData;

    /// <summary>
    /// 操作的类型id列表
    /// </summary>
    private List<int> stepList = new List<int>();

    /// <summary>
    /// 当前菜品需要的制作的步骤
    /// </summary>
    private List<StepData> needStepList = new List<StepData>();

    /// <summary>
    /// 当前菜品需要 步骤字典  key: 操作类型id  value : 操作流程资料
    /// </summary>
    private Dictionary<int, List<StepData>> currentFoodNeedStepDic = new Dictionary<int, List<StepData>>();

    /// <summary>
    /// 存储步骤结束需要的资料的字典 key : 步骤编号  value : StepEndData
    /// </summary>
    private Dictionary<int, StepEndData> stepEndDataDic = new Dictionary<int, StepEndData>();

 
    public int tepIndex;

    /// <summary>
    /// One buffer reused for three splits in SetNeedCookFoodData: first Step, then StepId, then
    /// StepEnd. Each split overwrites the one before.
    /// </summary>
    private string[] stepIds;

    /// <summary>
    /// 当前展示的步骤类型是否大于5个
    /// </summary>
    public bool StepItemThanFive
    {
        // No backing field: the value is read back from which container is active. MoveNext relies
        // on this to know which item array holds the current icons.
        get { return trans_Center2.gameObject.activeSelf && !trans_Center1.gameObject.activeSelf; }
        set
        {
            if (value)
            {
                trans_Center1.gameObject.SetActive(false);
                trans_Center2.gameObject.SetActive(true);
            }
            else
            {
                trans_Center1.gameObject.SetActive(true);
                trans_Center2.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Slots under Center1, used when the dish has five steps or fewer.
    /// </summary>
    private StepMoveItem[] stepMoveItems1 = new StepMoveItem[5];

    /// <summary>
    /// Slots under Center2, used when the dish has more than five steps.
    /// </summary>
    private StepMoveItem[] stepMoveItems2 = new StepMoveItem[7];

    /// <summary>
    /// Children must be named Step1..Step5 under Center1 and Step1..Step7 under Center2. A missing
    /// child makes t null, and the GetComponent call on it throws. A StepMoveItem is added where
    /// one isn't already attached, so each slot is guaranteed to have one.
    /// </summary>
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        img_Food = transform.Find("FoodTitle_Img").Find("Food_Img").GetComponent<Image>();
        txt_FoodNameTitle = transform.Find("txt_CookFoodName").GetComponent<Text>();

        trans_Center1 = transform.Find("Center1");
        trans_Center2 = transform.Find("Center2");

        for (int i = 0; i < stepMoveItems1.Length; i++)
        {
            Transform t = trans_Center1.Find(string.Format("Step{0}", i + 1));
            StepMoveItem item = t.GetComponent<StepMoveItem>();
            if (item == null)
            {
                item = t.gameObject.AddComponent<StepMoveItem>();
            }
            stepMoveItems1[i] = item;
        }
        for (int i = 0; i < stepMoveItems2.Length; i++)
        {
            Transform t = trans_Center2.Find(string.Format("Step{0}", i + 1));
            StepMoveItem item = t.GetComponent<StepMoveItem>();
            if (item == null)
            {
                item = t.gameObject.AddComponent<StepMoveItem>();
            }
            stepMoveItems2[i] = item;
        }
    }
    public override void OnFresh()
    {
        base.OnFresh();
    }

    /// <summary>
    /// Entry point for a new dish. Step holds step type ids in play order, StepId holds StepData
    /// row ids, and StepEnd holds StepEndData row ids paired by position with Step. Any entry that
    /// isn't an integer makes int.Parse throw.
    /// </summary>
    public void SetNeedCookFoodData(FoodData foodData)
    {
        if (foodData == null)
        {
            throw new Exception("显示菜品制作步骤传入的菜品数据为空............");
        }
        SoundSystem.ChangeVolume_Bgm((0.15f));
        SoundSystem.PlaySound(Enum_Sound.Submit);
        CurrentCookFoodData = foodData;
        txt_FoodNameTitle.text =
            GameConst.IsChinese ? CurrentCookFoodData.CN_MenuName : CurrentCookFoodData.En_MenuName;

        // Must be reset before the slots are filled and MoveStep runs, because both read stepList
        // at this index.
        CuurenStepMoveIndex = 0;
        img_Food.sprite = SpriteAssestComponent.Instan.GetFootSprite(CurrentCookFoodData.Icon);

        stepList.Clear();
        needStepList.Clear();
        stepEndDataDic.Clear();

        stepIds = CurrentCookFoodData.Step.Split(',');
        for (int i = 0; i < stepIds.Length; i++)
        {
            stepList.Add(int.Parse(stepIds[i]));
        }

        // The setter switches the active container here, and the branch below reads the same
        // property back to pick which slot array to fill.
        StepItemThanFive = stepList.Count > 5;

        stepIds = CurrentCookFoodData.StepId.Split(',');
        for (int i = 0; i < stepIds.Length; i++)
        {
            needStepList.Add(ReadExcelHelper.Instacne.GetStepDataById(int.Parse(stepIds[i])));
        }
        stepIds = CurrentCookFoodData.StepEnd.Split(',');
        // The loop runs over stepList.Count, not over the StepEnd entries, so StepEnd needs at
        // least as many entries as Step. Dictionary.Add throws on a repeated step type id, so each
        // type can appear only once in Step, and every step in stepList gets an end-data entry.
        for (int i = 0; i < stepList.Count; i++)
        {
            stepEndDataDic.Add(stepList[i],
                                ReadExcelHelper.Instacne.GetStepEndDataById(int.Parse(stepIds[i])));
        }

        // Must run after needStepList is filled, because the grouping is built from it.
        SetCurrentFoodNeedStepDataDic();

        if (StepItemThanFive)
        {
            SetStepItems2Data();
        }
        else
        {
            SetStepItems1Data();
        }

        LoadingSystem.CloseLoading(1f, 1);
        // Invoke finds MoveStep by its name string, so renaming the method silently breaks this
        // delayed start. The 3.5 s delay outlasts the 1 s loading close above.
        this.Invoke("MoveStep", 3.5f);
    }
    /// <summary>
    /// 遍历当前菜品需要的步骤 存储对应的步骤id  任何个步骤进行操作
    /// </summary>
    private void SetCurrentFoodNeedStepDataDic()
    {
        // Groups the StepData rows by StepOrder. Example: rows with StepOrder 3, 3, 5 become {3:
        // [a, b], 5: [c]}. JudgeCurrentStepValidity later takes the group at the same position as
        // the current step.
        currentFoodNeedStepDic.Clear();
        for (int i = 0; i < needStepList.Count; i++)
        {
            if (currentFoodNeedStepDic.ContainsKey(needStepList[i].StepOrder))
            {
                currentFoodNeedStepDic[needStepList[i].StepOrder].Add(needStepList[i]);
            }
            else
            {
                List<StepData> tempStepDatas = new List<StepData>();
                tempStepDatas.Add(needStepList[i]);
                currentFoodNeedStepDic.Add(needStepList[i].StepOrder, tempStepDatas);
            }
        }
        // Snapshot of the group keys, taken after grouping has finished.
        keys = currentFoodNeedStepDic.Keys.ToArray();

        Log.LogColorInfo(string.Format("当前菜品需要的步骤类型个数:  {0}", currentFoodNeedStepDic.Count));
    }
    /// <summary>
    /// Lays out dishes with at most five steps. The first slot is shown in color and the rest in
    /// gray.
    /// </summary>
    private void SetStepItems1Data()
    {
        // With exactly five steps, every slot is used, and each slot is moved back to its original
        // position in case an earlier dish shifted it.
        if (stepList.Count == stepMoveItems1.Length)
        {
            for (int i = 0; i < stepList.Count; i++)
            {
                if (i == 0)
                {
                    stepMoveItems1[i].SetData(stepList[i], CurrentCookFoodData, true);
                }
                else
                {
                    stepMoveItems1[i].SetData(stepList[i], CurrentCookFoodData);
                }
                stepMoveItems1[i].transform.localPosition = stepMoveItems1[i].InitLocalPos;
                stepMoveItems1[i].gameObject.SetActive(true);
            }
        }
        else
        {
            // With fewer than five steps, the slots past the end are hidden and the visible ones
            // are filled in order.
            for (int i = 0; i < stepMoveItems1.Length; i++)
            {
                if (i > stepList.Count - 1)
                {
                    stepMoveItems1[i].gameObject.SetActive(false);
                }
                else
                {
                    stepMoveItems1[i].gameObject.SetActive(true);

                    if (i == 0)
                    {
                        stepMoveItems1[i].SetData(stepList[i], CurrentCookFoodData, true);
                    }
                    else
                    {
                        stepMoveItems1[i].SetData(stepList[i], CurrentCookFoodData);
                    }

                    // From the third slot on, each icon takes the position of the next slot.
                    // Example with 3 steps: slots 0 and 1 stay put, slot 2 moves to slot 3's spot,
                    // and slots 3 and 4 are hidden. i + 1 stays within range because this branch
                    // only runs when the count is below five.
                    if (i > 1)
                    {
                        stepMoveItems1[i].transform.localPosition = stepMoveItems1[i + 1].InitLocalPos;
                    }

                }
            }
        }
    }
    /// <summary>
    /// Used when there are more than five steps, so stepList[0] always exists. Each of the seven
    /// slots takes the step at its own index, and slots at or past the end of the list are hidden.
    /// </summary>
    private void SetStepItems2Data()
    {
        for (int i = 0; i < stepMoveItems2.Length; i++)
        {
            if (i == 0)
            {
                stepMoveItems2[i].SetData(stepList[i], CurrentCookFoodData, true);
            }
            else if (i >= stepList.Count)
            {
                stepMoveItems2[i].gameObject.SetActive(false);
            }
            else
            {
                stepMoveItems2[i].SetData(stepList[i], CurrentCookFoodData);
                stepMoveItems2[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Filled through the out parameter of JudgeCurrentStepValidity and handed to the chosen step
    /// panel.
    /// </summary>
    List<StepData> tempStepDatas;

    KeyValuePair<int, List<StepData>> kvp;

    /// <summary>
    /// Opens the operation panel for the current step. It closes the main panel and this panel
    /// first, then shows a loading screen.
    /// </summary>
    private void MoveStep()
    {
        Game.Scene.GetComponent<UIComponent>().Close("View&UIMain_Panel&Mediu", false);
        Game.Scene.GetComponent<UIComponent>().Close("View&UIStepMove_Panel&Top", true);

        LoadingSystem.ShowLoading(1, true);
        // The step type id at the current index decides which panel case below runs.
        int stepId = stepList[CuurenStepMoveIndex];
        // The panel only opens if the group at the same position in currentFoodNeedStepDic has
        // this step type as its key. Otherwise only an error is logged and no panel opens.
        if (JudgeCurrentStepValidity(stepId, out tempStepDatas))
        {

            switch (stepId)
            {
                // Chop, Grater and Peel share one panel, which receives stepId to tell the three
                // apart. The other panels get different argument sets, and several of them also
                // take this step's end data.
                case (int)CookFoodStepType.Chop:
                case (int)CookFoodStepType.Grater:
                case (int)CookFoodStepType.Peel:
                    Log.LogErr("切菜");
                    Game.Scene.GetComponent<UIComponent>().Show<ChopVegetablesComponent>("Step&ChopVegetables_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&ChopVegetables_Panel&Mediu").GetComponent<ChopVegetablesComponent>()
                          .SetData(stepId, CurrentCookFoodData, tempStepDatas);
                    break;
                case (int)CookFoodStepType.ManualStirring:
                    Log.LogErr("手工搅拌");
                    Game.Scene.GetComponent<UIComponent>().Show<ManualStirViewComponent>("Step&UIManualStirring_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UIManualStirring_Panel&Mediu").GetComponent<ManualStirViewComponent>().SetData(tempStepDatas, stepEndDataDic[stepId]);
                    break;
                case (int)CookFoodStepType.StirFry:
                    Log.LogErr("炒");
                    Game.Scene.GetComponent<UIComponent>().Show<StirFryViewComponent>("Step&UIStirFry_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UIStirFry_Panel&Mediu").GetComponent<StirFryViewComponent>().
                       SetData(tempStepDatas, CurrentCookFoodData, stepEndDataDic[stepId]);

                    break;
                case (int)CookFoodStepType.kebab:
                    Log.LogErr("串");
                    Game.Scene.GetComponent<UIComponent>().Show<KebabViewComponent>("Step&UIkebab_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UIkebab_Panel&Mediu").GetComponent<KebabViewComponent>().SetData(tempStepDatas);

                    break;
                case (int)CookFoodStepType.Barbecue:
                    Log.LogErr("烧烤");
                    Game.Scene.GetComponent<UIComponent>().Show<BarbecueViewComponent>("Step&UIBarbecue_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UIBarbecue_Panel&Mediu").GetComponent<BarbecueViewComponent>()
                          .SetData(tempStepDatas);
                    break;
                case (int)CookFoodStepType.BlenderStirring:
                    Log.LogErr("搅拌机搅拌");
                    Game.Scene.GetComponent<UIComponent>().Show<BlenderStirringViewComponent>("Step&UIBlenderStirring_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UIBlenderStirring_Panel&Mediu").GetComponent<BlenderStirringViewComponent>().SetData(tempStepDatas, stepEndDataDic[stepId]);

                    break;
                case (int)CookFoodStepType.Bake:
                    Log.LogErr("烘焙");
                    Game.Scene.GetComponent<UIComponent>().Show<BackViewComponent>("Step&UIBack_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UIBack_Panel&Mediu").GetComponent<BackViewComponent>().
                        SetData(tempStepDatas, stepEndDataDic[stepId]);
                    break;
                case (int)CookFoodStepType.PacketStuffing:
                    Log.LogErr("包馅料");
                    Game.Scene.GetComponent<UIComponent>().Show<PacketStuffingViewComponent>("Step&UIPacketStuffing_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UIPacketStuffing_Panel&Mediu").GetComponent<PacketStuffingViewComponent>().SetData(tempStepDatas, stepEndDataDic[stepId]);
                    break;
                case (int)CookFoodStepType.Fried:
                    Log.LogErr("炸");
                    Game.Scene.GetComponent<UIComponent>().Show<FriedViewComponent>("Step&UIFried_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UIFried_Panel&Mediu").GetComponent<FriedViewComponent>().
                      SetData(tempStepDatas, stepEndDataDic[stepId]);

                    break;
                case (int)CookFoodStepType.Cook:
                    Log.LogErr("煮");
                    Game.Scene.GetComponent<UIComponent>().Show<CookViewComponent>("Step&UICook_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UICook_Panel&Mediu").GetComponent<CookViewComponent>().SetData(tempStepDatas, stepEndDataDic[stepId], CurrentCookFoodData);

                    break;
                case (int)CookFoodStepType.PressureNoodle:
                    Log.LogErr("压面");
                    Game.Scene.GetComponent<UIComponent>().Show<PressureNoodleViewComponent>("Step&UIPressureNoodle_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UIPressureNoodle_Panel&Mediu").GetComponent<PressureNoodleViewComponent>().SetData(tempStepDatas);


                    break;
                case (int)CookFoodStepType.Frozen:
                    Log.LogErr("冷冻");
                    Game.Scene.GetComponent<UIComponent>().Show<FrozenViewComponent>("Step&UIFrozen_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Get("Step&UIFrozen_Panel&Mediu").GetComponent<FrozenViewComponent>().
                         SetData(tempStepDatas, stepEndDataDic[stepId]);

                    break;
                // A step type with no case here logs an error and opens no panel.
                default:
                    Log.LogErr(string.Format("未找到匹配的操作类型：  stepTypeId:   {0}", stepId));
                    break;
            }
        }
        else
        {
            Log.LogErr(string.Format("不合法的步骤id:  {0}", stepId));
        }
    }

    /// <summary>
    /// 判断当前操作 是否合法
    /// </summary>
    /// <param name="stepTypeId">Step type identifier.</param>
    private bool JudgeCurrentStepValidity(int stepTypeId, out List<StepData> stepDatas)
    {
        // ElementAt walks the dictionary's enumeration to the current index. It throws if there
        // are fewer StepOrder groups than the index reaches, so the dish needs at least as many
        // distinct StepOrder values as steps already passed.
        kvp = currentFoodNeedStepDic.ElementAt(CuurenStepMoveIndex);
        // Example: Step is "3,5" and the groups are {3: [a, b], 5: [c]}. At index 0 the key is 3,
        // which matches stepList[0], so [a, b] is returned.
        if ((kvp.Key) == stepTypeId)
        {
            stepDatas = kvp.Value;
            return true;
        }
        else
        {
            stepDatas = null;
            return false;
        }
    }

    /// <summary>
    /// Starts the move to the next step. A loading screen closes after 2 s, and MoveNext runs by
    /// name after the same 2 s delay.
    /// </summary>
    public void StepMoveNext()
    {
        LoadingSystem.ShowLoading(1, true);
        LoadingSystem.CloseLoading(2f, 1);
        Invoke("MoveNext", 2f);
    }
    /// <summary>
    /// Plays the finish animation on the current icon, then advances the index. The index changes
    /// only inside the tween callback, so the lookups before it still see the step that just ended.
    /// </summary>
    private void MoveNext()
    {
        Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Interstitial(false, "");
        // Both branches have the same logic and differ only in which slot array they search.
        if (StepItemThanFive)
        {
            for (int i = 0; i < stepMoveItems2.Length; i++)
            {
                // Icons are matched by StepId, not by slot index. Step type ids are unique because
                // stepEndDataDic.Add would already have thrown on a repeat.
                if (stepMoveItems2[i].StepId == stepList[CuurenStepMoveIndex])
                {
                    stepMoveItems2[i].StepMoveFinshTween(() =>
                    {
                        // Runs about 2 s later, after both fill tweens have finished.
                        CuurenStepMoveIndex++;

                        // Moving past the last step ends the dish instead of looking up another
                        // icon.
                        if (CuurenStepMoveIndex == stepList.Count)
                        {
                            OnFinsh();
                        }
                        else
                        {
                            // Finds the icon for the new current step, plays its unlock animation,
                            // and only then opens that step's panel.
                            for (int j = 0; j < stepMoveItems2.Length; j++)
                            {
                                if (stepMoveItems2[j].StepId == stepList[CuurenStepMoveIndex])
                                {
                                    stepMoveItems2[j].StepMoveNextChangeSprite(() =>
                                    {
                                        MoveStep();
                                    });
                                    break;
                                }
                            }

                        }
                    });
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < stepMoveItems1.Length; i++)
            {
                if (stepMoveItems1[i].StepId == stepList[CuurenStepMoveIndex])
                {
                    stepMoveItems1[i].StepMoveFinshTween(() =>
                    {
                        CuurenStepMoveIndex++;

                        if (CuurenStepMoveIndex == stepList.Count)
                        {
                            OnFinsh();
                        }
                        else
                        {
                            for (int j = 0; j < stepMoveItems1.Length; j++)
                            {
                                if (stepMoveItems1[j].StepId == stepList[CuurenStepMoveIndex])
                                {
                                    stepMoveItems1[j].StepMoveNextChangeSprite(() =>
                                    {
                                        MoveStep();
                                    });
                                    break;
                                }
                            }
                        }
                    });
                    break;
                }
            }
        }
    }


    /// <summary>
    /// Puts the finished dish in the bag, sets the global finished flag, and returns to the main
    /// view.
    /// </summary>
    private void OnFinsh()
    {
        Log.LogErr("菜品制作完成.............");
        UserBagcomponent.Instan.AddFoodInBag(CurrentCookFoodData.Id);
        GameConst.FinshOneFood = true;
        Game.Scene.GetComponent<UIComponent>().Close("View&UIStepMove_Panel&Top", true);
        LoadingSystem.ShowLoading(1, true);
        Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
    }
    public override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// Holds the keys captured in SetCurrentFoodNeedStepDataDic.
    /// </summary>
    int[] keys;
}

/// <summary>
/// One step icon in the progress row. Its image shows gray until unlocked, and its two fill
/// overlays show completion.
/// </summary>
public class StepMoveItem : MonoBehaviour
{
    /// <summary>
    /// Taken from the transform's local position in Awake, before the layout code moves any slot.
    /// SetStepItems1Data uses it to restore or shift slots.
    /// </summary>
    [HideInInspector]
    public Vector3 InitLocalPos { get; set; }
    [HideInInspector]
    public int StepId { get; set; }

    private StepMoveData StepMoveData { get; set; }
    private Image img_StepImg;

    private Image img_StepFinshTips1;

    private Image img_StepFinshTips2;

    private GameObject obj_Effect;

    /// <summary>
    /// Requires child objects named StepFinshTips1, StepFinshTips2 and Effect, plus an Image on
    /// this object.
    /// </summary>
    public void Awake()
    {
        img_StepImg = transform.GetComponent<Image>();
        img_StepFinshTips1 = transform.Find("StepFinshTips1").GetComponent<Image>();
        img_StepFinshTips2 = transform.Find("StepFinshTips2").GetComponent<Image>();
        obj_Effect = transform.Find("Effect").gameObject;
        InitLocalPos = transform.localPosition;

    }

    /// <summary>
    /// isfrist chooses the colored look for the step that plays first. Every other step gets the
    /// gray material until StepMoveNextChangeSprite clears it.
    /// </summary>
    public void SetData(int stepId, FoodData fooddata, bool isfrist = false)
    {
        // Ids of zero or below throw before any state changes.
        if (stepId <= 0)
        {
            throw new Exception("传入的步骤Id不合法： stepId :  " + stepId);
        }
        StepId = stepId;
        
		// For the listed dishes, the PacketStuffing step loads its own StepMoveData row instead of
		// the row whose id equals stepId. Every other case uses stepId directly as the row id.
		if (fooddata.Id == GameConst.BoboGaliFanId  && stepId == (int)CookFoodStepType.PacketStuffing)
        {
            StepMoveData = ReadExcelHelper.Instacne.GetStepMoveDataById(15);
        }
      
		else if (fooddata.Id == GameConst.TaiyangTusijidanId  && stepId == (int)CookFoodStepType.PacketStuffing)
        {
            StepMoveData = ReadExcelHelper.Instacne.GetStepMoveDataById(16);
        }
	  else if (fooddata.Id == GameConst.SuannaishabingId  && stepId == (int)CookFoodStepType.PacketStuffing)
        {
            StepMoveData = ReadExcelHelper.Instacne.GetStepMoveDataById(18);
        }
		else if (fooddata.Id == GameConst.XiaohuajiandanId  && stepId == (int)CookFoodStepType.PacketStuffing)
        {
            StepMoveData = ReadExcelHelper.Instacne.GetStepMoveDataById(17);
        }
        else
        {
            StepMoveData = ReadExcelHelper.Instacne.GetStepMoveDataById(stepId);
        }
        // SetNativeSize resizes the icon to the new sprite's pixel size, so icons can differ in
        // size.
        img_StepImg.sprite = SpriteAssestComponent.Instan.GetStepMoveSprite(StepMoveData.Icon);
        img_StepImg.SetNativeSize();
        if (isfrist)
        {
            img_StepImg.material = null;
        }
        else
        {
            img_StepImg.material = SpriteAssestComponent.Instan.Mat_Gray;
        }

        // Clears both completion overlays so a reused slot no longer shows the previous dish's
        // progress.
        img_StepFinshTips1.fillAmount = 0;
        img_StepFinshTips2.fillAmount = 0;
    }

    /// <summary>
    /// Unlocks this icon by removing the gray material. It scales the icon up to 1.1 over 0.5 s and
    /// back over 0.5 s, then plays a sound and an effect. complete runs from the effect's own
    /// callback, so the next step opens only after the effect ends.
    /// </summary>
    public void StepMoveNextChangeSprite(Action complete = null)
    {
        img_StepImg.material = null;
        img_StepImg.transform.DOScale(Vector3.one * 1.1f, 0.5f).OnComplete(() =>
        {
            img_StepImg.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                SoundSystem.PlaySound(40);
                Game.Scene.GetComponent<EffectComponent>().ShowEffect("Effect/effect_jiesuo", this.transform, 1.2f, () =>
                {
                    if (complete != null)
                    {
                        complete();
                    }
                }, 1f, -50f, true);
            });
        });
    }

    /// <summary>
    /// Fills the two overlays one after the other, 1 s each, so oncomplete runs about 2 s after the
    /// call.
    /// </summary>
    public void StepMoveFinshTween(Action oncomplete)
    {
        img_StepFinshTips1.DOFillAmount(1f, 1f).OnComplete(() =>
        {
            img_StepFinshTips2.DOFillAmount(1f, 1f).OnComplete(() =>
            {
                if (oncomplete != null)
                {
                    oncomplete();
                }
            });
        });
    }
}
