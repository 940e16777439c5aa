/*
 * Plays through the stuffing, deep-fry, boil and noodle-press steps by sending scripted wait,
 * click, drag and swipe commands to the running game. Each test starts a dish with Cook. Where the
 * dish's first step is chopping, the test calls Chop before the step under test. Results are read
 * from slider values, food sprite names and child counts under fixed scene paths. The waits
 * between commands give animations and step changes time to finish, so an assertion moved ahead of
 * its wait would see an earlier state.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

namespace HappyKitchen.Tests
{
    /// <summary>Stuffing (8), deep-fry (9), boil (10) and noodle press (11), each opened from the step overview (freeze (12): the mango test in SkewerBarbecueBlenderBakeTests).</summary>
    public class StuffFryBoilNoodleFreezeTests : GameTest
    {
        /// <summary>
        /// Stuff, Boil and Noodle point at a background child inside their panel, while Fry is the
        /// panel itself, so Shown(Fry) checks the whole fry panel.
        /// </summary>
        const string Stuff = "Root/Mediu/UIPacketStuffing_Panel(Clone)/Blue_Bg";
        const string Fry = "Root/Mediu/UIFried_Panel(Clone)";
        const string Boil = "Root/Mediu/UICook_Panel(Clone)/Blue_Bg";
        const string Noodle = "Root/Mediu/UIPressureNoodle_Panel(Clone)/Red_Bg";

        /// <summary>
        /// Reads the Slider value on the object at the path, which the tests compare with the step
        /// values 20, 50 and 100; it throws if that object has no Slider.
        /// </summary>
        private static float Progress(string path) => Find(path).GetComponent<Slider>().value;

        [Fact]
        public void StuffingBrushesButterAddsTheEggPoursKetchupWrapsTwoToastsAndMovesOnToBaking()
        {
            Cook(4); // Sunny Egg Toast: stuffing (butter brushed, egg from the bowl, ketchup poured), bake
            Assert.True(Shown(Stuff));
            // Two toasts are made, each pass repeating butter, egg, ketchup and wrap, so the
            // tray's toast count goes from 0 to 1 to 2.
            for (int piece = 1; piece <= 2; piece++)
            {
                Do($"drag {Stuff}/FoodType_Six(Clone)/Brush {Stuff}/ChoppingArea 2", "wait 2");
                Assert.Equal("item_toast_butter", SpriteOf(Stuff + "/ChoppingArea/Img_ChoppingFoodItem"));
                Do($"drag {Stuff}/Bowl/Img_Foood {Stuff}/ChoppingArea", "wait 2");
                Assert.Equal("item_toast_egg", SpriteOf(Stuff + "/ChoppingArea/Img_ChoppingFoodItem"));
                Do($"click {Stuff}/ChoppingArea", "wait 1"); // the ketchup is not poured yet: no wrapping
                // Before the ketchup, the tray holds only the toasts from earlier passes: 0 on the
                // first pass and 1 on the second.
                Assert.Equal(piece - 1, Find(Stuff + "/Tray/FoodItemGrid1").transform.childCount);
                Do($"drag {Stuff}/FoodType_Seven(Clone) {Stuff}/ChoppingArea", "wait 5", $"click {Stuff}/ChoppingArea", "wait 3");
                // Wrapping adds one toast to the tray, so the count equals the pass number.
                Assert.Equal(piece, Find(Stuff + "/Tray/FoodItemGrid1").transform.childCount);
            }
            Do("wait 3");
            Assert.False(Shown(Stuff));
            Assert.True(Shown(Overview));
            // The overview pauses before opening the next step, so this check needs the extra 8
            // seconds.
            Do("wait 8");
            Assert.True(Shown("Root/Mediu/UIBack_Panel(Clone)")); // the overview moved on to the next step
        }

        [Fact]
        public void FillingDroppedOffTheBoardGoesBack()
        {
            Cook(4);
            // The egg is dropped on the tray instead of the board, so the following board click
            // must not wrap anything.
            Do($"drag {Stuff}/FoodType_Six(Clone)/Brush {Stuff}/ChoppingArea 2", "wait 2",
               $"drag {Stuff}/Bowl/Img_Foood {Stuff}/Tray", "wait 1", $"click {Stuff}/ChoppingArea", "wait 3");
            // The toast is still only buttered, so the misplaced egg did not count.
            Assert.Equal("item_toast_butter", SpriteOf(Stuff + "/ChoppingArea/Img_ChoppingFoodItem"));
            Assert.Equal(0, Find(Stuff + "/Tray/FoodItemGrid1").transform.childCount);
            // A second drag onto the board still works, which shows the egg went back to the bowl.
            Do($"drag {Stuff}/Bowl/Img_Foood {Stuff}/ChoppingArea", "wait 1");
            Assert.Equal("item_toast_egg", SpriteOf(Stuff + "/ChoppingArea/Img_ChoppingFoodItem"));
        }

        [Fact]
        public void EggIsTappedTwiceIntoTheFlowerMold()
        {
            Cook(15); // Flower Fried Egg: stuffing (an egg), stir-fry
            // For each of the two pieces, the first tap on the egg shows the mold, the second puts
            // the raw egg in it, and a board click finishes the piece.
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
            // The wait lets the overview open the fry panel after chopping, and the switch lights
            // the fire.
            Do("wait 13", $"click {Fry}/GreenBg/Btn_Switch", "wait 5");
            Assert.Equal(20f, Progress(Fry + "/Slider")); // the plate comes at the step's value and the fire waits
            // The five plate items are dragged into the net one by one, and the fifth one's
            // raw-cake sprite confirms it landed there.
            for (int i = 1; i <= 5; i++)
                Do($"drag {Fry}/GreenBg/Btn_Plate/plateItem{i} {Fry}/GreenBg/TuckNet", "wait 1");
            Assert.Equal("item_corn_shrimp_cake_raw", SpriteOf(Fry + "/GreenBg/TuckNet/plateItem5"));
            Do("wait 6");
            // Once the net is full, a tip appears; swiping the net up dismisses it, and frying
            // then reaches 100.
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
            // The switch is turned on, the oil is poured, and then the tomato plate goes into the
            // pot before the fire climbs.
            Do("wait 13", $"click {Boil}/Btn_Switch", "wait 2", $"drag {Boil}/FoodType_Seven(Clone) {Boil}/Pot", "wait 6",
               $"drag {Boil}/Plate_Img/PlateFood_Img {Boil}/Pot", "wait 14");
            Assert.Equal(50f, Progress(Boil + "/Slider")); // starch, sesame oil and salt wait under the lid
            Do($"click {Boil}/Btn_Switch", "wait 3");
            Assert.Equal(50f, Progress(Boil + "/Slider")); // the switch does not run the fire on past them
            // The lid is opened before the remaining ingredients are dragged in, with a wait after
            // each pour.
            Do($"click {Boil}/Pot/Btn_PotCover", "wait 2", $"drag {Boil}/FoodType_Four(Clone)/Img_Food {Boil}/Pot", "wait 2",
               $"drag {Boil}/FoodType_Three(Clone) {Boil}/Pot", "wait 4", $"drag {Boil}/RelishDish_Five(Clone)/Relish_Pos1 {Boil}/Pot", "wait 8");
            Assert.Equal(4, Find(Boil + "/Pot/FoodItem").transform.childCount); // 3 tomato pieces and the starch
            Assert.Equal(50f, Progress(Boil + "/Slider")); // the spoon is still to stir
            // Stirring the spoon area hides the spoon, after which the fire runs on from 50 to
            // 100.
            Do($"drag {Boil}/Spoon {Boil}/Pot/SpoonArea 4", "wait 3");
            Assert.False(Shown(Boil + "/Spoon"));
            Do("wait 12");
            Assert.Equal(100f, Progress(Boil + "/Slider"));
            // Switching off and closing the lid ends the boil, and dish id 11 is then expected in
            // the bag.
            Do($"click {Boil}/Btn_Switch", "wait 1", $"click {Boil}/Pot/Btn_PotCover", "wait 10");
            Assert.False(Shown(Boil));
            Assert.Contains(11, UserBagcomponent.Instan.UserFoodIdBag.Values);
        }

        [Fact]
        public void BoilOilDraggedAgainWhileItPoursIsPouredOnceAndTheFireWaitsForTheTomato()
        {
            Cook(11);
            Chop();
            Do("wait 13", $"click {Boil}/Btn_Switch", "wait 2", $"drag {Boil}/FoodType_Seven(Clone) {Boil}/Pot",
               $"drag {Boil}/FoodType_Seven(Clone) {Boil}/Pot", "wait 14"); // the second drag comes while the oil tips
            // The tomato is still on its plate and the slider reads 0, so the repeated oil drag
            // did not stand in for the tomato.
            Assert.True(Shown(Boil + "/Plate_Img/PlateFood_Img"));
            Assert.Equal(0f, Progress(Boil + "/Slider")); // the tomato is not in yet: the fire waits
        }

        [Fact]
        public void BoilTomatoLetGoOverNothingGoesBackToThePlate()
        {
            Cook(11);
            Chop();
            Do("wait 13", $"click {Boil}/Btn_Switch", "wait 2", $"drag {Boil}/FoodType_Seven(Clone) {Boil}/Pot", "wait 6",
               $"swipe {Boil}/Plate_Img/PlateFood_Img 300 0", "wait 2"); // let go where nothing is hit
            // A drop that misses is not counted: the pot stays empty and the tomato returns to its
            // plate.
            Assert.Equal(0, Find(Boil + "/Pot/FoodItem").transform.childCount);
            Assert.True(Shown(Boil + "/Plate_Img/PlateFood_Img"));
            // A proper drop afterwards adds all three tomato pieces, so the step stays usable
            // after a miss.
            Do($"drag {Boil}/Plate_Img/PlateFood_Img {Boil}/Pot", "wait 2");
            Assert.Equal(3, Find(Boil + "/Pot/FoodItem").transform.childCount);
        }

        [Fact]
        public void NoodlePressMakesNoodlesThenTheSoupIsBoiled()
        {
            Cook(10); // Noodle Soup: noodle press, boil
            // The dough goes into the press first, and its sprite on the press confirms it.
            Do($"drag {Noodle}/NoodlePlate/Img_Food {Noodle}/NoodlePress", "wait 1");
            Assert.Equal("item_dough", SpriteOf(Noodle + "/NoodlePress/Img_Food"));
            // For this dish, a single unlock press finishes the step and the panel closes.
            Do($"click {Noodle}/NoodlePress/Img_Body/UnLock/Btn_Unlock", "wait 5");
            Assert.False(Shown(Noodle));
            Assert.True(Shown(Overview));
            Do("wait 10");
            Assert.True(Shown(Boil));
            // This boil needs only the switch and the plate before switching off and closing the
            // lid.
            Do($"click {Boil}/Btn_Switch", "wait 2", $"drag {Boil}/Plate_Img/PlateFood_Img {Boil}/Pot", "wait 22",
               $"click {Boil}/Btn_Switch", "wait 1", $"click {Boil}/Pot/Btn_PotCover", "wait 8");
            Assert.Contains(10, UserBagcomponent.Instan.UserFoodIdBag.Values);
        }

        [Fact]
        public void NoodlePressMakesFourNoodlesOneAPressOntoThePlateThenTheNoodlesAreStirFried()
        {
            Cook(19); // Fried Noodles: noodle press (plain dough, not the noodle animation), stir-fry
            Do($"drag {Noodle}/NoodlePlate/Img_Food {Noodle}/NoodlePress", "wait 1");
            // Each unlock press adds one noodle to the plate, so after press k exactly k images
            // show the fresh-noodle sprite.
            for (int press = 1; press <= 4; press++)
            {
                Do($"click {Noodle}/NoodlePress/Img_Body/UnLock/Btn_Unlock", "wait 2.5");
                // GetComponentsInChildren without includeInactive skips inactive images, and the
                // null-conditional stops images without a sprite from matching.
                Assert.Equal(press, Find(Noodle + "/NoodlePress/FillPlate").GetComponentsInChildren<Image>().Count(i => i.sprite?.name == "item_fresh_noodles"));
            }
            // After the fourth press the panel closes, and the overview then opens the stir-fry
            // panel.
            Do("wait 3");
            Assert.False(Shown(Noodle));
            Do("wait 10");
            Assert.True(Shown("Root/Mediu/UIStirFry_Panel(Clone)"));
        }
    }
}
