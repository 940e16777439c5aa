/*
 * Drives one free-food slot tied to an entry in UserFreeFoodInfoDic through four states: watch a
 * video, wait out a countdown, claim, or already claimed. SetData picks the state from the saved
 * info and a timestamp it is given. Update ticks the countdown once per second and returns the
 * slot to the video state at zero. A video tap plays an ad through PlayVideo; a completed ad goes
 * through ChangeFreeFoodInfo, which bumps the count, saves, and calls SetData again. showAds
 * blocks further taps while an ad is pending.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FreeFoodItem : MonoBehaviour
{
    private Button btn_Video;
    private Button btn_HadRecive;
    private Button btn_CanRecive;
    private Transform trans_Timer;
    private Text txt_VedeoInfo;
    private Text txt_Timer;
    private int itemKey;
    /// <summary>
    /// End of the cooldown: the last reward time plus a fixed 180.
    /// </summary>
    private long targeTimer;
    private long curTimer;
    /// <summary>
    /// Set from the video tap until the ad flow ends; OnBtnClick ignores every tap while it is
    /// true.
    /// </summary>
    private bool showAds;
    /// <summary>
    /// Accumulates frame time toward the next one-second tick of IntervalTimer.
    /// </summary>
    private float _timer;
    /// <summary>
    /// Throttles redraws of the timer text to about once per second.
    /// </summary>
    private float freshTimer;
    private float minutemin;
    private float scenced;
    /// <summary>
    /// Units left in the countdown; Update takes one off per real second.
    /// </summary>
    private float IntervalTimer;
    private Action<int> event_ReciveGold;
    private FreeFoodItemInfo info;
    /// <summary>
    /// Write-only; it stores the backing field and shows exactly one of the three buttons or the
    /// timer. CanPlayerVideo also prints progress as Count/LimitCount, such as 1/3. DownTimer
    /// leaves the text of txt_Timer to Update.
    /// </summary>
    public FreeItemState State
    {
        set
        {
            state = value;
            switch (state)
            {
                case FreeItemState.CanPlayerVideo:
                    btn_Video.gameObject.SetActive(true);
                    btn_HadRecive.gameObject.SetActive(false);
                    btn_CanRecive.gameObject.SetActive(false);
                    trans_Timer.gameObject.SetActive(false);
                    txt_VedeoInfo.text = string.Format("{0}/{1}", info.Count, info.LimitCount);
                    break;
                case FreeItemState.DownTimer:
                    btn_Video.gameObject.SetActive(false);
                    btn_HadRecive.gameObject.SetActive(false);
                    btn_CanRecive.gameObject.SetActive(false);
                    trans_Timer.gameObject.SetActive(true);
                    break;
                case FreeItemState.CanRecive:
                    btn_Video.gameObject.SetActive(false);
                    btn_HadRecive.gameObject.SetActive(false);
                    btn_CanRecive.gameObject.SetActive(true);
                    trans_Timer.gameObject.SetActive(false);
                    break;
                case FreeItemState.HadRecive:
                    btn_Video.gameObject.SetActive(false);
                    btn_HadRecive.gameObject.SetActive(true);
                    btn_CanRecive.gameObject.SetActive(false);
                    trans_Timer.gameObject.SetActive(false);
                    break;
            }
        }
    }
    private FreeItemState state;

    private void Awake()
    {
        btn_Video = transform.Find("Btn_FoodItem_Video").GetComponent<Button>();
        btn_HadRecive = transform.Find("Btn_FoodItem_HadRecive").GetComponent<Button>();
        btn_CanRecive = transform.Find("Btn_FoodItem_CanRecive").GetComponent<Button>();
        trans_Timer = transform.Find("Img_FoodItem_Timer");
        txt_VedeoInfo = btn_Video.transform.Find("txt_Progess").GetComponent<Text>();
        txt_Timer = trans_Timer.Find("txt_Timer").GetComponent<Text>();
        btn_Video.onClick.AddListener(() => { OnBtnClick(btn_Video); });
        // Only the video and claim buttons get listeners; btn_HadRecive is display only.
        btn_CanRecive.onClick.AddListener(() => { OnBtnClick(btn_CanRecive); });
    }

    /// <summary>
    /// timer is the current timestamp. State priority is HadRecive, then CanRecive, then the
    /// cooldown check. Example: LastReciveTimer 1000 gives a target of 1180; timer 1100 gives
    /// DownTimer with 80 left, while timer 1200 gives CanPlayerVideo.
    /// </summary>
    public void SetData(int foodItemKey, long timer, Action<int> reciveGoldTween = null)
    {
        info = UserBagcomponent.Instan.UserFreeFoodInfoDic[foodItemKey];
        itemKey = foodItemKey;
        curTimer = timer;
        targeTimer = info.LastReciveTimer + 180L;
        showAds = false;
        event_ReciveGold = reciveGoldTween;
        _timer = 0;
        // Starting at 1 makes the first Update draw the timer text at once.
        freshTimer = 1f;
        IntervalTimer = 0;
        if (info.HadRecive)
        {
            State = FreeItemState.HadRecive;
        }
        else if (info.CanRecive)
        {
            State = FreeItemState.CanRecive;
        }
        else
        {
            // The comparison is strict: when timer equals the target, the slot enters DownTimer
            // with 0 left, and the first tick switches it one second later.
            if (curTimer > targeTimer)
            {
                State = FreeItemState.CanPlayerVideo;
            }
            else
            {
                IntervalTimer = targeTimer - curTimer;
                State = FreeItemState.DownTimer;
            }
        }
        Log.LogErr(string.Format("{0}  的状态为  ： {1}   目标时间   {2}", foodItemKey, state, targeTimer));
    }

    private void Update()
    {
        if(state == FreeItemState.DownTimer)
        {
            _timer += Time.deltaTime;
            freshTimer += Time.deltaTime;
            if(_timer >=1)
            {
                _timer = 0;
                IntervalTimer -= 1;
                if(IntervalTimer <= 0)
                {
                    State = FreeItemState.CanPlayerVideo;
                    IntervalTimer = 0;
                    // Set to 1 so the block below still runs in this frame and draws 0:00.
                    freshTimer = 1;
                }
            }
            if(freshTimer >=1)
            {
                freshTimer = 0;
                // Example: 125 left gives 2 and 5, which the zero-pad branch draws as 2:05.
                minutemin = (int)(IntervalTimer / 60);
                scenced = (int)(IntervalTimer - minutemin * 60);
                if(scenced < 10)
                {
                    txt_Timer.text = string.Format("{0}:0{1}", minutemin, scenced);
                }
                else
                {
                    txt_Timer.text = string.Format("{0}:{1}", minutemin, scenced);
                }
            }
        }
    }
    private void OnBtnClick(Button sender)
    {
        SoundSystem.PlaySound(AudioType.BtnClick);
        // The check runs before the click tween, but showAds is set only when the tween callback
        // runs.
        if (showAds)
        {
            return;
        }
        TweenEffect.BtnClickEffect(sender, false, () =>
        {
            if(sender == btn_Video)
            {
                showAds = true;
                PlayVideo();
            }
            else if(sender == btn_CanRecive)
            {
                // Marked and saved before any reward, so the slot shows as claimed even if the
                // reward callback is null.
                UserBagcomponent.Instan.UserFreeFoodInfoDic[itemKey].HadRecive = true;
                State = FreeItemState.HadRecive;
                SaveGameDataHelper.SaveFreeFoodItemData(UserBagcomponent.Instan.UserFreeFoodInfoDic[itemKey]);
                // A food that is already unlocked pays its price in gold through the callback from
                // the panel; a new food is unlocked instead and pays no gold.
                if (UserBagcomponent.Instan.UserIsUnLockFoodId(info.FoodId))
                {
                    FoodData foodData = ReadExcelHelper.Instacne.GetFoodDataById(info.FoodId);
                    event_ReciveGold?.Invoke(foodData.Price);
                }
                else
                {
                    UserBagcomponent.Instan.AddUserUnLockFoodId(info.FoodId);
                }

            }
        });
    }
    private void PlayVideo()
    {
        // If a video exists, Show_Ads_Video gets two callbacks: the first shows the
        // err_AdsCloseCanNotReciveGold tip and re-enables taps, the second credits the view
        // through ChangeFreeFoodInfo.
        Game.Scene.GetComponent<AndroidAdsComponent>().Had_Ads_Video("freeFood", (bool hasVideo) =>
        {
            if (hasVideo)
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Video("freeFood", () =>
                {
                    TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_AdsCloseCanNotReciveGold));
                    showAds = false;
                }, () => { ChangeFreeFoodInfo(itemKey); });
            }
            else
            {
                TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_AdsIsNull));
                showAds = false;
            }
        });
    }
    /// <summary>
    /// Fetches a fresh timestamp, then bumps Count, stores that time as LastReciveTimer, saves, and
    /// reruns SetData with the same time. The new target is that time plus 180, so the slot returns
    /// to DownTimer with 180 left, or to CanRecive once Count reaches LimitCount.
    /// </summary>
    private void ChangeFreeFoodInfo(int key)
    {
        SystemTimeHelper.GetTimerStamp((long timer) =>
        {
            UserBagcomponent.Instan.UserFreeFoodInfoDic[key].Count++;
            UserBagcomponent.Instan.UserFreeFoodInfoDic[key].LastReciveTimer = timer;
            SaveGameDataHelper.SaveFreeFoodItemData(UserBagcomponent.Instan.UserFreeFoodInfoDic[key]);
            showAds = false;
            SetData(key, timer, event_ReciveGold);
        });
    }
}
