/*
 * Checks the loading screen, music and the sound toggle, language choice, ad calls and saved
 * progress by driving the game and reading back scene objects, PlayerPrefs and console output.
 * Calls to the Java side are seen only as text on Console.Out. Logged therefore swaps the console
 * writer around a run of commands, and SecondsUntil polls that text in half-second waits to time
 * each call. Progress tests save values, Restart on the same phone folder and check that they
 * survive. The nested FirstRunGuide class boots with the guide not done and walks its saved steps.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace HappyKitchen.Tests
{
    /// <summary>Loading screen, sound, language, ads and progress kept across restarts (the guide is below).</summary>
    public class GuideSoundLanguageAdsSaveTests : GameTest
    {
        /// <summary>
        /// Command strings and paths reused by several tests: the enter button, the first dish on
        /// the menu's first page, the loading panel root and the sound toggle in settings.
        /// </summary>
        const string Enter = "click " + Home + "/AnimationBg/Btn_Enter";
        const string Dish1 = "click " + Menu + "/Center/Page1/FoodItem1";
        const string Loading = "Root/TopMost/UILoading_Panel(Clone)";
        const string Voice = "click Root/Top/UITips_Setting_Panel(Clone)/Img_Bg/Voice/Voice_Bg/Btn_ChangeVoice";

        /// <summary>
        /// Each named child of SoundPlayer has its own AudioSource: music plays on BGMSound and
        /// effects on Sound1.
        /// </summary>
        static AudioSource Source(string name) => Find("SoundPlayer/" + name).GetComponent<AudioSource>();

        /// <summary>Runs the commands and returns what the log printed meanwhile (the [Android] calls among it).</summary>
        static string Logged(params string[] commands) => Logged(() => Do(commands));

        /// <summary>
        /// Console.Out is put back in finally, so a failing command cannot leave later output going
        /// into this buffer. The result is everything written while play ran.
        /// </summary>
        static string Logged(Action play)
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try { play(); }
            finally { Console.SetOut(console); }
            return log.ToString();
        }

        [Fact]
        public void LoadingShowsItsIconBetweenScreensAndCloses()
        {
            // The loading icon must be up 0.2 s after the dish is picked. The shadow's x scale,
            // sampled then and again 0.2 s later, must differ, which shows it is animating.
            EnterRestaurant();
            Do("click " + Main + "/Left/Menu_Btn", "wait 3", Dish1, "wait 0.2");
            Assert.True(Shown(Loading + "/Icon_Img"));
            float shadow = Find(Loading + "/Img_Shadow").transform.localScale.x;
            Do("wait 0.2");
            Assert.NotEqual(shadow, Find(Loading + "/Img_Shadow").transform.localScale.x);
            // Six seconds later loading has closed and the dish's first step, the chop view, is
            // open.
            Do("wait 6");
            Assert.False(Shown(Loading));
            Assert.True(Shown("Root/Mediu/ChopVegetables_Panel(Clone)"));
        }

        [Fact]
        public void MusicFollowsTheScreenAndSoundOffIsKept()
        {
            // After the 5-second wait the home music plays; entering the restaurant must switch
            // the clip.
            Do("wait 5");
            Assert.Equal("bgm_home", Source("BGMSound").clip.name);
            Assert.True(Source("BGMSound").isPlaying);
            Do(Enter, "wait 5");
            Assert.Equal("bgm_kitchen", Source("BGMSound").clip.name);
            // Each click on Voice flips the sound: off sets Sound1's volume to 0 and on sets it to
            // 1. The state is saved at once under Open_Voice, with 1 for on.
            Do("click " + Main + "/Left/Setting_Btn", "wait 2", Voice, "wait 1");
            Assert.Equal(0f, Source("Sound1").volume);
            Do(Voice, "wait 1");
            Assert.Equal(1f, Source("Sound1").volume);
            Assert.Equal(1, PlayerPrefs.GetInt("Open_Voice", 0));
            // The default given to each GetInt is the opposite of the expected value, so a key
            // that was never saved fails the check.
            Do(Voice, "wait 1", "click Root/Top/UITips_Setting_Panel(Clone)/Img_Bg/Btn_Close", "wait 2");
            Assert.Equal(0, PlayerPrefs.GetInt("Open_Voice", 1));
            Assert.False(Shown("Root/Top/UITips_Setting_Panel(Clone)"));
            // After a restart the saved off state must hold: neither music nor effects play, even
            // with the menu opened.
            Restart();
            EnterRestaurant();
            Do("click " + Main + "/Left/Menu_Btn", "wait 2");
            Assert.False(Source("BGMSound").isPlaying);
            Assert.False(Source("Sound1").isPlaying);
        }

        [Fact]
        public void LanguageFollowsTheSystemOnStartAndIsSaved()
        {
            // LANG is the machine setting the game reads at start. It is restored in finally so
            // that later tests see the process's own value.
            string lang = Environment.GetEnvironmentVariable("LANG");
            try
            {
                // en_US gives the English name and saves language type 1, while zh_CN gives the
                // Chinese name and saves 0. Each restart therefore picks the language from LANG
                // again and overwrites the saved type.
                Assert.Equal("Fruit Salad", MenuDishNameWith("en_US.UTF-8"));
                Assert.Equal(1, PlayerPrefs.GetInt("GameLaguageType", -1));
                Assert.Equal("水果沙拉", MenuDishNameWith("zh_CN.UTF-8"));
                Assert.Equal(0, PlayerPrefs.GetInt("GameLaguageType", -1));
            }
            finally { Environment.SetEnvironmentVariable("LANG", lang); }
        }

        /// <summary>
        /// Sets LANG, restarts, enters and opens the menu, then returns the name shown on the first
        /// dish of page one.
        /// </summary>
        string MenuDishNameWith(string lang)
        {
            Environment.SetEnvironmentVariable("LANG", lang);
            Restart();
            EnterRestaurant();
            Do("click " + Main + "/Left/Menu_Btn", "wait 3");
            return TextOf(Menu + "/Center/Page1/FoodItem1/Img_FoodNameBg/txt_FoodName");
        }

        /// <summary>Waits in half seconds until the Java side is called with <paramref name="call"/>; the seconds it took (max 300).</summary>
        static float SecondsUntil(string call)
        {
            // Each loop step runs one half-second wait and looks only at the text logged during
            // it. Adding 0.5 on return counts the wait in which the call appeared: a call seen on
            // the third wait leaves waited at 1.0 and returns 1.5. A call that never shows stops
            // the loop at 300 and returns 300.5, outside every range asserted here.
            float waited = 0f;
            while (waited < 300f && !Logged("wait 0.5").Contains(call)) waited += 0.5f;
            return waited + 0.5f;
        }

        [Fact]
        public void AdsShowOnTheirPagesThroughTheJavaSide()
        {
            // Restart runs inside Logged so the boot's own calls are captured: the loading
            // interstitial and the ads icon.
            string home = Logged(() => { Restart(); Do("wait 10"); });
            Assert.Contains("showInterstitial(loading)", home);
            Assert.Contains("showIcon(", home);
            Assert.Contains("hidle_Ads_Icon()", Logged(Enter, "wait 5"));
            Do("click " + Main + "/Left/Menu_Btn", "wait 3", Dish1);
            // The three SecondsUntil calls each measure from the end of the previous one. The
            // banner shows within 10 s of the dish pick, hides about 25 s later, then shows again
            // about 5 s after that.
            Assert.InRange(SecondsUntil("showBanner()"), 0.5f, 10f);
            Assert.InRange(SecondsUntil("hidle_Ads_Banner()"), 24.5f, 25.5f);
            Assert.InRange(SecondsUntil("showBanner()"), 4.5f, 5.5f);
        }

        [Fact]
        public void ClosedBannerComesBackAfter60ThenAfter120ThenStaysOff()
        {
            EnterRestaurant();
            Do("click " + Main + "/Left/Menu_Btn", "wait 3", Dish1);
            // This first call only waits for the banner to be up, so the next close has a banner
            // to close.
            SecondsUntil("showBanner()");
            Do("closebanner");
            // The first close brings the banner back after about 60 s and the second after about
            // 120 s. After the third close nothing shows for 200 s, and a further close only logs
            // that no banner shows.
            Assert.InRange(SecondsUntil("showBanner()"), 59.5f, 60.5f);
            Do("closebanner");
            Assert.InRange(SecondsUntil("showBanner()"), 119.5f, 120.5f);
            Do("closebanner");
            Assert.DoesNotContain("showBanner()", Logged("wait 200"));
            Assert.Contains("no banner shows", Logged("closebanner"));
        }

        [Fact]
        public void GoldUnlockedDishesAndSoundSavedInOneRunShowOnTheNextStart()
        {
            // Starting from 50 gold, buying dish 2 leaves 30. After a restart that 30 must still
            // show, with dish 2 unlocked and dish 3 still locked.
            PlayerPrefs.SetInt("UserCurrency", 50);
            Restart();
            EnterRestaurant();
            Do("click " + Main + "/Left/Menu_Btn", "wait 3",
               "click " + Menu + "/Center/Page1/FoodItem2", "wait 2", "click " + Popup + "/Bg/Btn_Confirm_Left", "wait 3");
            Assert.False(Shown(Menu + "/Center/Page1/FoodItem2/Lock"));
            Restart();
            EnterRestaurant();
            Assert.Equal("30", TextOf(Main + "/Right/CurrencyBg_Img/Currency"));
            Do("click " + Main + "/Left/Menu_Btn", "wait 3");
            Assert.False(Shown(Menu + "/Center/Page1/FoodItem2/Lock"));
            Assert.True(Shown(Menu + "/Center/Page1/FoodItem3/Lock"));
        }

        /// <summary>The first-run guide (the Java side sends On_ShowGuide("Y")): not done yet at boot.</summary>
        public class FirstRunGuide : GameTest
        {
            /// <summary>
            /// Guide panel root, shown while a guide step waits for the click it points at.
            /// </summary>
            const string Guide = "Root/Guide/UIGuide_Panel(Clone)";

            /// <summary>
            /// guideDone false skips the GameTest setup that saves Guide as done, so the game boots
            /// into its first-run guide.
            /// </summary>
            public FirstRunGuide() : base(guideDone: false) { }

            /// <summary>Cooks the fruit salad picked in the menu: chops along the hint line (down cuts first), plates it, stirs it by hand.</summary>
            static void CookFruitSalad()
            {
                // The first wait lets the chop view open. After Chop, the hand-stir view gets the
                // plated food, one relish and the stir tool before the final wait.
                Do("wait 11");
                Chop();
                Do("wait 12", "drag " + StirView + "/Plate_Img/PlateFood_Img " + StirView + "/Bowl_Img", "wait 3",
                   "drag " + StirView + "/RelishDish_Three(Clone)/Relish_Pos1 " + StirView + "/Bowl_Img", "wait 6.5",
                   "drag " + StirView + "/StirTool_Img " + StirView + "/Bowl_Img 6", "wait 12");
            }

            [Fact]
            public void StepsOneToFourPointAtBubbleFirstDishMenuAndSecondDishAndOnlyThePointedOneTakesClicks()
            {
                // After the home page and entering, the guide is saved at step 1 and points at the
                // first customer's bubble.
                Do("wait 5", Enter, "wait 8");
                string first = Customer(1);
                Assert.True(Shown(Guide));
                Assert.Equal(1, PlayerPrefs.GetInt("Guide", 0));
                // Clicking the menu button now is ignored: the menu stays hidden because step 1
                // points at the bubble.
                Do("click " + Main + "/Left/Menu_Btn", "wait 2");
                Assert.False(Shown(MenuPanel));
                Do("click " + first + "/FoodTips_Button", "wait 3");
                Assert.True(Shown(Guide));
                Assert.Equal(2, PlayerPrefs.GetInt("Guide", 0));
                // In step 2 the menu's close button does nothing, so the menu stays open until the
                // first dish is picked, which hides the guide.
                Do("click " + Menu + "/Border/Btn_Close", "wait 2");
                Assert.True(Shown(MenuPanel));
                Do(Dish1, "wait 1");
                Assert.False(Shown(Guide));

                CookFruitSalad();
                // Serving drags the first plate onto the customer's collision area. The 20 gold
                // earned brings up step 3, and the second customer asks for dish 2.
                Do("drag " + Main + "/Buttom/Plate1 " + first + "/CollisonAre", "wait 6");
                Assert.Equal("20", TextOf(Main + "/Right/CurrencyBg_Img/Currency"));
                Assert.True(Shown(Guide));
                Assert.Equal(3, PlayerPrefs.GetInt("Guide", 0));
                Assert.Equal("menu_02", SpriteOf(Customer(2) + "/FoodTips_Button/Food_Image"));
                // Step 3 points at the menu, so the settings button opens nothing.
                Do("click " + Main + "/Left/Setting_Btn", "wait 2");
                Assert.False(Shown("Root/Top/UITips_Setting_Panel(Clone)"));
                Do("click " + Main + "/Left/Menu_Btn", "wait 3");
                Assert.True(Shown(Guide));
                Assert.Equal(4, PlayerPrefs.GetInt("Guide", 0));
                // In step 4 the first dish no longer takes clicks. Only the second dish does, and
                // buying it ends the guide and unlocks the dish.
                Do(Dish1, "wait 2");
                Assert.True(Shown(MenuPanel));
                Do("click " + Menu + "/Center/Page1/FoodItem2", "wait 2", "click " + Popup + "/Bg/Btn_Confirm_Left", "wait 3");
                Assert.False(Shown(Guide));
                Assert.False(Shown(Menu + "/Center/Page1/FoodItem2/Lock"));
            }

            [Fact]
            public void ARestartGoesOnFromTheSavedStep()
            {
                // Only step 1 is saved before the restart. After it the guide panel stays hidden
                // until the bubble is clicked, which then moves the saved step to 2.
                Do("wait 5", Enter, "wait 8");
                Assert.Equal(1, PlayerPrefs.GetInt("Guide", 0));
                Restart();
                Do("wait 5", Enter, "wait 8");
                Assert.False(Shown(Guide));
                Do("click " + Customer(1) + "/FoodTips_Button", "wait 3");
                Assert.True(Shown(Guide));
                Assert.Equal(2, PlayerPrefs.GetInt("Guide", 0));
            }
        }
    }
}
