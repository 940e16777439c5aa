/*
 * Restores saved player state from PlayerPrefs into UserBagcomponent.Instan and GameConst. Each
 * method reads its own keys, with a default for a first launch, and parses the stored strings or
 * ints into lists, dictionaries and flags. UserBagcomponent.Instan must therefore exist before any
 * of them runs. Two static string arrays serve as parse buffers shared between the methods.
 */
using UnityEngine;


public class ReadGameDataHelper
{
    /// <summary>
    /// Scratch arrays reused by the parsing methods; they hold only the most recent split.
    /// </summary>
    private static string[] strvalues;
    static string[] keyValuePar;

    /// <summary>
    /// First-launch bag: positions 0, 1 and 2, each holding food id 0, written as pos&amp;foodId
    /// pairs.
    /// </summary>
    static string defaultUserFoodDataBagStr = "0&0,1&0,2&0";


    public static void ReadLuaguageType()
    {
        // Defaults to language 0 when no choice was saved.
        GameConst.CurrentLanguageType= PlayerPrefs.GetInt("GameLaguageType", 0);
    }

    /// <summary>
    /// 读取玩家已经解锁菜品数据
    /// </summary>
    public static void ReadUserUnlockFoodId()
    {
        // Stored as comma-separated ids and defaulting to just dish 1; int.Parse throws on any
        // non-numeric piece, including an empty one.
        strvalues = PlayerPrefs.GetString("UserUnLockFoodId", "1").Split(',');
        for (int i = 0; i < strvalues.Length; i++)
        {
            int foodId = int.Parse(strvalues[i]);
            // Appends without clearing, so calling this twice lists each id twice.
            UserBagcomponent.Instan.UserUnlockFoodIds.Add(foodId);
        }
    }
    /// <summary>
    /// 读取玩家当前拥有备用菜肴的数据
    /// </summary>
    public static void ReadUserFoodDataBag()
    {

        string resuleBagStr = PlayerPrefs.GetString("UserFoodDataBag", defaultUserFoodDataBagStr);
        strvalues = resuleBagStr.Split(',');

        Log.LogErr(resuleBagStr);
        for (int i = 0; i < strvalues.Length; i++)
        {
            keyValuePar = strvalues[i].Split('&');
            // Pieces without exactly one '&' are logged and skipped, and the rest of the bag still
            // loads.
            if (keyValuePar.Length != 2)
            {
                Log.LogErr("读取玩家做好的菜品的数据异常...........");
                continue;
            }
            int posIndex = System.Convert.ToInt32(keyValuePar[0]);
            int foodId = System.Convert.ToInt32(keyValuePar[1]);

            // Only slots 0 to 2 are kept; other positions are dropped without logging.
            if (posIndex >= 0 && posIndex < 3)
            {
                UserBagcomponent.Instan.UserFoodIdBag.Add(posIndex,foodId);
            }

        }
    }

    /// <summary>
    /// 读取玩家免费菜数据
    /// </summary>
    public static void ReadUserFreeFoodItemData()
    {
        //如果非空清楚一下,每次都初始化
        if (UserBagcomponent.Instan.UserFreeFoodInfoDic.Count > 0)
        {
            // Cleared first so that repeated calls rebuild the dictionary instead of mixing in old
            // entries.
            UserBagcomponent.Instan.UserFreeFoodInfoDic.Clear();
        }

        for (int i = 0; i < UserBagcomponent.Instan.FreeFoodIds.Count; i++)
        {
            // Each free dish is saved under its own id as the key, so id 5 is read from "5".
            string resultDataStr = PlayerPrefs.GetString(string.Format("{0}",UserBagcomponent.Instan.FreeFoodIds[i]), string.Empty);

            FreeFoodItemInfo freeFoodInfo = new FreeFoodItemInfo();
            //空字符则初始化数据
            if (string.IsNullOrEmpty(resultDataStr))
            {
                freeFoodInfo.FoodId = UserBagcomponent.Instan.FreeFoodIds[i];
                freeFoodInfo.Count = 0;
                // A dish with no saved record starts at zero uses, with its limit taken from
                // GameConst.FreeFoodLimitDic.
                freeFoodInfo.LimitCount = GameConst.FreeFoodLimitDic[UserBagcomponent.Instan.FreeFoodIds[i]];
                freeFoodInfo.HadRecive = false;
                freeFoodInfo.LastReciveTimer = 0;
            }
            else
            {
                //如果不为空的话解析数据
                string[] factor = resultDataStr.Split(',');
               // Saved form is FoodId,Count,LimitCount,HadRecive,LastReciveTimer; fewer than five
               // parts or a non-numeric field throws.
               freeFoodInfo.FoodId = int.Parse(factor[0]);
               freeFoodInfo.Count = int.Parse(factor[1]);
               freeFoodInfo.LimitCount = int.Parse(factor[2]);
               // Case-sensitive match against "True", the text bool.ToString produces; anything
               // else reads as false.
               freeFoodInfo.HadRecive = (factor[3] == "True" ? 1 : 0) != 0;
               freeFoodInfo.LastReciveTimer = long.Parse(factor[4]);
            }

            // Keyed by the parsed FoodId rather than the loop's id, so a record saved under one
            // key that names another id lands under that other id.
            UserBagcomponent.Instan.UserFreeFoodInfoDic[freeFoodInfo.FoodId] = freeFoodInfo;
        }
    }
    /// <summary>
    /// 读取玩家的其他信息
    /// </summary>
    public static void ReadUserOtherInfo()
    {
        //读取玩家的游戏数据
        UserBagcomponent.Instan.Gold = PlayerPrefs.GetInt("UserCurrency", 0);

        UserBagcomponent.Instan.CookFoodCount = PlayerPrefs.GetInt("CookFoodCount", 0);

        // Any non-zero value counts as appraised, while the flags below count only exactly 1 as
        // true.
        UserBagcomponent.Instan.UserHasAppraise = (PlayerPrefs.GetInt("HasAppraise", 0) == 0 ? 0 : 1) != 0;
        UserBagcomponent.Instan.UserLastSignDay = PlayerPrefs.GetInt("UserLastSignDay", 0);
        UserBagcomponent.Instan.UserLastSignTimerStamp = PlayerPrefs.GetString("UserLastSignTimerStamp",string.Empty);
        // Voice defaults to on when it was never saved.
        UserBagcomponent.Instan.Open_Voice = (PlayerPrefs.GetInt("Open_Voice", 1) == 1 ? 1 : 0) != 0;

        GameConst.CurrentGuideStepId = PlayerPrefs.GetInt("Guide", 0);

        //读取玩家的存钱罐数据
        UserBagcomponent.Instan.UserHadOpenSavingPotView = (PlayerPrefs.GetInt("UserHadOpenSavingPotView", 0) == 1 ? 1 : 0) != 0;
        UserBagcomponent.Instan.SavingPotAllGoldNum = PlayerPrefs.GetInt("SavingPotAllGoldNum", 0);
        UserBagcomponent.Instan.SavingPotGoldNum = PlayerPrefs.GetInt("SavingPotGoldNum", 0);
        UserBagcomponent.Instan.SavingPotOverflowGoldNum = PlayerPrefs.GetInt("SavingPotOverflowGoldNum", 0);
        // Pot level starts at 1, not 0.
        UserBagcomponent.Instan.SavePotLevel = PlayerPrefs.GetInt("SavePotLevel", 1);
        // Saved as a string and parsed to long; a non-numeric value throws.
        UserBagcomponent.Instan.LastReceiveGoldTimeStamp =long.Parse( PlayerPrefs.GetString("LastReceiveGoldTimeStamp","0"));
        UserBagcomponent.Instan.UserCanShare = (PlayerPrefs.GetInt("UserCanShare", 1) == 1 ? 1 : 0) != 0;

        UserBagcomponent.Instan.UserHadUnlockSubscription = (PlayerPrefs.GetInt("UserHadUnlockSubscription", 0) == 1 ? 1 : 0) != 0;
        UserBagcomponent.Instan.UserHadBuy_FoodPackage = (PlayerPrefs.GetInt("UserHadBuy_FoodPackage", 0) == 1 ? 1 : 0) != 0;
        UserBagcomponent.Instan.UserHadBuy_NovicePackage=(PlayerPrefs.GetInt("UserHadBuy_NovicePackage", 0)==1?1:0)!=0;
        // Subscription state defaults to 1 when it was never saved.
        UserBagcomponent.Instan.UserSubscriptionState = PlayerPrefs.GetInt("UserSubscriptionState", 1);
        UserBagcomponent.Instan.UserSubscriptTimerStamp =PlayerPrefs.GetInt("UserSubscriptTimerStamp", 0);
        UserBagcomponent.Instan.UserHadReciveSubscriptReward = (PlayerPrefs.GetInt("UserHadReciveSubscriptReward", 0) == 1 ? 1 : 0) != 0;
        //上次转盘的转盘
        UserBagcomponent.Instan.UserLastTurntableTimer = PlayerPrefs.GetInt("UserLastTurntableTimer", 0);

        UserBagcomponent.Instan.UserHadBuy_IceBreakingPackage =(PlayerPrefs.GetInt("UserHadBuy_IceBreakingPackage", 0)==1?1:0)!=0;
        
        Log.LogErr("当前的引导缓存的步骤数： "+GameConst.CurrentGuideStepId);
    }
}
