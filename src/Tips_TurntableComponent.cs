/*
 * Runs a prize-wheel popup. When it opens, it compares the stored last-spin timestamp plus 180
 * with the current timestamp. It then either draws the prize in advance or shows a countdown on
 * the start button. Pressing start plays a rewarded video, and only a fully watched video spins
 * the wheel to an angle inside the drawn prize's band. A gold prize stamps a new cooldown and
 * plays the coin effect, while a zero-gold draw may grant one extra spin. canClick, randomItem and
 * canFreeTurn are shared by the timestamp, ad and tween callbacks and by Update, so their order
 * matters.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Tips_TurntableComponent : UIBaseComponent
{
    private Transform trans_Bg;
    private Transform trans_Turntable;
    private Button btn_Start;
    private Button btn_Close;
    private Text txt_Curreny;

    private Text txt_DownTimer;
    private Image img_Mask;
    private Image img_Ads;

    /// <summary>
    /// freshTiemr throttles the label redraw to once per second, and setting it to 1 forces a
    /// redraw on the next frame.
    /// </summary>
    private float freshTiemr = 0;
    float minutemin = 0;
    float scenced = 0;
    private long IntervalTimer;
    /// <summary>
    /// Accumulates frame time until a full second passes, then one is taken off IntervalTimer.
    /// </summary>
    float timer = 0f;

    /// <summary>
    /// canClick blocks both buttons while an ad, spin or coin effect is running; canFreeTurn marks
    /// that the drawn result gives no gold and so earns one extra spin.
    /// </summary>
    private bool canClick = true;
    private bool canFreeTurn = false;

    /// <summary>
    /// Showing the countdown hides the ad icon and the reverse; the getter reads the label's active
    /// flag, so that visibility is the cooldown state tested by OnBtnClick and Update.
    /// </summary>
    public bool OnDownTimerState
    {
        set
        {
            this.txt_DownTimer.gameObject.SetActive(value);
            this.img_Ads.gameObject.SetActive(!value);
        }
        get
        {
            return txt_DownTimer.gameObject.activeSelf;
        }
    }

    private Sequence tween_Turn;
    private Color color_MaskInit;
    private TurntableEulangleLimitInfo randomItem;

    /// <summary>
    /// Each entry is an angle band (min, max) added after the full turns, a weight and a gold
    /// amount; the weights total 100 and the zero-gold band carries 50 of them.
    /// </summary>
    private List<TurntableEulangleLimitInfo> itemTurnLimitList = new List<TurntableEulangleLimitInfo>()
    {
        new TurntableEulangleLimitInfo(-289,-219,20, 10),
        new TurntableEulangleLimitInfo(-216,-147,15, 30),
        new TurntableEulangleLimitInfo(-145,-74, 10, 50),
        new TurntableEulangleLimitInfo(-72,-2,  5, 200),
        new TurntableEulangleLimitInfo(-360,-297, 50,  0),
    };

    public override void InitViewInfo()
    {
        base.InitViewInfo();

        this.trans_Bg = this.transform.Find("Bg");
        this.btn_Close = this.transform.Find("Btn_Close").GetComponent<Button>();
        this.img_Mask = this.GetComponent<Image>();
        this.color_MaskInit = this.img_Mask.color;

        this.trans_Turntable = this.trans_Bg.Find("Img_TurBg");
        this.btn_Start = this.trans_Bg.Find("Btn_Start").GetComponent<Button>();
        this.txt_DownTimer = this.btn_Start.transform.Find("txt_DownTimer").GetComponent<Text>();
        this.img_Ads = this.btn_Start.transform.Find("Img_Ads").GetComponent<Image>();
        txt_Curreny = this.transform.Find("CurrencyBg_Img").Find("Currency").GetComponent<Text>();

        btn_Close.onClick.AddListener(() => { OnBtnClick(this.btn_Close); });
        btn_Start.onClick.AddListener(() => { OnBtnClick(this.btn_Start); });
    }

    public override void OnFresh()
    {
        base.OnFresh();
        txt_Curreny.transform.parent.gameObject.SetActive(false);
        this.btn_Close.gameObject.SetActive(true);
        img_Mask.color = this.color_MaskInit;
        this.txt_Curreny.text = UserBagcomponent.Instan.GoldString;
        //初始化时间戳
        timer = 0f;
        freshTiemr = 1f;
        canClick = true;
        canFreeTurn = false;
        SoundSystem.PlaySound(Enum_Sound.Submit);
        TweenEffect.TipsViewEffect(this.trans_Bg, null);
        // Past last spin plus 180, the prize is drawn now so the spin knows where to land;
        // otherwise the remaining time feeds the countdown.
        SystemTimeHelper.GetTimerStamp(_timer =>
        {
            if (_timer > UserBagcomponent.Instan.UserLastTurntableTimer + 180L)//3分钟后可免费转盘
            {
                OnDownTimerState = false;
                randomItem = WeightRandomHelper.RandomTurntableWithRotate(itemTurnLimitList, 1)[0];
                if (randomItem.ReviveGoldNum == 0)
                {
                    canFreeTurn = true;
                }
                Log.LogErr($"权重后获取到的 领取金币的数量为  goldnum:  {randomItem.ReviveGoldNum} ");
            }
            else
            {
                // Example: last spin at 1000 and now 1100 gives 1000 + 180 - 1100 = 80, shown by
                // Update as 1:20.
                IntervalTimer = UserBagcomponent.Instan.UserLastTurntableTimer + 180L - _timer;
                OnDownTimerState = true;
                Log.LogErr($"当前时间 {_timer}   目标时间  {UserBagcomponent.Instan.UserLastTurntableTimer + 180L}    时间间隔:  {IntervalTimer} ");
            }
            btn_Close.gameObject.SetActive(true);
        });

    }

    private void OnBtnClick(Button sender)
    {
        if (!canClick)
            return;

        if (btn_Close == sender)
        {
            SoundSystem.PlaySound(Enum_Sound.Button);

            TweenEffect.BtnClickEffect(sender, false, () =>
            {
                TweenEffect.TipsViewCloseEffect(this.trans_Bg, img_Mask, () =>
                {
                    Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_Turntable_Panel&Top", true);
                    Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
                });
            });
            return;
        }

        if (btn_Start == sender)
        {
            // While the countdown shows, the start button does nothing.
            if (OnDownTimerState)
                return;

            SoundSystem.PlaySound(Enum_Sound.Button);
            PlayVideo(()=>
            {
                OnTurnStart();
            });
        }
    }

    private void OnTurnStart()
    {
        SoundSystem.PlaySound_Loop(44, 1f);
        // Integer Random.Range excludes its upper bound, so this gives 3 to 5 full clockwise turns
        // plus an offset from the drawn band. Example: 4 turns and offset -30 give z = -1470, and
        // a duration of 1470/360 ≈ 4.08 seconds, about one second per turn.
        Vector3 targetEulangle = new Vector3(0, 0, -360 * UnityEngine.Random.Range(3,6) + UnityEngine.Random.Range(randomItem.Min, randomItem.Max));
        Log.LogErr($"目标旋转角度： {targetEulangle}");


        tween_Turn = DOTween.Sequence().Append(trans_Turntable.DORotate(targetEulangle, Mathf.Abs(targetEulangle.z / 360), RotateMode.FastBeyond360)
            .SetEase(Ease.InOutQuart));

        tween_Turn.AppendCallback(() =>
        {
            OnTurnFinsh();
        });

        tween_Turn.SetAutoKill(true);
    }

    private void OnTurnFinsh()
    {
        Log.LogErr("旋转完成----------------->");
        // A gold prize stamps the cooldown and leaves canClick false until the coin effect ends.
        if (randomItem.ReviveGoldNum > 0)
        {
            //奖励
            SystemTimeHelper.GetTimerStamp(_timer =>
            {
                UserBagcomponent.Instan.UserLastTurntableTimer = _timer;
                SaveGameDataHelper.SaveUserLastTurntableTimer();
                //初始化时间戳
                timer = 0f;
                freshTiemr = 1f;
                IntervalTimer = 180L;

                OnDownTimerState = true;

                ReciveGoldEffect(randomItem.ReviveGoldNum);
            });//保存本次GameTimeStamp
        }
        else
        {
            canClick = true;
            if (canFreeTurn)//免费转一次 之后还是可以继续免费转盘
            {
                // Only the first zero result after a draw is free: the flag is cleared and this
                // redraw does not set it, so a second zero goes to the else branch and starts the
                // cooldown.
                canFreeTurn = false;
                OnDownTimerState = false;
                randomItem = WeightRandomHelper.RandomTurntableWithRotate(itemTurnLimitList, 1)[0];
            }
            else
            {
                SystemTimeHelper.GetTimerStamp(_timer =>
                {
                    UserBagcomponent.Instan.UserLastTurntableTimer = _timer;
                    SaveGameDataHelper.SaveUserLastTurntableTimer();
                    //初始化时间戳
                    timer = 0f;
                    freshTiemr = 1f;
                    IntervalTimer = 180L;

                    OnDownTimerState = true;
                });//保存本次GameTimeStamp
            }
        }

        SoundSystem.StopPlaySound_Loop();
    }

    /// <summary>
    /// Locks clicks before asking for an ad. The close callback and the no-ad branch unlock clicks
    /// and show a tip. Only the completion callback runs complete, which leaves clicks locked until
    /// the spin ends.
    /// </summary>
    void PlayVideo(Action complete = null)
    {
        canClick = false;
        Game.Scene.GetComponent<AndroidAdsComponent>().Had_Ads_Video(Ads_ChinaVideoType.PAGE_FreeDial, (hasVideo) =>
        {
            if (hasVideo)
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Video(Ads_ChinaVideoType.PAGE_FreeDial, () =>
                {
                    canClick = true;
                    TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_AdsCloseCanNotReciveGold));
                }, () =>
                {
                    complete?.Invoke();
                });

            }
            else
            {
                canClick = true;
                TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_AdsIsNull));
            }
        });
    }
	
	void Update()
	{
	    // Runs every frame but only ticks while the countdown is showing.
	    if (this.OnDownTimerState)
	    {
	        timer += Time.deltaTime;
	        freshTiemr += Time.deltaTime;
	        if (timer >= 1)
	        {
	            timer = 0;
	            IntervalTimer--;
	            // When the cooldown reaches zero, the next prize is drawn the same way OnFresh
	            // does, including the free-spin flag.
	            if (IntervalTimer <= 0)
	            {
	                IntervalTimer = 0;
	                freshTiemr = 1;
	                OnDownTimerState = false;
	                randomItem = WeightRandomHelper.RandomTurntableWithRotate(itemTurnLimitList, 1)[0];
	                canFreeTurn = randomItem.ReviveGoldNum == 0;
	            }
	        }

	        if (freshTiemr >= 1)
	        {
	            freshTiemr = 0;
	            // Example: IntervalTimer 125 gives 2 minutes and 5 seconds, padded to 2:05.
	            minutemin = (int) (IntervalTimer/60); 
	            scenced = (int) (IntervalTimer - (minutemin*60));
	            if (scenced < 10)
	            {
	                txt_DownTimer.text = $"{minutemin}:0{scenced}";
	            }
	            else
	            {
	                txt_DownTimer.text = $"{minutemin}:{scenced}";
	            }
	        }
	    }
	}

    void ReciveGoldEffect(int goldNum)
    {
        this.txt_Curreny.text = UserBagcomponent.Instan.GoldString;
        this.txt_Curreny.transform.parent.gameObject.SetActive(true);
        GoldControlComponent goldItem =
            GameObjectPool.GetNewGameObject("UI/Item/GoldGroup").GetComponent<GoldControlComponent>();
        goldItem.OnTweenFinshEvent = _num =>
        {
            this.txt_Curreny.text = UserBagcomponent.Instan.GoldString;
            // Invoke finds the method by this name string, so a rename of DelayHIdleCurrencyShow
            // must keep the string in step.
            Invoke("DelayHIdleCurrencyShow", 0.5f);
        };
        goldItem.SetData(goldNum, this.transform, Vector3.zero, this.txt_Curreny.transform);

    }

    /// <summary>
    /// Ends the reward sequence by hiding the gold display and unlocking the buttons.
    /// </summary>
    void DelayHIdleCurrencyShow()
    {
        this.txt_Curreny.transform.parent.gameObject.SetActive(false);
        canClick = true;
    }

    public override void OnClose()
    {
        base.OnClose();
        SoundSystem.StopPlaySound_Loop();
        // Resets the wheel so the next opening starts from zero rotation; a tween still playing is
        // killed so its finish callback does not run after the panel closes.
        trans_Turntable.localEulerAngles = Vector3.zero;
        if (tween_Turn != null && tween_Turn.IsPlaying())
        {
            tween_Turn.Kill();
            tween_Turn = null;
        }
    }
}

/// <summary>
/// Min and Max bound the z-angle offset in degrees added after the full turns; a ReviveGoldNum of 0
/// means the landing gives no gold.
/// </summary>
public struct TurntableEulangleLimitInfo
{
    public int Max { get; private set; }
    public int Min { get; private set; }
    public int Weight { get; private set; }
    public int ReviveGoldNum { get; private set; }

    public TurntableEulangleLimitInfo(int min, int max, int weight,int goldNum)
    {
        this.Min = min;
        this.Max = max;
        this.Weight = weight;
        this.ReviveGoldNum = goldNum;
    }
}
