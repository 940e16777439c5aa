using Xunit;

namespace HappyKitchen.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void BootsToTheHomePageAndEntersTheRestaurant()
        {
            Do("wait 5");
            Assert.True(Shown("Root/Home/UIHome_Panel(Clone)"));
            Do("click Root/Home/UIHome_Panel(Clone)/AnimationBg/Btn_Enter", "wait 5");
            Assert.True(Shown("Root/Mediu/UIMain_Panel(Clone)"));
            Assert.False(Shown("Root/Home/UIHome_Panel(Clone)"));
        }
    }
}
