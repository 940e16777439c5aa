/*
 * Bootstraps the game from the scene object. Awake records this object as Game.Scene, finds Root,
 * adds the system components to Scene, then loads table data, sprites, saved player data and the
 * person pool. Start runs after Awake: it may reweight the rotating popups, opens the first
 * screen, starts ads and checks whether a new day has begun. The public On_ methods take a string
 * and store guide, channel or about-us values in static state. Update forwards each frame to
 * UpdateEvent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏启动函数
/// </summary>
public class Game : MonoBehaviour
{
    /// <summary>
    /// 上帝点，游戏里所有的物体都必须挂载到这个物体下，代码动态生成和添加的物体也必须挂载其下边 -----至关重要
    /// </summary>
    public static GameObject Scene;

    /// <summary>
    /// UI根节点控件
    /// </summary>
    public static GameObject Root;

    public static bool ShowGuide;

    public static string[] PopViewKeys;

    public System.Action UpdateEvent {get;set;}

    /// <summary>
    /// The components are added before ReadExcelHelper.Instacne and SpriteAssestComponent.Instan
    /// are used to load data in the same method.
    /// </summary>
    public void Awake() {
        Scene = gameObject;
        Root = GameObject.Find("Root");
        //当前平台类型
        GameConst.CurrentPlatform = (int)(Application.platform == RuntimePlatform.Android ? PlatformType.ANDROID : Application.platform == RuntimePlatform.IPhonePlayer ? PlatformType.IOS : Application.isEditor ? PlatformType.EDITOR : PlatformType.NON);
        //挂载插件组件
        Scene.AddComponent<AndroidAdsComponent>();
        //内购服务
        Scene.AddComponent<PurchasesComponent>();
        //用户背包
        Scene.AddComponent<UserBagcomponent>();
        //挂载表格系统
        Scene.AddComponent<ReadExcelHelper>();
        //精灵资源管理系统
        Scene.AddComponent<SpriteAssestComponent>();
        //挂载屏幕触摸
        Scene.AddComponent<GesturesTool>();
        //挂载UI系统
        Scene.AddComponent<UIComponent>();
        //音效控制系统
        Scene.AddComponent<SoundComponent>();
        //切图系统组建
        Scene.AddComponent<CutTextureComponent>();
        //语言系统
        Scene.AddComponent<LanguageComponent>();
        //分享系统
        Scene.AddComponent<ShareComponent>();
        //挂载时间组建
        Scene.AddComponent<RequestTimeWedComponent>();
        //挂载特效系统
        Scene.AddComponent<EffectComponent>();
        //挂载轮播广告控制节点
        Scene.AddComponent<ChinaBannerControl>();
        //初始化游戏数据
        //Excel表格，用于配表的装载
        ReadExcelHelper.Instacne.LoadingExcelData();
        //管理工具类资源
        SpriteAssestComponent.Instan.LoadSpriteAssest();
        //读取玩家本地游戏数据
        ReadGameDataHelper.ReadUserUnlockFoodId();
        ReadGameDataHelper.ReadUserFoodDataBag();
        ReadGameDataHelper.ReadLuaguageType();
        ReadGameDataHelper.ReadUserFreeFoodItemData();
        ReadGameDataHelper.ReadUserOtherInfo();
        //加载对象池
        PersonPool.LoadPerson();
        //运行平台
        GameConst.LineType = OnLineType.Chinese;
    }

    /// <summary>
    /// Drops popups that no longer apply, either because the player already bought or rated, or
    /// because the channel is Chinese for the subscription view. The share of 100 left by the
    /// removed entries is then spread over the remaining ones. PopViewRotateDic is static and
    /// changed in place, so a second call finds a total of 100 and adds 0.
    /// </summary>
    public static void SetPopViewRotate() {
        if (UserBagcomponent.Instan.UserHadBuy_NovicePackage && GameConst.PopViewRotateDic.ContainsKey(UIType.UITipsNovicePackageView))
        {
            GameConst.PopViewRotateDic.Remove(UIType.UITipsNovicePackageView);
        }
        if (UserBagcomponent.Instan.UserHadBuy_FoodPackage && GameConst.PopViewRotateDic.ContainsKey(UIType.UITipsFoodPackageView))
        {
            GameConst.PopViewRotateDic.Remove(UIType.UITipsFoodPackageView);
        }
        if (UserBagcomponent.Instan.UserHasAppraise && GameConst.PopViewRotateDic.ContainsKey(UIType.Tips_AppraiseView))
        {
            GameConst.PopViewRotateDic.Remove(UIType.Tips_AppraiseView);
        }

        if (GameConst.Is_OnLine_Chinese && GameConst.PopViewRotateDic.ContainsKey(UIType.Tips_SubScriptionView))
        {
            GameConst.PopViewRotateDic.Remove(UIType.Tips_SubScriptionView);
        }
        // Keys are copied to an array first, because the dictionary's values are changed inside
        // the loop below.
        PopViewKeys = GameConst.PopViewRotateDic.Keys.ToArray();
        int hadRotate = 0;
        int avgRotate = 0;
        for (int i = 0; i < PopViewKeys.Length; i++) {
            hadRotate += GameConst.PopViewRotateDic[PopViewKeys[i]];
        }
        // Example: with the novice package bought, 30+25+15 = 70 remain across 3 keys, so
        // ceil(30/3) = 10 is added, giving 40, 35 and 25.
        avgRotate = Mathf.CeilToInt((100 - hadRotate) * 1f / GameConst.PopViewRotateDic.Count);
        for (int i = 0; i < PopViewKeys.Length; i++) {
            GameConst.PopViewRotateDic[PopViewKeys[i]] += avgRotate;
        }
    }
    public void Start() {
        // Rotation weights are adjusted only once the player has cooked at least 10 foods.
        if(UserBagcomponent.Instan.CookFoodCount > 9)
        {
        //设置弹窗轮询
            SetPopViewRotate();
        }

        if (GameConst.IsChinese)
        {
            Scene.GetComponent<UIComponent>().Show<Tips_CopyrightComponent>(UIType.UITips_Copyright_Panel);
        }
        else
        {
            LoadingSystem.ShowLoading(LoadingType.LoadingType1, false);
            Scene.GetComponent<UIComponent>().Show<HomePageViewComponent>(UIType.HomeView);
        }
            // These two calls run in both branches.
            Scene.GetComponent<AndroidAdsComponent>().GameStart();
            OnJudegUserState();
    }

    //是否展示新手引导
    public void On_ShowGuide(string s) {
        // Only the exact string "Y" enables the guide; any other message, including "y", disables
        // it.
        ShowGuide = s == "Y";
        Log.LogErr($"是否展示新手引导：=========> {ShowGuide}");
    }

    /// <summary>
    /// Stores the received channel name, replacing any earlier value.
    /// </summary>
    public void On_GetChannelName(string msg)
    {
        GameConst.GameChannelName = msg;
    }
    public void On_GetAboutUsInfo(string msg)
    {
        GameConst.AboutUs = msg;
    }

    /// <summary>
    /// Subscribers attach to UpdateEvent to get a per-frame call without needing their own Update.
    /// </summary>
    public void Update() {
        if (UpdateEvent != null) UpdateEvent();
    }

    private bool isFirstEnter = true;
    /// <summary>
    /// With no stored timestamp, today's midnight stamp is saved. Otherwise the current time t is
    /// fetched through a callback. If t is later than the stored value, the subscription reward
    /// flag is cleared and saved, and the stored value moves to the midnight of t. long.Parse
    /// throws if the stored string is not a number.
    /// </summary>
    private void OnJudegUserState()
    {
        if (PlayerPrefs.HasKey("UserLastLogin_WeeHoursTimestamp"))
        {
            SystemTimeHelper.GetTimerStamp((long t) => {
                long weeHoursTimestamp = long.Parse(PlayerPrefs.GetString("UserLastLogin_WeeHoursTimestamp"));
                if (t > weeHoursTimestamp)
                {
                    Log.LogErr("玩家距离上一次登录游戏过去了一天");
                    UserBagcomponent.Instan.UserHadReciveSubscriptReward = false;
                    SaveGameDataHelper.SaveUserHadReciveSubscriptionReward();
                    SaveGameDataHelper.SaveUserLastLogin_WeeHoursTimestamp(SystemTimeHelper.GetDay_ZeroTimerSpan(t));
                }
            });
        }
        else
        {
            SystemTimeHelper.GetNow_ZeroTimerStamp((long timer) => {
                SaveGameDataHelper.SaveUserLastLogin_WeeHoursTimestamp(timer);
            });
        }
    }
}
