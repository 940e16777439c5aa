/*
 * Runs the loading panel. InitViewInfo caches child objects and the icon's rest and raised
 * positions, SetData prepares ads and the text language and starts a looping bounce, and OnClose,
 * reached through CloseView after a delay, hides whichever ad was used and stops the loop. The
 * GameConst online flags pick the ad: an interstitial for the Chinese build, otherwise a native ad
 * placed over the Img_AdsNative rectangle. The static OnHidle is false from SetData until OnClose.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingViewComponent : UIBaseComponent
{
    private Image shardow;
    private Image img_Icon;
    private Image img_DotMask;
    private RectTransform rect_NativeAds;
    private GameObject obj_Loading_EN;
    private GameObject obj_Loading_CN;

    private Vector3 vec_InitPos;
    private Vector3 vec_TargetPos;
    private Sequence tweenIcon;
    public static bool OnHidle
    { get; set; }
    private float upTimer = 0.5f;
    private float downTimer = 0.4f;

    /// <summary>
    /// True until the first SetData ends; on that first call the ad icon is not hidden and no
    /// native ad is requested.
    /// </summary>
    private bool isfirstEnter = true;
    private bool IsShowAds;

    private bool IsChinese
    {
        set
        {
            obj_Loading_EN.SetActive(!value);
            obj_Loading_CN.SetActive(value);
        }
    }

    /// <summary>
    /// 初始化相关信息
    /// </summary>
    public override void InitViewInfo()
    {
        base.InitViewInfo();
        rect_NativeAds = transform.Find("Img_AdsNative").GetComponent<RectTransform>();

        img_DotMask = transform.Find("DotMask").GetComponent<Image>();
        img_Icon = transform.Find("Icon_Img").GetComponent<Image>();
        shardow = transform.Find("Img_Shadow").GetComponent<Image>();
        obj_Loading_EN = transform.Find("Img_Loading_EN").gameObject;
        obj_Loading_CN = transform.Find("Img_Loading_CN").gameObject;

        vec_InitPos = img_Icon.transform.localPosition;
        vec_TargetPos = transform.Find("Icon_Targetpos").localPosition;
    }
    /// <summary>
    /// 给界面赋值数据
    /// </summary>
    public void SetData(bool isShowNativeAds)
    {
        OnHidle = false;
        if (!isfirstEnter)
        {
            Game.Scene.GetComponent<AndroidAdsComponent>().Hidle_Ads_Icon();
        }
        IsChinese = GameConst.IsChinese;
        IsShowAds = isShowNativeAds;
        if (IsShowAds)
        {
            if (GameConst.Is_OnLine_Chinese)
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Interstitial(true, "loading");
            }
            else
            {
                // This if guards only the Had_Ads_Native call, so the native ad path is skipped on
                // the first show.
                if (!isfirstEnter)
                Game.Scene.GetComponent<AndroidAdsComponent>().Had_Ads_Native((hasAds) =>
                {
                    if (hasAds)
                    {
                        shardow.gameObject.SetActive(false);
                        img_Icon.gameObject.SetActive(false);

                        // Scales the design size to screen pixels, then offsets the rect's screen
                        // centre by half of it to get the corner; e.g. a 600x300 rect with both
                        // ratios 1.5 centred at (540, 960) gives 900x450 at (90, 735).
                        int showWidth = (int)(rect_NativeAds.sizeDelta.x * GameConst.ScreenWidthRatate);
                        int showHeight = (int)(rect_NativeAds.sizeDelta.y * GameConst.ScreenHeightRatate);
                        Vector3 screpos = Camera.main.WorldToScreenPoint(rect_NativeAds.position);
                        int showX = (int)(screpos.x - showWidth / 2f);
                        int showY = (int)(screpos.y - showHeight / 2f);
                        Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Native(showWidth, showHeight, showX, showY);
                    }
                    else
                    {
                        shardow.gameObject.SetActive(true);
                        img_Icon.gameObject.SetActive(true);
                    }
                });
            }
        }
        else
        {
            shardow.gameObject.SetActive(true);
            img_Icon.gameObject.SetActive(true);
        }

        isfirstEnter = false;
        // The shadow is switched on here after every branch and shrunk to zero so that the loop
        // can grow it.
        shardow.gameObject.SetActive(true);
        img_Icon.transform.localPosition = vec_TargetPos;
        shardow.transform.localScale = Vector3.zero;

        img_DotMask.fillAmount = 1;
        LoadingTween();
    }

    /// <summary>
    /// loading过程
    /// </summary>
    private void LoadingTween()
    {
        // Calling SetData while the loop is running does not stack a second sequence.
        if (tweenIcon != null && tweenIcon.IsPlaying())
        {
            return;
        }
        img_Icon.sprite = SpriteAssestComponent.Instan.GetLoadingSprite();
        tweenIcon = DOTween.Sequence();
        // One pass lasts 1.05 s: the icon drops from the raised spot to rest in 0.4 s, the shadow
        // grows from 0.05 s to 0.45 s, and the dot mask drains from 0.15 s to 0.55 s.
        tweenIcon.Append(img_Icon.transform.DOLocalMove(vec_InitPos, downTimer).SetEase(Ease.InQuint));
        tweenIcon.Insert(0.05f, shardow.transform.DOScale(Vector3.one, downTimer));
        tweenIcon.Insert(0.15f, img_DotMask.DOFillAmount(0, downTimer));
        // Appended at 0.55 s, the end of the drain, so a fresh sprite and a full mask appear
        // before the rise.
        tweenIcon.AppendCallback(() =>
        {
            img_Icon.sprite = SpriteAssestComponent.Instan.GetLoadingSprite();
            img_DotMask.fillAmount = 1;
        });
        tweenIcon.Append(img_Icon.transform.DOLocalMove(vec_TargetPos, upTimer));
        // The shadow shrinks from 0.5 s to 1.0 s while the icon rises from 0.55 s to 1.05 s; the
        // sequence then repeats until OnClose kills it.
        tweenIcon.Insert(upTimer, shardow.transform.DOScale(Vector3.zero, upTimer));
        tweenIcon.SetLoops(-1);
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseView(float delayTime)
    {
        // Invoke calls OnClose by its name after delayTime seconds, so renaming OnClose would stop
        // the panel from closing.
        this.Invoke("OnClose",delayTime);
    }

    public override void OnClose()
    {
        // Hides the ad matching the online flag only if SetData asked for ads.
        if (IsShowAds)
        {
            if (GameConst.Is_OnLine_Google)
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().Hidle_Ads_Native();
            }
            else if (GameConst.Is_OnLine_Chinese)
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().Hidle_Ads_Interstitial();
            }
        }
        base.OnClose();
        if (tweenIcon != null && tweenIcon.IsPlaying())
            tweenIcon.Kill();

        OnHidle = true;
    }

}
