using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HappyKitchen.Tests
{
    /// <summary>Issue 6: the home page, the restaurant's customers, serving, the menu and cooking a dish from start to finish.</summary>
    public class RestaurantTests : GameTest
    {
        private const string Home = "Root/Home/UIHome_Panel(Clone)";
        private const string Main = "Root/Mediu/UIMain_Panel(Clone)";
        private const string Menu = "Root/Top/UIMenu_Panel(Clone)/Bg";
        private const string Popup = "Root/PopUp/UITips_Popup_Panel(Clone)";

        /// <summary>Saves what the test needs, then starts again.</summary>
        private void Start(Action save = null)
        {
            save?.Invoke();
            Restart();
        }

        /// <summary>A text id in the language the game runs in (the start takes it from the machine).</summary>
        private static string Says(int id) => LanguageComponent.GetMultilingual(id);

        private static Color Html(string html) => ColorUtility.TryParseHtmlString(html, out Color c) ? c : default;

        private static void EnterRestaurant() => Do("wait 5", $"click {Home}/AnimationBg/Btn_Enter", "wait 5");

        private static string Text(string path) => Find(path).GetComponent<Text>().text;

        /// <summary>Path of the customer sitting (or walking) at seat 1-3, null when there is none.</summary>
        private static string Customer(int seat)
        {
            Transform pos = Find($"{Main}/Center/ClientPos{seat}").transform;
            for (int i = 0; i < pos.childCount; i++)
                if (pos.GetChild(i).name.StartsWith("SkeletonGraphic") && pos.GetChild(i).gameObject.activeSelf)
                    return $"{Main}/Center/ClientPos{seat}/{pos.GetChild(i).name}";
            return null;
        }

        private static string WantedDish(string customer) => Find($"{customer}/FoodTips_Button/Food_Image").GetComponent<Image>().sprite.name;

        [Fact]
        public void HomePageMiniGameSaysComingSoonAndForParentsReachesTheAndroidSide()
        {
            Start();
            GameConst.CurrentLanguageType = 1; // English, as saved: the for-parents button is not shown in Chinese
            Do("wait 5", $"click {Home}/Bg/Left/Btn_MiniGame", "wait 1");
            Assert.Equal(Says(10026), Text($"{Popup}/Bg/txt_Context"));

            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try { Do($"click {Home}/Bg/Left/Btn_ForParent", "wait 1"); }
            finally { Console.SetOut(console); }
            Assert.Contains("UnityPlayerActivity.showParentsMail()", log.ToString());
        }

        [Fact]
        public void ACustomerSitsShowsItsDishAndLosesPatienceThenLeaves()
        {
            Start();
            EnterRestaurant();
            string customer = Customer(1);
            Assert.NotNull(customer);
            Assert.Equal("menu_01", WantedDish(customer));
            Image patience = Find($"{customer}/FoodTips_Button/Progess_Img").GetComponent<Image>();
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
        public void ServingTheWantedDishPaysItsSellPrice()
        {
            Start(() => PlayerPrefs.SetString("UserFoodDataBag", "0&1,1&0,2&0"));
            EnterRestaurant();
            Do($"drag {Main}/Buttom/Plate1 {Customer(1)}/CollisonAre", "wait 6");
            Assert.Equal("20", Text($"{Main}/Right/CurrencyBg_Img/Currency"));
            Assert.Equal(20, PlayerPrefs.GetInt("UserCurrency"));
            Assert.Equal(20, UserBagcomponent.Instan.SavingPotGoldNum + UserBagcomponent.Instan.SavingPotOverflowGoldNum);
            Assert.Equal("0&0,1&0,2&0", PlayerPrefs.GetString("UserFoodDataBag"));
            Assert.False(Shown($"{Main}/Buttom/Plate1"));
        }

        [Fact]
        public void TheWrongDishIsRefused()
        {
            Start(() => { PlayerPrefs.SetString("UserUnLockFoodId", "1,2"); PlayerPrefs.SetString("UserFoodDataBag", "0&1,1&2,2&0"); });
            EnterRestaurant();
            string customer = Customer(1);
            string wrongPlate = WantedDish(customer) == "menu_01" ? "Plate2" : "Plate1";
            Do($"drag {Main}/Buttom/{wrongPlate} {customer}/CollisonAre", "wait 6");
            Assert.Equal("0", Text($"{Main}/Right/CurrencyBg_Img/Currency"));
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
            Assert.True(Shown("Root/Top/UIMenu_Panel(Clone)"));
            Assert.False(Shown($"{Menu}/Border/Btn_Left"));
            Do($"click {Menu}/Border/Btn_Right", "wait 3");
            Assert.Equal("menu_13", Find($"{Menu}/Center/Page3/FoodItem1/Food_Img").GetComponent<Image>().sprite.name);
            Assert.True(Shown($"{Menu}/Border/Btn_Left"));
            Do($"click {Menu}/Border/Btn_Left", "wait 3");
            Assert.Equal("menu_05", Find($"{Menu}/Center/Page2/FoodItem1/Food_Img").GetComponent<Image>().sprite.name);
            Assert.False(Shown($"{Menu}/Border/Btn_Left"));
        }

        [Fact]
        public void ALockedDishIsUnlockedForItsPriceAfterConfirming()
        {
            Start(() => PlayerPrefs.SetInt("UserCurrency", 25));
            EnterRestaurant();
            Do($"click {Main}/Left/Menu_Btn", "wait 3", $"click {Menu}/Center/Page1/FoodItem2", "wait 2");
            Assert.Equal(Says(10048), Text($"{Popup}/Bg/txt_Context"));
            Do($"click {Popup}/Bg/Btn_Confirm_Left", "wait 2");
            Assert.Equal("1,2", PlayerPrefs.GetString("UserUnLockFoodId"));
            Assert.Equal(5, PlayerPrefs.GetInt("UserCurrency"));
            Assert.Equal("5", Text($"{Main}/Right/CurrencyBg_Img/Currency"));
            Assert.False(Shown($"{Menu}/Center/Page1/FoodItem2/Lock"));
        }

        [Fact]
        public void ADishTooDearOpensTheFreeGoldPopup()
        {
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
            Start(() => PlayerPrefs.SetString("UserFoodDataBag", "0&1,1&1,2&1"));
            EnterRestaurant();
            Do($"click {Main}/Left/Menu_Btn", "wait 3", $"click {Menu}/Center/Page1/FoodItem1", "wait 2");
            Assert.Equal(Says(10022), Text($"{Popup}/Bg/txt_Context"));
            Assert.True(Shown("Root/Top/UIMenu_Panel(Clone)"));
        }

        [Fact]
        public void TheStepOverviewOpensEachStepAndPutsTheDishOnAPlateThenTheCountsPopupRuns()
        {
            Start(() => PlayerPrefs.SetInt("CookFoodCount", 2));
            EnterRestaurant();
            Do($"click {Main}/Left/Menu_Btn", "wait 3", $"click {Menu}/Center/Page1/FoodItem1", "wait 1");
            const string Steps = "Root/Top/UIStepMove_Panel(Clone)/Center1";
            Assert.Equal("step_chop", Find($"{Steps}/Step1").GetComponent<Image>().sprite.name);
            Assert.Equal("step_stir", Find($"{Steps}/Step2").GetComponent<Image>().sprite.name);
            Assert.False(Shown("Root/Top/UIMenu_Panel(Clone)"));
            Do("wait 7");
            Assert.True(Shown("Root/Mediu/ChopVegetables_Panel(Clone)"));
            Find("Root/Mediu/ChopVegetables_Panel(Clone)").SendMessage("OnFinsh"); // the chop view's own end (issue 7 plays it)
            Do("wait 3");
            Assert.True(Shown(Steps));
            Do("wait 8");
            Assert.True(Shown("Root/Mediu/UIManualStirring_Panel(Clone)"));
            Find("Root/Mediu/UIManualStirring_Panel(Clone)").SendMessage("OnFinsh"); // the hand stir view's own end (issue 7)
            Do("wait 10");
            Assert.True(Shown(Main));
            Assert.True(Shown($"{Main}/Buttom/Plate1"));
            Assert.Equal("menu_01", Find($"{Main}/Buttom/Plate1").GetComponent<Image>().sprite.name);
            Assert.Equal("0&1,1&0,2&0", PlayerPrefs.GetString("UserFoodDataBag"));
            Assert.Equal(3, PlayerPrefs.GetInt("CookFoodCount"));
            Assert.True(Shown("Root/Top/UITips_Appraise_Panel(Clone)"));
        }

        [Fact]
        public void TheBackButtonOfAStepViewReturnsToTheRestaurantWithoutTheDish()
        {
            Start();
            EnterRestaurant();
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
