/*
 * Tests steps 4 to 7 of cooking. Each test starts its dish from the menu with Cook and finishes
 * earlier steps with Chop, Peel or drags in the chop view. It then drives each step's panel with
 * drags, clicks, holds and swipes on scene paths. Checks read sliders, sprite names,
 * UserBagcomponent.Instan and the looping sound source, and waits let each step's animation
 * finish. Skewer holds the skewering loop that three tests share.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HappyKitchen.Tests
{
    /// <summary>Steps 4 (skewer), 5 (barbecue), 6 (blender, the mango's going on through the freezer) and 7 (bake), each reached by playing its dish from the menu.</summary>
    public class SkewerBarbecueBlenderBakeTests : GameTest
    {
        const string Kebab = "Root/Mediu/UIkebab_Panel(Clone)/Blue_Bg";
        const string Grill = "Root/Mediu/UIBarbecue_Panel(Clone)/Blue";
        const string Blender = "Root/Mediu/UIBlenderStirring_Panel(Clone)/Green_Bg";
        const string Oven = "Root/Mediu/UIBack_Panel(Clone)/BG";
        const string Freezer = "Root/Mediu/UIFrozen_Panel(Clone)/BG/Refrigerator";

        /// <summary>Fills the 5 skewers of Meat Skewers, taking its 3 plates in turn.</summary>
        private static void Skewer()
        {
            // 25 drops fill 5 skewers of 5 items. The plates cycle 1, 2, 3 (i % 3 + 1). Every
            // fifth drop, at i = 4, 9, 14, 19 and 24, waits 3 s instead of 1 so the full skewer
            // can move on before the next.
            for (int i = 0; i < 25; i++)
                Do($"drag {Kebab}/KebabFoodSelect/Btn_Plate{i % 3 + 1}/plateItem {Kebab}/Pegwood(Clone)", i % 5 == 4 ? "wait 3" : "wait 1");
        }

        [Fact]
        public void SkewerDropOffTheSkewerPutsNothingOnIt()
        {
            Cook(3);
            Chop();
            // Dropped on the back button the item lands nowhere: Item1 stays empty and the panel
            // stays open. A drop on the skewer then places meat cubes.
            Do("wait 13", $"drag {Kebab}/KebabFoodSelect/Btn_Plate1/plateItem {Kebab}/Btn_Back", "wait 1");
            Assert.Null(SpriteOf($"{Kebab}/Pegwood(Clone)/Item1"));
            Assert.True(Shown("Root/Mediu/UIkebab_Panel(Clone)"));
            Do($"drag {Kebab}/KebabFoodSelect/Btn_Plate1/plateItem {Kebab}/Pegwood(Clone)", "wait 1");
            Assert.Equal("item_meat_cubes", SpriteOf($"{Kebab}/Pegwood(Clone)/Item1"));
        }

        [Fact]
        public void SkewerFillsFiveSkewersKeepsThemForTheBarbecueWhichPausesForTheSauceBrushAndTheCuminThenServesTheDish()
        {
            Cook(3);
            Chop();
            Do("wait 13");
            // Meat Skewers has 3 plates, so a fourth plate is hidden.
            Assert.False(Shown($"{Kebab}/KebabFoodSelect/Btn_Plate4"));
            Skewer();
            Assert.Equal("item_meat_cubes", SpriteOf($"{Kebab}/Fill_Plate/Pos5/Pegwood(Clone)/Item5"));
            Do("wait 14");
            Assert.False(Shown("Root/Mediu/UIkebab_Panel(Clone)"));
            // The fifth skewer, key 4, keeps its 5 items and shows on the grill at Pos5.
            Assert.Equal(5, UserBagcomponent.Instan.PegwoodItmeDataDic[4].Count);
            Assert.Equal("item_meat_cubes", SpriteOf($"{Grill}/Grill/Pos5/Pegwood(Clone)/Item5"));
            Slider progress = Find("Root/Mediu/UIBarbecue_Panel(Clone)/Slider").GetComponent<Slider>();
            // The grill stops at 30 and waits for the sauce brush. Brushing and swiping bring it
            // to 60, and the cumin takes it to the end, serving dish 3 as menu_03 on Plate1.
            Assert.Equal(30, progress.value);
            Do("wait 2");
            Assert.Equal(30, progress.value);
            Do($"drag {Grill}/FoodType_Six(Clone)/Brush {Grill}/Grill/Pos3 3", "swipe " + Grill + "/Grill 300 0", "wait 8");
            Assert.Equal(60, progress.value);
            Do($"drag {Grill}/RelishDish_Three(Clone)/Relish_Pos1 {Grill}/Grill/Pos3", "wait 24");
            Assert.False(Shown("Root/Mediu/UIBarbecue_Panel(Clone)"));
            Assert.Equal("menu_03", SpriteOf(Main + "/Buttom/Plate1"));
        }

        [Fact]
        public void BlenderBlendsTheYogurtAndStrawberriesIntoTheBowlThenMovesOn()
        {
            Cook(13);
            // Two drops of the plate's food, then the switch. After 3.1 s the slider reads 80, and
            // 4 s later 100 with the yogurt slush in the bowl. 10 s after that the blender gives
            // way to the stuffing step.
            Do($"drag {Blender}/Plate_Img/PlateFood_Img {Blender}/Blender", "wait 2",
               $"drag {Blender}/Plate_Img/PlateFood_Img {Blender}/Blender", "wait 2",
               $"click {Blender}/Blender/Img_Blender/Btn_Unlock", "wait 3.1");
            Slider progress = Find("Root/Mediu/UIBlenderStirring_Panel(Clone)/Slider").GetComponent<Slider>();
            Assert.Equal(80, progress.value);
            Do("wait 4");
            Assert.Equal(100, progress.value);
            Assert.Equal("item_yogurt_slush", SpriteOf($"{Blender}/Blender/Bowl_Img/Img_Food"));
            Do("wait 10");
            Assert.False(Shown("Root/Mediu/UIBlenderStirring_Panel(Clone)"));
            Assert.True(Shown("Root/Mediu/UIPacketStuffing_Panel(Clone)"));
        }

        [Fact]
        public void BlenderTakesSugarAndPouredMilkThenFillsTheMangoJamOverFiveSecondsThenTheFreezerTurnsTheHandleClockwise()
        {
            Cook(7); // Mango Ice Pop: peel, blender, freeze
            Peel();
            // Mango, sugar and milk bring the slider to 50. The switch fills the jam over five
            // seconds, so 5.5 s later the slider lies between 81 and 99, and 3 s after that it
            // reads 100.
            Do("wait 13", $"drag {Blender}/Plate_Img/PlateFood_Img {Blender}/Blender", "wait 3",
               $"drag {Blender}/FoodType_Three(Clone) {Blender}/Blender", "wait 5",
               $"drag {Blender}/FoodType_Seven(Clone) {Blender}/Blender", "wait 6");
            Slider progress = Find("Root/Mediu/UIBlenderStirring_Panel(Clone)/Slider").GetComponent<Slider>();
            Assert.Equal(50, progress.value);
            Do($"click {Blender}/Blender/Img_Blender/Btn_Unlock", "wait 5.5");
            Assert.Equal("item_mango_jam", SpriteOf($"{Blender}/Blender/Bowl_Img/Img_Food"));
            Assert.InRange(progress.value, 81, 99);
            Do("wait 3");
            Assert.Equal(100, progress.value);
            Do("wait 8");
            Assert.False(Shown("Root/Mediu/UIBlenderStirring_Panel(Clone)"));
            Assert.True(Shown("Root/Mediu/UIFrozen_Panel(Clone)"));
            Do("wait 3", $"swipe {Freezer}/Tray 0 100", "wait 3"); // the freezer takes the tray 2 s after it opens
            Assert.False(Shown(Freezer + "/Tips"));
            Do($"hold {Freezer}/Handle 1", "wait 1");
            Assert.Equal("item_mango_mold", SpriteOf(Freezer + "/Tray/Pot/FoodImg")); // 360 of 1800 degrees
            Do("wait 0.5", $"hold {Freezer}/Handle 0.2"); // the first turn's steam is back in the pool: the next turn steams at the freezer again
            Assert.NotNull(Find(Freezer + "/IceEffectPos/effect_zhengqi(Clone)"));
            // Three more seconds of holding finish the turns and make the ice pop. The panel then
            // closes and dish 7 reaches the bag.
            Do($"hold {Freezer}/Handle 3");
            Assert.Equal("item_mango_ice_pop", SpriteOf(Freezer + "/Tray/Pot/FoodImg"));
            Do("wait 4");
            Assert.False(Shown("Root/Mediu/UIFrozen_Panel(Clone)"));
            Do("wait 6");
            Assert.Contains(7, UserBagcomponent.Instan.UserFoodIdBag.Values);
        }

        [Fact]
        public void BarbecueLeftByBackWithinThreeSecondsStaysQuiet()
        {
            Cook(3);
            Chop();
            Do("wait 13");
            Skewer();
            // Polls for up to 60 × 0.5 s = 30 s until the grill shows, so the back click falls
            // within its first 3 s.
            for (int i = 0; i < 60 && !Shown(Grill); i++) Do("wait 0.5");
            Do($"click {Grill}/Btn_Back", "wait 5");
            Assert.True(Shown(Main));
            Assert.False(Find("SoundPlayer/Sound_Loop").GetComponent<AudioSource>().isPlaying); // no grill sound over the restaurant
        }

        [Fact]
        public void BakeBakesThePizzaInTheOvenThenServesTheDish()
        {
            Cook(14);
            // The cheese is grated, put on the plate, the tray goes in and the oven is switched
            // on. 5.2 s later the pizza is baked, and it is served as menu_14.
            Do($"drag {ChopView}/Grater/Img_GraterDropFood {ChopView}/Grater/Img_Grater 2", "wait 5",
               $"drag {ChopView}/Grater/Img_GraterFoodChild {ChopView}/Btn_Plate", "wait 12",
               $"click {Oven}/Btn_Tray", "wait 1", $"click {Oven}/Oven/Btn_Switch", "wait 5.2");
            Assert.Equal("item_cheese_pizza", SpriteOf(Oven + "/Btn_Tray/FoodImg"));
            Do("wait 8");
            Assert.False(Shown("Root/Mediu/UIBack_Panel(Clone)"));
            Assert.Equal("menu_14", SpriteOf(Main + "/Buttom/Plate1"));
        }
    }
}
