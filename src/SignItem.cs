/*
 * Shows one day of the seven-day sign-in row. SetData stores the day and gold amount and shows
 * food data instead of gold on the seventh day. It then sets ItemType by comparing Day with
 * UserBagcomponent's last sign day. The ItemType setter switches the cell's images and labels and
 * starts or kills a pulse on the sign button. A click on the achievable day raises SignEvent and
 * records the sign with a timestamp. It then shows the signed look, fills the check mark over one
 * second and sets the shop panel's CanSign to false.
 */
using DG.Tweening;
using System;
using UnityEngine.UI;
using static MyEnum;

public class SignItem : UnityEngine.MonoBehaviour
{
    public int Day { get; set; }

    public int ReceiveGoldNum { get; set; }
    public FoodData UnlockFoodData { get; set; }

    /// <summary>
    /// The setter stores the value, then rebuilds the visuals. A value not listed in the switch
    /// changes nothing visible, though the pulse is still killed.
    /// </summary>
    public SignType ItemType
    {
        get
        {
            return signType;
        }
        set
        {
            signType = value;
            switch (value)
            {
                case SignType.NotAchieve:
                    img_Normal.gameObject.SetActive(true);
                    img_Select.gameObject.SetActive(false);
                    img_Signed.gameObject.SetActive(false);
                    btn_Sign.gameObject.SetActive(false);
                    txt_Recived.gameObject.SetActive(false);
                    txt_Day_Normal.gameObject.SetActive(true);

                    img_Check.fillAmount = 0;
                    break;
                case SignType.Achieve:
                    img_Normal.gameObject.SetActive(false);
                    img_Select.gameObject.SetActive(true);
                    img_Signed.gameObject.SetActive(false);
                    btn_Sign.gameObject.SetActive(true);
                    txt_Recived.gameObject.SetActive(false);

                    img_Check.fillAmount = 0;
                    txt_Day_Normal.gameObject.SetActive(false);
                    break;
                case SignType.Signed:
                    img_Normal.gameObject.SetActive(false);
                    img_Select.gameObject.SetActive(false);
                    img_Signed.gameObject.SetActive(true);
                    btn_Sign.gameObject.SetActive(false);
                    txt_Recived.gameObject.SetActive(true);
                    txt_Day_Normal.gameObject.SetActive(false);

                    img_Check.fillAmount = 1;
                    break;
                default:
                    break;
            }

            // Only the day that can be signed now pulses. The tween is kept so OnClose or a later
            // state change can stop it.
            if (signType == SignType.Achieve)
            {
                tipsTween = TweenEffect.BreatheLoopTweenEffect(btn_Sign.transform, 1, 1f, 1.1f);
            }
            else
            {
                if (tipsTween != null)
                {
                    tipsTween.Kill();
                }
            }


        }
    }

    public Action<SignItem> SignEvent;

    Button btn_Sign;

    Image img_Normal;
    Image img_Select;
    Image img_Signed;
    Image img_Check;


    Text txt_Recive;
    Text txt_Recived;
    Text txt_Day_Normal;

    Text txt_GoldNum;

    /// <summary>
    /// Food id looked up for the SevenDay cell in place of a gold amount.
    /// </summary>
    const int UnlockFoodId = 7;

    DG.Tweening.Sequence tipsTween;
    SignType signType;
    private void Awake()
    {
        btn_Sign = transform.Find("Btn_Recive").GetComponent<Button>();

        img_Normal = transform.Find("Img_Normol").GetComponent<Image>();
        img_Select = transform.Find("Img_Select").GetComponent<Image>();
        img_Signed = transform.Find("Img_Signed").GetComponent<Image>();

        img_Check = transform.Find("Img_Check").GetComponent<Image>();

        txt_GoldNum = transform.Find("txt_RewardNum").GetComponent<Text>();

        txt_Recive = btn_Sign.transform.Find("txt_Recive").GetComponent<Text>();
        txt_Recived = transform.Find("txt_Recived").GetComponent<Text>();

        btn_Sign.onClick.AddListener(OnBtnClick);
    }
    /// <summary>
    /// The day label is found by a name built from the day, for example day 3 gives
    /// "txt_Day_3_Normal". It is resolved only once, so later calls with another day keep the first
    /// label.
    /// </summary>
    public void SetData(int _goldNum, int _day)
    {
        if (txt_Day_Normal == null)
        {
            txt_Day_Normal = transform.Find(String.Format("txt_Day_{0}_Normal", _day)).GetComponent<Text>();
        }

        Day = _day;
        ReceiveGoldNum = _goldNum;

        txt_Recive.text = LanguageComponent.GetMultilingual(ErrorCode.err_Recive);
        txt_Recived.text = LanguageComponent.GetMultilingual(ErrorCode.err_Recived);


        if (Day == (int)MyEnum.SignType.SevenDay)
        {
            txt_GoldNum.gameObject.SetActive(false);
            UnlockFoodData = ReadExcelHelper.Instacne.GetFoodDataById(UnlockFoodId);
        }
        else
        {
            UnlockFoodData = null;
            txt_GoldNum.gameObject.SetActive(true);
            txt_GoldNum.text = String.Format("x{0}", ReceiveGoldNum);
        }

        // State is derived last, after Day is set, because OnFreshItemType reads it.
        OnFreshItemType();
    }

    /// <summary>
    /// Example with UserLastSignDay = 2: days 1 and 2 become Signed, day 3 becomes Achieve, and
    /// days 4 to 7 become NotAchieve.
    /// </summary>
    void OnFreshItemType()
    {
        if (Day < UserBagcomponent.Instan.UserLastSignDay + 1)
        {
            ItemType = SignType.Signed;
        }
        else if (Day == UserBagcomponent.Instan.UserLastSignDay + 1)
        {
            ItemType = SignType.Achieve;
        }
        else
        {
            ItemType = SignType.NotAchieve;
        }
    }

    private void OnBtnClick()
    {
        SoundSystem.PlaySound((int)SoundType.UI);

        // Days not reachable yet and days already signed only show a localized tip and do nothing
        // else.
        if (ItemType == SignType.NotAchieve)
        {
            TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err__CurrentDayCanNotSign));
            return;
        }

        if (ItemType == SignType.Signed)
        {
            TipsSystem.ShowTips(LanguageComponent.GetMultilingual(ErrorCode.err_HadReciveSignReward));
            return;
        }

        TweenEffect.BtnClickEffect(btn_Sign, false, () =>
        {

            SignEvent?.Invoke(this);

            // The sign is recorded only once the timestamp arrives, passed to UserSign as a
            // string.
            SystemTimeHelper.GetTimerStamp((timer) =>
            {
                UserBagcomponent.Instan.UserSign(Day, String.Format("{0}", timer));
            });

            // Visuals are switched by hand instead of through ItemType, so signType keeps its old
            // value until the next SetData.
            txt_Day_Normal.gameObject.SetActive(false);
            img_Normal.gameObject.SetActive(false);
            img_Select.gameObject.SetActive(false);
            img_Signed.gameObject.SetActive(true);
            btn_Sign.gameObject.SetActive(false);
            txt_Recived.gameObject.SetActive(true);

            // After the one-second fill, CanSign = false tells the shop panel to hide the sign
            // section. Online Chinese builds then request an interstitial ad tagged "signin".
            img_Check.DOFillAmount(1, 1).OnComplete(() =>
            {
                Game.Scene.GetComponent<UIComponent>().Get("View&UIShopping_Panel&Top").GetComponent<ShoppingViewComponent>().CanSign = false;

                if (GameConst.Is_OnLine_Chinese)
                {
                    Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Interstitial(false, "signin");
                }
            });
        });
    }

    /// <summary>
    /// Stops the pulse tween so it does not outlive the closed panel.
    /// </summary>
    public void OnClose()
    {
        if (tipsTween != null)
        {
            tipsTween.Kill();
        }
    }
}
