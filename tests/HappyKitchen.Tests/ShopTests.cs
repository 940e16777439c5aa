/*
 * Tests the shop's sign-in, packs, free dishes and subscription by playing through the UI, then
 * reading PlayerPrefs and UserBagcomponent.Instan. Tests that need a particular save write
 * PlayerPrefs and then call Restart, so the game starts from those values. OpenShop,
 * OpenGoogleShop and OpenVipDishOnGoogleLine share the walk from the home page into the
 * restaurant. The Google helpers set GameConst.LineType only after the first wait. Purchases grant
 * goods only in tests that set AndroidBridge.Paid to true before buying.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HappyKitchen.Tests
{
    /// <summary>The shop: 7-day sign-in, gift and China packs, free dishes for videos, subscription.</summary>
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Scene paths of the shop panel, its scrolling content and the free dish popup; (Clone) is
        /// the suffix Unity adds to instantiated prefabs.
        /// </summary>
        const string Shop = "Root/Top/UIShopping_Panel(Clone)";
        const string Content = Shop + "/Scroll_Panel/Viewport/Content";
        const string FreeFoodTips = "Root/Top/UITips_FreeFood_Panel(Clone)";

        /// <summary>Waits out the home page's loading (longer in Chinese), enters the restaurant and opens the shop with the given button.</summary>
        static void OpenShop(string button = "Shopping_Btn")
        {
            // The 10 s wait outlasts the home page's loading in either language before Btn_Enter
            // is clicked.
            Do("wait 10", "click " + Home + "/AnimationBg/Btn_Enter", "wait 5", "click " + Main + "/Right/" + button, "wait 3");
            Assert.True(Shown(Shop));
        }

        /// <summary>
        /// Saved gold, or 0 when the key is absent.
        /// </summary>
        static int Gold => PlayerPrefs.GetInt("UserCurrency", 0);
        static bool Unlocked(int foodId) => UserBagcomponent.Instan.UserUnlockFoodIds.Contains(foodId);
        static int Price(int foodId) => ReadExcelHelper.Instacne.GetFoodDataById(foodId).Price;
        /// <summary>
        /// A button that can no longer be bought shows grey by having the shared grey material on
        /// its Image.
        /// </summary>
        static bool Grey(string button) => Find(button).GetComponent<Image>().material == SpriteAssestComponent.Instan.Mat_Gray;

        [Fact]
        public void SignInGivesTheFirstDaysGoldAndHidesUntilTomorrow()
        {
            OpenShop("SignTips_Btn");
            // Day 1 pays 15 gold and records day 1. Once the shop closes the sign button is gone,
            // and the reopened shop has no Sign section.
            Do("click " + Content + "/Sign/1/Btn_Recive", "wait 10", "click " + Shop + "/Btn_Close", "wait 3");

            Assert.Equal(15, Gold);
            Assert.Equal(1, PlayerPrefs.GetInt("UserLastSignDay"));
            Assert.False(Shown(Shop));
            Assert.False(Shown(Main + "/Right/SignTips_Btn"));
            Do("click " + Main + "/Right/Shopping_Btn", "wait 3");
            Assert.False(Shown(Content + "/Sign"));
        }

        [Fact]
        public void SeventhDaySignInUnlocksItsDish()
        {
            // Day 6 is signed with a timestamp 2 × 24 × 3600 = 172800 s ago, so day 7 is due when
            // the game starts again.
            PlayerPrefs.SetInt("UserLastSignDay", 6);
            PlayerPrefs.SetString("UserLastSignTimerStamp", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 2 * 24 * 3600).ToString());
            Restart();
            OpenShop("SignTips_Btn");
            Do("click " + Content + "/Sign/7/Btn_Recive", "wait 3");

            // Day 7 unlocks dish 7 in the bag and in the saved list, records day 7 and pays no
            // gold.
            Assert.True(Unlocked(7));
            Assert.Contains("7", PlayerPrefs.GetString("UserUnLockFoodId").Split(','));
            Assert.Equal(7, PlayerPrefs.GetInt("UserLastSignDay"));
            Assert.Equal(0, Gold);
        }

        [Fact]
        public void UnpaidPacksGrantNothingAndStayBuyable()
        {
            OpenShop();
            // Paid is not set, so none of the four buys may grant anything: no gold, none of
            // dishes 8, 6 or 2, no bought flags, and the buttons keep their normal material.
            Do("click " + Content + "/Gift/Novice_Package/Btn_Buy", "wait 2", "click " + Content + "/Gift/Food_Package/Btn_Buy", "wait 2",
               "click " + Content + "/ChinaPlatform_Pack/Icebreaking_Package/Btn_Buy", "wait 2",
               "click " + Content + "/ChinaPlatform_Pack/Coins_Package/Btn_Buy", "wait 5");

            Assert.Equal(0, Gold);
            Assert.False(Unlocked(8) || Unlocked(6) || Unlocked(2));
            Assert.Equal(0, PlayerPrefs.GetInt("UserHadBuy_NovicePackage") + PlayerPrefs.GetInt("UserHadBuy_FoodPackage") + PlayerPrefs.GetInt("UserHadBuy_IceBreakingPackage"));
            Assert.False(Grey(Content + "/Gift/Novice_Package/Btn_Buy"));
            Assert.False(Grey(Content + "/ChinaPlatform_Pack/Icebreaking_Package/Btn_Buy"));
        }

        [Fact]
        public void PaidPacksGrantTheirGoodsOnce()
        {
            OpenShop();
            // Set after the shop opens and before the first buy, so every purchase from here
            // counts as paid.
            AndroidBridge.Paid = true;
            string novice = Content + "/Gift/Novice_Package/Btn_Buy", ice = Content + "/ChinaPlatform_Pack/Icebreaking_Package/Btn_Buy";
            // The novice and ice-breaking packs are clicked twice each; the second click must add
            // nothing.
            Do("click " + novice, "wait 5", "click " + novice, "wait 5", "click " + ice, "wait 5", "click " + ice, "wait 5",
               "click " + Content + "/ChinaPlatform_Pack/Coins_Package/Btn_Buy", "wait 5",
               "click " + Content + "/Gift/Food_Package/Btn_Buy", "wait 5");

            Assert.True(Unlocked(8) && Unlocked(6));
            // Every dish from 1 to 18 ends up unlocked.
            for (int id = 1; id <= 18; id++) Assert.True(Unlocked(id), "dish " + id);
            // The gold is three fixed amounts plus the prices of dishes 1, 6 and 8. A pack granted
            // twice would push it higher.
            Assert.Equal(200 + 100 + 150 + Price(1) + Price(6) + Price(8), Gold);
            Assert.Equal(1, PlayerPrefs.GetInt("UserHadBuy_NovicePackage"));
            Assert.Equal(1, PlayerPrefs.GetInt("UserHadBuy_FoodPackage"));
            Assert.Equal(1, PlayerPrefs.GetInt("UserHadBuy_IceBreakingPackage"));
            Assert.True(Grey(novice) && Grey(ice) && Grey(Content + "/Gift/Food_Package/Btn_Buy"));
        }

        [Fact]
        public void FreeDishUnlocksAfterItsVideosAlsoOnceTheSignInIsComplete()
        {
            // Day 7 means sign-in is complete, yet the shop must still offer the free dish.
            PlayerPrefs.SetInt("UserLastSignDay", 7);
            Restart();
            OpenShop();
            string item = Content + "/FreeFood/Info/ChaoFan";
            // Four videos: after each of the first three the timer shows (i < 3), and 178 s pass
            // before the next. After the fourth no timer shows and the dish can be received.
            for (int i = 0; i < 4; i++)
            {
                Do("click " + item + "/Btn_FoodItem_Video", "wait 3");
                Assert.Equal(i < 3, Shown(item + "/Img_FoodItem_Timer"));
                Do("wait 178");
            }
            Do("click " + item + "/Btn_FoodItem_CanRecive", "wait 2");

            Assert.True(Unlocked(5));
            // The saved record for dish 5 starts with its id, 4 videos of 4 and True once
            // received.
            Assert.StartsWith("5,4,4,True,", PlayerPrefs.GetString("5"));
            Assert.True(Shown(item + "/Btn_FoodItem_HadRecive"));
        }

        [Fact]
        public void FreeDishPopupPaysThePriceOfAnOwnedDish()
        {
            PlayerPrefs.SetString("UserUnLockFoodId", "1,9");
            // Dish 9 is already owned and its record has 5 of 6 videos, shown as 5/6. The sixth
            // video and the receive then pay Price(9) in gold, and the record becomes 9,6,6,True.
            PlayerPrefs.SetString("9", "9,5,6,False,0");
            Restart();
            Do("wait 10", "click " + Home + "/AnimationBg/Btn_Enter", "wait 5", "click " + Main + "/Right/Btn_FreeFood", "wait 3");
            string item = FreeFoodTips + "/FreeFoodItems/JianJiao";
            Assert.Equal("5/6", TextOf(item + "/Btn_FoodItem_Video/txt_Progess"));
            Do("click " + item + "/Btn_FoodItem_Video", "wait 3", "click " + item + "/Btn_FoodItem_CanRecive", "wait 5");

            Assert.Equal(Price(9), Gold);
            Assert.StartsWith("9,6,6,True,", PlayerPrefs.GetString("9"));
        }

        /// <summary>The subscription is on the Google line only: the test switches the line once the home page has started.</summary>
        static void OpenGoogleShop()
        {
            // The line is switched after the home page has waited 10 s. The shop then shows
            // Subscription in place of FreeFood.
            Do("wait 10");
            GameConst.LineType = OnLineType.Google;
            Do("click " + Home + "/AnimationBg/Btn_Enter", "wait 5", "click " + Main + "/Right/Shopping_Btn", "wait 3");
            Assert.True(Shown(Content + "/Subscription"));
            Assert.False(Shown(Content + "/FreeFood"));
        }

        [Fact]
        public void UnpaidSubscriptionChangesNothing()
        {
            OpenGoogleShop();
            // Without Paid, the trial click leaves the state NotTrial, gold at 0 and the trial
            // button shown.
            Do("click " + Content + "/Subscription/Center/Btn_Trial", "wait 5");

            Assert.Equal((int)SubscriptionState.NotTrial, UserBagcomponent.Instan.UserSubscriptionState);
            Assert.Equal(0, Gold);
            Assert.True(Shown(Content + "/Subscription/Center/Btn_Trial"));
        }

        [Fact]
        public void PaidTrialThenSubscriptionUnlocksTheVipDishes()
        {
            OpenGoogleShop();
            // The paid trial moves to OnTrial, pays 100 gold and sets the reward flag. Subscribing
            // then moves to OnSubscription and unlocks dishes 19 and 20.
            AndroidBridge.Paid = true;
            Do("click " + Content + "/Subscription/Center/Btn_Trial", "wait 5");
            Assert.Equal((int)SubscriptionState.OnTrial, PlayerPrefs.GetInt("UserSubscriptionState"));
            Assert.Equal(100, Gold);
            Assert.Equal(1, PlayerPrefs.GetInt("UserHadReciveSubscriptReward"));

            Do("click " + Content + "/Subscription/Center/Btn_Subscription", "wait 5");
            Assert.Equal((int)SubscriptionState.OnSubscription, PlayerPrefs.GetInt("UserSubscriptionState"));
            Assert.True(Unlocked(19) && Unlocked(20));
        }

        [Fact]
        public void VipPopupPaidTrialStartsTheTrial()
        {
            // With this flag saved, the paid trial in the popup reached from Btn_VIP must start
            // the trial, pay 100 and close the popup.
            PlayerPrefs.SetInt("UserHadUnlockSubscription", 1);
            Restart();
            Do("wait 10");
            GameConst.LineType = OnLineType.Google;
            Do("click " + Home + "/AnimationBg/Btn_Enter", "wait 5", "click " + Main + "/Right/Btn_VIP", "wait 3");
            AndroidBridge.Paid = true;
            Do("click " + SubTips + "/Bg/Center/Btn_Trial", "wait 8");

            Assert.Equal((int)SubscriptionState.OnTrial, PlayerPrefs.GetInt("UserSubscriptionState"));
            Assert.Equal(100, Gold);
            Assert.False(Shown(SubTips));
        }

        [Fact]
        public void TrialDailyRewardIsGivenOnceADay()
        {
            // The save is on trial, the reward flag is set and the wee-hours timestamp is one hour
            // old. The receive pays 40 and the flag stays 1. After a second Restart the same
            // receive must leave gold at 40, so the reward is not paid twice that day.
            PlayerPrefs.SetInt("UserSubscriptionState", (int)SubscriptionState.OnTrial);
            PlayerPrefs.SetInt("UserHadReciveSubscriptReward", 1);
            PlayerPrefs.SetString("UserLastLogin_WeeHoursTimestamp", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600).ToString());
            Restart();
            OpenVipDishOnGoogleLine();
            Do("click " + SubTips + "/Bg/Center/Btn_Recive", "wait 5");
            Assert.Equal(40, Gold);
            Assert.Equal(1, PlayerPrefs.GetInt("UserHadReciveSubscriptReward"));

            Restart();
            OpenVipDishOnGoogleLine();
            Do("click " + SubTips + "/Bg/Center/Btn_Recive", "wait 5");
            Assert.Equal(40, Gold);
        }

        const string SubTips = "Root/Top/UITips_Subscription_Panel(Clone)";

        /// <summary>On the Google line, opens the menu's locked VIP dish (19), which shows the subscription popup.</summary>
        static void OpenVipDishOnGoogleLine()
        {
            Do("wait 10");
            GameConst.LineType = OnLineType.Google;
            // Two turns right reach Page3, whose third item is the locked dish 19; its receive
            // button must be shown.
            Do("click " + Home + "/AnimationBg/Btn_Enter", "wait 5", "click " + Main + "/Left/Menu_Btn", "wait 3",
               "click " + Menu + "/Border/Btn_Right", "wait 2", "click " + Menu + "/Border/Btn_Right", "wait 2",
               "click " + Menu + "/Center/Page3/FoodItem3", "wait 3");
            Assert.True(Shown(SubTips + "/Bg/Center/Btn_Recive"));
        }
    }
}
