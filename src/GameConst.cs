/*
 * Global static state shared across the game. It holds the channel and platform, the language, VIP
 * flags read from UserBagcomponent, screen scale factors, guide progress, item ids, popup weights
 * and free-food limits. Values are set at runtime, for example by Game.Awake, and some
 * dictionaries are changed in place by other classes.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

/// <summary>
/// 线上渠道类型
/// </summary>
public class OnLineType
{
    /// <summary>
    /// These are mutable statics, not const, and are compared by string value in the Is_OnLine_
    /// properties below.
    /// </summary>
    public static string Chinese = "Chinese";
    public static string Google = "Google";
}

public class TipsPopUpType
{
    public const int OneConfrimButton = 1;
    public const int TwoConfrinAndCancelButton = 2;
}

public class GameConst
{
    /// <summary>
    /// 当前平台类型
    /// </summary>
    public static int CurrentPlatform { get; set; }

    #region ///渠道类型
    public static string LineType { get; set; }
    /// <summary>
    /// Both flags are false while LineType is null or holds any other value.
    /// </summary>
    public static bool Is_OnLine_Chinese { get => LineType == OnLineType.Chinese; }
    public static bool Is_OnLine_Google { get => LineType == OnLineType.Google; }
    #endregion

    #region///平台类型
    /// <summary>
    /// 编辑器平台
    /// </summary>
    public static bool IsEditor { get => CurrentPlatform == (int)PlatformType.EDITOR; }

    /// <summary>
    /// 安卓平台
    /// </summary>
    public static bool IsAndroid { get => CurrentPlatform == (int)PlatformType.ANDROID; }
    #endregion

    /// <summary>
    /// 当前语言类型 0:汉语  1：英语
    /// </summary>
    public static int CurrentLanguageType = 0;
    /// <summary>
    /// 是否中国语言
    /// </summary>
    public static bool IsChinese => CurrentLanguageType == (int)LanguageType.Chinese;
    /// <summary>
    /// 是否是VIP
    /// </summary>
    public static bool IsVip => UserBagcomponent.Instan.UserSubscriptionState == (int)SubscriptionState.OnSubscription ;
    /// <summary>
    /// 试用VIP
    /// </summary>
    public static bool IsVipTril => UserBagcomponent.Instan.UserSubscriptionState == (int)SubscriptionState.OnTrial;

    /// <summary>
    /// 查询是否连续包月请求完成
    /// </summary>
    public static bool QuerySubIsComplete { get; set; }

    /// <summary>
    /// 屏幕比例
    /// </summary>
    public static float ScreenRatate {
        // Takes the short side over the long side, so orientation does not matter. Example:
        // 1920x1080 gives 1 + (0.5625 - 0.4556962) ≈ 1.107; a ratio equal to 0.4556962 gives
        // exactly 1.
        get {
            float ratate = 0;
            if (Screen.width > Screen.height)
            {
                ratate = 1f + (Screen.height * 1f / Screen.width - 0.4556962f);
            }
            else
            {
                ratate = 1f + (Screen.width * 1f / Screen.height - 0.4556962f);
            }
            return ratate;
        }
    }

    public static float ScreenWidthRatate
    {
        get
        {
            //以1580为宽度缩放
            float ratate = 0;
            Log.LogErr($"屏幕宽度： {Screen.width}");
            // The result is never below 1, whether the screen is wider or narrower than 1580.
            // Example: 1280 gives 1580/1280 ≈ 1.234, and 3160 gives 2. Each read also writes a log
            // line.
            if (Screen.width > 1580)
            {
                ratate = Screen.width / 1580f;
            }
            else {
                ratate = 1580f / Screen.width ;
            }
            return ratate;
        }
    }

    public static float ScreenHeightRatate
    {
        get
        {
            //以720为高度缩放
            float ratate = 0;
            Log.LogErr($"屏幕高度： {Screen.height}");
            // Same rule against 720. Example: 540 gives 720/540 ≈ 1.333, and 1080 gives 1.5.
            if (Screen.height > 720)
            {
                ratate = Screen.height / 720f;
            }
            else
            {
                ratate = 720f / Screen.height;
            }
            return ratate;
        }
    }

    /// <summary>
    /// Mirror of ScreenRatate, so the two always sum to 2. Example: 1920x1080 gives ≈ 0.893.
    /// </summary>
    public static float EffectRotate {
        get {
            float ratate = 0;
            if (Screen.width > Screen.height)
            {
                ratate = 1f + (0.4556962f - Screen.height * 1f / Screen.width);
            }
            else
            {
                ratate = 1f + (0.4556962f - Screen.width * 1f / Screen.height);
            }
            return ratate;
        }
    }

    /// <summary>
    /// 完成一个食物烹饪后
    /// </summary>
    public static bool FinshOneFood { get; set; }

    /// <summary>
    /// 表明游戏新手引导开始
    /// </summary>
    public static bool GuideStart { get; set; }

    public static int CurrentGuideStepId { get; set; }

    public static string CurrentGuideViewName
    {
        // Looks up the step after the current one and yields null when the table has no such row.
        get=> ReadExcelHelper.Instacne.GetGuideDataByGuideId(CurrentGuideStepId + 1)?.View;
    }
    /// <summary>
    /// 是否完结新手引导
    /// </summary>
    public static bool GuideFinsh {
        // Enumerable.Max throws if GuideIdList is empty.
        get => CurrentGuideStepId >= ReadExcelHelper.Instacne.GuideIdList.Max();
    }

    //是否播放插播广告
    public static bool HadShowAds { get; set; }

    /// <summary>
    /// 是否烹饪过食物
    /// </summary>
    public static bool IsCookOnFood { get; set; }
    /// <summary>
    /// 是否展示新手引导
    /// </summary>
    public static bool GuideIsShow { get; set; }


    /// <summary>
    /// 到期时间
    /// </summary>
    public static long SubDueToTimer { get; set; }

    /// <summary>
    /// VIP剩余天数
    /// </summary>
    public static long SubRemainingDay { get; set; }

    #region///Chop$当前数量类型
    /// <summary>
    /// Oil_Id is a mutable static, unlike the const ids that follow.
    /// </summary>
    public static int Oil_Id = 20007;
    public const int Egg_Id = 10010, ShalajiangId = 20001, FenMiId = 20014
       , XiaId = 10013, TusijiDanId = 10219, ReYouId = 20027, TangguoJiaoziId = 10144
       , IceId = 10202, MiliId = 10234, ManguojiangId = 10211, BoboGaliFanId = 6, YumixiarouBing = 8
       , ZhurouxianId = 10243, TaiyangTusijidanId = 4, XiaohuajiandanId = 15, SuannaishabingId = 13;
    /// <summary>
    /// Maps counts 0 to 4 to sprite names; a count outside 0 to 4 has no entry.
    /// </summary>
    public static Dictionary<int, string> ChopNumDic = new Dictionary<int, string>
      {
          { 0,"qiecaijiemian_1_0"},
          { 1,"qiecaijiemian_1_1"},
          { 2,"qiecaijiemian_1_2"},
          { 3,"qiecaijiemian_1_3"},
          { 4,"qiecaijiemian_1_4"},
      };
    #endregion

    /// <summary>
    /// 游戏用户的渠道
    /// </summary>
    public static string GameChannelName { get; set; }

    /// <summary>
    /// 关于我们
    /// </summary>
    public static string AboutUs { get; set; }

    /// <summary>
    /// The base weights sum to 100; Game.SetPopViewRotate removes entries and rescales the rest in
    /// place.
    /// </summary>
    public static Dictionary<string, int> PopViewRotateDic = new Dictionary<string, int>() {
        {UIType.UITipsNovicePackageView,30},{UIType.Tips_SubScriptionView,30},
        {UIType.UITipsFoodPackageView,25},{UIType.Tips_AppraiseView,15}
    };

    public static int[] FoodPackUnlockFoodIds = { 1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18};

    public static  Dictionary<int, int> FreeFoodLimitDic = new Dictionary<int, int>() {{ 5, 4 }, { 9, 6 }, { 10, 8 }, { 16, 12 } };
}
