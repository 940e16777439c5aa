/*
 * Runs the Chinese build's banner ad as a cycle driven by Update: the banner is shown for 25
 * seconds, hidden for 5, then shown again. After the player's first or second close, the hidden
 * time becomes 60 or 120 seconds, and any other reported close count turns banners off. ShowBanner
 * and HidleBanner call AndroidAdsComponent on the game scene, while CloseBanner is fed by its
 * On_CloseBannerComplete handler. Pause, set by HidleBanner(true) and cleared by ShowBanner,
 * freezes both countdowns without resetting them.
 */
using UnityEngine;

public class ChinaBannerControl : MonoBehaviour
{
    public static ChinaBannerControl Instance;
    //玩家关闭banner广告的次数
    private int bannerCloseCount;
    /// <summary>
    /// 是否能显示banner广告
    /// </summary>
    public bool CanShowBanner
    {
        get;
        set;
    } = true;
    /// <summary>
    /// 是否暂停banner广告
    /// </summary>
    public bool Pause
    {
        private get;
        set;
    }
    //开始到展示time
    private bool start_DownShowTimer;
    //开始倒计时关闭
    private bool start_DownHidleTimer;

    //展示倒计时
    private float timer_Show;
    //关闭倒计时
    private float timer_Hidle;

    //播放展示时间二十五秒
    private const float banner_ShowTimerLimit = 25;
    //关闭时间 是5秒
    private const float banner_HidleTimerLimit = 5;
    //第一次关闭banner广告后 60秒显示
    private const float banner_CloseOnceTimerLimit = 60;
    //第二次间关闭banner广告后 120秒显示
    private const float banner_CloseTwiceTimerLimit = 120;
    private void Awake()
    {
        // CloseBanner is reached through this field, so this component must be awake before the
        // first close message from Android.
        Instance = this;
    }

    #region 对外接口

    /// <summary>
    /// 展示横幅广告 
    /// </summary>
    public void ShowBanner()
    {
        if (GameConst.Is_OnLine_Google)
            return;

        if (!CanShowBanner)
        {
            return;
        }

        Pause = false;

        // A pending hide countdown wins: the banner stays hidden and only that countdown resumes.
        // A show countdown with time left keeps its remainder rather than restarting at 25.
        if (timer_Hidle > 0)
        {
            start_DownHidleTimer = true;

            start_DownShowTimer = false;
        }
        else
        {
            if (timer_Show <= 0)
            {
                timer_Show = banner_ShowTimerLimit;
            }
            Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Banner();

            start_DownShowTimer = true;
            start_DownHidleTimer = false;
            Log.LogErr($"展示 banner 广告=====================》  剩余展示时间:   {timer_Show} ");
        }
    }
    /// <summary>
    /// 关闭横幅广告 在玩家出现弹窗的情况调用
    /// </summary>
    public void HidleBanner(bool isCloseViewHidle = true)
    {
        if (GameConst.Is_OnLine_Google)
            return;

        if (!CanShowBanner)
        {
            return;
        }

        if (isCloseViewHidle)
        {
            Game.Scene.GetComponent<AndroidAdsComponent>().Hidle_Ads_Banner();
            Pause = true;
        }
        else
        {
            Game.Scene.GetComponent<AndroidAdsComponent>().Hidle_Ads_Banner();

            // Any hide time already left is kept rather than restarted.
            if (timer_Hidle <= 0)
            {
                timer_Hidle = banner_HidleTimerLimit;
            }

            Log.LogErr($"关闭 banner 广告 剩余关闭时间  =====================》  {timer_Hidle}");
            start_DownHidleTimer = true;
        }
    }

    /// <summary>
    /// banner 广告被关闭 在Android 回调中调用
    /// </summary>
    public void CloseBanner(int closeCount)
    {
        if (GameConst.Is_OnLine_Google)
            return;
        bannerCloseCount = closeCount;

        // Example: a count of 1 sets 60 seconds hidden. Update counts that down, then ShowBanner
        // finds timer_Show zeroed and refills it to 25.
        if (bannerCloseCount == 1)
        {
            timer_Hidle = banner_CloseOnceTimerLimit;
        }
        else if (bannerCloseCount == 2)
        {
            timer_Hidle = banner_CloseTwiceTimerLimit;
        }
        else
        {
            CanShowBanner = false;
        }
        timer_Show = 0; start_DownHidleTimer = true;
    }
    #endregion

    private void Update()
    {
        if (!CanShowBanner)
        {
            return;
        }

        if (Pause)
        {
            return;
        }

        // The hide countdown is checked first, so when both flags are set the show countdown
        // waits.
        if (start_DownHidleTimer)
        {
            timer_Hidle -= Time.deltaTime;

            if (timer_Hidle <= 0)
            {
                timer_Hidle = 0;

                start_DownHidleTimer = false;
                //显示banner 广告
                ShowBanner();
            }
        }
        else if (start_DownShowTimer)
        {
            timer_Show -= Time.deltaTime;
            if (timer_Show <= 0)
            {
                timer_Show = 0;

                start_DownShowTimer = false;

                HidleBanner(false);
            }
        }
    }
}
