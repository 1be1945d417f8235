/*
 * Opens the reward menus from the main menu's options through MenuTouches and clicks through them.
 * It checks the coins in PMApplication.StoreData, whether a RewardGivenWindow appears, and which
 * menu a daily task's Go button leads to. State such as completed levels, the saved rank or the
 * task list is set directly on the services before the menus are opened, so each menu shows
 * exactly that state. Menus are told apart by their type name where the type itself is not
 * referenced.
 */
using System;
using System.Linq;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services.Data;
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
        private readonly MenuTouches _menus = new MenuTouches();

        [Fact]
        public void SignInRewardOfTheDayIsGivenOnceAndShown()
        {
            _menus.OpenFromOptions("sign_in_rewards");
            // Opening from the options makes the sign-in rewards menu the controller's current
            // menu.
            var menu = Assert.IsType<SignInRewardsMenuWindow>(_menus.Controller.CurrentMenu);
            var service = GCS.SignInRewardsService;
            var today = service.CurrentReward;
            // The test relies on the first sign-in reward being money, so its effect shows in the
            // coins.
            Assert.Equal(RewardType.Money, today.Type);
            var coins = PMApplication.StoreData.Coins;

            // Clicking today's reward button pays its amount into the store data at once.
            _menus.Click(MenuTouches.Find<RewardButton>(menu, button => button.Reward == today));
            Assert.Equal(coins + today.Amount, PMApplication.StoreData.Coins);
            var given = MenuTouches.Find<RewardGivenWindow>();
            _menus.Click(MenuTouches.Find<SlicedButton>(given));
            // Clicking the given window's only button detaches it from the GUI tree, leaving
            // Parent null.
            Assert.Null(given.Parent);

            // Once today's reward is given, CurrentReward moves on to another reward object.
            var tomorrow = service.CurrentReward;
            Assert.NotSame(today, tomorrow);
            // Clicking a reward that is not yet due neither gives it nor shows a given window.
            _menus.Click(MenuTouches.Find<RewardButton>(menu, button => button.Reward == tomorrow));
            Assert.False(tomorrow.IsGiven);
            Assert.Null(MenuTouches.Find<RewardGivenWindow>());
        }

        [Fact]
        public void DailyTaskDoneInPlayGivesItsRewardAndItsRowShowsIt()
        {
            // TaskOf picks the service's task of the wanted type.
            var task = ContentServicesTests.TaskOf<DailyTaskCollectCoins>();
            var coins = PMApplication.StoreData.Coins;
            var collected = new DailyTasksVisitorCoinsCollected();
            // A coins visitor set up with exactly NumToComplete coins finishes the task, and its
            // reward is paid in play without opening any menu.
            collected.Setup(task.NumToComplete);
            GCS.DailyTasksService.Visit(collected);
            Assert.Equal(coins + task.Reward.Amount, PMApplication.StoreData.Coins);

            _menus.OpenFromOptions("daily_tasks");
            var menu = Assert.IsType<DailyTasksMenuWindow>(_menus.Controller.CurrentMenu);
            // Rows named "DailyTask" are expected one per task and in the service's order, so a
            // task's index in Tasks picks its row.
            var rows = MenuTouches.FindAll<Window>(menu, row => row.Name == "DailyTask");
            Assert.Equal(GCS.DailyTasksService.Tasks.Count, rows.Count);
            _menus.Click(rows[GCS.DailyTasksService.Tasks.IndexOf(task)].Children.OfType<SlicedButton>().Single());
            var given = MenuTouches.Find<RewardGivenWindow>();
            Assert.Equal("x" + task.Reward.Amount, MenuTouches.Find<RewardImage>(given).Children.OfType<Label>().Single().Text);
            // Clicking the done task's row shows the reward with its amount as "x" plus the
            // number, yet the coins stay where play left them, so the reward is not paid a second
            // time.
            Assert.Equal(coins + task.Reward.Amount, PMApplication.StoreData.Coins);
        }

        [Fact]
        public void OpenDailyTaskOfALevelStartsItThroughTheMainMenu()
        {
            // Levels 1 to 40 are entered as completed with three stars and the rank raised before
            // a complete-level task for level 30 or above is picked.
            for (int i = 1; i <= 40; i++)
                PMApplication.LevelsData.AddOneLevel(new LevelData(i, 3, false, true));
            PMApplication.Preferences.SavedRankType = RankType.RankType06MasterParker;
            var task = ContentServicesTests.TaskOf<DailyTaskCompleteLevel>(t => t.LevelNum >= 30);
            var mainMenu = Assert.IsType<MainMenuWindow>(_menus.Controller.CurrentMenu);
            var started = 0;
            // Records the level number the main menu is asked to start; it stays 0 if nothing
            // starts.
            mainMenu.StartGame += levelNum => started = levelNum;

            _menus.OpenFromOptions("daily_tasks");
            var menu = _menus.Controller.CurrentMenu;
            var row = MenuTouches.FindAll<Window>(menu, w => w.Name == "DailyTask")[GCS.DailyTasksService.Tasks.IndexOf(task)];
            _menus.Click(row.Children.OfType<SlicedButton>().Single());
            Assert.Equal(task.LevelNum, started);
        }

        [Fact]
        public void RankReachedInPlayShowsItsWindowBackOnTheMainMenu()
        {
            // Ten levels at three stars make 30 stars, and the next assert confirms rank index 2
            // is the highest rank reachable with them.
            for (int i = 1; i <= 10; i++)
                PMApplication.LevelsData.AddOneLevel(new LevelData(i, 3, false, true));
            var reached = GCS.RankService.Ranks[2];
            Assert.True(reached.Stars <= 30 && GCS.RankService.Ranks[3].Stars > 30);
            var mainMenu = _menus.Controller.CurrentMenu;

            _menus.OpenFromOptions("daily_tasks");
            // The rank window is not shown over the daily tasks menu, only after going back to the
            // main menu and letting 100 frames pass.
            Assert.Null(MenuTouches.Find<InfoImage>());
            _menus.Controller.CurrentMenu.OnBackKeyPressed();
            _menus.Frames(100);
            Assert.Same(mainMenu, _menus.Controller.CurrentMenu);
            var window = MenuTouches.Find<InfoImage>();
            Assert.Equal("RankAdvancedWindow", window.GetType().Name);
            Assert.Contains(MenuTouches.FindAll<Label>(window), label => label.Text == reached.Name);
            Assert.Equal(reached.Type, PMApplication.Preferences.SavedRankType);
            Assert.Contains(MenuTouches.FindAll<Label>(MenuTouches.Find<Window>(w => w.GetType().Name == "RankImage")), label => label.Text == reached.Name);

            // The window's first button closes it.
            _menus.Click(MenuTouches.FindAll<SlicedButton>(window)[0]);
            Assert.Null(MenuTouches.Find<InfoImage>());
        }

        /// <summary>
        /// An open task's row tells what it holds, and its Go leads where it is done: the level
        /// choice (at the level of the day for its task), the sticker shop or the car shop.
        /// </summary>
        [Theory]
        [InlineData(DailyTaskType.CollectCoins, "LevelsMenuWindow", "Collect 1 coins")]
        [InlineData(DailyTaskType.CompleteLOTD, "LevelsMenuWindow", "Complete the level of the day")]
        [InlineData(DailyTaskType.OpenBooster, "StickerShopMenuWindow", "Open 1 boosters")]
        [InlineData(DailyTaskType.ParkColor, "CarStoreMenuWindow", "Park 1 black cars")]
        public void OpenDailyTaskLeadsToItsMenu(DailyTaskType type, string place, string text)
        {
            // A single task of the given type, needing one unit and rewarding 10 coins, replaces
            // the whole list, so the one row found belongs to it.
            var task = DailyTask.Create(type);
            task.NumToComplete = 1;
            task.Reward = new RewardMoney(10);
            GCS.DailyTasksService.Tasks.Clear();
            GCS.DailyTasksService.Tasks.Add(task);
            _menus.OpenFromOptions("daily_tasks");
            var row = MenuTouches.Find<Window>(_menus.Controller.CurrentMenu, w => w.Name == "DailyTask");
            Assert.Contains(MenuTouches.FindAll<Label>(row), label => label.Text == text);
            _menus.Click(row.Children.OfType<SlicedButton>().Single());
            var menu = _menus.Controller.CurrentMenu;
            Assert.Equal(place, menu.GetType().Name);
            // In the levels menu, the menu item is the level-of-the-day button only when the task
            // is to complete the level of the day.
            if (menu is LevelsMenuWindow)
                Assert.Equal(type == DailyTaskType.CompleteLOTD, menu.GuiMenuItem.GetType().Name == "LevelOfTheDayButton");
        }
    }
}
