/*
 * Boots the game, checks the home page shows, then clicks its enter button and expects the main
 * restaurant page to replace it.
 */
using Xunit;

namespace HappyKitchen.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void BootsToTheHomePageAndEntersTheRestaurant()
        {
            Do("wait 5");
            Assert.True(Shown(Home));
            Do("click " + Home + "/AnimationBg/Btn_Enter", "wait 5");
            Assert.True(Shown(Main));
            Assert.False(Shown(Home));
        }
    }
}
