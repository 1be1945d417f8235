using System;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Model;
using ParkingMania.Services.Controls;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.States;
using ParkingMania.States.MapMenu;
using ParkingMania.Windows.GameWindows;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// Playing a level as the game runs it: chosen from the level choice, driven with the
    /// on-screen controls the mouse touches, finished and paid.
    /// </summary>
    public class PlayTests
    {
        private readonly MenuDriver _menus = new MenuDriver();
        private int _touchId = 1000;

        private SingleGameController Controller { get { return (SingleGameController)GE.ControllerService.Current; } }

        private static Vector2 _Point(Window window, float x, float y)
        {
            var bounds = window.RenderNode.WorldBounds;
            return new Vector2(bounds.MinX + bounds.Width * x, bounds.MinY + bounds.Height * y);
        }

        /// <summary>
        /// Frames until done holds, at most the seconds of the game's time.
        /// </summary>
        private void _FramesUntil(Func<bool> done, float seconds)
        {
            for (int i = 0; i < seconds * 60 && !done(); i++)
                _menus.Frames(1);
            Assert.True(done());
        }

        /// <summary>
        /// Level 1 started with the controls of the preferences, past its intro and counter.
        /// </summary>
        private CarInputController _StartWithControls(ControlsType controls, ThrottleType throttle)
        {
            PMApplication.Preferences.ControlType = controls;
            PMApplication.Preferences.ThrottleType = throttle;
            Controller.StartLevel(1, false);
            _menus.Find<TapToContinueWindow>(w => true).Close();
            _menus.Find<StartCounter>(w => true).ForceClose();
            _menus.Frames(2);
            return Controller.LevelModel.CarInputController;
        }

        private void _Drag(Window window, Vector2 from, Vector2 to)
        {
            GE.UiSystem.InjectTouch(++_touchId, TouchState.Pressed, _Point(window, from.X, from.Y));
            _menus.Frames(1);
            for (int i = 1; i <= 5; i++)
            {
                var at = Vector2.Lerp(from, to, i / 5f);
                GE.UiSystem.InjectTouch(_touchId, TouchState.Moved, _Point(window, at.X, at.Y));
                _menus.Frames(1);
            }
            _menus.Frames(30);
        }

        [Fact]
        public void TheChosenWheelsAndThrottlesTurnIntoTheCarsWheelAndThrottle()
        {
            var input = _StartWithControls(ControlsType.RotatingWheel, ThrottleType.Drag);
            var root = GE.UiSystem.CurrentRoot;
            // The rotating wheel turned clockwise from its top steers right.
            _Drag(MenuDriver.FindAny<Window>(root, w => w.Name == "RotatingWheel"), new Vector2(0.5f, 0.02f), new Vector2(0.98f, 0.5f));
            Assert.True(input.WheelAngle > 0.3f);
            // The drag throttle's pedal pushed up drives forward, pulled down reverses.
            var drag = MenuDriver.FindAny<DragThrottle>(root, w => true);
            _Drag(drag, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.05f));
            Assert.True(input.Throttle > 0.5f);
            GE.UiSystem.InjectTouch(_touchId, TouchState.Released, _Point(drag, 0.5f, 0.05f));
            _Drag(drag, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.95f));
            Assert.True(input.Throttle < -0.5f);

            GE.UiSystem.InjectTouch(_touchId, TouchState.Released, _Point(drag, 0.5f, 0.95f));
            _menus.Frames(1);
            Assert.Equal(0, input.Throttle);
            var levelModel = Controller.LevelModel;
            levelModel.Finish(LevelResult.Failure);
            _FramesUntil(() => _menus.Find<LevelCompleteWindow>(w => true) != null, 3);
            _menus.Find<LevelCompleteWindow>(w => true).Close();

            input = _StartWithControls(ControlsType.DraggingWheel, ThrottleType.Standard);
            root = GE.UiSystem.CurrentRoot;
            // The slider's knob dragged right steers right.
            _Drag(MenuDriver.FindAny<Window>(root, w => w.Name == "DragWheel"), new Vector2(0.5f, 0.5f), new Vector2(0.95f, 0.5f));
            Assert.True(input.WheelAngle > 0.5f);
            // With the gear box, the accelerator drives forward in drive and back in reverse.
            var standard = MenuDriver.FindAny<StandardThrottle>(root, w => true);
            var accelerator = MenuDriver.FindAny<Image>(standard, i => i.Picture == GE.ImageManager["controls/standard/acc"]);
            GE.UiSystem.InjectTouch(++_touchId, TouchState.Pressed, _Point(accelerator, 0.5f, 0.9f));
            _menus.Frames(2);
            Assert.True(input.Throttle > 0.5f);
            GE.UiSystem.InjectTouch(_touchId, TouchState.Released, _Point(accelerator, 0.5f, 0.9f));
            _menus.Click(MenuDriver.FindAny<GearBoxButton>(standard, w => true));
            GE.UiSystem.InjectTouch(++_touchId, TouchState.Pressed, _Point(accelerator, 0.5f, 0.9f));
            _menus.Frames(2);
            Assert.True(input.Throttle < -0.5f);
        }

        /// <summary>
        /// The magnifier shows the whole level for a glass the player has, and the car's part
        /// when pressed again; with no glass, one is bought with coins on yes.
        /// </summary>
        [Fact]
        public void TheMagnifierShowsTheWholeLevelForAGlassOwnedOrBought()
        {
            var store = PMApplication.StoreData;
            store.MagGlasses = 1;
            store.Coins = 250;
            _StartWithControls(ControlsType.RotatingWheel, ThrottleType.Standard);
            var camera = GameView.Instance.Scene.Camera;
            float carsPart = camera.LocalBounds.Height;
            var magnifier = _menus.Find<MagGlassButton>(w => true);
            // Level 1 is 1400 by 1000.
            Func<bool> isWholeLevel = () => camera.LocalBounds.Width >= 1400 && camera.LocalBounds.Height >= 1000;

            _menus.Click(magnifier);
            Assert.Equal(0, store.MagGlasses);
            Assert.True(isWholeLevel());
            _menus.Click(magnifier);
            Assert.Equal(carsPart, camera.LocalBounds.Height);

            _menus.Click(magnifier);
            Assert.True(Controller.LevelModel.IsPaused);
            _menus.Click(((IGuiMenu)_menus.Find<BuyMagGlassDialog>(w => true)).GuiMenuItem);
            Assert.Equal(150, store.Coins);
            Assert.False(Controller.LevelModel.IsPaused);
            Assert.True(isWholeLevel());
        }

        [Fact]
        public void WithFiveLevelsPassedPackSixOpensAndItsLevelLoads()
        {
            for (int i = 1; i <= 5; i++)
                PMApplication.LevelsData.AddOneLevel(new LevelData(i, 3, false, true));
            GCS.ObjectiveService.CheckObjectives();
            _menus.Click(MenuDriver.FindAny<SlicedButton>(Controller.CurrentMenu, b => b.Size == new Vector2(640, 220)));
            _menus.Click(_menus.Find<UIHelpWindow>(w => true));
            var levels = Assert.IsType<LevelsMenuWindow>(Controller.CurrentMenu);
            _menus.Click(levels.LevelButtons.OfType<LevelpackObjectiveButton>().Single(b => b.Pack.Num == 6));

            var model = Controller.LevelModel;
            Assert.Equal(6, model.LevelNum);
            Assert.Equal(3, model.CoinsTotalCount);
            Assert.Single(model.TrafficLights);
        }

        /// <summary>
        /// Level 1, played as the level of the day, is the fifth perfect level and the first
        /// done beside a hard one (level 31): their achievements are told by name and paid with
        /// the level's award, the day's bonus once; its stars bring a rank, told back on the
        /// level choice.
        /// </summary>
        [Fact]
        public void ALevelChosenFromTheLevelChoiceIsDrivenIntoItsPlaceAndPays()
        {
            GCS.DailyTasksService.Tasks.Clear();
            GCS.LevelOfTheDayService.CurrentLevelOfTheDay = 0;
            for (int i = 2; i <= 5; i++)
                PMApplication.LevelsData.AddOneLevel(new LevelData(i, 3, true, true));
            PMApplication.LevelsData.AddOneLevel(new LevelData(31, 1, false, true));
            int coins = PMApplication.StoreData.Coins;
            double distance = PMApplication.GameStats.TotalDistanceDriven;
            _menus.Click(MenuDriver.FindAny<SlicedButton>(Controller.CurrentMenu, b => b.Size == new Vector2(640, 220)));
            var levels = Assert.IsType<LevelsMenuWindow>(Controller.CurrentMenu);
            // The first time, the help points at the level of the day; a touch takes it away.
            _menus.Click(_menus.Find<UIHelpWindow>(w => true));
            var dayButton = MenuDriver.FindAny<SlicedButton>(levels, b => b.GetType().Name == "LevelOfTheDayButton");
            int dayBonus = int.Parse(MenuDriver.FindAny<Label>(dayButton, l => l.Text.StartsWith("+")).Text.Substring(1));
            Assert.True(dayBonus > 0);
            _menus.Click(dayButton);

            var model = Controller.LevelModel;
            Assert.Equal(1, model.LevelNum);
            _menus.Frames(160);
            _menus.Click(_menus.Find<TapToContinueWindow>(w => true));
            _FramesUntil(() => model.State == LevelState.Active, 5);

            // The accelerator, pressed low, until the car is its rolling way (some 90) below its
            // place's middle (480); then it rolls in.
            var throttle = _menus.Find<StandardThrottle>(w => true);
            var accelerator = MenuDriver.FindAny<Image>(throttle, i => i.Picture == GE.ImageManager["controls/standard/acc"]);
            var car = model.CurrentCar;
            float start = car.Body.Position.Y;
            GE.UiSystem.InjectTouch(++_touchId, TouchState.Pressed, _Point(accelerator, 0.5f, 0.9f));
            _FramesUntil(() => car.Body.Position.Y < 570, 20);
            GE.UiSystem.InjectTouch(_touchId, TouchState.Released, _Point(accelerator, 0.5f, 0.9f));
            Assert.True(car.Body.Position.Y < start);

            _FramesUntil(() => model.State == LevelState.Finished, 5);
            Assert.Equal(LevelResult.Success, model.Result);
            // At least the straight way from the start, up to the rounding of its steps.
            Assert.True(PMApplication.GameStats.TotalDistanceDriven - distance > start - car.Body.Position.Y - 1);
            Assert.Equal(0, model.CoinsLeftCount);
            Assert.True(model.IsObjectiveFinished(0));
            var complete = (LevelCompleteWindow)null;
            _FramesUntil(() => (complete = _menus.Find<LevelCompleteWindow>(w => true)) != null, 2);
            // 5 percent of the coins' 60 and 20 percent of the objective's 50, no fines, and
            // the achievements' 300 and 200, and the day's bonus its button showed, told too.
            Assert.Equal(coins + 513 + dayBonus, PMApplication.StoreData.Coins);
            Assert.NotNull(MenuDriver.FindAny<Label>(complete, l => l.Text == "Level of the day: " + dayBonus));
            // With the day's line, the total still shows whole above OK.
            Assert.True(MenuDriver.FindAny<Label>(complete, l => l.Text.StartsWith("Total: ")).Bottom < ((IGuiMenu)complete).GuiMenuItem.Y);
            Assert.True(GCS.LevelOfTheDayService.IsFinished);
            // Unlocked together, the achievements are told one after the other.
            Assert.NotNull(_menus.Find<Label>(l => l.Text == "Five perfect levels"));
            _FramesUntil(() => _menus.Find<Label>(l => l.Text == "Hard level") != null, 6);
            var level = PMApplication.LevelsData[1];
            Assert.True(level.IsCompleted);
            Assert.Equal(3, level.Stars);
            Assert.True(level.IsMedal);

            _menus.Click(((IGuiMenu)complete).GuiMenuItem);
            Assert.Null(Controller.LevelModel);
            Assert.Same(levels, Controller.CurrentMenu);
            Assert.True(levels.IsVisible);
            var rank = _menus.Find<InfoImage>(w => true);
            Assert.NotNull(MenuDriver.FindAny<Label>(rank, l => l.Text == "Careful Parker"));
            _menus.Click(MenuDriver.FindAny<SlicedButton>(rank, b => true));
            Assert.Null(_menus.Find<InfoImage>(w => true));
        }
    }
}
