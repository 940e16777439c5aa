/*
 * Drives the game through the home page and the restaurant, then checks the result on screen and
 * in PlayerPrefs. Each test calls Start, which can first run an action that writes saved values
 * before Restart, so the game comes up from that save. The test then steps the UI with Do commands
 * (wait, click, drag) on scene paths. Its asserts read the nodes found by path, the sprite and
 * text they show, and UserBagcomponent.Instan. The waits give animations and customers time to
 * move on before each check.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HappyKitchen.Tests
{
    /// <summary>The home page, the restaurant's customers, serving, the menu and cooking a dish from start to finish.</summary>
    public class RestaurantTests : GameTest
    {
        /// <summary>Saves what the test needs, then starts again.</summary>
        private void Start(Action save = null)
        {
            // The action runs before Restart so its PlayerPrefs values are in place when the game
            // starts again. Written after the restart, they would not affect this run.
            save?.Invoke();
            Restart();
        }

        /// <summary>
        /// Parses a #rrggbb string into a Color to compare with an Image's colour. A string that
        /// fails to parse gives default, so the compare fails rather than throwing.
        /// </summary>
        private static Color Html(string html) => ColorUtility.TryParseHtmlString(html, out Color c) ? c : default;

        /// <summary>
        /// The sprite on a customer's bubble names the dish it wants, such as menu_01 for dish 1,
        /// the sprite that cooking dish 1 puts on Plate1 below.
        /// </summary>
        private static string WantedDish(string customer) => SpriteOf($"{customer}/FoodTips_Button/Food_Image");

        [Fact]
        public void HomePageMiniGameSaysComingSoonAndForParentsReachesTheAndroidSide()
        {
            Start();
            GameConst.CurrentLanguageType = 1; // English, as saved: the for-parents button is not shown in Chinese
            // The mini game button opens the popup, whose text must equal what Says gives for
            // 10026.
            Do("wait 5", $"click {Home}/Bg/Left/Btn_MiniGame", "wait 1");
            Assert.Equal(Says(10026), TextOf($"{Popup}/Bg/txt_Context"));

            // Console output is redirected to catch what the Android call writes. The finally puts
            // the old writer back even if the click throws, so later output does not keep going
            // into this StringWriter.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try { Do($"click {Home}/Bg/Left/Btn_ForParent", "wait 1"); }
            finally { Console.SetOut(console); }
            // The for-parents click is seen reaching the Android side only as this call's name in
            // the captured output.
            Assert.Contains("UnityPlayerActivity.showParentsMail()", log.ToString());
            Do($"click {Home}/Bg/Left/Btn_ForParent", "wait 0.05", $"click {Home}/Bg/Left/Btn_ForParent", "wait 1"); // again while it still springs back
            // After the quick double click the button must have sprung back to full scale,
            // compared to 3 decimal places.
            Assert.Equal(1f, Find($"{Home}/Bg/Left/Btn_ForParent").transform.localScale.x, 3);

            GameConst.LineType = OnLineType.Google; // back home on the Google line, the logo takes the English skin
            Do("click " + Home + "/AnimationBg/Btn_Enter", "wait 5", $"click {Main}/Left/Back_Btn", "wait 6");
            Assert.Equal("en", Find($"{Home}/AnimationBg/Anition_Logo").GetComponent<Spine.Unity.SkeletonGraphic>().initialSkinName);
        }

        [Fact]
        public void ACustomerSitsShowsItsDishAndLosesPatienceThenLeaves()
        {
            Start();
            Do("wait 5"); // waits out the home page's loading, which in Chinese comes after 2.5 s of the copyright page
            EnterRestaurant();
            string customer = Customer(1);
            Assert.NotNull(customer);
            // With nothing saved, the first customer wants dish 1.
            Assert.Equal("menu_01", WantedDish(customer));
            Image patience = Find($"{customer}/FoodTips_Button/Progess_Img").GetComponent<Image>();
            // The patience bar starts in its first colour, shows the second after about 6 s and
            // the third by about 11 s. Meanwhile a second customer arrives, and by about 21 s the
            // first has left with its bubble hidden.
            Assert.Equal(Html("#21e32f"), patience.color);
            Do("wait 6");
            Assert.Equal(Html("#eefc0a"), patience.color);
            Do("wait 5");
            Assert.Equal(Html("#fe1b1b"), patience.color);
            Assert.NotNull(Customer(2));
            Do("wait 10");
            Assert.False(Shown($"{customer}/FoodTips_Button"));
        }

        [Fact]
        public void ServingTheWantedDishPaysItsSellPriceOnceTheCustomerSits()
        {
            // The save puts dish 1 in the first slot. Each entry pairs a slot with a dish, and 0
            // marks an empty slot: serving Plate1 below turns 0&1 into 0&0.
            Start(() => PlayerPrefs.SetString("UserFoodDataBag", "0&1,1&0,2&0"));
            Do("wait 5", "click " + Home + "/AnimationBg/Btn_Enter", "wait 1");
            Do($"drag {Main}/Buttom/Plate1 {Customer(1)}/CollisonAre", "wait 4"); // still walking in: its drop area takes no input
            // The early drop took nothing: the bag string and Plate1 are unchanged.
            Assert.Equal("0&1,1&0,2&0", PlayerPrefs.GetString("UserFoodDataBag"));
            Assert.True(Shown($"{Main}/Buttom/Plate1"));
            Do($"drag {Main}/Buttom/Plate1 {Customer(1)}/CollisonAre", "wait 6");
            // Dish 1 pays 20 here. The label, the saved currency and the saving pot's two parts
            // all show 20, the first slot empties, and Plate1 is hidden.
            Assert.Equal("20", TextOf($"{Main}/Right/CurrencyBg_Img/Currency"));
            Assert.Equal(20, PlayerPrefs.GetInt("UserCurrency"));
            Assert.Equal(20, UserBagcomponent.Instan.SavingPotGoldNum + UserBagcomponent.Instan.SavingPotOverflowGoldNum);
            Assert.Equal("0&0,1&0,2&0", PlayerPrefs.GetString("UserFoodDataBag"));
            Assert.False(Shown($"{Main}/Buttom/Plate1"));
        }

        [Fact]
        public void TwoCustomersServedTogetherBothPay()
        {
            // Dishes 1 and 2 sit on Plate1 and Plate2. After 10 s both customers are seated, so
            // the two drops in one Do must pay 40 in all.
            Start(() => PlayerPrefs.SetString("UserFoodDataBag", "0&1,1&1,2&0"));
            EnterRestaurant();
            Do("wait 10");
            Do($"drag {Main}/Buttom/Plate1 {Customer(1)}/CollisonAre", $"drag {Main}/Buttom/Plate2 {Customer(2)}/CollisonAre", "wait 10");
            Assert.Equal(40, PlayerPrefs.GetInt("UserCurrency"));
        }

        [Fact]
        public void TheWrongDishIsRefused()
        {
            // Dish 2 is unlocked too so a customer may want it. The plate chosen next holds
            // whichever dish the customer did not ask for, so the test holds either way.
            Start(() => { PlayerPrefs.SetString("UserUnLockFoodId", "1,2"); PlayerPrefs.SetString("UserFoodDataBag", "0&1,1&2,2&0"); });
            EnterRestaurant();
            string customer = Customer(1);
            string wrongPlate = WantedDish(customer) == "menu_01" ? "Plate2" : "Plate1";
            Do($"drag {Main}/Buttom/{wrongPlate} {customer}/CollisonAre", "wait 6");
            // A refused dish changes nothing: no gold, the bag and plate stay, and the customer
            // keeps waiting.
            Assert.Equal("0", TextOf($"{Main}/Right/CurrencyBg_Img/Currency"));
            Assert.Equal("0&1,1&2,2&0", PlayerPrefs.GetString("UserFoodDataBag"));
            Assert.True(Shown($"{Main}/Buttom/{wrongPlate}"));
            Assert.True(Shown($"{customer}/FoodTips_Button"));
        }

        [Fact]
        public void TheMenuOpensFromACustomersBubbleAndItsPagesTurn()
        {
            Start();
            EnterRestaurant();
            Do($"click {Customer(1)}/FoodTips_Button", "wait 3");
            Assert.True(Shown(MenuPanel));
            // The first pages have no left arrow. One turn right shows Page3 with menu_13 first,
            // and turning back shows Page2 with menu_05 and hides the arrow again.
            Assert.False(Shown($"{Menu}/Border/Btn_Left"));
            Do($"click {Menu}/Border/Btn_Right", "wait 3");
            Assert.Equal("menu_13", SpriteOf($"{Menu}/Center/Page3/FoodItem1/Food_Img"));
            Assert.True(Shown($"{Menu}/Border/Btn_Left"));
            Do($"click {Menu}/Border/Btn_Left", "wait 3");
            Assert.Equal("menu_05", SpriteOf($"{Menu}/Center/Page2/FoodItem1/Food_Img"));
            Assert.False(Shown($"{Menu}/Border/Btn_Left"));
        }

        [Fact]
        public void ADishTooDearOpensTheFreeGoldPopup()
        {
            // With 19 gold the first page's second dish cannot be bought. The free gold popup
            // opens instead of the general popup, and neither the gold nor dish 2's lock changes.
            Start(() => PlayerPrefs.SetInt("UserCurrency", 19));
            EnterRestaurant();
            Do($"click {Main}/Left/Menu_Btn", "wait 3", $"click {Menu}/Center/Page1/FoodItem2", "wait 2");
            Assert.True(Shown("Root/Top/UITips_ReceiveGold_Panel(Clone)"));
            Assert.False(Shown(Popup));
            Assert.Equal(19, UserBagcomponent.Instan.Gold);
            Assert.False(UserBagcomponent.Instan.UserIsUnLockFoodId(2));
        }

        [Fact]
        public void AFullDishBagSaysSo()
        {
            // All three slots hold a dish, so choosing one to cook shows the text for 10022 and
            // the menu stays open.
            Start(() => PlayerPrefs.SetString("UserFoodDataBag", "0&1,1&1,2&1"));
            EnterRestaurant();
            Do($"click {Main}/Left/Menu_Btn", "wait 3", $"click {Menu}/Center/Page1/FoodItem1", "wait 2");
            Assert.Equal(Says(10022), TextOf($"{Popup}/Bg/txt_Context"));
            Assert.True(Shown(MenuPanel));
        }

        [Fact]
        public void TheFruitSaladIsChoppedAndStirredByHandThroughTheStepOverviewOntoAPlateThenTheCountsPopupRuns()
        {
            // Starting at 2 lets the test see the count rise to 3 after one cooked dish.
            Start(() => PlayerPrefs.SetInt("CookFoodCount", 2));
            EnterRestaurant();
            Do($"click {Main}/Left/Menu_Btn", "wait 3", $"click {Menu}/Center/Page1/FoodItem1", "wait 1");
            // The overview lists dish 1's steps in order, chop then stir, in place of the menu.
            // After about 7 s the chop view opens.
            const string Steps = Overview + "/Center1";
            Assert.Equal("step_chop", SpriteOf($"{Steps}/Step1"));
            Assert.Equal("step_stir", SpriteOf($"{Steps}/Step2"));
            Assert.False(Shown(MenuPanel));
            Do("wait 7");
            Assert.True(Shown("Root/Mediu/ChopVegetables_Panel(Clone)"));
            Do("wait 4");
            Chop();
            Do("wait 3");
            // After chopping, the overview shows again before the stir view opens.
            Assert.True(Shown(Steps));
            Do("wait 9");
            Assert.True(Shown("Root/Mediu/UIManualStirring_Panel(Clone)"));
            // The plate's food and then the relish go into the bowl, where the relish's effect
            // appears; the stir tool is then dragged over the bowl.
            Do($"drag {StirView}/Plate_Img/PlateFood_Img {StirView}/Bowl_Img", "wait 3",
               $"drag {StirView}/RelishDish_Three(Clone)/Relish_Pos1 {StirView}/Bowl_Img", "wait 1.5");
            Assert.True(Shown($"{StirView}/Bowl_Img/EffectPos/effect_jianshui(Clone)"));
            Do("wait 5", $"drag {StirView}/StirTool_Img {StirView}/Bowl_Img 6", "wait 12");
            // Back in the restaurant dish 1 is on Plate1, in the bag and in the saved string, the
            // count is 3 and the appraise popup shows.
            Assert.False(Shown("Root/Mediu/UIManualStirring_Panel(Clone)"));
            Assert.True(Shown(Main));
            Assert.True(Shown($"{Main}/Buttom/Plate1"));
            Assert.Equal("menu_01", SpriteOf($"{Main}/Buttom/Plate1"));
            Assert.Contains(1, UserBagcomponent.Instan.UserFoodIdBag.Values);
            Assert.Equal("0&1,1&0,2&0", PlayerPrefs.GetString("UserFoodDataBag"));
            Assert.Equal(3, PlayerPrefs.GetInt("CookFoodCount"));
            Assert.True(Shown("Root/Top/UITips_Appraise_Panel(Clone)"));
        }

        [Fact]
        public void TheBackButtonOfAStepViewReturnsToTheRestaurantWithoutTheDish()
        {
            Start();
            EnterRestaurant();
            // Leaving by the chop view's back button drops the dish: no plate appears and
            // CookFoodCount stays 0.
            Do($"click {Main}/Left/Menu_Btn", "wait 3", $"click {Menu}/Center/Page1/FoodItem1", "wait 8");
            Assert.True(Shown("Root/Mediu/ChopVegetables_Panel(Clone)"));
            Do("click Root/Mediu/ChopVegetables_Panel(Clone)/Blue_Bg/Btn_Back", "wait 5");
            Assert.True(Shown(Main));
            Assert.False(Shown("Root/Mediu/ChopVegetables_Panel(Clone)"));
            Assert.False(Shown($"{Main}/Buttom/Plate1"));
            Assert.Equal(0, UserBagcomponent.Instan.CookFoodCount);
        }
    }
}
