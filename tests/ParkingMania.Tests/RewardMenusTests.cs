using Ixrivan.Engine.Gui.Element;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services.GameContent;
using ParkingMania.States.MapMenu;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The menus of the rewards as the main menu's options open them.
    /// </summary>
    public class RewardMenusTests
    {
        private readonly MenuDriver _menus = new MenuDriver();

        [Fact]
        public void SignInRewardOfTheDayIsGivenOnceAndShown()
        {
            _menus.OpenFromOptions("sign_in_rewards");
            var menu = Assert.IsType<SignInRewardsMenuWindow>(_menus.Controller.CurrentMenu);
            var service = GCS.SignInRewardsService;
            var today = service.CurrentReward;
            Assert.Equal(RewardType.Money, today.Type);
            var coins = PMApplication.StoreData.Coins;

            _menus.Click(MenuDriver.Find<RewardButton>(menu, button => button.Reward == today));
            Assert.Equal(coins + today.Amount, PMApplication.StoreData.Coins);
            var given = MenuDriver.Find<RewardGivenWindow>();
            _menus.Click(MenuDriver.Find<SlicedButton>(given));
            Assert.Null(given.Parent);

            var tomorrow = service.CurrentReward;
            Assert.NotSame(today, tomorrow);
            _menus.Click(MenuDriver.Find<RewardButton>(menu, button => button.Reward == tomorrow));
            Assert.False(tomorrow.IsGiven);
            Assert.Null(MenuDriver.Find<RewardGivenWindow>());
        }
    }
}
