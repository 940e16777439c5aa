/*
 * Connects the game to an Android host activity for ads and a few platform actions. Most request
 * methods check that the game runs on Android and which release flag is set (Google or Chinese).
 * They then create a class wrapper for the Java activity and call one of its static methods by
 * name. Requests whose answer comes later first store a callback in a private field. The Java side
 * replies through the public On_ methods, each taking one string, which turn that string into a
 * bool where needed, run the stored callback and usually clear it. Because each field holds one
 * callback, a second request of the same kind made before the reply replaces the first. Off
 * Android, the video and availability queries answer at once with success values so the game can
 * run without the Java side.
 */
using UnityEngine;
using System;

public class AndroidAdsComponent : MonoBehaviour
{

    /// <summary>
    /// Every call site assigns a newly created wrapper here and wraps it in a using block on the
    /// same object, so the field is only meaningful inside those blocks and carries no state
    /// between calls.
    /// </summary>
    private AndroidJavaClass androidJavaClass;//获取安卓Java接口的类

    private string[] paramStrs;

    private bool isFinsh;

    #region 事件指令

    /// <summary>
    /// 玩家关闭广告
    /// </summary>
    private Action event_AdsClose;
    /// <summary>
    /// 玩家关闭插播式广告后的回调
    /// </summary>
    private Action event_AdsInterstitialClose;
    /// <summary>
    /// 广告播放完毕
    /// </summary>
    private Action event_AdsPlayFinsh;
    /// <summary>
    /// 是否有视频广告
    /// </summary>
    private Action<bool> event_HadVideoAds;
    /// <summary>
    /// 是否有更多游戏
    /// </summary>
    private Action<bool> event_HadMoreAds;
    /// <summary>
    /// 是否有原生广告
    /// </summary>
    private Action<bool> event_HadNativeAds;
    /// <summary>
    /// 获取开关的状态
    /// </summary>
    private Action<bool> event_GetSwithcState;
    /// <summary>
    /// 玩家评价
    /// </summary>
    private Action event_AppraiseComplete;
    /// <summary>
    /// 是否复制邮箱成功
    /// </summary>
    private Action<bool> event_CopyContextComplete;
    /// <summary>
    /// 获取权限成功
    /// </summary>
    private Action event_GetWritePhoneStateComplete;
    //视频是否完整播放
    private bool videoPlayFinsh;

    #endregion

    #region Java端调用本地

    //玩家关闭广告
    public void On_AdsClosed(string ads_type)
    {
        // Only video ads get close handling; other ad types are just logged. On the Google build
        // the outcome depends on whether On_AdsRewarded set videoPlayFinsh before this close: true
        // runs the finish callback and resets the flag, false runs the close callback. Each
        // callback is cleared after use, so a repeated close message does nothing.
        Log.LogErr("广告被关闭==========>  adsType: " + ads_type);

        if (ads_type == "Ads_Video")
        {
            if (GameConst.Is_OnLine_Google)
            {
                if (!videoPlayFinsh)
                {
                    if (event_AdsClose != null)
                    {
                        event_AdsClose();
                        event_AdsClose = null;
                    }
                }
                else
                {
                    videoPlayFinsh = false;

                    if (event_AdsPlayFinsh != null)
                    {
                        event_AdsPlayFinsh();
                        event_AdsPlayFinsh = null;
                    }
                }
            }
            else if (GameConst.Is_OnLine_Chinese)
            {
                // The Chinese build always runs the close callback here, because its reward
                // arrives separately through On_Rewarded.
                if (event_AdsClose != null)
                {
                    event_AdsClose();
                    event_AdsClose = null;
                }
            }
        }
    }
    //广告播放完成
    public void On_AdsRewarded(string ads_type)
    {
        Log.LogErr("广告播放完成==========>   adsType: " + ads_type);

        // On the Google build this only marks the video as completed, and the reward waits for the
        // later close message. Example: rewarded then closed runs the finish callback, while
        // closed with no reward first runs the close callback.
        if (ads_type == "Ads_Video")
        {
            videoPlayFinsh = true;
        }
    }
    //是否有视频广告
    public void On_HadVideoAds(string s)
    {
        // Only the exact string Y counts as true, and any other text, including null, gives false.
        // The same rule and the one-shot clearing apply to the next two handlers.
        var had = s == "Y";
        Log.LogErr($"是否有视频广告==========> {had}");
        if (event_HadVideoAds != null)
        {
            event_HadVideoAds(had);
            event_HadVideoAds = null;
        }
    }
    //是否有更多游戏
    public void On_HadMoreAds(string s)
    {
        var had = s == "Y";
        Log.LogErr($" 是否有更多游戏广告==========>  {had}");
        if (event_HadMoreAds != null)
        {
            event_HadMoreAds(had);
            event_HadMoreAds = null;
        }
    }
    //是否有原生广告
    public void On_HadNativeAds(string s)
    {
        var had = s == "Y";
        Log.LogErr($" 是否有原生广告==========>  {had}");
        if (event_HadNativeAds != null)
        {
            event_HadNativeAds(had);
            event_HadNativeAds = null;
        }
    }
    //没有广告
    public void On_Barring_Ads(string adsType)
    {
        // Only logs, and no stored callback is run or cleared.
        Log.LogErr("没有广告==========>    " + adsType);
    }
    //玩家同意读取手机IMEI权限 游戏才开始  
    public void On_GetWritePhoneStateComplete(string msg)
    {
        // Only the exact text true runs the callback, and any other reply is treated as a refusal.
        // The callback is cleared in both cases, so after a refusal a new GetWritePhoneState call
        // is needed before anything will run.
        if (msg == "true")
        {
            Log.LogErr("玩家同意读取权限=================》");

            if (event_GetWritePhoneStateComplete != null)
            {
                event_GetWritePhoneStateComplete();
            }
        }
        else
        {
            Log.LogErr("玩家没有同意读取权限=================》");
        }
        event_GetWritePhoneStateComplete = null;
    }
    //玩家关闭横幅广告
    public void On_CloseBannerComplete(string msg)
    {
        Log.LogErr("玩家关闭了 banner 广告 =============》 关闭次数:  " + msg);

        // msg carries the close count as decimal text, and int.Parse throws on anything else.
        // ChinaBannerControl uses the count to choose how long the banner stays hidden, so its
        // Instance must already be set.
        ChinaBannerControl.Instance.CloseBanner(int.Parse(msg));
    }
    //广告播放完成，发放礼物
    public void On_Rewarded(string ads_type)
    {
        Log.LogErr("视频广告播放完成，发送奖励.....");
        // Runs and clears the finish callback stored by Show_Ads_Video. On the Google build that
        // callback can also be reached through On_AdsClosed, and whichever runs first clears it,
        // so it runs at most once per request.
        if (ads_type == "Ads_Video")
        {
            if (event_AdsPlayFinsh != null)
            {
                event_AdsPlayFinsh();
                event_AdsPlayFinsh = null;
            }
        }
    }
    //获取开关
    public void On_GetSwithcStateComplete(string msg)
    {
        if (event_GetSwithcState != null)
        {
            // Y means the switch is on, and the callback is cleared after one answer.
            event_GetSwithcState(msg == "Y");
            event_GetSwithcState = null;
        }
    }
    //玩家评价成功
    public void On_UserAppraiseComplete(string msg)
    {
        // Unlike the other handlers, this callback is not cleared, so repeated messages run it
        // again until UserAppraise stores another.
        if (event_AppraiseComplete != null)
        {
            event_AppraiseComplete();
        }
    }
    //复制邮箱结束
    public void On_CopyContextComplete(string msg)
    {
        if (event_CopyContextComplete != null)
        {
            // Success only for the exact text true.
            event_CopyContextComplete(msg == "true");
            event_CopyContextComplete = null;
        }
    }

    #endregion

    #region Unity侧调用Android

    /// <summary>
    /// 上报游戏开始事件
    /// </summary>
    public void GameStart()
    {
        // Nothing happens off Android, or on an Android build where neither release flag is set.
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            if (GameConst.Is_OnLine_Google)
            {
                // A fresh wrapper is created for each call and disposed when the block ends. The
                // static method name must match the Java side exactly.
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    Log.LogErr("游戏开始");
                    androidJavaClass.CallStatic("gameStart");
                }
            }
            else if (GameConst.Is_OnLine_Chinese)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
                {
                    Log.LogErr("游戏开始");
                    androidJavaClass.CallStatic("gameStart");
                }
            }
        }
    }
    /// <summary>
    /// 上报游戏结束事件
    /// </summary>
    public void GameOver()
    {
        // Same guards as GameStart, calling gameOver instead.
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            if (GameConst.Is_OnLine_Google)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    Log.LogErr("结束");
                    androidJavaClass.CallStatic("gameOver");
                }
            }
            else if (GameConst.Is_OnLine_Chinese)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
                {
                    Log.LogErr("结束");
                    androidJavaClass.CallStatic("gameOver");
                }
            }
        }
    }
    /// <summary>
    /// 触发一封信广告
    /// </summary>
    public void ForParentEmail()
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            // Uses the Google class name without checking the release flags, so it runs on any
            // Android build.
            using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
            {
                Log.LogErr("触发给家长的一封信");
                androidJavaClass.CallStatic("showParentsMail");
            }
        }
    }
    /// <summary>
    /// 触发插页式广告
    /// </summary>
    public void Show_Ads_Interstitial(bool isHome,string scenceType="")
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            #region 插页广告播放条件

            // Gating applies only to non-home placements on the Google build: the ad is skipped
            // while the guide is unfinished and still showing, and for VIP players. Home-screen
            // ads and all Chinese-build ads skip these checks.
            if (!isHome)
            {
                //谷歌包中 在引导完成后可以播放广告
                if (GameConst.Is_OnLine_Google)
                {
                    //是否完成过引导
                    if (!GameConst.GuideFinsh)
                    {
                        if (Game.ShowGuide)
                        {
                            return;
                        }
                    }
                    //已购买VIP的玩家不播放
                    if (GameConst.IsVip)
                    {
                        return;
                    }
                }
            }

            #endregion

            if (GameConst.Is_OnLine_Google)
            {
                Log.LogErr($"播放插页式广告  是否是首页开屏广告： {isHome}");
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    // The Google build picks the page type from isHome and ignores scenceType,
                    // while the Chinese build sends scenceType, which is empty by default.
                    androidJavaClass.CallStatic("showInterstitial", isHome ? AdsPageType.PAGE_HOME : AdsPageType.PAGE_MAIN, "Ads_Interstitial");
                }
            }
            else if (GameConst.Is_OnLine_Chinese)
            {
                Log.LogErr("播放插页式广告  type=========> " + scenceType);
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
                {
                    androidJavaClass.CallStatic("showInterstitial", scenceType);
                }
            }
        }
    }
    /// <summary>
    /// 国内插屏广告类型
    /// </summary>
    /// <param name="scencePage"></param>
    public void Show_Ads_ChinaInterstitialVideoAdType(string scencePage)
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            // Uses the Chinese class with no release check, so a Google Android build calls it
            // too.
            using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
            {
                androidJavaClass.CallStatic("showInterstitialVideoAd", scencePage);
            }
        }
    }

    /// <summary>
    /// 触发视频广告
    /// </summary>
    public void Show_Ads_Video(string senceType, Action closecomplete = null, Action finshComplete = null)
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            Log.LogErr("播放视频广告");

            // Reset before the callbacks are stored, so a reward flag left from an earlier video
            // cannot turn this video's close into a reward. The assignments replace any callbacks
            // still pending from a previous request.
            videoPlayFinsh = false;
            event_AdsClose = closecomplete;
            event_AdsPlayFinsh = finshComplete;

            if (GameConst.Is_OnLine_Google)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    // The Google build always sends the fixed Ads_Video tag, which is the tag the
                    // On_ handlers compare against. The Chinese build forwards senceType instead.
                    androidJavaClass.CallStatic("showVideo", "Ads_Video");
                }
            }
            else if (GameConst.Is_OnLine_Chinese)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
                {
                    androidJavaClass.CallStatic("showVideo", senceType);
                }
            }
        }
        else
        {
            // Off Android the video counts as watched at once: the finish callback runs, the close
            // callback never does, and nothing is stored.
            if (finshComplete != null)
            {
                finshComplete();
            }
        }
    }
    /// <summary>
    /// 触发原生广告 仅谷歌
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="pos_x"></param>
    /// <param name="pos_y"></param>
    public void Show_Ads_Native(int width, int height, int pos_x, int pos_y)
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            if (GameConst.Is_OnLine_Google)
            {
                // Google build only. The size and position integers pass to Java unchanged.
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    Log.LogErr("播放原生广告");
                    androidJavaClass.CallStatic("showNative", width, height, pos_x, pos_y);
                }
            }
        }
    }
    /// <summary>
    /// 触发Icon广告
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void Show_Ads_Icon(int width, int height, int x, int y)
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            if (GameConst.Is_OnLine_Google)
            {
                // Icons exist on both builds, and the same four integers are sent to each.
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    androidJavaClass.CallStatic("showIcon", width, height, x, y);
                }
            }
            else if (GameConst.Is_OnLine_Chinese)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
                {
                    androidJavaClass.CallStatic("showIcon", width, height, x, y);
                }
            }
        }
    }
    /// <summary>
    /// 触发跳转更多游戏广告
    /// </summary>
    public void Show_Ads_More()
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            // Google build only, with no callback; whether more games exist is asked separately
            // through Had_Ads_More.
            if (GameConst.Is_OnLine_Google)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    androidJavaClass.CallStatic("showMore");
                }
            }
        }
    }
    /// <summary>
    /// 触发横幅广告
    /// </summary>
    public void Show_Ads_Banner()
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            // Any non-Google Android build reaches the Chinese class here. ChinaBannerControl
            // drives when this and Hidle_Ads_Banner are called.
            if (GameConst.Is_OnLine_Google)
                return;

            using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
            {
                androidJavaClass.CallStatic("showBanner");
            }
        }
    }

    /// <summary>
    /// 隐藏横幅广告
    /// </summary>
    public void Hidle_Ads_Banner()
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            // Called by ChinaBannerControl both for a paused hide and for the timed hide phase.
            if (GameConst.Is_OnLine_Google)
                return;

            using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
            {
                androidJavaClass.CallStatic("hidle_Ads_Banner");
            }
        }
    }
    /// <summary>
    /// 隐藏Icon广告
    /// </summary>
    public void Hidle_Ads_Icon()
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            if (GameConst.Is_OnLine_Google)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    androidJavaClass.CallStatic("hidle_Ads_Icon");
                }
            }
            else if (GameConst.Is_OnLine_Chinese)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
                {
                    androidJavaClass.CallStatic("hidle_Ads_Icon");
                }
            }
        }
    }
    /// <summary>
    /// 关闭原生广告 仅谷歌
    /// </summary>
    public void Hidle_Ads_Native()
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            // Native ads exist only on the Google build, so the Chinese build does nothing here.
            if (GameConst.Is_OnLine_Google)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    androidJavaClass.CallStatic("hidle_Ads_Native");
                }
            }
        }
    }
    /// <summary>
    /// 关闭插屏广告 仅国内
    /// </summary>
    public void Hidle_Ads_Interstitial()
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            // Only the Chinese build has this hide call.
            if (GameConst.Is_OnLine_Chinese)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
                {
                    Log.LogErr("关闭插屏广告---------------->");
                    androidJavaClass.CallStatic("hidle_Interstitial");
                }
            }
        }
    }

    /// <summary>
    /// 是否有视频广告
    /// </summary>
    public void Had_Ads_Video(string scenceType, Action<bool> complete)
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            // Stored before the query so that On_HadVideoAds can deliver the answer. On an Android
            // build with neither release flag set, the callback stays stored and no query is sent.
            event_HadVideoAds = complete;
            if (GameConst.Is_OnLine_Google)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    androidJavaClass.CallStatic("had_Ads_Video");
                }
            }
            else if (GameConst.Is_OnLine_Chinese)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
                {
                    androidJavaClass.CallStatic("had_Ads_Video", scenceType);
                }
            }
        }
        else
        {
            // Off Android the answer is yes at once, matching Show_Ads_Video, which rewards
            // immediately there.
            if (complete != null)
            {
                complete(true);
            }
        }
    }
    /// <summary>
    /// 是否有更多游戏
    /// </summary>
    public void Had_Ads_More(Action<bool> complete)
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            // On non-Google Android builds the answer is no at once, though the callback stays in
            // event_HadMoreAds and would run again if On_HadMoreAds arrived.
            event_HadMoreAds = complete;
            if (GameConst.Is_OnLine_Google)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    androidJavaClass.CallStatic("had_Ads_More");
                }
            }
            else if (complete != null)
            {
                complete(false);
            }
        }
        else
        {
            if (complete != null)
            {
                complete(true);
            }
        }
    }
    /// <summary>
    /// 是否有原生广告
    /// </summary>
    public void Had_Ads_Native(Action<bool> complete)
    {
        if (GameConst.CurrentPlatform == (int)PlatformType.ANDROID)
        {
            //玩家已经购买过影藏原生广告
            if (GameConst.IsVip)
            {
                // The VIP rule applies only to the Google build, so Chinese-build VIP players fall
                // through to the guide check.
                if (GameConst.Is_OnLine_Google)
                {
                    if(complete!=null)
                    complete(false);
                    return;
                }
            }
            //是否完成过引导
            if (!GameConst.GuideFinsh)
            {
                // While the guide is unfinished and showing, the answer is no on both builds and
                // nothing is stored.
                if (Game.ShowGuide)
                {
                    if (complete != null)
                        complete(false);
                    return;
                }
            }

            // As in Had_Ads_More, non-Google builds answer no right after the callback is stored.
            event_HadNativeAds = complete;
            if (GameConst.Is_OnLine_Google)
            {
                using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_Google))
                {
                    androidJavaClass.CallStatic("had_Ads_Native");
                }
            }
            else if (complete != null)
            {
                complete(false);
            }
        }
        else
        {
            if (complete != null)
            {
                complete(true);
            }
        }
    }

    /// <summary>
    /// 获取国内开关
    /// </summary>
    public void GetSwithcState(string swithcType, Action<bool> complte)
    {
        // On the Google build this returns without calling complte, so a caller waiting on it gets
        // no answer. Unlike most methods here, it checks IsEditor rather than the Android
        // platform, and in the editor the switch reads as on.
        if (GameConst.Is_OnLine_Google)
            return;

        if (GameConst.IsEditor)
        {
            if (complte != null)
            {
                complte(true);
            }
            return;
        }
        else
        {
            // On_GetSwithcStateComplete later turns Y into true and clears this callback.
            event_GetSwithcState = complte;
            using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
            {
                androidJavaClass.CallStatic("getSwichState", swithcType);
            }
        }
    }
    /// <summary>
    /// 给予游戏评价
    /// </summary>
    /// <param name="complete"></param>
    public void UserAppraise(Action complete)
    {
        // Both early returns leave complete uncalled and keep any earlier callback in place.
        if (GameConst.Is_OnLine_Google)
            return;

        if (GameConst.IsEditor)
           {
            return;
        }

        event_AppraiseComplete = complete;

        using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
        {
            androidJavaClass.CallStatic("appraise");
        }
    }
    /// <summary>
    /// 复制内容到剪切板
    /// </summary>
    /// <param name="context"></param>
    public void CapyContext(string context, Action<bool> complete = null)
    {
        // In the editor and on the Google build the copy is skipped and complete is never called.
        // A null complete is allowed, because the reply handler checks for it.
        if (GameConst.IsEditor)
        {
            return;
        }

        if (GameConst.Is_OnLine_Google)
            return;

        event_CopyContextComplete = complete;

        using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
        {
            androidJavaClass.CallStatic("copyContext", context);
        }
    }
    /// <summary>
    /// 跳转微信
    /// </summary>
    public void JumpWeChat()
    {
        // Same guards as the other jump methods: the editor and the Google build do nothing, and
        // there is no reply callback.
        if (GameConst.IsEditor)
        {
            return;
        }

        if (GameConst.Is_OnLine_Google)
            return;

        using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
        {
            Log.LogErr("跳转微信==========>");
            androidJavaClass.CallStatic("getWechatApi");
        }
    }
    /// <summary>
    /// 跳转邮箱
    /// </summary>
    public void JumpEmail(string url)
    {
        if (GameConst.IsEditor)
        {
            return;
        }

        if (GameConst.Is_OnLine_Google)
            return;

        using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
        {
            Log.LogErr("跳转邮箱==========>url: " + url);
            androidJavaClass.CallStatic("getEmailApi", url);
        }
    }
    /// <summary>
    /// 跳转qq群
    /// </summary>
    public void JumpQQGroup()
    {
        if (GameConst.IsEditor)
        {
            return;
        }

        if (GameConst.Is_OnLine_Google)
            return;

        using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
        {
            Log.LogErr("跳转qq群聊==========>");
            androidJavaClass.CallStatic("getQQgroup");
        }
    }
    /// <summary>
    /// 跳入拨打电话界面
    /// </summary>
    public void JumpCallPhone(string phoneNum)
    {
        if (GameConst.IsEditor)
        {
            return;
        }

        if (GameConst.Is_OnLine_Google)
            return;

        using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
        {
            Log.LogErr("调起手机拨号==========>  phoneNum: " + phoneNum);
            androidJavaClass.CallStatic("callPhone", phoneNum);
        }
    }

    /// <summary>
    /// 获取IMEI写入权限
    /// </summary>
    public void GetWritePhoneState(Action complete)
    {
        // The editor and the Google build treat permission as granted and run complete at once.
        // Only the Chinese device path waits for On_GetWritePhoneStateComplete, which runs
        // complete only when permission is granted.
        if (GameConst.IsEditor)
        {
            if (complete != null)
            {
                complete();
            }
            return;
        }

        if (GameConst.Is_OnLine_Google)
        {
            if (complete != null)
            {
                complete();
            }
            return;
        }

        Log.LogErr("获取手机的读取权限==================>");

        event_GetWritePhoneStateComplete = complete;

        using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
        {
            androidJavaClass.CallStatic("getWritePhoneState");
        }
    }
    /// <summary>
    /// 显示隐私政策
    /// </summary>
    public void OnShowPrivacyPolicy()
    {
        // There is no editor, platform or release check here, so every call goes straight to the
        // Java class.
        using (AndroidJavaClass jc = androidJavaClass = new AndroidJavaClass(javaClassFullName_CN))
        {
            androidJavaClass.CallStatic("onShowPrivacyPolicy");
        }
    }
    #endregion




    private const string javaClassFullName_Google = "com.torrovo.happykitchenworld.free.UnityPlayerActivity";

    private const string javaClassFullName_CN = "com.torrovo.happykitchenworld.free.UnityPlayerActivity";


}
