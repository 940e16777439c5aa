/*
 * Drives the chop, grate, peel, stir-fry and hand-stir steps with the game's own command strings
 * (click, drag, swipe, wait), then reads the scene back by path. The checks are which objects are
 * shown, which sprite an Image carries, and how many Images under a node carry a given sprite.
 * Each test first unlocks and orders a dish through Cook, so the step under test is the first one
 * on screen. Later views are reached by waiting, so a wait that is too short leaves the next
 * command aimed at a path that may not be on screen yet.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HappyKitchen.Tests
{
    /// <summary>The chop, grate, peel, stir-fry and hand-stir steps, played from the menu to StepMoveNext (the fruit salad's chop and hand stir to the plate: RestaurantTests).</summary>
    public class CuttingAndStirringTests : GameTest
    {
        /// <summary>
        /// Root of the stir-fry view; the pot, shovel, relish dishes, food types and egg are all
        /// found by path under it.
        /// </summary>
        const string FryView = "Root/Mediu/UIStirFry_Panel(Clone)/Green_Bg";

        [Fact]
        public void ChopCutsAsTheCountersAskAndFoodDroppedOffThePlateStaysOnTheBoard()
        {
            // Dish 1 starts with the chop view that this test cuts in.
            Cook(1);
            // dragToPlate false leaves the cut food on the board, so the two drags below can test
            // where it may be dropped.
            Chop(dragToPlate: false);
            // The arrow's position is sampled right after the last cut and again half a second
            // later; any change would mean the hint kept moving.
            Transform arrow = Find(ChopView + "/Chop/TipsLine_Img/TipsArrow_Img").transform;
            Vector3 stopped = arrow.localPosition;
            Do("wait 0.5");
            Assert.Equal(stopped, arrow.localPosition); // the hint arrow stops with the last cut
            // A drop on the back button is a miss: the food must stay on the board and the plate
            // must stay empty.
            Do("drag " + ChopView + "/Chop/Ingredients_Img " + ChopView + "/Btn_Back", "wait 1");
            Assert.True(Shown(ChopView + "/Chop/Ingredients_Img"));
            Assert.False(Shown(ChopView + "/Btn_Plate/Food_Img"));
            // Only a drop on the plate moves the food there, and the plate's Image then shows the
            // cut pieces.
            Do("drag " + ChopView + "/Chop/Ingredients_Img " + ChopView + "/Btn_Plate", "wait 1");
            Assert.Equal("item_apple_pieces", SpriteOf(ChopView + "/Btn_Plate/Food_Img"));
        }

        [Fact]
        public void GrateRubsTwelveShredsOntoThePlateAndMovesOnToBakingThenGratesASecondDish()
        {
            // Dish 17 is unlocked too, so the later Order(17) can find it in the menu once the
            // first dish is done.
            Cook(14, 17);
            string grater = ChopView + "/Grater";
            Do("drag " + grater + "/Img_GraterDropFood " + grater + "/Img_Grater 2", "wait 5");
            // Count checks every Image under the shred holder by sprite name, so one shred too
            // many fails just as one too few does.
            Assert.Equal(12, Count(grater + "/Img_GraterFoodChild", "item_cheese_shreds"));
            Do("drag " + grater + "/Img_GraterFoodChild " + ChopView + "/Btn_Plate", "wait 1");
            Assert.Equal("item_cheese_shreds", SpriteOf(ChopView + "/Btn_Plate/Food_Img"));
            // The back panel shown after the wait marks the end of this step. Its Back button
            // returns to the restaurant, where Order picks dish 17.
            Do("wait 10");
            Assert.True(Shown("Root/Mediu/UIBack_Panel(Clone)"));
            Do("click Root/Mediu/UIBack_Panel(Clone)/BG/Btn_Back", "wait 5");
            Order(17);
            Do("drag " + grater + "/Img_GraterDropFood " + grater + "/Img_Grater 2", "wait 5");
            // The second dish yields the same 12 shreds but with another sprite, so the grater
            // takes its food from the ordered dish.
            Assert.Equal(12, Count(grater + "/Img_GraterFoodChild", "item_carrot_grated"));
        }

        [Fact]
        public void PeelTakesTheCarrotAfterThePotatoAndMovesOnToBoiling()
        {
            Cook(6);
            string peel = ChopView + "/Peel";
            // The potato comes first, then the carrot; each pass ends by checking the sprite on
            // the plate.
            foreach (string peeled in new[] { "item_potato_peeled", "item_carrot_peeled" })
            {
                for (int i = 0; i < 4; i++)
                {
                    // There are four rubs per food. After the rubs at i = 0, 1 and 2 the guide
                    // finger is back under the peeler, and after the rub at i = 3 it is gone,
                    // hence the expectation i < 3.
                    Do("drag " + peel + "/Img_Peel/FoodItem " + peel + "/Img_Peel", "wait 1");
                    Assert.Equal(i < 3, Shown(peel + "/Img_Peel/Guide_Finger(Clone)")); // the food comes back under the peeler
                }
                // The 4-second wait lets the peeled food appear before it is plated. The 5 seconds
                // after plating let the next food come under the peeler.
                Do("wait 4", "drag " + peel + "/Img_PeelFoodChild " + ChopView + "/Btn_Plate", "wait 1");
                Assert.Equal(peeled, SpriteOf(ChopView + "/Btn_Plate/Food_Img"));
                Do("wait 5");
            }
            Do("wait 5");
            // The cook panel is the boiling step, opened once both peeled foods are plated.
            Assert.True(Shown("Root/Mediu/UICook_Panel(Clone)"));
        }

        [Fact]
        public void StirFryTakesTheEggTheFoodsTheSprinkleTheBowlAndTheSauceAtTheirValues()
        {
            Cook(5);
            // Dish 5 starts with a chop, and Chop plates the food before the stir-fry view opens.
            Chop();
            string pot = FryView + "/Pot_Img";
            // Btn_Switch is clicked first, before anything goes into the pot. The first relish and
            // the plate food follow, then two clicks on the egg, which give the two scrambled-egg
            // Images counted next.
            Do("wait 15", "click " + FryView + "/Btn_Switch", "wait 2",
               "drag " + FryView + "/RelishDish_Five(Clone)/Relish_Pos1 " + pot, "wait 14",
               "drag " + FryView + "/Plate_Img/FoodItem " + pot, "wait 2",
               "click " + FryView + "/Animation_ItemPos/Animation_Egg(Clone)", "wait 1",
               "click " + FryView + "/Animation_ItemPos/Animation_Egg(Clone)", "wait 2");
            Assert.Equal(2, Count(pot + "/FoodItem", "item_egg_scrambled"));
            // Each later round starts with a shovel drag on the pot. The peas counted next come
            // from the food type dragged in at the end of this round.
            Do("drag " + pot + "/Shovel " + pot + " 5", "wait 2",
               "drag " + FryView + "/Plate_Img/FoodItem " + pot, "wait 2",
               "drag " + FryView + "/FoodType_Four(Clone)/Img_Food " + pot, "wait 2");
            Assert.Equal(3, Count(pot + "/FoodItem", "item_peas"));
            // The two food types dropped in this round add the scallions counted below.
            Do("drag " + pot + "/Shovel " + pot + " 5", "wait 2",
               "drag " + FryView + "/FoodType_Three(Clone) " + pot, "wait 3",
               "drag " + FryView + "/FoodType_Seven(Clone) " + pot, "wait 6");
            Assert.Equal(2, Count(pot + "/FoodItem", "item_scallion"));
            Do("drag " + pot + "/Shovel " + pot + " 5", "wait 2",
               "drag " + FryView + "/RelishDish_Five(Clone)/Relish_Pos1 " + pot + " 1.5"); // tipped, not yet poured
            // While the jar is only tipped, the pouring effect shows in the pot.
            Assert.True(Shown(pot + "/EffectPos/effect_jianshui(Clone)"));
            // A longer drag of the same jar pours, adding the sauce drops.
            Do("drag " + FryView + "/RelishDish_Five(Clone)/Relish_Pos1 " + pot + " 4", "wait 4");
            Assert.Equal(2, Count(pot + "/FoodItem", "item_tomato_sauce_drops")); // the sauce poured from the jar
            // After a last shovel drag and a second switch click, the finished dish waits on the
            // restaurant's first plate under its menu picture.
            Do("drag " + pot + "/Shovel " + pot + " 5", "wait 1", "click " + FryView + "/Btn_Switch", "wait 10");
            Assert.Equal("menu_05", SpriteOf(Main + "/Buttom/Plate1"));
        }

        [Fact]
        public void HandStirTakesFourRelishesTheStarchTheEggAndTheHoneyThenMovesOnToBaking()
        {
            // Dish 17 starts with grating; its plated food reaches the hand-stir view after the
            // 12-second wait.
            Cook(17);
            string grater = ChopView + "/Grater", bowl = StirView + "/Bowl_Img", relish = StirView + "/RelishDish_Three(Clone)/Relish_Pos";
            Do("drag " + grater + "/Img_GraterDropFood " + grater + "/Img_Grater 2", "wait 5",
               "drag " + grater + "/Img_GraterFoodChild " + ChopView + "/Btn_Plate", "wait 12",
               "drag " + StirView + "/Plate_Img/PlateFood_Img " + bowl, "wait 3",
               "drag " + StirView + "/Plate_Img/PlateFood_Img " + bowl, "wait 3");
            // relish + i builds Relish_Pos1 to Relish_Pos3, so the three relishes of the first
            // page go in 7 seconds apart.
            for (int i = 1; i <= 3; i++) Do("drag " + relish + i + " " + bowl, "wait 7");
            Assert.Equal("item_cinnamon", SpriteOf(relish + "1")); // the fourth comes on the next page
            // The fourth relish now sits at Relish_Pos1, so the same path is dragged a fourth
            // time.
            Do("drag " + relish + "1 " + bowl, "wait 7",
               "drag " + StirView + "/FoodType_Four(Clone)/Img_Food " + bowl, "wait 2",
               "click " + StirView + "/Animation_ItemPos/Animation_Egg(Clone)", "wait 1",
               "click " + StirView + "/Animation_ItemPos/Animation_Egg(Clone)", "wait 2");
            // The two egg clicks start the stirred-egg animation inside the bowl.
            Assert.True(Shown(bowl + "/StirEggAnimation/StirEgg_Animation(Clone)"));
            Do("drag " + StirView + "/FoodType_Three(Clone) " + bowl, "wait 5");
            Assert.True(Count(bowl + "/FoodItem", "fengmi01") > 0); // honey over the food
            // The stir-tool drag finishes the step, and the back panel that follows marks the move
            // to baking.
            Do("drag " + StirView + "/StirTool_Img " + bowl + " 6", "wait 12");
            Assert.True(Shown("Root/Mediu/UIBack_Panel(Clone)"));
        }

        /// <summary>
        /// Counts the Images at path and below it whose sprite name equals sprite.
        /// GetComponentsInChildren includes the object at path itself, and Images with no sprite
        /// are skipped.
        /// </summary>
        private static int Count(string path, string sprite)
        {
            int count = 0;
            foreach (Image image in Find(path).GetComponentsInChildren<Image>())
                if (image.sprite != null && image.sprite.name == sprite) count++;
            return count;
        }
    }
}
