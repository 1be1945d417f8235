/*
 * Tests the game content services reached through GCS: cars, sign-in rewards, the level of the
 * day, daily tasks, sticker boosters, achievements, ranks and level packs. Each test starts from
 * PMApplication.Init and fills progress with CompleteLevels or direct store values. It then calls
 * the service and checks both its events and the stored counts it changes. Several rules cross
 * services, so effects show in another service, such as a car unlocked by CheckObjectives or an
 * achievement unlocked by a booster purchase. TaskOf redraws daily tasks until the wanted kind
 * appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ParkingMania.Model.LevelModels;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The rules of the game content services, through GCS as the start code fills it.
    /// </summary>
    public class ContentServicesTests : TempSaveFolderTest
    {
        /// <summary>
        /// xUnit builds a new instance per test, so Init here gives every test fresh services and
        /// stores.
        /// </summary>
        public ContentServicesTests()
        {
            PMApplication.Init();
        }

        /// <summary>
        /// Adds a record for each level from 1 to num. Calls with a growing num repeat the earlier
        /// levels: CompleteLevels(9) followed by CompleteLevels(10) adds levels 1 to 9 twice, and
        /// the tests read the outcome as ten levels done.
        /// </summary>
        static void CompleteLevels(int num, int stars = 3)
        {
            for (int i = 1; i <= num; i++)
                PMApplication.LevelsData.AddOneLevel(new LevelData(i, stars, false, true));
        }

        [Fact]
        public void AfterAStartTheServicesHoldTheShippedContent()
        {
            // The run body does nothing and the stop condition is already true, so only the start
            // code fills the services before the counts are checked.
            RunningGame.Run(() => { }, () => true);
            Assert.Equal(6, GCS.CarService.CarsNum);
            Assert.Equal(1, GCS.CarService.CarsUnlockedNum);
            Assert.Equal("sedan", GCS.CarService.CurrentCar.Id);
            Assert.Equal(CarSubType.Offroad, GCS.CarService.GetCarById("jeep").Data.SubType);
            Assert.Equal(2, GCSContentLoader.CarsData["plane_trailer"].TrailerType);
            Assert.Equal("decor", GCSContentLoader.ObjectsData["cone"].Category);
            Assert.Equal(45, GCS.LevelPackService.Levels.Count());
            Assert.Equal(45, PMApplication.LevelsData.AllLevels.Count());
            Assert.Equal(18, GCS.RankService.Ranks.Count);
            Assert.Equal(RankType.RankType01ReservedParker, GCS.RankService.CurrentRank.Type);
            Assert.Equal(16, GCS.AchievementService.AchievementNum);
            Assert.Equal("pm.rank_5", GCS.AchievementService.Achievements.Single(a => a.Id == "rank_5").LeaderboardId);
            Assert.Equal(10, GCS.StickerBookService.BigStickers.Count);
            Assert.Equal(7, GCS.SignInRewardsService.Rewards.Count);
            Assert.Equal(3, GCS.DailyTasksService.Tasks.Select(t => t.Type).Distinct().Count());
            var lotd = GCS.LevelOfTheDayService.Pack;
            Assert.Equal((int)LevelPackAvailableType.Available, GCS.LevelPackService.GetPackByNum(lotd.Num).AvailableType);
            // The reward is a quarter of the pack's difficulty in integer math; for example,
            // difficulty 10 gives 10 × 25 / 100 = 2.
            Assert.Equal(GCS.LevelPackService.GetPackByNum(lotd.Num).Difficulty * 25 / 100, lotd.Reward);
        }

        [Fact]
        public void CarsAreBoughtWithCoinsUnlockedByObjectivesAndPurchasesAndChosen()
        {
            var cars = GCS.CarService;
            var unlocked = new List<string>();
            var unlockedByCar = new List<string>();
            int notEnough = 0, currentChanged = 0;
            cars.CarUnlocked += c => unlocked.Add(c.Id);
            cars.NotEnoughCoins += price => notEnough = price;
            cars.CurrentCarChanged += () => currentChanged++;
            var jeep = cars.GetCarById("jeep");
            jeep.Unlocked += c => unlockedByCar.Add(c.Id);

            // One coin short of the jeep's 2000, the purchase fails and NotEnoughCoins reports the
            // price. Choosing the still-locked jeep then changes nothing.
            PMApplication.StoreData.Coins = 1999;
            Assert.False(cars.BuyCar(jeep));
            Assert.Equal(2000, notEnough);
            Assert.True(jeep.Locked);
            cars.SetCurrentCarById("jeep");
            Assert.Equal(0, currentChanged);
            Assert.Equal("sedan", cars.CurrentCar.Id);

            PMApplication.StoreData.Coins = 2100;
            // 2100 - 2000 leaves 100. Buying the now-unlocked jeep again fails and raises no
            // second Unlocked event.
            Assert.True(cars.BuyCar(jeep));
            Assert.Equal(100, PMApplication.StoreData.Coins);
            Assert.False(cars.BuyCar(jeep));
            Assert.Equal(new[] { "jeep" }, unlockedByCar);
            cars.SetCurrentCarById("jeep");
            Assert.Equal(1, currentChanged);
            Assert.Equal("jeep", cars.CurrentCar.Id);

            // The golden car is not sold for coins; it opens through its product id.
            Assert.False(cars.BuyCar(cars.GetCarById("golden")));
            cars.UnlockCarByProductId(ProductId.GoldenCar);
            // Nine completed levels leave the bus locked, and ten unlock it through the objective
            // check, which raises CarUnlocked just as a purchase does.
            CompleteLevels(9);
            GCS.ObjectiveService.CheckObjectives();
            Assert.True(cars.GetCarById("bus").Locked);
            CompleteLevels(10);
            GCS.ObjectiveService.CheckObjectives();
            // A reward car counts in the stats as a collected reward. With the starting sedan,
            // five cars are now unlocked.
            new RewardCar(cars.GetCarById("sport")).Give();
            Assert.Equal(new[] { "jeep", "golden", "bus", "sport" }, unlocked);
            Assert.Equal(1, PMApplication.GameStats.TotalRewardCarsCollected);
            Assert.Equal(5, cars.CarsUnlockedNum);
        }

        [Fact]
        public void SignInRewardsAdvanceOneADayAndWrap()
        {
            var signIn = GCS.SignInRewardsService;
            int generated = 0;
            signIn.SignInRewardsGenerated += () => generated++;
            // Each pass moves to the next calendar day and takes that day's reward. It then checks
            // that a later hour of the same day does not reset it.
            var day = DateTime.Now.Date;
            var given = new List<RewardType>();
            for (int i = 0; i < 9; i++)
            {
                GCS.DailyTasksService.CheckNewDay(day.AddDays(i + 1));
                Assert.False(signIn.IsTodayRewardGiven);
                given.Add(signIn.CurrentReward.Type);
                signIn.GiveReward(signIn.CurrentReward);
                Assert.True(signIn.IsTodayRewardGiven);
                GCS.DailyTasksService.CheckNewDay(day.AddDays(i + 1).AddHours(5));
                Assert.True(signIn.IsTodayRewardGiven);
                // After the fourth reward the state is saved and reloaded. The service fetched
                // anew from GCS keeps the count of 4, and the handler is attached to it again.
                if (i == 3)
                {
                    PMApplication.Save("test");
                    PMApplication.Init();
                    signIn = GCS.SignInRewardsService;
                    signIn.SignInRewardsGenerated += () => generated++;
                    Assert.Equal(4, signIn.GivenRewardsNum);
                }
            }
            // Nine rewards over a seven-reward list wrap once: one new list is generated and 9 - 7
            // = 2 of its rewards are given.
            Assert.Equal(1, generated);
            Assert.Equal(2, signIn.GivenRewardsNum);
            Assert.Equal(new[] { RewardType.Money, RewardType.Ticket, RewardType.Money, RewardType.MagGlass, RewardType.GeneralBooster,
                                 RewardType.Life, RewardType.Money, RewardType.Money, RewardType.Ticket }, given);
            // The four Money rewards, on days 1, 3, 7 and 8, add up to 900 coins.
            Assert.Equal(100 + 200 + 500 + 100, PMApplication.StoreData.Coins);
            Assert.Equal(2, PMApplication.StoreData.Tickets);
            Assert.Equal(1, PMApplication.StoreData.MagGlasses);
            Assert.Equal(2, PMApplication.StoreData.Lives);
            Assert.Equal(1, GCS.CarService.BoosterService.GetCount(BoosterType.General));
        }

        [Fact]
        public void TheLevelOfTheDayPicksAnIncompletePackAndCountsItsBonusOnce()
        {
            // Ten completed levels leave incomplete packs to choose from. Over 20 new days, each
            // pick is an available, incomplete pack.
            CompleteLevels(10);
            var lotd = GCS.LevelOfTheDayService;
            for (int day = 1; day <= 20; day++)
            {
                GCS.DailyTasksService.CheckNewDay(DateTime.Now.Date.AddDays(day));
                Assert.False(lotd.IsFinished);
                // CurrentLevelOfTheDay is read as zero-based: the pack number is its value plus 1.
                var pack = GCS.LevelPackService.GetPackByNum(lotd.CurrentLevelOfTheDay + 1);
                Assert.False(pack.IsComplete);
                Assert.Equal((int)LevelPackAvailableType.Available, pack.AvailableType);
            }

            int reward = lotd.Reward;
            Assert.Equal(GCS.LevelPackService.GetPackByNum(lotd.CurrentLevelOfTheDay + 1).Difficulty * 25 / 100, reward);
            // Finishing twice counts the bonus once: the total stays at the 3 stars given, and one
            // level of the day is counted.
            lotd.Finish(3);
            lotd.Finish(3);
            Assert.True(lotd.Pack.IsFinished);
            Assert.Equal(3, PMApplication.GameStats.TotalLOTDBonus);
            Assert.Equal(1, lotd.LevelsFinishedNum);
            Assert.Equal(1, GCS.ObjectiveService.GetProgress(ObjectiveType.LevelOfTheDayPassed));
        }

        /// <summary>
        /// Draws new tasks until one of the type, that the condition takes, is among them.
        /// </summary>
        internal static T TaskOf<T>(Func<T, bool> condition = null) where T : DailyTask
        {
            // Gives up after 1000 draws with an InvalidOperationException naming the type, so a
            // kind that never appears fails the test instead of looping.
            for (int i = 0; i < 1000; i++)
            {
                // A null condition takes the first task of type T.
                var task = GCS.DailyTasksService.Tasks.OfType<T>().FirstOrDefault(t => condition == null || condition(t));
                if (task != null)
                    return task;
                GCS.DailyTasksService.Generate();
            }
            throw new InvalidOperationException("no " + typeof(T).Name);
        }

        [Fact]
        public void DailyTasksAdvanceByEachVisitorAndPayTheirReward()
        {
            var service = GCS.DailyTasksService;
            var completed = new List<DailyTask>();
            service.TaskCompleted += completed.Add;

            var coinsTask = TaskOf<DailyTaskCollectCoins>();
            var coins = new DailyTasksVisitorCoinsCollected();
            var progressed = new List<DailyTask>();
            coins.TaskProgressed += progressed.Add;
            // Each visit reports 200 coins. After one visit the task is not complete; after three,
            // its progress is held at 300 rather than 600, and completion pays the reward.
            coins.Setup(200);
            service.Visit(coins);
            Assert.Equal(new[] { coinsTask }, progressed);
            Assert.False(coinsTask.IsCompleted());
            service.Visit(coins);
            service.Visit(coins);
            Assert.True(coinsTask.IsCompleted());
            Assert.Equal(300, coinsTask.Progress);
            Assert.Equal(new[] { coinsTask }, completed);
            // The store's 100 coins come from the task's reward, paid once at completion.
            Assert.Equal(100, PMApplication.StoreData.Coins);
            Assert.Equal(1, PMApplication.GameStats.TotalDailyTasksCompleted);

            var livesTask = TaskOf<DailyTaskBuyCarLives>();
            var lives = new DailyTasksVisitorLivesBought();
            lives.Setup(1);
            service.Visit(lives);
            Assert.True(livesTask.IsRewardGiven);

            var parked = new DailyTasksVisitorCarParked();
            var color = TaskOf<DailyTaskParkColor>();
            // A car of no sub type a task of the day asks for, so only the color task moves.
            var otherSubType = service.Tasks.OfType<DailyTaskParkSubType>().Any(t => t.SubType == CarSubType.Bus) ? CarSubType.Truck : CarSubType.Bus;
            // The first car has the other of red and blue, so the color task must stay at 0; the
            // second car matches the task's color.
            parked.Setup(new CarData { CarColor = color.Color == CarColor.Red ? CarColor.Blue : CarColor.Red, SubType = otherSubType });
            service.Visit(parked);
            Assert.Equal(0, color.Progress);
            parked.Setup(new CarData { CarColor = color.Color, SubType = otherSubType });
            service.Visit(parked);
            Assert.Equal(1, color.Progress);

            var subType = TaskOf<DailyTaskParkSubType>();
            parked.Setup(new CarData { CarColor = CarColor.None, SubType = subType.SubType });
            service.Visit(parked);
            Assert.Equal(1, subType.Progress);

            var trailers = TaskOf<DailyTaskParkTrailers>();
            // A car with TrailerType 0 leaves the trailer task unchanged; trailer type 1 counts.
            parked.Setup(new CarData { TrailerType = 0 });
            service.Visit(parked);
            Assert.Equal(0, trailers.Progress);
            parked.Setup(new CarData { TrailerType = 1 });
            service.Visit(parked);
            Assert.Equal(1, trailers.Progress);

            var planeTrailer = TaskOf<DailyTaskParkPlaneTrailer>();
            Assert.Equal(2, planeTrailer.Trailer);
            // The car still has trailer type 1, which does not complete the task that asks for
            // trailer 2.
            service.Visit(parked);
            Assert.False(planeTrailer.IsCompleted());
            parked.Setup(new CarData { TrailerType = 2 });
            service.Visit(parked);
            Assert.True(planeTrailer.IsRewardGiven);

            var booster = TaskOf<DailyTaskOpenBooster>();
            // Five tickets pay for one General booster here, and opening it pays the booster
            // task's reward.
            PMApplication.StoreData.Tickets = 5;
            Assert.NotNull(GCS.StickerBookService.BuyBooster(BoosterType.General));
            Assert.True(booster.IsRewardGiven);

            var menu = new DailyTasksVisitorMenuInput();
            var opened = new List<string>();
            menu.OpenMenu += opened.Add;
            // Four tasks go to the menu visitor, two of them already completed, and exactly three
            // menu names must come back in this order.
            coinsTask.Accept(menu);
            booster.Accept(menu);
            color.Accept(menu);
            var fresh = DailyTask.Create(DailyTaskType.CollectCoins);
            fresh.NumToComplete = 10;
            fresh.Accept(menu);
            Assert.Equal(new[] { "Boosters", "Garage/BuyCars", "MapMenu" }, opened);
        }

        [Fact]
        public void BoostersCostTicketsGiveStickersAndCompleteBigStickers()
        {
            var book = GCS.StickerBookService;
            int notEnough = 0;
            var completedStickers = new List<BigSticker>();
            book.NotEnoughTickets += price => notEnough = price;
            book.BigStickerCompleted += completedStickers.Add;

            // Six tickets fall short of the truck booster's price of 7, so nothing is bought, the
            // price is reported and the tickets stay.
            PMApplication.StoreData.Tickets = 6;
            Assert.Null(book.BuyBooster(BoosterType.Truck));
            Assert.Equal(7, notEnough);
            Assert.Equal(6, PMApplication.StoreData.Tickets);

            var truck = book.BigStickers.Where(b => b.Type == StickerType.Truck).ToList();
            int opened = 0;
            // Buys truck boosters at 7 tickets each until every truck big sticker is opened,
            // failing once the purchase count reaches 100.
            while (!truck.All(b => b.IsOpened))
            {
                PMApplication.StoreData.Tickets = 7;
                var booster = book.BuyBooster(BoosterType.Truck);
                Assert.Equal(3, booster.Stickers.Count);
                Assert.All(booster.Stickers, s => Assert.True(s.Type == StickerType.Truck || s.Type == StickerType.Consumable));
                Assert.True(++opened < 100);
            }
            Assert.Equal(truck.OrderBy(b => b.ImageName), completedStickers.OrderBy(b => b.ImageName));
            // Only the six truck stickers are opened across the whole book, because truck boosters
            // hold only truck or consumable stickers.
            Assert.Equal(6, book.BigStickers.Sum(b => b.Stickers.Count(s => s.IsOpened)));
            Assert.Equal(opened, PMApplication.GameStats.TotalBoostersOpened);
            Assert.True(GCS.AchievementService.Achievements.Single(a => a.Id == "big_stickers_1").IsUnlocked);
            Assert.True(GCS.AchievementService.Achievements.Single(a => a.Id == "collection_1").IsUnlocked);

            PMApplication.StoreData.Tickets = 0;
            Assert.Null(book.BuyBooster(BoosterType.Health));
            // With no tickets the health booster cannot be bought, but a reward gives one that
            // OpenBooster opens for free. A second open finds none left and returns null.
            new RewardBooster(1, BoosterType.Health).Give();
            Assert.Equal(1, PMApplication.GameStats.TotalRewardBoostersCollected);
            int bank = PMApplication.StoreData.Coins + PMApplication.StoreData.Tickets + PMApplication.StoreData.MagGlasses + PMApplication.StoreData.Lives;
            var health = book.OpenBooster(BoosterType.Health);
            Assert.All(health.Stickers, s => Assert.IsType<StickerConsumable>(s));
            Assert.True(PMApplication.StoreData.Coins + PMApplication.StoreData.Tickets + PMApplication.StoreData.MagGlasses + PMApplication.StoreData.Lives > bank);
            Assert.Null(book.OpenBooster(BoosterType.Health));
        }

        [Fact]
        public void AchievementsUnlockAtTheirCountAndGiveTheirReward()
        {
            var achievements = GCS.AchievementService;
            var unlocked = new List<string>();
            achievements.AchievementUnlocked += a => unlocked.Add(a.Id);

            // levels_10 unlocks at exactly 10: a count of 9 falls short, and 11 does not unlock it
            // again. Its reward is the 2 tickets.
            achievements.CheckAchievement(AchievementType.LevelsCompleted, 9);
            Assert.Empty(unlocked);
            achievements.CheckAchievement(AchievementType.LevelsCompleted, 10);
            achievements.CheckAchievement(AchievementType.LevelsCompleted, 11);
            Assert.Equal(new[] { "levels_10" }, unlocked);
            Assert.Equal(2, PMApplication.StoreData.Tickets);

            // Money rewards add up toward money_5000: 4999 falls one short, one more coin reaches
            // it, and its reward is one General booster.
            new RewardMoney(4999).Give();
            Assert.Equal(1, unlocked.Count);
            new RewardMoney(1).Give();
            Assert.Equal(new[] { "levels_10", "money_5000" }, unlocked);
            Assert.Equal(1, GCS.CarService.BoosterService.GetCount(BoosterType.General));
            Assert.Equal(5000, achievements.GetRewardCount(RewardType.Money));
            Assert.Equal(2, achievements.AchievementsUnlockedNum);

            // The leaderboard id puts a pm. prefix before the achievement id, as with rank_5.
            achievements.UnlockAchievementByLeaderboardId("pm.night_5");
            Assert.Equal("night_5", unlocked.Last());
            achievements.LockAllAchievements();
            Assert.Equal(0, achievements.AchievementsUnlockedNum);
        }

        [Fact]
        public void RanksAdvanceWithTheStarsAndUnlockTheirObjectives()
        {
            var ranks = GCS.RankService;
            var advanced = new List<RankType>();
            ranks.RankAdvanced += r => advanced.Add(r.Type);

            // Three levels at three stars do not advance the rank. With a fourth level the rank
            // moves one step, and a repeated CheckRank raises no second event.
            CompleteLevels(3, 3);
            ranks.CheckRank();
            Assert.Empty(advanced);
            CompleteLevels(4, 3);
            ranks.CheckRank();
            ranks.CheckRank();
            Assert.Equal(new[] { RankType.RankType02CarefulParker }, advanced);
            Assert.Equal(RankType.RankType02CarefulParker, PMApplication.Preferences.SavedRankType);
            Assert.True(GCS.CarService.GetCarById("truck").Locked);

            // Ten levels at five stars move the rank up to rank 5. With it the truck is unlocked
            // and rank_5 is achieved.
            CompleteLevels(10, 5);
            ranks.CheckRank();
            Assert.Equal(RankType.RankType05UndergroundParker, advanced.Last());
            Assert.Equal("Underground Parker", ranks.CurrentRank.Name);
            Assert.False(GCS.CarService.GetCarById("truck").Locked);
            Assert.True(GCS.AchievementService.Achievements.Single(a => a.Id == "rank_5").IsUnlocked);
        }

        [Fact]
        public void LevelPacksOpenByTheirObjectivesOrTheirPurchase()
        {
            var packs = GCS.LevelPackService;
            var opened = new List<int>();
            packs.PackUnlocked += p => opened.Add(p.Num);
            // Five packs are open at the start. Five completed levels open pack 6 alone, and pack
            // 7 stays locked.
            Assert.Equal(5, packs.Levels.Count(p => p.AvailableType == (int)LevelPackAvailableType.Available));

            CompleteLevels(5);
            GCS.ObjectiveService.CheckObjectives();
            Assert.Equal(new[] { 6 }, opened);
            Assert.Equal((int)LevelPackAvailableType.Locked, packs.GetPackByNum(7).AvailableType);

            // The LevelPack1 purchase opens packs 31 to 35, and a repeated unlock raises nothing.
            // Pack 36 stays locked.
            packs.UnlockPackByProductId(ProductId.LevelPack1);
            packs.UnlockPackByProductId(ProductId.LevelPack1);
            Assert.Equal(new[] { 6, 31, 32, 33, 34, 35 }, opened);
            Assert.Equal((int)LevelPackAvailableType.Locked, packs.GetPackByNum(36).AvailableType);
        }
    }
}
