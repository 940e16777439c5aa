/*
 * Opens each popup reachable from the restaurant and checks its effect on saved PlayerPrefs
 * values, on-screen texts and which buttons stay visible. Enter and EnterAfterDish write
 * PlayerPrefs before Restart so that the booted game reads them. EnterAfterDish also sets
 * GameConst.FinshOneFood between Restart and entering, so the restaurant opens as right after a
 * finished dish. Message texts are compared with Says rather than literal strings. The one paid
 * purchase sets AndroidBridge.Paid before buying, while the unpaid ones expect text 10055.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HappyKitchen.Tests
{
    /// <summary>The popups opened from the restaurant (free gold, saving pot, lucky wheel, share, settings, redeem code,
    /// about us, rate us, packs, message), played through the player's input.</summary>
    public class PopupTests : GameTest
    {
        /// <summary>
        /// Roots of the free-gold, saving-pot, lucky-wheel, share and settings popups.
        /// </summary>
        const string Gold = "Root/Top/UITips_ReceiveGold_Panel(Clone)";
        const string Pot = "Root/Top/UITips_SavingPot_Panel(Clone)";
        const string Wheel = "Root/Top/UITips_Turntable_Panel(Clone)";
        const string Share = "Root/Top/UITips_Share_Panel(Clone)";
        const string Setting = "Root/Top/UITips_Setting_Panel(Clone)";

        /// <summary>Saves the given values, starts again and enters the restaurant.</summary>
        void Enter(params (string key, int value)[] saved)
        {
            // Values are written before Restart so that the game reads them at boot.
            foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
            Restart();
            EnterRestaurant();
        }

        /// <summary>As a dish just finished with the saved cook count (the game sets GameConst.FinshOneFood when a dish is done).</summary>
        void EnterAfterDish(int cookFoodCount)
        {
            PlayerPrefs.SetInt("CookFoodCount", cookFoodCount);
            Restart();
            GameConst.FinshOneFood = true;
            EnterRestaurant();
        }

        /// <summary>
        /// The share popup has one button per language, suffixed _CN or _EN; this picks the suffix
        /// of the language the game runs in.
        /// </summary>
        static string Lang => GameConst.IsChinese ? "_CN" : "_EN";
        /// <summary>
        /// Gold as saved, 0 when the key was never written.
        /// </summary>
        static int SavedGold => PlayerPrefs.GetInt("UserCurrency", 0);

        [Fact]
        public void FreeGoldVideoToTheEndGivesTenToFifteenGold()
        {
            Enter();
            Assert.True(Shown(Main + "/Right/Btn_Video"));
            // Played to its end, the video must pay any amount from 10 to 15 and close the popup.
            Do("click " + Main + "/Right/Btn_Video", "wait 2", "click " + Gold + "/Bg/Btn_Receive_Video", "wait 8");
            Assert.InRange(SavedGold, 10, 15);
            Assert.False(Shown(Gold));
            // After the reward the free-gold button hides and must still be hidden 35 seconds
            // later.
            Do("wait 35");
            Assert.False(Shown(Main + "/Right/Btn_Video"));
        }

        [Fact]
        public void FreeGoldVideoClosedEarlyShowsText10072()
        {
            Enter();
            Do("click " + Main + "/Right/Btn_Video", "wait 2", "click " + Gold + "/Bg/Btn_Receive_Video");
            // Waits in steps of 0.034 s until the receive button hides, for at most 60 steps,
            // about 2 s in all.
            for (int i = 0; i < 60 && Shown(Gold + "/Bg/Btn_Receive_Video"); i++) Do("wait 0.034");
            // The player closes the video before its end: the Java side reports the close before any reward.
            Game.Scene.GetComponent<AndroidAdsComponent>().On_AdsClosed("Ads_Video");
            Assert.Equal(Says(10072), TextOf(Popup + "/Bg/txt_Context"));
            Assert.Equal(0, SavedGold);
        }

        [Fact]
        public void SavingPotFullAtLevelOneIsTakenFreeAfterTheExplanation()
        {
            // A pot at the default level 1 holding 10 gold is full. On first open an explanation
            // comes before the pot, and its Continue leads to the pot.
            Enter(("SavingPotGoldNum", 10));
            Do("click " + Main + "/Right/Btn_SavingPot", "wait 2",
               "click Root/Top/UITips_SavingPotExplain_Panel(Clone)/Btn_Continue", "wait 2",
               "click " + Pot + "/Bg/Btn_Receive", "wait 8");
            // Taking the pot gives its 10 gold, raises the level to 2 and shows 0 of the next
            // goal, 30, where taking is by video.
            Assert.Equal(10, SavedGold);
            Assert.Equal(2, PlayerPrefs.GetInt("SavePotLevel"));
            Assert.Equal("0/30", TextOf(Pot + "/Bg/Pergess/txt_Progess"));
            Assert.True(Shown(Pot + "/Bg/Btn_Receive_Video"));
        }

        [Fact]
        public void SavingPotNotFullShowsText10071()
        {
            // UserHadOpenSavingPotView set to 1 skips the explanation. Four gold is below level
            // 1's goal of 10, so taking is refused with text 10071 and the level stays 1.
            Enter(("SavingPotGoldNum", 4), ("UserHadOpenSavingPotView", 1));
            Do("click " + Main + "/Right/Btn_SavingPot", "wait 2", "click " + Pot + "/Bg/Btn_Receive", "wait 2");
            Assert.Equal(Says(10071), TextOf(Popup + "/Bg/txt_Context"));
            Assert.Equal(0, SavedGold);
            Assert.Equal(1, PlayerPrefs.GetInt("SavePotLevel", 1));
        }

        [Fact]
        public void SavingPotLevelTwoIsTakenByVideo()
        {
            // Thirty gold fills level 2; the video pays it and opens level 3 with a goal of 100.
            Enter(("SavingPotGoldNum", 30), ("SavePotLevel", 2), ("UserHadOpenSavingPotView", 1));
            Do("click " + Main + "/Right/Btn_SavingPot", "wait 2", "click " + Pot + "/Bg/Btn_Receive_Video", "wait 8");
            Assert.Equal(30, SavedGold);
            Assert.Equal(3, PlayerPrefs.GetInt("SavePotLevel"));
            Assert.Equal("0/100", TextOf(Pot + "/Bg/Pergess/txt_Progess"));
        }

        [Fact]
        public void SavingPotLevelThreePurchaseUnpaidGivesNothing()
        {
            // Level 3 is taken by purchase. Unpaid, text 10055 shows and neither the gold nor the
            // level changes.
            Enter(("SavingPotGoldNum", 100), ("SavePotLevel", 3), ("UserHadOpenSavingPotView", 1));
            Do("click " + Main + "/Right/Btn_SavingPot", "wait 2", "click " + Pot + "/Bg/Btn_Receive_Buy", "wait 3");
            Assert.Equal(Says(10055), TextOf(Popup + "/Bg/txt_Context"));
            Assert.Equal(0, SavedGold);
            Assert.Equal(3, PlayerPrefs.GetInt("SavePotLevel"));
        }

        [Fact]
        public void SavingPotLevelThreePurchasePaidGivesTheGoldAndRetiresThePot()
        {
            Enter(("SavingPotGoldNum", 100), ("SavePotLevel", 3), ("UserHadOpenSavingPotView", 1));
            // With Paid set the purchase succeeds: level 4 retires the pot, hiding both the popup
            // and its button.
            AndroidBridge.Paid = true;
            Do("click " + Main + "/Right/Btn_SavingPot", "wait 2", "click " + Pot + "/Bg/Btn_Receive_Buy", "wait 8");
            Assert.Equal(100, SavedGold);
            Assert.Equal(4, PlayerPrefs.GetInt("SavePotLevel"));
            Assert.False(Shown(Pot));
            Assert.False(Shown(Main + "/Right/Btn_SavingPot"));
        }

        [Fact]
        public void LuckyWheelSpinAgainGivesAFreshSpinThenGoldAndTheCountdown()
        {
            Enter();
            // A fixed random sequence where the wheel first lands on "spin again" (0 gold), then on gold.
            Random.InitState(4);
            Do("click " + Main + "/Left/Turntable_Btn", "wait 2", "click " + Wheel + "/Bg/Btn_Start", "wait 3");
            AudioSource loop = Find("SoundPlayer/Sound_Loop").GetComponent<AudioSource>();
            Assert.True(loop.isPlaying && loop.clip.name == "wheel_loop"); // the loop sound lasts the whole turn
            Do("wait 7");
            Assert.False(loop.isPlaying);
            Assert.Equal(0, SavedGold);
            // The first spin pays nothing, the loop sound is stopped, and the start button shows
            // the ad icon for the fresh spin.
            Assert.True(Shown(Wheel + "/Bg/Btn_Start/Img_Ads"));
            // The fresh spin pays gold, starts the countdown and saves the last spin time. A third
            // click while the countdown runs pays nothing more.
            Do("click " + Wheel + "/Bg/Btn_Start", "wait 10");
            Assert.True(SavedGold > 0);
            Assert.True(Shown(Wheel + "/Bg/Btn_Start/txt_DownTimer"));
            Assert.True(PlayerPrefs.GetInt("UserLastTurntableTimer") > 0);
            int gold = SavedGold;
            Do("click " + Wheel + "/Bg/Btn_Start", "wait 10");
            Assert.Equal(gold, SavedGold);
        }

        [Fact]
        public void ShareShowsTheCaptureAndSavesTheOnceOnlyFlag()
        {
            Enter();
            Do("click " + Main + "/Left/Share_Btn", "wait 2");
            Assert.NotNull(Find(Share + "/Bg/Img_Share").GetComponent<Image>().sprite);
            Do("click " + Share + "/Bg/Btn_Share" + Lang, "wait 2");
            // Sharing saves UserCanShare as 0; the default of 1 makes a missing key fail. On close
            // the share button is gone from the restaurant.
            Assert.Equal(0, PlayerPrefs.GetInt("UserCanShare", 1));
            Do("click " + Share + "/Btn_Close", "wait 2");
            Assert.False(Shown(Share));
            Assert.False(Shown(Main + "/Left/Share_Btn"));
        }

        [Fact]
        public void ShareSaveWritesThePictureAndShowsText10028()
        {
            Enter();
            Do("click " + Main + "/Left/Share_Btn", "wait 2", "click " + Share + "/Bg/Btn_Save" + Lang, "wait 2");
            // The picture is written under the phone folder's Pictures/Screenshots, and text 10028
            // confirms it.
            Assert.True(File.Exists(Path.Combine(Device, "Pictures", "Screenshots", "SharePhoto.png")));
            Assert.Equal(Says(10028), TextOf(Popup + "/Bg/txt_Context"));
        }

        [Fact]
        public void ShareSaveKeepsThePhonesOwnScreenshots()
        {
            // A file already in the screenshots folder must survive saving the share picture.
            string own = Path.Combine(Device, "Pictures", "Screenshots", "Screenshot_1.png");
            Directory.CreateDirectory(Path.GetDirectoryName(own));
            File.WriteAllText(own, "own");
            Enter();
            Do("click " + Main + "/Left/Share_Btn", "wait 2", "click " + Share + "/Bg/Btn_Save" + Lang, "wait 2");
            Assert.True(File.Exists(own));
        }

        [Fact]
        public void RedeemCodeIsRefusedAndTheRefusalShows()
        {
            Enter();
            Do("click " + Main + "/Left/Setting_Btn", "wait 2", "click " + Setting + "/Img_Bg/Btn_Exchange", "wait 2");
            // The code is typed by setting the InputField's text directly; the exchange is refused
            // and no gold is given.
            Find("Root/Top/UITips_Exchange_Panel(Clone)/Img_BG/Input_ExchangeCode").GetComponent<InputField>().text = "HAPPY2024";
            Do("click Root/Top/UITips_Exchange_Panel(Clone)/Img_BG/Btn_Exchange", "wait 2");
            Assert.Equal("兑换失败!", TextOf(Popup + "/Bg/txt_Context"));
            Assert.Equal(0, SavedGold);
        }

        [Fact]
        public void AboutUsShowsThePhoneAndEmailFromTheJavaSide()
        {
            Enter();
            Do("click " + Main + "/Left/Setting_Btn", "wait 2", "click " + Setting + "/Img_Bg/Btn_AboutUs", "wait 2");
            // Each label pairs a fixed prefix with the value the Java side returns.
            Assert.Equal("客服电话: 4000000000", TextOf("Root/Top/UITips_AboutUs_Panel(Clone)/Img_Bg/Btn_PhoneNum/txt_PhoneNum"));
            Assert.Equal("客服邮箱: service@example.com", TextOf("Root/Top/UITips_AboutUs_Panel(Clone)/Img_Bg/Btn_Email/txt_Email"));
        }

        [Fact]
        public void RateUsFiveStarsAfterTheThirdDishSavesHasAppraise()
        {
            // Cook count 3 with a dish just finished opens the rating popup. Five stars save
            // HasAppraise as 1 and close it.
            EnterAfterDish(3);
            const string rate = "Root/Top/UITips_Appraise_Panel(Clone)";
            Assert.True(Shown(rate));
            Do("click " + rate + "/Img_Mask/Bg/Btn_Five", "wait 2");
            Assert.Equal(1, PlayerPrefs.GetInt("HasAppraise", 0));
            Assert.False(Shown(rate));
        }

        [Fact]
        public void RateUsFewerStarsJustCloses()
        {
            EnterAfterDish(3);
            const string rate = "Root/Top/UITips_Appraise_Panel(Clone)";
            // The one-to-four button closes the popup without saving HasAppraise.
            Do("click " + rate + "/Img_Mask/Bg/Btn_OneToFour", "wait 2");
            Assert.Equal(0, PlayerPrefs.GetInt("HasAppraise", 0));
            Assert.False(Shown(rate));
        }

        [Fact]
        public void NovicePackAfterTheSecondDishUnpaidGrantsNothing()
        {
            // Cook count 2 opens the novice pack. Unpaid, buying shows 10055 and grants neither
            // the bought flag, dish 8 nor gold.
            EnterAfterDish(2);
            const string pack = "Root/Top/UITipsNovicePackage_Panel(Clone)";
            Assert.True(Shown(pack));
            Do("click " + pack + "/Bg/Btn_Buy", "wait 3");
            Assert.Equal(Says(10055), TextOf(Popup + "/Bg/txt_Context"));
            Assert.Equal(0, PlayerPrefs.GetInt("UserHadBuy_NovicePackage", 0));
            Assert.DoesNotContain(8, UserBagcomponent.Instan.UserUnlockFoodIds);
            Assert.Equal(0, SavedGold);
            // The message popup's middle confirm closes it first; then the pack's own close button
            // hides the pack.
            Do("click " + Popup + "/Bg/Btn_Confirm_Mid", "wait 2", "click " + pack + "/Btn_Close", "wait 2");
            Assert.False(Shown(pack));
        }

        [Fact]
        public void FoodPackAfterTheNinthDishUnpaidGrantsNothing()
        {
            // Cook count 9 opens the food pack. Unpaid, the saved unlocked list keeps only its
            // default, dish 1.
            EnterAfterDish(9);
            const string pack = "Root/Top/UITipsFoodPackage_Panel(Clone)";
            Assert.True(Shown(pack));
            Do("click " + pack + "/Bg/Btn_Buy", "wait 3");
            Assert.Equal(Says(10055), TextOf(Popup + "/Bg/txt_Context"));
            Assert.Equal(0, PlayerPrefs.GetInt("UserHadBuy_FoodPackage", 0));
            Assert.Equal("1", PlayerPrefs.GetString("UserUnLockFoodId", "1"));
        }

        [Fact]
        public void RotationAfterTheTwelfthDishShowsNoBoughtPackNorTheRating()
        {
            // With both packs bought and the rating given, cook count 12 shows neither the food
            // pack nor the rating popup.
            PlayerPrefs.SetInt("UserHadBuy_NovicePackage", 1);
            PlayerPrefs.SetInt("UserHadBuy_FoodPackage", 1);
            PlayerPrefs.SetInt("HasAppraise", 1);
            EnterAfterDish(12);
            Assert.False(Shown("Root/Top/UITipsFoodPackage_Panel(Clone)"));
            Assert.False(Shown("Root/Top/UITips_Appraise_Panel(Clone)"));
        }

        [Fact]
        public void MessagePopupCancelKeepsTheDishLockedAndConfirmUnlocksItForItsPrice()
        {
            // Dish 2 costs 20: cancel keeps 30 gold and the lock. Confirm leaves 10, updates the
            // gold shown and saves the unlocked list as 1,2.
            Enter(("UserCurrency", 30));
            const string dish = Menu + "/Center/Page1/FoodItem2";
            Do("click " + Main + "/Left/Menu_Btn", "wait 3", "click " + dish, "wait 2");
            Assert.Equal(Says(10048), TextOf(Popup + "/Bg/txt_Context"));
            Assert.True(Shown(Popup + "/Bg/Btn_Cancel"));
            Do("click " + Popup + "/Bg/Btn_Cancel", "wait 2");
            Assert.False(Shown(Popup));
            Assert.Equal(30, SavedGold);
            Do("click " + dish, "wait 2", "click " + Popup + "/Bg/Btn_Confirm_Left", "wait 2");
            Assert.False(Shown(Popup));
            Assert.Equal(10, SavedGold);
            Assert.Equal("10", TextOf(Main + "/Right/CurrencyBg_Img/Currency"));
            Assert.Contains(2, UserBagcomponent.Instan.UserUnlockFoodIds);
            Assert.Equal("1,2", PlayerPrefs.GetString("UserUnLockFoodId"));
            Assert.False(Shown(dish + "/Lock"));
        }

        [Fact]
        public void MessagePopupConfirmTappedTwiceQuicklyPaysThePriceOnce()
        {
            Enter(("UserCurrency", 50));
            const string dish = Menu + "/Center/Page1/FoodItem2";
            Do("click " + Main + "/Left/Menu_Btn", "wait 3", "click " + dish, "wait 2");
            // Two confirm clicks with no wait between them take the price of 20 from 50 only once,
            // leaving 30.
            Do("click " + Popup + "/Bg/Btn_Confirm_Left", "click " + Popup + "/Bg/Btn_Confirm_Left", "wait 2");
            Assert.Equal(30, SavedGold);
        }
    }
}
