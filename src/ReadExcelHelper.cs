/*
 * Loads the game's config tables from JSON text assets under Resources into id-keyed dictionaries
 * and serves lookups from them. A scene component sets the static Instacne in Awake.
 * LoadingExcelData must then run before any getter is used, and before RandomHelper reads
 * AllFoodId, because that list and GuideIdList are only built there. Each loader wraps the asset's
 * top-level JSON array with JsonUtils so JsonUtility can parse it into a Root<T>, then indexes the
 * rows. Getters differ on a miss: some return null quietly, some log through Log.LogErr first, and
 * the sound lookup throws.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// 读取EXCLE数据
/// </summary>
public class ReadExcelHelper:MonoBehaviour
{
    #region 字段

    /// <summary>
    /// Set by the last instance to run Awake; null until then.
    /// </summary>
    public static ReadExcelHelper Instacne;

    /// <summary>
    /// Snapshot of FoodDataDic keys taken at the end of LoadingExcelData and null before it runs;
    /// rows added to the dictionary later are not reflected.
    /// </summary>
    public List<int> AllFoodId { get; set; }

    public List<int> GuideIdList { get; set; }
    #endregion

    #region json文件读取地址

    /// <summary>
    /// Resources paths, relative to a Resources folder and without a file extension, as
    /// Resources.Load expects.
    /// </summary>
    private string T_MenuJsonUrl = "ExcelDatas/T_Menu";

    private string T_FoodJsonUrl = "ExcelDatas/T_Food";

    private string T_MoveJsonUrl = "ExcelDatas/T_Move";

    private string T_StepJsonUrl = "ExcelDatas/T_Step";

    private string T_EndJsonUrl = "ExcelDatas/T_End";

    private string T_LanguageUrl = "ExcelDatas/T_Language";

    private string T_MultilingualUrl = "ExcelDatas/T_Multilingual";

    private string T_ChopRowFoodItemUrl = "ExcelDatas/T_ChopRowFoodItem";

    private string T_GuideUrl = "ExcelDatas/T_Guide";

    private string T_SoundUrl = "ExcelDatas/T_Sound";

    private string T_PurchasesUrl = "ExcelDatas/T_Purchases";
    #endregion

    #region 有用数组列表

    /// <summary>
    /// Readonly only fixes the reference; the dictionaries stay mutable and are filled once by the
    /// loaders below.
    /// </summary>
    public readonly Dictionary<int, FoodData> FoodDataDic = new Dictionary<int, FoodData>();

    public readonly Dictionary<int, FoodItemData> FoodItemTypeDic = new Dictionary<int, FoodItemData>();

    public readonly Dictionary<int, StepMoveData> StepMoveDataDic = new Dictionary<int, StepMoveData>();

    public readonly Dictionary<int, StepData> StepDataDic = new Dictionary<int, StepData>();

    public readonly Dictionary<int, StepEndData> StepEndDataDic = new Dictionary<int, StepEndData>();

    /// <summary>
    /// Keyed by ViewName + "&amp;" + TextGameObjName rather than by an id, so callers must build
    /// that combined string.
    /// </summary>
    public readonly Dictionary<string, LanguageData> LangugeDataDic = new Dictionary<string, LanguageData>();

    public readonly Dictionary<int, MultilingualData> MultilingualDataDic = new Dictionary<int, MultilingualData>();

    public readonly Dictionary<int, GuideData> GuideDataDic = new Dictionary<int, GuideData>();

    public readonly Dictionary<int, SoundData> SoundDataDic = new Dictionary<int, SoundData>();

    /// <summary>
    /// Keyed by each row's FoodId, so lookups take a dish id.
    /// </summary>
    public readonly Dictionary<int, ChopRowFoodItemData> ChopRowFoodItemDataDic = new Dictionary<int, ChopRowFoodItemData>();
    public readonly Dictionary<int, PurchasesData> PurchasesDataDic = new Dictionary<int, PurchasesData>();
    #endregion

    #region 生命周期

    public void Awake()
    {
        Instacne = this;
    }

    #region 加载所以JSOn数据
    /// <summary>
    /// Order only matters for the two key snapshots at the end, which need the menu and guide
    /// tables loaded; the loaders themselves do not depend on each other.
    /// </summary>
    public void LoadingExcelData()
    {
        LoadFoodExcleData();//菜单
        LoadFoodItemExcleData();//材料
        LoadStepMoveExcelData();//动画
        LoadStepExcelData();//步骤
        LoadStepEndExcelData();//结算
        LoadLanguageExcelData();//语言
        LoadMultilinggualExcelData();//网络消息错误码
        LoadGuideExcelData();//加载新手引导
        LoadChopRowFoodItemExcelData();//加载切菜食物数据
        LoadSoundExcelData();//加载音效数据
        LoadPurchasesExcelData();//加载内购数据
        //把所有的FoodId缓存下来
        AllFoodId = FoodDataDic.Keys.ToList<int>();
        // ToList copies the keys in the dictionary's enumeration order, and RandomHelper's
        // GetNeedFoodId scans that copy front to back.
        GuideIdList = GuideDataDic.Keys.ToList<int>();
    }
    /// <summary>
    /// 解析菜单
    /// </summary>
    private  void LoadFoodExcleData()
    {
        // A non-empty table means it was already loaded, so a second LoadingExcelData call reloads
        // nothing; every loader below uses the same guard.
        if (FoodDataDic.Count > 0)
        {
            return;
        }
        // If the asset is missing, Load returns null and the .text access throws.
        var tasset = Resources.Load<TextAsset>(T_MenuJsonUrl);
        // The asset holds a bare JSON array, which JsonUtility cannot read at the top level, so
        // JsonConver wraps it as the root field of Root<T>.
        var result = JsonUtility.FromJson<Root<FoodData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var fooddata in result.root)
        {
            // Indexer assignment, so a later row with a repeated Id replaces the earlier one
            // instead of throwing.
            FoodDataDic[fooddata.Id] = fooddata;
        }
    }

    /// <summary>
    /// 解析食物材料
    /// </summary>
    private  void LoadFoodItemExcleData()
    {
        if (FoodItemTypeDic.Count > 0)
        {
            return;
        }
        var tasset = Resources.Load<TextAsset>(T_FoodJsonUrl);
        var result = JsonUtility.FromJson<Root<FoodItemData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var fooditem in result.root)
        {
            FoodItemTypeDic[fooditem.Id] = fooditem;
        }

    }

    /// <summary>
    /// 解析动画
    /// </summary>
    private  void LoadStepMoveExcelData()
    {
        if (StepMoveDataDic.Count > 0)
        {
            return;
        }
        var tasset = Resources.Load<TextAsset>(T_MoveJsonUrl);
        var result = JsonUtility.FromJson<Root<StepMoveData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var stepmove in result.root)
        {
            StepMoveDataDic[stepmove.Id] = stepmove;
        }
    }

    /// <summary>
    /// 解析流程
    /// </summary>
    private  void LoadStepExcelData()
    {
        if (StepDataDic.Count > 0)
        {
            return;
        }
        var tasset = Resources.Load<TextAsset>(T_StepJsonUrl);
        var result = JsonUtility.FromJson<Root<StepData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var step in result.root)
        {
            StepDataDic[step.Id] = step;
        }
    }

    /// <summary>
    /// 解析结算
    /// </summary>
    private  void LoadStepEndExcelData()
    {
        if (StepEndDataDic.Count > 0)
        {
            return;
        }
        var tasset = Resources.Load<TextAsset>(T_EndJsonUrl);
        var result = JsonUtility.FromJson<Root<StepEndData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var stepend in result.root)
        {
            StepEndDataDic[stepend.Id] = stepend;
        }
    }

    /// <summary>
    /// 解析多语言
    /// </summary>
    private  void LoadLanguageExcelData()
    {
        if (LangugeDataDic.Count > 0)
        {
            return;
        }
        var tasset = Resources.Load<TextAsset>(T_LanguageUrl);
        var result = JsonUtility.FromJson<Root<LanguageData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var langugedata in result.root)
        {
            // Two rows with the same view and text object name collapse into one entry, with the
            // later row kept.
            LangugeDataDic[langugedata.ViewName + "&" + langugedata.TextGameObjName] = langugedata;
        }
    }

    /// <summary>
    /// 加载动态多语言配置文件
    /// </summary>
    private  void LoadMultilinggualExcelData()
    {
        if (MultilingualDataDic.Count > 0)
        {
            return;
        }

        var tasset = Resources.Load<TextAsset>(T_MultilingualUrl);
        var result = JsonUtility.FromJson<Root<MultilingualData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var multilingualdata in result.root)
        {
            MultilingualDataDic[multilingualdata.Id] = multilingualdata;
        }
    }

    /// <summary>
    /// 加载引导配置文件
    /// </summary>
    private  void LoadGuideExcelData()
    {
        if (GuideDataDic.Count > 0)
        {
            return;
        }
        var tasset = Resources.Load<TextAsset>(T_GuideUrl);
        var result = JsonUtility.FromJson<Root<GuideData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var guidedata in result.root)
        {
            GuideDataDic[guidedata.Id] = guidedata;
        }
    }

    /// <summary>
    /// 加载切菜食物数据
    /// </summary>
    private  void LoadChopRowFoodItemExcelData()
    {
        if (ChopRowFoodItemDataDic.Count > 0)
        {
            return;
        }
        var tasset = Resources.Load<TextAsset>(T_ChopRowFoodItemUrl);
        var result = JsonUtility.FromJson<Root<ChopRowFoodItemData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var chopvoidata in result.root)
        {
            // One entry per dish; repeated FoodId rows keep only the last.
            ChopRowFoodItemDataDic[chopvoidata.FoodId] = chopvoidata;
        }
    }

    /// <summary>
    /// 加载声音数据
    /// </summary>
    private void LoadSoundExcelData()
    {
        if (SoundDataDic.Count > 0)
        {
            return;
        }
        var tasset = Resources.Load<TextAsset>(T_SoundUrl);
        var result = JsonUtility.FromJson<Root<SoundData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var sounddata in result.root)
        {
            SoundDataDic[sounddata.Id] = sounddata;
        }
    }

    /// <summary>
    /// 加载内购数据
    /// </summary>
    private  void LoadPurchasesExcelData()
    {
        if (PurchasesDataDic.Count > 0)
        {
            return;
        }
        var tasset = Resources.Load<TextAsset>(T_PurchasesUrl);
        var result = JsonUtility.FromJson<Root<PurchasesData>>(JsonUtils.JsonConver(tasset.text));
        foreach (var chopvoidata in result.root)
        {
            PurchasesDataDic[chopvoidata.Id] = chopvoidata;
        }
    }
    #endregion
    #endregion

    #region 各种数据获取方法
    
    /// <summary>
    /// 获取指定FoodId的菜品数据
    /// </summary>
    /// <param name="foodId"></param>
    /// <returns></returns>
    public  FoodData GetFoodDataById(int foodId)
    {
        FoodData tempFoodData = null;

        // An unknown id returns null without logging.
        if (FoodDataDic.TryGetValue(foodId, out tempFoodData))
        {
            return tempFoodData;
        }

        return null;
    }

    /// <summary>
    /// 获取指定FoodId的菜品的价格
    /// </summary>
    /// <returns></returns>
    public int GetFoodDataPriceByFoodDataId(int fooddataId)
    {
        // -1 marks an unknown dish; RandomHelper compares gold against it directly.
        FoodData tempFoodData = GetFoodDataById(fooddataId);
        if (tempFoodData != null)
        {
            return tempFoodData.Price;
        }
        return -1;
    }

    /// <summary>
    /// 获取指定Id的动画数据
    /// </summary>
    /// <param name="stepMoveId"></param>
    /// <returns></returns>
    public  StepMoveData GetStepMoveDataById(int stepMoveId)
    {
        StepMoveData tempStepMoveData = null;
        if (StepMoveDataDic.TryGetValue(stepMoveId, out tempStepMoveData))
        {
            return tempStepMoveData;
        }

        return null;
    }

    /// <summary>
    /// 获取指定Id的流程数据
    /// </summary>
    /// <param name="stepDataId"></param>
    /// <returns></returns>
    public  StepData GetStepDataById(int stepDataId)
    {
        StepData tempStepData = null;
        if (StepDataDic.TryGetValue(stepDataId, out tempStepData))
        {
            return tempStepData;
        }
        else
        {
            // Logs and then falls through to return null, so callers still have to check the
            // result.
            Log.LogErr(string.Format("不包含指定Id的StepData： {0} ", stepDataId));
        }

        return null;
    }

    /// <summary>
    /// 获取指定的ID的食物类型
    /// </summary>
    /// <param name="foodItemId"></param>
    /// <returns></returns>
    public  FoodItemData GetFoodItemDataById(int foodItemId)
    {
        FoodItemData tempFoodItemType = null;
        if (FoodItemTypeDic.TryGetValue(foodItemId, out tempFoodItemType))
        {
            return tempFoodItemType;
        }
        else
        {
            // Same as the step lookup: logs the id, then returns null.
            Log.LogErr(string.Format("不包含指定Id的FoodItemType： {0} ", foodItemId));
        }

        return null;
    }

    /// <summary>
    /// 获取指定Id的结算UI的数据
    /// </summary>
    /// <param name="stepEndId"></param>
    /// <returns></returns>
    public  StepEndData GetStepEndDataById(int stepEndId)
    {
        StepEndData tempStepEndData = null;
        if (StepEndDataDic.TryGetValue(stepEndId, out tempStepEndData))
        {
            return tempStepEndData;
        }


        return null;
    }

    /// <summary>
    /// 根据多语言的名字获取多语言的值
    /// </summary>
    /// <returns></returns>
    public  LanguageData GetLanguageDataByName(string key)
    {
        LanguageData tempLanguage;
        if (!LangugeDataDic.TryGetValue(key, out tempLanguage))
        {
            // On a miss the method still returns, handing back the default value TryGetValue left
            // in the out variable.
            Log.LogErr("集合中不包含指定的多语言文本：  key：  " + key);
        }
        return tempLanguage;
    }


    /// <summary>
    /// 获取指定错误码的信息
    /// </summary>
    /// <param name="errcodeId"></param>
    /// <returns></returns>
    public MultilingualData GetMultilingualDataById(int errcodeId)
    {
        MultilingualData tempMulData;
        if  (!MultilingualDataDic.TryGetValue(errcodeId, out tempMulData))
        {
            // As with the language lookup, a missing error code is logged and the default value is
            // returned.
            Log.LogErr(string.Format("不包含指定错误码的动态多语言： errcode: {0}", errcodeId));
        }

        return tempMulData;
    }

    /// <summary>
    /// 获取指定的引导Id的数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public  GuideData GetGuideDataByGuideId(int id)
    {
        GuideData guideData = null;
        if (GuideDataDic.TryGetValue(id, out guideData))
        {
            return guideData;
        }

        return null;
    }


    /// <summary>
    /// Scratch field reused by every GetSoundDataById call in place of a local variable.
    /// </summary>
    SoundData soundData_TempGet = null;
    /// <summary>
    /// 获取指定Id的声音
    /// </summary>
    /// <param name="soundId"></param>
    /// <returns></returns>
    public SoundData GetSoundDataById(int soundId)
    {
        soundData_TempGet = null;
        if (SoundDataDic.TryGetValue(soundId, out soundData_TempGet))
        {

            return soundData_TempGet;

        }
        else
        {
            // Unlike the other getters, an unknown sound id throws instead of returning null.
            throw new System.Exception(string.Format("不包含指定Id的声音资源：  soundId： {0}", soundId));
        }
    }

    /// <summary>
    /// 根据foodID获取指定的切菜食物数据
    /// </summary>
    /// <param name="foodId"></param>
    /// <returns></returns>
    public ChopRowFoodItemData GetChopRowFoodItemDataByFoodId(int foodId)
    {
        ChopRowFoodItemData tempResult;
        if (ChopRowFoodItemDataDic.TryGetValue(foodId, out tempResult))
        {
            return tempResult;
        }
      
        return null;
    }

    /// <summary>
    /// 根据ID获取指定的内购数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PurchasesData GetPurchasesDataBuyId(int id)
    {
        PurchasesData tempResult;
        if (PurchasesDataDic.TryGetValue(id, out tempResult))
        {
            return tempResult;
        }
        // Logs the missing id, then returns null.
        Log.LogErr(string.Format("不存在指定ID的内购配置数据  ：{0}",id));
        return null;
    }


    #endregion
}


/// <summary>
/// 全局Json字符处理
/// </summary>
public class JsonUtils
{

    public static string JsonConver(string jsonData)
    {
        // Wraps the raw text as the value of a root key without validating it, so the input must
        // itself be valid JSON; [1,2] becomes {"root":[1,2]}.
        return "{\"root\":" + jsonData + "}";
    }
}


/// <summary>
/// Serializable so JsonUtility can fill it; the field name root must match the key that JsonConver
/// adds.
/// </summary>
[System.Serializable]
public class Root<T>
{
    public T[] root;
}
