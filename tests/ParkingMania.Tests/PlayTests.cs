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
        private readonly TestGame _testGame = new TestGame();
        private int _touchId = 1000;

        private SingleGameController Controller { get { return (SingleGameController)GE.ControllerService.Current; } }

        private static T _Find<T>(Window window, Func<T, bool> predicate) where T : Window
        {
            var found = window as T;
            if (found != null && predicate(found))
                return found;
            return window.Children.Select(child => _Find(child, predicate)).FirstOrDefault(child => child != null);
        }

        private static Vector2 _Point(Window window, float x, float y)
        {
            var bounds = window.RenderNode.WorldBounds;
            return new Vector2(bounds.MinX + bounds.Width * x, bounds.MinY + bounds.Height * y);
        }

        private void _Frames(int count)
        {
            for (int i = 0; i < count; i++)
                _testGame.Game.RunOneFrame();
        }

        /// <summary>
        /// Frames until done holds, at most the seconds of the game's time.
        /// </summary>
        private void _FramesUntil(Func<bool> done, float seconds)
        {
            for (int i = 0; i < seconds * 60 && !done(); i++)
                _testGame.Game.RunOneFrame();
            Assert.True(done());
        }

        private void _Click(Window window)
        {
            var centre = _Point(window, 0.5f, 0.5f);
            _touchId++;
            GE.UiSystem.InjectTouch(_touchId, TouchState.Pressed, centre);
            GE.UiSystem.InjectTouch(_touchId, TouchState.Released, centre);
            _Frames(20);
        }

        [Fact]
        public void ALevelChosenFromTheLevelChoiceIsDrivenIntoItsPlaceAndPays()
        {
            GCS.DailyTasksService.Tasks.Clear();
            int coins = PMApplication.StoreData.Coins;
            _Click(_Find<SlicedButton>(Controller.CurrentMenu, b => b.Size == new Vector2(640, 220)));
            var levels = Assert.IsType<LevelsMenuWindow>(Controller.CurrentMenu);
            // The first time, the help points at the level of the day; a touch takes it away.
            _Click(_Find<UIHelpWindow>(GE.UiSystem.CurrentRoot, w => true));
            _Click(levels.LevelButtons.OfType<LevelpackObjectiveButton>().First(b => b.Pack.Num == 1));

            var model = Controller.LevelModel;
            Assert.Equal(1, model.LevelNum);
            _Frames(160);
            _Click(_Find<TapToContinueWindow>(GE.UiSystem.CurrentRoot, w => true));
            _FramesUntil(() => model.State == LevelState.Active, 5);

            // The accelerator, pressed low, until the car is its rolling way (some 90) below its
            // place's middle (480); then it rolls in.
            var throttle = _Find<StandardThrottle>(GE.UiSystem.CurrentRoot, w => true);
            var accelerator = _Find<Image>(throttle, i => i.Picture == GE.ImageManager["controls/standard/acc"]);
            var car = model.CurrentCar;
            float start = car.Body.Position.Y;
            GE.UiSystem.InjectTouch(++_touchId, TouchState.Pressed, _Point(accelerator, 0.5f, 0.9f));
            _FramesUntil(() => car.Body.Position.Y < 570, 20);
            GE.UiSystem.InjectTouch(_touchId, TouchState.Released, _Point(accelerator, 0.5f, 0.9f));
            Assert.True(car.Body.Position.Y < start);

            _FramesUntil(() => model.State == LevelState.Finished, 5);
            Assert.Equal(LevelResult.Success, model.Result);
            Assert.Equal(0, model.CoinsLeftCount);
            Assert.True(model.IsObjectiveFinished(0));
            var complete = (LevelCompleteWindow)null;
            _FramesUntil(() => (complete = _Find<LevelCompleteWindow>(GE.UiSystem.CurrentRoot, w => true)) != null, 2);
            // 5 percent of the coins' 60 and 20 percent of the objective's 50, no fines.
            Assert.Equal(coins + 13, PMApplication.StoreData.Coins);
            var level = PMApplication.LevelsData[1];
            Assert.True(level.IsCompleted);
            Assert.Equal(3, level.Stars);
            Assert.True(level.IsMedal);

            _Click(((IGuiMenu)complete).GuiMenuItem);
            Assert.Null(Controller.LevelModel);
            Assert.Same(levels, Controller.CurrentMenu);
            Assert.True(levels.IsVisible);
        }
    }
}
