/*
 * Builds levels in code as LevelContent, starts them through LevelModel with a FinesManager
 * attached, and checks what a level does with fines, collisions, coins, time, awards, daily tasks
 * and lives. Time advances in two ways: _Update calls the model's Update with fixed 1/60 s frames
 * whose total keeps growing in _time, and _Frames runs whole game frames until a condition holds.
 * Whatever _Start creates is kept in _disposables and disposed together when the test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fuse;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Model;
using ParkingMania.Model.LevelModels;
using ParkingMania.Parts;
using ParkingMania.Platform;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;
using ParkingMania.States;
using ParkingMania.States.Game;
using ParkingMania.States.MapMenu;
using ParkingMania.Windows.GameWindows;
using StoreKit;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The rules a level is played by: offences and their fines, crashes and lives, the time, the
    /// physics as the level uses it, the awards and the daily tasks of a completed level.
    /// </summary>
    public class LevelRulesTests : IDisposable
    {
        private static readonly TimeSpan FRAME = TimeSpan.FromSeconds(1 / 60.0);
        private readonly TestGame _testGame = new TestGame();
        private readonly List<IDisposable> _disposables = new List<IDisposable>();
        /// <summary>
        /// Running total of game time across every _Update call of one test, so each frame's total
        /// time keeps growing.
        /// </summary>
        private TimeSpan _time;

        private SingleGameController Controller { get { return (SingleGameController)GE.ControllerService.Current; } }

        public void Dispose()
        {
            foreach (var disposable in _disposables)
                disposable.Dispose();
        }

        /// <summary>
        /// Every entity gets Cost 100 and the Main layer; the coins below are worth 100 each, as
        /// the 200 collected from two coins shows.
        /// </summary>
        private static LevelEntity _Entity(LevelEntityType type, string name, string objectName, float x, float y, bool isPark = false, int animationType = 0)
        {
            var entity = new LevelEntity { Type = type, Name = name, ObjectName = objectName, Layer = LevelLayer.Main, IsPark = isPark, AnimationType = animationType, Cost = 100 };
            entity.ModelData.WorldLocation = new Vector2(x, y);
            return entity;
        }

        /// <summary>
        /// Corners run from x, y round to x + width, y + height. For example, 455, 100, 90, 140
        /// spans x 455 to 545 and y 100 to 240.
        /// </summary>
        private static PolygonEntity _Rectangle(string name, string type, float x, float y, float width, float height)
        {
            return new PolygonEntity
            {
                Name = name,
                Type = type,
                Vertices = new List<Vector2> { new Vector2(x, y), new Vector2(x + width, y), new Vector2(x + width, y + height), new Vector2(x, y + height) }
            };
        }

        /// <summary>
        /// A level of 2000 by 2000 whose car (a sedan: 48 by 96, top speed 100) stands at 500, 1000
        /// facing up, with its place far above.
        /// </summary>
        private static LevelContent _Content(int time = 60)
        {
            var content = new LevelContent { Bounds = new Rectangle(0, 0, 2000, 2000), Time = time };
            content.Entities.Add(_Entity(LevelEntityType.Car, "car1", "sedan", 500, 1000));
            // The park polygon carries the car's name, car1, and is centred on the car's x of 500.
            content.Polygons.Add(_Rectangle("car1", LevelModel.POLYGON_PARK, 455, 100, 90, 140));
            return content;
        }

        /// <summary>
        /// The level, started, with its fines counted.
        /// </summary>
        private LevelModel _Start(LevelContent content, int levelNum, out FinesManager fines)
        {
            var view = new GameView(GE.Game.GraphicsDevice);
            var model = new LevelModel(levelNum, content, view.Layers);
            fines = new FinesManager();
            fines.Init(model);
            _disposables.AddRange(new IDisposable[] { fines, model, view });
            model.Start();
            // One game frame runs before the state is checked, and a level that is not Active by
            // then fails the test here.
            _testGame.Game.RunOneFrame();
            Assert.Equal(LevelState.Active, model.State);
            return model;
        }

        private void _Update(LevelModel model, float seconds)
        {
            // Runs seconds * 60 frames, rounded up when that is not whole: 2 seconds gives 120
            // frames and 3.5 / 60 seconds gives 4.
            for (int i = 0; i < seconds * 60; i++)
            {
                _time += FRAME;
                model.Update(new GameTime(_time, FRAME));
            }
        }

        /// <summary>
        /// Stops as soon as done holds, after at most seconds * 60 frames, and fails the test if
        /// done still does not hold.
        /// </summary>
        private void _Frames(Func<bool> done, float seconds)
        {
            for (int i = 0; i < seconds * 60 && !done(); i++)
                _testGame.Game.RunOneFrame();
            Assert.True(done());
        }

        /// <summary>
        /// Searches depth first: it returns the window itself if it is a T, else the first match
        /// found among its children in order, else null.
        /// </summary>
        private static T _Find<T>(Window window) where T : Window
        {
            return window as T ?? window.Children.Select(_Find<T>).FirstOrDefault(child => child != null);
        }

        private static void _Drive(LevelModel model, float speed)
        {
            // Sets the body's velocity along its facing directly, without the controls; a negative
            // speed moves the car backwards.
            model.CurrentCar.Body.LinearVelocity = model.CurrentCar.Forward * speed;
        }

        [Fact]
        public void RedLightsAndCollisionsAreFinedFromTheSecondOfTheirCauseAndAGreenLightIsNot()
        {
            var content = _Content();
            // Stop lines lie across the car's way up at y 922, 892 and 862, each 16 high and
            // spanning x 400 to 600; only the two lights with animationType 1 lead to fines.
            content.Lights.Add(_Entity(LevelEntityType.Decor, "green", "traffic_light", 600, 930));
            content.Lights.Add(_Entity(LevelEntityType.Decor, "red1", "traffic_light", 600, 900, animationType: 1));
            content.Lights.Add(_Entity(LevelEntityType.Decor, "red2", "traffic_light", 600, 870, animationType: 1));
            content.Polygons.Add(_Rectangle("green", LevelModel.POLYGON_STOP_LINE, 400, 922, 200, 16));
            content.Polygons.Add(_Rectangle("red1", LevelModel.POLYGON_STOP_LINE, 400, 892, 200, 16));
            content.Polygons.Add(_Rectangle("red2", LevelModel.POLYGON_STOP_LINE, 400, 862, 200, 16));
            // A parked jeep at 500, 600 stands on the car's way, beyond the stop lines.
            content.Entities.Add(_Entity(LevelEntityType.Car, "parked", "jeep", 500, 600, isPark: true));
            FinesManager fines;
            var model = _Start(content, 99, out fines);
            var received = new List<FineCause>();
            fines.FineReceived += received.Add;

            _Drive(model, 45);
            _Update(model, 2);
            // Both red lines give a fine, but FineReceived is raised once for them. Two damage
            // fines later also raise it once, so in this test it comes once per cause.
            Assert.Equal(2, fines.FinesCount(FineCause.RedLight));
            Assert.Equal(new[] { FineCause.RedLight }, received);

            // Slower than half the car's top speed: a bump, not a crash; the car stops at the car.
            _Update(model, 6);
            Assert.Equal(1, fines.FinesCount(FineCause.CarDamage));
            Assert.Equal(LevelState.Active, model.State);
            // Compared to three decimal places.
            Assert.Equal(0, model.CurrentCar.Speed, 3);
            // Backing off for half a second leaves a gap, so driving on hits the jeep a second
            // time and adds a second fine.
            _Drive(model, -30);
            _Update(model, 0.5f);
            _Drive(model, 45);
            _Update(model, 2);
            Assert.Equal(2, fines.FinesCount(FineCause.CarDamage));
            Assert.Equal(new[] { FineCause.RedLight, FineCause.CarDamage }, received);
            // Hitting the parked car is fined as CarDamage, not as TrafficDamage.
            Assert.Equal(0, fines.FinesCount(FineCause.TrafficDamage));
        }

        [Fact]
        public void TheBoundsTheCarHitsAreToldOnceAndTheCoinsItPassesOverAreCollected()
        {
            var content = _Content();
            // A wall 40 high spans the level's width at y 760 to 800, with a coin at 500, 900
            // between it and the car.
            content.Polygons.Add(_Rectangle("wall", LevelModel.POLYGON_BOUNDS, 0, 760, 2000, 40));
            content.Entities.Add(_Entity(LevelEntityType.Bonus, "coin", "coin", 500, 900));
            FinesManager fines;
            var model = _Start(content, 99, out fines);
            int hits = 0;
            model.CarCollidedWithBounds += () => hits++;

            _Drive(model, 40);
            _Update(model, 2.5f);
            // 2.5 seconds at speed 40 carry the car over the coin; the next two seconds push it
            // against the wall.
            Assert.Equal(0, model.CoinsLeftCount);
            _Update(model, 2);
            // The car keeps touching the wall as it is driven on into it.
            _Drive(model, 40);
            _Update(model, 1);
            // Though the car is driven into the wall twice, the event is raised once.
            Assert.Equal(1, hits);
        }

        /// <summary>
        /// The double coins bought while a level is played pay the coins collected there once
        /// more.
        /// </summary>
        [Fact]
        public void DoubleCoinsBoughtDuringALevelPayItsCoinsAgain()
        {
            var content = _Content();
            content.Entities.Add(_Entity(LevelEntityType.Bonus, "coin", "coin", 500, 900));
            FinesManager fines;
            var model = _Start(content, 99, out fines);
            _Drive(model, 40);
            _Update(model, 2.5f);
            // The balance after the one coin, worth 100, is collected; buying double coins must
            // add that 100 once more.
            var coins = PMApplication.StoreData.Coins;

            // The next payment for the double coins product id is set to be paid, then requested
            // through the platform store, whose result arrives over the following game frames.
            AppStoreStandIn.PayNextPayment(ProductId.DoubleCoins.ToString());
            PlatformServices.Store.RequestPayment(ProductId.DoubleCoins.ToString());
            _Frames(() => PMApplication.StoreData.DoubleCoinsBought, 1);
            Assert.Equal(coins + 100, PMApplication.StoreData.Coins);
        }

        [Fact]
        public void TheLevelIsLostWhenItsTimeRunsOut()
        {
            FinesManager fines;
            // A 1 second limit: 54 frames leave the level Active, and 0.2 seconds more end it as a
            // failure not completed in time.
            var model = _Start(_Content(time: 1), 99, out fines);

            _Update(model, 0.9f);
            Assert.Equal(LevelState.Active, model.State);
            _Update(model, 0.2f);
            Assert.Equal(LevelState.Finished, model.State);
            Assert.Equal(LevelResult.Failure, model.Result);
            Assert.False(model.IsCompletedInTime);
        }

        [Fact]
        public void ACompletedLevelPaysItsCoinsObjectivesAndDaysSharesLessItsFinesOnce()
        {
            var content = _Content();
            // Two red lines, two coins, and one objective of Money 100 whose trigger completes
            // objective index 0 once coins are collected.
            content.LevelOfTheDayCoins = 200;
            content.Lights.Add(_Entity(LevelEntityType.Decor, "red1", "traffic_light", 600, 900, animationType: 1));
            content.Lights.Add(_Entity(LevelEntityType.Decor, "red2", "traffic_light", 600, 870, animationType: 1));
            content.Polygons.Add(_Rectangle("red1", LevelModel.POLYGON_STOP_LINE, 400, 892, 200, 16));
            content.Polygons.Add(_Rectangle("red2", LevelModel.POLYGON_STOP_LINE, 400, 862, 200, 16));
            content.Entities.Add(_Entity(LevelEntityType.Bonus, "coin1", "coin", 500, 850));
            content.Entities.Add(_Entity(LevelEntityType.Bonus, "coin2", "coin", 500, 800));
            content.Objectives.Add(new ObjectiveEntity { Text = "objective_all_coins", Money = 100 });
            content.AddTriggers(new[] { new TriggerEntity("coins", true)
            {
                Conditions = new List<TriggerConditionData> { new TriggerConditionData { Condition = "CoinsCollected" } },
                Actions = new List<TriggerActionData> { new TriggerActionData { Action = "CompleteObjective", ActionOp1 = "0" } }
            } });
            // Level 5's stored data is added first; the stars and medal checked after the award
            // are read from it.
            PMApplication.LevelsData.AddOneLevel(new LevelData(5, 3, true, true));
            FinesManager fines;
            var model = _Start(content, 5, out fines);
            _Drive(model, 45);
            _Update(model, 4);
            // The objective is checked only after a game frame has run after the drive.
            _testGame.Game.RunOneFrame();
            Assert.True(model.IsObjectiveFinished(0));
            model.Finish(LevelResult.Success);

            // Built with 2 stars and no first place.
            var info = new LevelCompleteInfo(model, fines, 2, false);
            Assert.Equal(200, info.CoinsCollected);
            Assert.Equal(10, info.AwardCoins);
            Assert.Equal(20, info.AwardObjectives);
            Assert.Equal(40, info.AwardLOTD);
            Assert.Equal(100, info.FineRedLight);
            Assert.Equal(20, info.FineTotal);
            // AwardTotal is 10 + 20 + 40 = 70; the fines' 20 come off when it is paid, so the
            // balance gains 50.
            Assert.Equal(70, info.AwardTotal);
            int coins = PMApplication.StoreData.Coins;
            info.GiveAward();
            // A second GiveAward pays nothing more.
            info.GiveAward();
            Assert.Equal(coins + 50, PMApplication.StoreData.Coins);
            Assert.Equal(20, PMApplication.GameStats.CoinsSpentOnFines);
            // The stored stars stay at 3, although this result gave 2.
            Assert.Equal(3, PMApplication.LevelsData[5].Stars);
            Assert.True(PMApplication.LevelsData[5].IsMedal);

            // A second level, lost: even with 200 level-of-the-day coins set after it ended, it
            // earns no level-of-the-day award. fines now refers to this level's manager, and both
            // managers are disposed at the end.
            var lost = _Start(_Content(), 4, out fines);
            lost.Finish(LevelResult.Failure);
            lost.LevelData.LevelOfTheDayCoins = 200;
            Assert.Equal(0, new LevelCompleteInfo(lost, fines, 1, false).AwardLOTD);
        }

        /// <summary>
        /// Traffic cars out of the way, driving or parked, go one every other frame.
        /// </summary>
        [Fact]
        public void TrafficCarsOutOfTheWayGoOneAtATimeParkedOnesToo()
        {
            var content = _Content();
            // Two traffic paths run from x 5000 to 7000, outside the level's 2000 by 2000 bounds:
            // the path with speed 120 lies at y 1120, and the one with no speed set lies at y
            // 1000.
            foreach (var path in new[] { new PathEntity { PathPolygonName = "moving", Speed = 120 }, new PathEntity { PathPolygonName = "parked" } })
            {
                path.Cartype = "traffic";
                content.Paths.Add(path);
                content.Polygons.Add(new PolygonEntity { Name = path.PathPolygonName, Type = "Path", Vertices = { new Vector2(5000, 1000 + path.Speed), new Vector2(7000, 1000 + path.Speed) } });
            }
            FinesManager fines;
            var model = _Start(content, 99, out fines);
            // Counts the bodies whose user data is a Bunch with a tag; there are 4 at the start.
            Func<int> traffic = () => model.Space.World.BodyList.Count(b => b.UserData is Ixrivan.Engine.Components.Bunch && ((Ixrivan.Engine.Components.Bunch)b.UserData).Tag != null);
            Assert.Equal(4, traffic());

            // 3.5 / 60 seconds is 4 frames and leaves 3 of them; 6 frames more leave none.
            _Update(model, 3.5f / 60);
            Assert.Equal(3, traffic());
            _Update(model, 5.5f / 60);
            Assert.Equal(0, traffic());
        }

        [Fact]
        public void WithFewerLevelsOpenThanTheLeastLevelOfTheDayTheLastOpenOneIsIt()
        {
            // Values is static, so the key is removed in finally to leave other tests unaffected.
            FuseGameConfiguration.Values["LOTD_MIN_LEVEL"] = "5";
            try
            {
                var levelOfTheDay = new LevelOfTheDayService();
                levelOfTheDay.NewDay();
                Assert.Equal(4, levelOfTheDay.CurrentLevelOfTheDay);
            }
            finally
            {
                FuseGameConfiguration.Values.Remove("LOTD_MIN_LEVEL");
            }
        }

        /// <summary>
        /// The medal of the stars and the medal flag the level complete info is given.
        /// </summary>
        private LevelCompleteInfo _Completed(int levelNum, LevelModelHandling handling, bool isInTime, LevelScoreMedalType medal)
        {
            // In time means a 60 second limit. Otherwise the limit is 1 second and 1.1 seconds are
            // run first, so the time has run out before the level is finished.
            var content = _Content(time: isInTime ? 60 : 1);
            content.Handling = handling;
            FinesManager fines;
            var model = _Start(content, levelNum, out fines);
            if (!isInTime)
                _Update(model, 1.1f);
            model.Finish(LevelResult.Success);
            // Silver gets 2 stars, bronze 1 and any other medal 3. First place is told by the
            // flag, and the medal type the info works out must match the one asked for.
            int stars = medal == LevelScoreMedalType.SILVER_MEDAL ? 2 : medal == LevelScoreMedalType.BRONZE_MEDAL ? 1 : 3;
            var info = new LevelCompleteInfo(model, fines, stars, medal == LevelScoreMedalType.FIRST_PLACE);
            Assert.Equal(medal, info.MedalType);
            return info;
        }

        [Fact]
        public void ACompletedLevelAdvancesTheDailyTasksOfItsLevelItsNumberItsMedalAndItsHandlingInTime()
        {
            var level = ContentServicesTests.TaskOf<DailyTaskCompleteLevel>();
            var number = ContentServicesTests.TaskOf<DailyTaskCompleteNumLevels>();
            var medal = ContentServicesTests.TaskOf<DailyTaskEarnMedal>();
            var handling = ContentServicesTests.TaskOf<DailyTaskCompleteLevelUsingHandling>();
            GCS.DailyTasksService.Tasks.Clear();
            GCS.DailyTasksService.Tasks.AddRange(new DailyTask[] { level, number, medal, handling });
            // A medal other than the task's target: silver, or gold when the target is silver.
            var otherMedal = medal.TargetMedalType == LevelScoreMedalType.SILVER_MEDAL ? LevelScoreMedalType.GOLD_MEDAL : LevelScoreMedalType.SILVER_MEDAL;

            // Level n % 5 + 1 never equals n for n from 1 up; for example, 3 gives 4 and 5 gives
            // 1. So only the count of completed levels advances.
            GCS.DailyTasksService.Visit(new DailyTasksVisitorLevelCompleted(_Completed(level.LevelNum % 5 + 1, LevelModelHandling.Normal, true, otherMedal)));
            Assert.Equal(0, level.Progress);
            Assert.Equal(1, number.Progress);
            Assert.Equal(0, medal.Progress);
            Assert.Equal(0, handling.Progress);

            // The best result counts for a lesser medal's task.
            GCS.DailyTasksService.Visit(new DailyTasksVisitorLevelCompleted(_Completed(level.LevelNum, handling.Handling, false, LevelScoreMedalType.FIRST_PLACE)));
            // Out of time, the handling task stays at 0 even though the task's handling was used.
            Assert.True(level.IsCompleted());
            Assert.Equal(1, medal.Progress);
            Assert.Equal(0, handling.Progress);

            // In time with the task's handling, the handling task advances; a different medal
            // leaves the medal task at 1.
            GCS.DailyTasksService.Visit(new DailyTasksVisitorLevelCompleted(_Completed(level.LevelNum, handling.Handling, true, otherMedal)));
            Assert.Equal(1, handling.Progress);
            Assert.Equal(1, medal.Progress);
        }

        /// <summary>
        /// With no life left, a crash offers lives: one bought with coins counts for the daily
        /// task and the achievement and goes on as a life does; none bought, the level is lost.
        /// </summary>
        [Fact]
        public void ACrashTakesALifeAndTheCarBackToItsStartThenOffersLivesAndEndsTheLevelWhenNoneIsBought()
        {
            // One life and 150 coins: the first crash spends the life, the second has to buy one,
            // and the third finds too few coins.
            PMApplication.StoreData.Lives = 1;
            PMApplication.StoreData.Coins = 150;
            var task = ContentServicesTests.TaskOf<DailyTaskBuyCarLives>();
            // Windows that earlier tests' games left shown still hear the coin-pack offers: an
            // offer accepted before the level tells how many payments they ask.
            int payments = 0;
            PlatformServices.Store.TransactionFailed += e => payments++;
            // Reflection calls EasyBuy's static RequestBuyClosestMoneyIap with 0 and 1. The 30
            // frames after it let the windows that earlier tests left answer, and othersPayments
            // keeps how many failed transactions they caused.
            typeof(CoinPackMoney).Assembly.GetType("ParkingMania.Services.Store.EasyBuy").GetMethod("RequestBuyClosestMoneyIap").Invoke(null, new object[] { 0, 1 });
            for (int i = 0; i < 30; i++)
                _testGame.Game.RunOneFrame();
            int othersPayments = payments;
            Controller.StartLevel(1, false);
            var model = Controller.LevelModel;
            // Single also checks that each start window is shown exactly once; closing both lets
            // the level become Active.
            GE.UiSystem.CurrentRoot.Children.OfType<TapToContinueWindow>().Single().Close();
            GE.UiSystem.CurrentRoot.Children.OfType<StartCounter>().Single().ForceClose();
            _Frames(() => model.State == LevelState.Active, 1);
            var start = model.CurrentCar.Body.Position;
            var throttle = _Find<ParkingMania.Services.Controls.StandardThrottle>(GE.UiSystem.CurrentRoot);
            // The accelerator is the throttle image drawn with controls/standard/acc. The touch
            // point is at its horizontal centre, 95% of its height down from MinY.
            var accelerator = throttle.Children.OfType<Ixrivan.Engine.Gui.Element.Image>().First(i => i.Picture == GE.ImageManager["controls/standard/acc"]);
            var bounds = accelerator.RenderNode.WorldBounds;
            var low = new Vector2((bounds.MinX + bounds.MaxX) / 2, bounds.MinY + bounds.Height * 0.95f);
            // Near full speed into the north wall, past the place, until the state.
            Action<Func<bool>> crash = done =>
            {
                // Each touch uses its own id: 1 for the throttle, and 2 and 3 for the dialog taps.
                GE.UiSystem.InjectTouch(1, Ixrivan.Engine.Services.Input.TouchState.Pressed, low);
                _Frames(() => model.State == LevelState.Crash, 12);
                GE.UiSystem.InjectTouch(1, Ixrivan.Engine.Services.Input.TouchState.Released, low);
                _Frames(done, 3);
            };

            // First crash: the life is spent, the level goes on, and the car is back at its start.
            crash(() => model.State == LevelState.Active);
            Assert.Equal(0, PMApplication.StoreData.Lives);
            Assert.Equal(start, model.CurrentCar.Body.Position);

            crash(() => _Find<BuyLifesDialog>(GE.UiSystem.CurrentRoot) != null);
            var buy = MenuDriver.Centre(((IGuiMenu)_Find<BuyLifesDialog>(GE.UiSystem.CurrentRoot)).GuiMenuItem);
            GE.UiSystem.InjectTouch(2, Ixrivan.Engine.Services.Input.TouchState.Pressed, buy);
            GE.UiSystem.InjectTouch(2, Ixrivan.Engine.Services.Input.TouchState.Released, buy);
            _Frames(() => model.State == LevelState.Active, 1);
            // The bought life cost all 150 coins and was spent at once, so lives stay at 0.
            Assert.Equal(0, PMApplication.StoreData.Coins);
            Assert.Equal(0, PMApplication.StoreData.Lives);
            Assert.True(task.IsCompleted());
            Assert.True(GCS.AchievementService.Achievements.Single(a => a.Id == "extra_life").IsUnlocked);
            Assert.Equal(start, model.CurrentCar.Body.Position);

            crash(() => _Find<BuyLifesDialog>(GE.UiSystem.CurrentRoot) != null);
            // Short of coins, the coin pack offered and accepted is asked for once.
            payments = 0;
            buy = MenuDriver.Centre(((IGuiMenu)_Find<BuyLifesDialog>(GE.UiSystem.CurrentRoot)).GuiMenuItem);
            GE.UiSystem.InjectTouch(3, Ixrivan.Engine.Services.Input.TouchState.Pressed, buy);
            GE.UiSystem.InjectTouch(3, Ixrivan.Engine.Services.Input.TouchState.Released, buy);
            _Frames(() => payments > othersPayments, 1);
            for (int i = 0; i < 30; i++)
                _testGame.Game.RunOneFrame();
            Assert.Equal(othersPayments + 1, payments);
            // Backing out of the dialog without buying ends the level as a failure, removes the
            // dialog and brings up the level complete window; level 1 stays not completed.
            _Find<BuyLifesDialog>(GE.UiSystem.CurrentRoot).OnBackKeyPressed();
            _Frames(() => model.State == LevelState.Finished, 1);
            Assert.Null(_Find<BuyLifesDialog>(GE.UiSystem.CurrentRoot));
            Assert.Equal(LevelResult.Failure, model.Result);
            _Frames(() => GE.UiSystem.CurrentRoot.Children.OfType<LevelCompleteWindow>().Any(), 3);
            Assert.False(PMApplication.LevelsData[1].IsCompleted);
        }
    }
}
