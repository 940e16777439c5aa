/*
 * Connects purchases, subscriptions, redemption codes and pay statistics to a Java activity class
 * through AndroidJavaClass. Each request stores its caller's callback in a field before calling
 * into Java, and public methods such as onPurchaseInAppComplete later pass the result to that
 * field. The Google build calls the purchase and subscription methods. The Chinese online build
 * first asks AndroidAdsComponent whether paying is switched on and then calls Pay. onCheckPay
 * grants the contents of a paid product id and reports it through OnStatistics_Pay.
 */
using System;
using UnityEngine;

public class PurchasesComponent : MonoBehaviour
{
    AndroidJavaClass androidJavaClass;
    string[] strs;

    /// <summary>
    /// Server time in seconds from the latest subscription reply, used only to work out the
    /// remaining days.
    /// </summary>
    long currentTimer = 0;

    /// <summary>
    /// Each field holds one pending callback, so a new request replaces an earlier one that has not
    /// yet been answered.
    /// </summary>
    Action<string> purchasesInAppCompleteEvent;
    Action<string> purchasesSubsCompleteEvent;
    Action getSubsStateCompleteEvent;

    Action<bool, string> even_RemptionCodeComplete;

    //谷歌服务端使用
    const string javaClassFullName_Google = "com.torrovo.happykitchenworld.free.UnityPlayerActivity";

    //国内服务 - 网页端
    const string javaClassFullName_CN = "com.torrovo.happykitchenworld.free.UnityPlayerActivity";

    /// <summary>
    /// 购买内购商品
    /// </summary>
    public void OnPurchaseInApp(PurchasesData purchasesData,Action<string> purchasesInAppComplete)
    {
        if (GameConst.CurrentPlatform != (int)PlatformType.ANDROID)
        {
            purchasesInAppComplete?.Invoke("");
        }
        // Stored before the Java call so that onPurchaseInAppComplete can reach this caller later.
        purchasesInAppCompleteEvent = purchasesInAppComplete;
        if (GameConst.Is_OnLine_Google)
        {
            // A new AndroidJavaClass is opened for each call and disposed when the using block
            // ends. The Google side receives only the product's AndroidKey.
            using (AndroidJavaClass androidJavaClass = this.androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
            {
                Log.LogErr("发起内购,购买商品： " + purchasesData.Name_CN);
                androidJavaClass.CallStatic("onPurchaseInApp", purchasesData.AndroidKey);
            }
        }
        else if (GameConst.Is_OnLine_Chinese)
        {
           // The "pay_estimate" switch is checked first. When it reports false, nothing is sent
           // and the stored callback stays unanswered.
           Game.Scene.GetComponent<AndroidAdsComponent>().GetSwithcState("pay_estimate",(canPay =>
              {
                  if (canPay)
                  {
                      using (AndroidJavaClass androidJavaClass = this.androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
                      {
                          Log.LogErr("发起内购,购买商品： " + purchasesData.Name_CN);
                          // The arguments go in this order: id, RMB price, name and description.
                          // The Java method must accept them in the same order.
                          androidJavaClass.CallStatic("Pay",purchasesData.Id, purchasesData.Price_RMB, purchasesData.Name_CN, purchasesData.Describe_CN);
                      }
                  }
              }));
        }
    } 

    /// <summary>
    /// 购买订阅商品
    /// </summary>
    public void OnPurchaseSubs(PurchasesData purchasesData, Action<string> purchasesSubsComplete)
    {
        if (GameConst.CurrentPlatform != (int)PlatformType.ANDROID)
        {
            purchasesSubsComplete?.Invoke("");
        }
        purchasesSubsCompleteEvent = purchasesSubsComplete;
        if (GameConst.Is_OnLine_Google)
            {
            using (AndroidJavaClass androidJavaClass = this.androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    Log.LogErr("发起订阅： " + purchasesData.Name_CN);
                    androidJavaClass.CallStatic("onPurchaseSubs", purchasesData.AndroidKey);

                }
            }
    }
    /// <summary>
    ///  获取订阅状态：领奖、剩余天数等
    /// </summary>
    public void OnGetSubsState(Action getSubsStateComplete = null)
    { 
        if (GameConst.CurrentPlatform != (int)PlatformType.ANDROID)
        {
            getSubsStateComplete?.Invoke();
        }
        getSubsStateCompleteEvent = getSubsStateComplete;
        if (GameConst.Is_OnLine_Google)
        {
            using (AndroidJavaClass androidJavaClass = this.androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
            {
                Log.LogErr("查询订阅玩家信息..............");
                androidJavaClass.CallStatic("onGetSubsState");
            }
        }
    }

    public void OnRemptionCode(string code,Action<bool,string> complete)
    {
        // Google builds ignore redemption codes and never call complete. In the editor, complete
        // gets true and "1" without any Java call.
        if (GameConst.Is_OnLine_Google)
        {
            return;
        }
        else
        {
            if (GameConst.IsEditor)
            {
                complete?.Invoke(true, "1");
                return;
            }
            even_RemptionCodeComplete = complete;
            using (AndroidJavaClass androidJavaClass = this.androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
            {
                androidJavaClass.CallStatic("useRedemptionCode", code);
            }
        }
    }
    /// <summary>
    /// 上传支付统计数据 
    /// </summary>
    public void OnStatistics_Pay(string productId,double price, int number, double coin)
    {
        // Statistics are sent only from device builds that are not the Google build.
        if (GameConst.IsEditor)
        {
            return;
        }
        if (GameConst.Is_OnLine_Google)
        {
            return;
        }
        else
        {
            using (AndroidJavaClass androidJavaClass = this.androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
            {
                androidJavaClass.CallStatic("Statistics_Pay", productId, price, number, coin);
            }
        }
    }
    /// <summary>
    /// 谷歌： 内购成功回调: s 返回的相关回到  IAP订单详情 
    /// </summary>
    /// <param name="s"></param>
    public void onPurchaseInAppComplete(string s)
    {
        Log.LogErr("内购回调成功： 订单详情： " + s);
        // The order details go straight to the caller, then the field is cleared so a repeated
        // notification does nothing.
        purchasesInAppCompleteEvent?.Invoke(s);
        purchasesInAppCompleteEvent = null;
    }

    /// <summary>
    /// 谷歌： 订阅成功回调: s 返回的相关回到  IAP订单详情
    /// </summary>
    /// <param name="s"></param>
    public void OnPurchaseSubsComplete(string s)
    {
        Log.LogErr("订阅回调成功： 订单详情： " + s);
        purchasesSubsCompleteEvent?.Invoke(s);
        purchasesSubsCompleteEvent = null;
    }
    /// <summary>
    /// 内购支付失败回到:  msg: 失败原因
    /// </summary>
    /// <param name="msg"></param>
    public void onPurchaseFail(string msg)
    {
        // A failure only logs and shows a localized tip. The stored in-app callback is kept, so a
        // later success still answers the earlier caller.
        Log.LogErr("内购支付失败   msg:  " + msg);
        TipsSystem.ShowTips(LanguageComponent.GetMultilingual(10055));
    }

    /// <summary>
    /// 谷歌： 查订阅信息: 
    /// </summary>
    /// <param name="str"></param>
    public void onQuerySubValidFinishCompltet(string str)
    {
        Log.LogErr("收到查新订阅信息回调：  " + str);
        // Expects three comma-separated fields: state, current time and expiry, with both times in
        // milliseconds. For example, "1,0,864000000" gives 0 and 864000 seconds, which is 10
        // remaining days.
        strs = str.Split(',');
        // Only the field count is checked. int.Parse and long.Parse throw on a non-numeric field.
        if (strs.Length == 3)
        {
            //  0：未订阅      1：订阅     2：已领取
            int state = int.Parse(strs[0]);
            UserBagcomponent.Instan.UserSubscriptionState = state;
            SaveGameDataHelper.SaveUserSubscriptionState();

            currentTimer = long.Parse(strs[1]) / 1000;
            GameConst.SubDueToTimer = long.Parse(strs[2]) / 1000;

            // The cast truncates toward zero, so 9.9 days counts as 9. A past expiry gives a
            // negative value, which is clamped to 0 below.
            GameConst.SubRemainingDay = (int)((GameConst.SubDueToTimer - currentTimer) / 3600f / 24f);

            if (GameConst.SubRemainingDay < 0)
            {
                GameConst.SubRemainingDay = 0;
            }
            Log.LogErr(string.Format(" 订阅到期时间：{0} 订阅剩余天数：{1} , 玩家订阅状态： {2}", GameConst.SubDueToTimer, GameConst.SubRemainingDay, UserBagcomponent.Instan.UserSubscriptionState));

            getSubsStateCompleteEvent?.Invoke();
        }
        else
        {
            Log.LogErr(string.Format("查询订阅返回的订阅结果异常：  Length： {0}   str: {1}", strs.Length, str));
            // The caller is answered even for a malformed reply, so its flow continues with the
            // earlier subscription values.
            getSubsStateCompleteEvent?.Invoke();
        }
    }
    /// <summary>
    /// 谷歌查询玩家购买信息回调:   返回：“Novice”，“Cuisine” 玩家购买了新手礼或大厨礼且未完成游戏服务器补发
    ///                              返回： "NON"        无符合条件礼包(Novice，Cuisine)礼包或所有都已完成补发     
    /// </summary>
    /// <param name="code"></param>
    public void onQueryPurchaseInAppState(string code)
    {
        Log.LogErr("谷歌查询玩家购买信息回调成功  code： " + code);
        // Only "Novice" and "Cuisine" set and save a purchase flag; "NON" and any other code
        // change nothing.
        switch (code)
        {
            case "Novice":
                UserBagcomponent.Instan.UserHadBuy_NovicePackage = true;
                SaveGameDataHelper.SaveUserHadBuy_NovicePackage();
                break;
            case "Cuisine":
                UserBagcomponent.Instan.UserHadBuy_FoodPackage = true;
                SaveGameDataHelper.SaveUserHadBuy_FoodPackage();
                break;
            case "NON":
                Log.LogErr("没有查询到账户购买礼包信息.........");
                break;
        }
    }

    /// <summary>
    /// Grants the contents of a product id, turning foods the user already owns into gold. For id
    /// "1", if food 8 is already unlocked its Price is added to the fixed 200; otherwise the food
    /// is unlocked and only 200 is granted.
    /// </summary>
    public void onCheckPay(string productId)
    {
        Log.LogErr($"调单验证============>  productId: {productId}");
        int addCoin = 0;
        // int.Parse throws on a non-numeric id before any reward is granted. A null table row only
        // skips the statistics call.
        var pData=ReadExcelHelper.Instacne.GetPurchasesDataBuyId(int.Parse(productId));
        switch (productId)
        {
            case "1":
                if (UserBagcomponent.Instan.UserUnlockFoodIds.Contains(8))
                {
                    addCoin += ReadExcelHelper.Instacne.GetFoodDataById(8).Price;
                }
                else
                {
                    UserBagcomponent.Instan.AddUserUnLockFoodId(8);
                }
                addCoin += 200;
                UserBagcomponent.Instan.UserHadBuy_NovicePackage = true;
                SaveGameDataHelper.SaveUserHadBuy_NovicePackage();
                break;
            case "2":
                // Each food in FoodPackUnlockFoodIds is unlocked, or refunded at its Price if
                // already owned. This case adds no fixed gold.
                for (int i = 0; i < GameConst.FoodPackUnlockFoodIds.Length; i++)
                {
                    if (UserBagcomponent.Instan.UserUnlockFoodIds.Contains(GameConst.FoodPackUnlockFoodIds[i]))
                    {
                        addCoin += ReadExcelHelper.Instacne.GetFoodDataById(GameConst.FoodPackUnlockFoodIds[i]).Price;
                    }
                    else
                    {
                        UserBagcomponent.Instan.AddUserUnLockFoodId(GameConst.FoodPackUnlockFoodIds[i]);
                    }
                }
                UserBagcomponent.Instan.UserHadBuy_FoodPackage = true;
                SaveGameDataHelper.SaveUserHadBuy_FoodPackage();
                break;
            case "3":
                // Cases "3" and "6" assign rather than add, since nothing has been accumulated
                // before them.
                addCoin = 100;
                UserBagcomponent.Instan.SavePotLevel = 4;
                SaveGameDataHelper.SavaUserSavingPotLevel();
                break;
            case "5":
                if (UserBagcomponent.Instan.UserIsUnLockFoodId(6))
                {
                    addCoin += ReadExcelHelper.Instacne.GetFoodDataById(6).Price;
                }
                else
                {
                    UserBagcomponent.Instan.AddUserUnLockFoodId(6);
                }
                addCoin += 100;
                UserBagcomponent.Instan.UserHadBuy_IceBreakingPackage = true;
                SaveGameDataHelper.SaveUserHadBuy_IcebreakingPackage();

                break;
            case "6":
                addCoin = 150;
                break;
        }

        // Gold is credited in one call, and only when something was earned. An id outside the
        // cases leaves addCoin at 0.
        if (addCoin > 0)
        {
            UserBagcomponent.Instan.AddGold(addCoin);
        }

        if (pData != null)
        {
            // Reports the table price together with the total gold granted, including refunds for
            // foods already owned.
            OnStatistics_Pay(productId,pData.Price_RMB, 1, addCoin);
        }
    }

    public void OnRemptionCodeComplete(string msg)
    {
        // The reply "false" means rejection. Any other reply counts as success and is passed on as
        // the message.
        if (msg == "false")
        {
            even_RemptionCodeComplete?.Invoke(false, "");
        }
        else
        {
            even_RemptionCodeComplete?.Invoke(true, msg);
        }
        even_RemptionCodeComplete = null;
    }
}
