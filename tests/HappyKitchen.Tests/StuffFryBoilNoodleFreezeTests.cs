using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HappyKitchen.Tests
{
    /// <summary>Stuffing (8), deep-fry (9), boil (10), noodle press (11) and freeze (12), each opened from the step overview.</summary>
    public class StuffFryBoilNoodleFreezeTests : GameTest
    {
        const string Menu = "Root/Top/UIMenu_Panel(Clone)/Bg";
        const string Overview = "Root/Top/UIStepMove_Panel(Clone)";
        const string Stuff = "Root/Mediu/UIPacketStuffing_Panel(Clone)/Blue_Bg";
        const string Fry = "Root/Mediu/UIFried_Panel(Clone)";
        const string Boil = "Root/Mediu/UICook_Panel(Clone)/Blue_Bg";
        const string Noodle = "Root/Mediu/UIPressureNoodle_Panel(Clone)/Red_Bg";
        const string Freezer = "Root/Mediu/UIFrozen_Panel(Clone)/BG/Refrigerator";
        const string Chopping = "Root/Mediu/ChopVegetables_Panel(Clone)/Blue_Bg";

        /// <summary>Unlocks the dish, enters the restaurant, opens the dish from the menu (found by its picture, turning pages) and
        /// lets the step overview open its first step, or the step at <paramref name="position"/> (the earlier steps, other jobs,
        /// taken as done: used only where playing them would make the test long).</summary>
        private void Cook(int dish, int position = 0)
        {
            PlayerPrefs.SetString("UserUnLockFoodId", "1," + dish);
            Restart();
            Do("wait 5", "click Root/Home/UIHome_Panel(Clone)/AnimationBg/Btn_Enter", "wait 5",
               "click Root/Mediu/UIMain_Panel(Clone)/Left/Menu_Btn", "wait 3");
            string item = null;
            for (int turn = 0; item == null && turn < 5; turn++)
            {
                foreach (Image img in Find(Menu + "/Center").GetComponentsInChildren<Image>())
                    if (img.name == "Food_Img" && img.sprite != null && img.sprite.name == $"menu_{dish:00}")
                        item = $"{Menu}/Center/{img.transform.parent.parent.name}/{img.transform.parent.name}";
                if (item == null) Do($"click {Menu}/Border/Btn_Right", "wait 2");
            }
            Do($"click {item}", "wait 1");
            StepMoveComponent.CuurenStepMoveIndex = position;
            Do("wait 11");
        }

        /// <summary>Plays the chop step before this step: cuts along the hint line as the counters ask, plates the food.</summary>
        private static void Chop()
        {
            for (int i = 0; i < 10 && Shown(Chopping + "/Chop/TipsLine_Img"); i++)
                Do(SpriteOf(Chopping + "/Chop/Row_Icon/Num_Img").EndsWith("_0") ? $"swipe {Chopping}/Chop/TipsLine_Img 100 0"
                    : $"swipe {Chopping}/Chop/TipsLine_Img 0 100", "wait 0.3");
            Do("wait 3", $"drag {Chopping}/Chop/Ingredients_Img {Chopping}/Btn_Plate", "wait 14");
        }

        private static string SpriteOf(string path) => Find(path).GetComponent<Image>().sprite?.name;

        private static float Progress(string path) => Find(path).GetComponent<Slider>().value;

        [Fact]
        public void StuffingBrushesButterAddsTheEggPoursKetchupWrapsTwoToastsAndMovesOnToBaking()
        {
            Cook(4); // Sunny Egg Toast: stuffing (butter brushed, egg from the bowl, ketchup poured), bake
            Assert.True(Shown(Stuff));
            for (int piece = 1; piece <= 2; piece++)
            {
                Do($"drag {Stuff}/FoodType_Six(Clone)/Brush {Stuff}/ChoppingArea 2", "wait 2");
                Assert.Equal("item_toast_butter", SpriteOf(Stuff + "/ChoppingArea/Img_ChoppingFoodItem"));
                Do($"drag {Stuff}/Bowl/Img_Foood {Stuff}/ChoppingArea", "wait 2");
                Assert.Equal("item_toast_egg", SpriteOf(Stuff + "/ChoppingArea/Img_ChoppingFoodItem"));
                Do($"click {Stuff}/ChoppingArea", "wait 1"); // the ketchup is not poured yet: no wrapping
                Assert.Equal(piece - 1, Find(Stuff + "/Tray/FoodItemGrid1").transform.childCount);
                Do($"drag {Stuff}/FoodType_Seven(Clone) {Stuff}/ChoppingArea", "wait 5", $"click {Stuff}/ChoppingArea", "wait 3");
                Assert.Equal(piece, Find(Stuff + "/Tray/FoodItemGrid1").transform.childCount);
            }
            Do("wait 3");
            Assert.False(Shown(Stuff));
            Assert.True(Shown(Overview));
            Do("wait 8");
            Assert.True(Shown("Root/Mediu/UIBack_Panel(Clone)")); // the overview moved on to the next step
        }

        [Fact]
        public void FillingDroppedOffTheBoardGoesBack()
        {
            Cook(4);
            Do($"drag {Stuff}/FoodType_Six(Clone)/Brush {Stuff}/ChoppingArea 2", "wait 2",
               $"drag {Stuff}/Bowl/Img_Foood {Stuff}/Tray", "wait 1", $"click {Stuff}/ChoppingArea", "wait 3");
            Assert.Equal("item_toast_butter", SpriteOf(Stuff + "/ChoppingArea/Img_ChoppingFoodItem"));
            Assert.Equal(0, Find(Stuff + "/Tray/FoodItemGrid1").transform.childCount);
            Do($"drag {Stuff}/Bowl/Img_Foood {Stuff}/ChoppingArea", "wait 1");
            Assert.Equal("item_toast_egg", SpriteOf(Stuff + "/ChoppingArea/Img_ChoppingFoodItem"));
        }

        [Fact]
        public void EggIsTappedTwiceIntoTheFlowerMold()
        {
            Cook(15); // Flower Fried Egg: stuffing (an egg), stir-fry
            for (int piece = 1; piece <= 2; piece++)
            {
                Do($"click {Stuff}/Animation_ItemPos/Animation_Egg(Clone)", "wait 1");
                Assert.Equal("item_flower_mold", SpriteOf(Stuff + "/ChoppingArea/Img_ChoppingFoodItem"));
                Do($"click {Stuff}/Animation_ItemPos/Animation_Egg(Clone)", "wait 2");
                Assert.Equal("item_flower_egg_raw", SpriteOf(Stuff + "/ChoppingArea/Img_ChoppingFoodItem"));
                Do($"click {Stuff}/ChoppingArea", "wait 3");
            }
            Do("wait 2");
            Assert.False(Shown(Stuff));
            Assert.True(Shown(Overview));
        }

        [Fact]
        public void DeepFryFillsTheNetLiftsItAndEndsAtTheSwitch()
        {
            Cook(8); // Corn Shrimp Cakes: chop, deep-fry
            Chop();
            Do($"click {Fry}/GreenBg/Btn_Switch", "wait 5");
            Assert.Equal(20f, Progress(Fry + "/Slider")); // the plate comes at the step's value and the fire waits
            for (int i = 1; i <= 5; i++)
                Do($"drag {Fry}/GreenBg/Btn_Plate/plateItem{i} {Fry}/GreenBg/TuckNet", "wait 1");
            Assert.Equal("item_corn_shrimp_cake_raw", SpriteOf(Fry + "/GreenBg/TuckNet/plateItem5"));
            Do("wait 6");
            Assert.True(Shown(Fry + "/Tips_Img"));
            Do($"swipe {Fry}/GreenBg/TuckNet 0 100");
            Assert.False(Shown(Fry + "/Tips_Img"));
            Do("wait 12");
            Assert.Equal(100f, Progress(Fry + "/Slider"));
            Do($"click {Fry}/GreenBg/Btn_Switch", "wait 4");
            Assert.False(Shown(Fry));
            Assert.True(Shown(Overview));
            Do("wait 4");
            Assert.True(Shown("Root/Mediu/UIMain_Panel(Clone)")); // last step: the dish is made
            Assert.Contains(8, UserBagcomponent.Instan.UserFoodIdBag.Values);
        }

        [Fact]
        public void BoilPoursOilAddsTomatoThenStarchSesameOilAndSaltAtFiftyStirsAndEndsAtTheSwitch()
        {
            Cook(11); // Tomato Soup: chop, boil
            Chop();
            Do($"click {Boil}/Btn_Switch", "wait 2", $"drag {Boil}/FoodType_Seven(Clone) {Boil}/Pot", "wait 6",
               $"drag {Boil}/Plate_Img/PlateFood_Img {Boil}/Pot", "wait 14");
            Assert.Equal(50f, Progress(Boil + "/Slider")); // starch, sesame oil and salt wait under the lid
            Do($"click {Boil}/Pot/Btn_PotCover", "wait 2", $"drag {Boil}/FoodType_Four(Clone)/Img_Food {Boil}/Pot", "wait 2",
               $"drag {Boil}/FoodType_Three(Clone) {Boil}/Pot", "wait 4", $"drag {Boil}/RelishDish_Five(Clone)/Relish_Pos1 {Boil}/Pot", "wait 8");
            Assert.Equal(4, Find(Boil + "/Pot/FoodItem").transform.childCount); // 3 tomato pieces and the starch
            Assert.Equal(50f, Progress(Boil + "/Slider")); // the spoon is still to stir
            Do($"drag {Boil}/Spoon {Boil}/Pot/SpoonArea 4", "wait 3");
            Assert.False(Shown(Boil + "/Spoon"));
            Do("wait 12");
            Assert.Equal(100f, Progress(Boil + "/Slider"));
            Do($"click {Boil}/Btn_Switch", "wait 1", $"click {Boil}/Pot/Btn_PotCover", "wait 10");
            Assert.False(Shown(Boil));
            Assert.Contains(11, UserBagcomponent.Instan.UserFoodIdBag.Values);
        }

        [Fact]
        public void NoodlePressMakesNoodlesThenTheSoupIsBoiled()
        {
            Cook(10); // Noodle Soup: noodle press, boil
            Do($"drag {Noodle}/NoodlePlate/Img_Food {Noodle}/NoodlePress", "wait 1");
            Assert.Equal("item_dough", SpriteOf(Noodle + "/NoodlePress/Img_Food"));
            Do($"click {Noodle}/NoodlePress/Img_Body/UnLock/Btn_Unlock", "wait 5");
            Assert.False(Shown(Noodle));
            Assert.True(Shown(Overview));
            Do("wait 10");
            Assert.True(Shown(Boil));
            Do($"click {Boil}/Btn_Switch", "wait 2", $"drag {Boil}/Plate_Img/PlateFood_Img {Boil}/Pot", "wait 22",
               $"click {Boil}/Btn_Switch", "wait 1", $"click {Boil}/Pot/Btn_PotCover", "wait 8");
            Assert.Contains(10, UserBagcomponent.Instan.UserFoodIdBag.Values);
        }

        [Fact]
        public void NoodlePressMakesFourNoodlesOneAPressOntoThePlateThenTheNoodlesAreStirFried()
        {
            Cook(19); // Fried Noodles: noodle press (plain dough, not the noodle animation), stir-fry
            Do($"drag {Noodle}/NoodlePlate/Img_Food {Noodle}/NoodlePress", "wait 1");
            for (int press = 1; press <= 4; press++)
            {
                Do($"click {Noodle}/NoodlePress/Img_Body/UnLock/Btn_Unlock", "wait 2.5");
                Assert.Equal(press, Find(Noodle + "/NoodlePress/FillPlate").GetComponentsInChildren<Image>().Count(i => i.sprite?.name == "item_fresh_noodles"));
            }
            Do("wait 3");
            Assert.False(Shown(Noodle));
            Do("wait 10");
            Assert.True(Shown("Root/Mediu/UIStirFry_Panel(Clone)"));
        }

        [Fact]
        public void FreezerTurnsTheHandleClockwiseAndFreezesTheIcePop()
        {
            Cook(7, 2); // Mango Ice Pop: peel, blender, freeze (peel and blender taken as done: playing both makes the test long)
            Do($"swipe {Freezer}/Tray 0 100", "wait 3");
            Assert.False(Shown(Freezer + "/Tips"));
            Do($"hold {Freezer}/Handle 1", "wait 1");
            Assert.Equal("item_mango_mold", SpriteOf(Freezer + "/Tray/Pot/FoodImg")); // 360 of 1800 degrees
            Do($"hold {Freezer}/Handle 3");
            Assert.Equal("item_mango_ice_pop", SpriteOf(Freezer + "/Tray/Pot/FoodImg"));
            Do("wait 4");
            Assert.False(Shown("Root/Mediu/UIFrozen_Panel(Clone)"));
            Do("wait 6");
            Assert.Contains(7, UserBagcomponent.Instan.UserFoodIdBag.Values);
        }
    }
}
