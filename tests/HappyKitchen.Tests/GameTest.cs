using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HappyKitchen.Tests
{
    /// <summary>Boots the game as the player does, on a fresh phone folder, and drives it with the player's commands.</summary>
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// Each test gets its own temporary phone folder, so values saved in one test never reach
        /// another. Dispose deletes it.
        /// </summary>
        protected readonly string Device = Path.Combine(Path.GetTempPath(), "happykitchen-test-" + Guid.NewGuid().ToString("N"));

        /// <summary>Boots the game; unless the test is about the first-run guide, the guide is already done (saved "Guide").</summary>
        protected GameTest(bool guideDone = true)
        {
            // The first boot creates the save for this folder. The guide value is then written,
            // and a second boot reads it at start.
            Player.Program.Boot(Device);
            // With the guide not done, this first boot is the one the test plays, and "Guide"
            // stays unsaved.
            if (!guideDone) return;
            PlayerPrefs.SetInt("Guide", 6);
            Restart();
        }

        /// <summary>Starts the game again on the same phone folder (what was saved stays).</summary>
        protected void Restart() => Player.Program.Boot(Device);

        protected static void Do(params string[] commands)
        {
            // Commands run one by one, in order. A "wait N" lets N seconds of game time pass
            // before the next command.
            foreach (string command in commands) Player.Program.Command(command);
        }

        protected static GameObject Find(string path) => Simulator.FindPath(path);

        /// <summary>
        /// A missing object counts as not shown, so asserting False also holds for a panel that was
        /// never created.
        /// </summary>
        protected static bool Shown(string path) => Find(path) is GameObject go && go.activeInHierarchy;

        /// <summary>The home page.</summary>
        protected const string Home = "Root/Home/UIHome_Panel(Clone)";
        /// <summary>The restaurant.</summary>
        protected const string Main = "Root/Mediu/UIMain_Panel(Clone)";
        /// <summary>The menu of dishes, and its pages (Menu).</summary>
        protected const string MenuPanel = "Root/Top/UIMenu_Panel(Clone)", Menu = MenuPanel + "/Bg";
        /// <summary>The message popup.</summary>
        protected const string Popup = "Root/PopUp/UITips_Popup_Panel(Clone)";
        /// <summary>The step overview, shown between the steps of a dish.</summary>
        protected const string Overview = "Root/Top/UIStepMove_Panel(Clone)";
        /// <summary>The chop view (also grating and peeling).</summary>
        protected const string ChopView = "Root/Mediu/ChopVegetables_Panel(Clone)/Blue_Bg";
        /// <summary>The hand-stir view.</summary>
        protected const string StirView = "Root/Mediu/UIManualStirring_Panel(Clone)/Green_Bg";

        /// <summary>Name of the picture an Image shows, null when none.</summary>
        protected static string SpriteOf(string path) => Find(path).GetComponent<Image>().sprite?.name;

        /// <summary>What a Text shows.</summary>
        protected static string TextOf(string path) => Find(path).GetComponent<Text>().text;

        /// <summary>A text id in the language the game runs in (the start takes it from the machine).</summary>
        protected static string Says(int id) => LanguageComponent.GetMultilingual(id);

        /// <summary>Waits out the home page and enters the restaurant.</summary>
        protected static void EnterRestaurant() => Do("wait 5", "click " + Home + "/AnimationBg/Btn_Enter", "wait 5");

        /// <summary>Path of the customer sitting (or walking) at seat 1-3, null when there is none.</summary>
        protected static string Customer(int seat)
        {
            Transform pos = Find(Main + "/Center/ClientPos" + seat).transform;
            // Inactive SkeletonGraphic children are skipped, so only a customer present now
            // counts. The first active one wins.
            for (int i = 0; i < pos.childCount; i++)
                if (pos.GetChild(i).name.StartsWith("SkeletonGraphic") && pos.GetChild(i).gameObject.activeSelf)
                    return Main + "/Center/ClientPos" + seat + "/" + pos.GetChild(i).name;
            return null;
        }

        /// <summary>Unlocks the dish (and <paramref name="unlockedToo"/>), enters the restaurant and orders it (Order).</summary>
        protected void Cook(int dish, params int[] unlockedToo)
        {
            // The saved list is comma-separated ids and always starts with 1. For example, Cook(5,
            // 7) saves "1,5,7". Restart makes the game read it.
            PlayerPrefs.SetString("UserUnLockFoodId", "1," + dish + string.Concat(Array.ConvertAll(unlockedToo, d => "," + d)));
            Restart();
            EnterRestaurant();
            Order(dish);
        }

        /// <summary>From the restaurant, picks the dish in the menu by its picture (turning pages) and waits for its first step.</summary>
        protected static void Order(int dish)
        {
            Do("click " + Main + "/Left/Menu_Btn", "wait 3");
            // At most four pages are searched, with three turns between them. The fourth turn is
            // never looked at, and then the test fails.
            for (int turn = 0; turn < 4; turn++)
            {
                foreach (Image img in Find(Menu + "/Center").GetComponentsInChildren<Image>())
                    if (img.name == "Food_Img" && img.sprite != null && img.sprite.name == $"menu_{dish:00}")
                    {
                        // The click path is page/item, from the picture's grandparent and parent,
                        // as in "Page1/FoodItem1". The wait covers the loading screen.
                        Do($"click {Menu}/Center/{img.transform.parent.parent.name}/{img.transform.parent.name}", "wait 12");
                        return;
                    }
                Do($"click {Menu}/Border/Btn_Right", "wait 2");
            }
            Assert.Fail($"dish not in the menu: menu_{dish:00}");
        }

        /// <summary>Cuts along the hint line as the counters ask (vertical cuts first), then drags the food onto the plate.</summary>
        protected static void Chop(bool dragToPlate = true)
        {
            string line = ChopView + "/Chop/TipsLine_Img";
            // While the row counter is not at "_0", swipes go down (0 100), then sideways (100 0).
            // The ten-swipe cap stops a hint line that never hides.
            for (int i = 0; i < 10 && Shown(line); i++)
                Do(SpriteOf(ChopView + "/Chop/Row_Icon/Num_Img").EndsWith("_0") ? "swipe " + line + " 100 0" : "swipe " + line + " 0 100", "wait 0.3");
            Assert.False(Shown(line));
            // Both counters must have run out, not just the line hidden.
            Assert.EndsWith("_0", SpriteOf(ChopView + "/Chop/Line_Icon/Num_Img"));
            Do("wait 3");
            if (dragToPlate) Do("drag " + ChopView + "/Chop/Ingredients_Img " + ChopView + "/Btn_Plate", "wait 1");
        }

        /// <summary>Rubs the food under the peeler four times, then drags the peeled food onto the plate.</summary>
        protected static void Peel()
        {
            for (int i = 0; i < 4; i++) Do("drag " + ChopView + "/Peel/Img_Peel/FoodItem " + ChopView + "/Peel/Img_Peel", "wait 1");
            Do("wait 4", "drag " + ChopView + "/Peel/Img_PeelFoodChild " + ChopView + "/Btn_Plate", "wait 1");
        }

        public void Dispose()
        {
            // The simulator is reset before the folder goes, so the next test starts from a fresh
            // scene.
            Simulator.Reset();
            if (Directory.Exists(Device)) Directory.Delete(Device, true);
        }
    }
}
