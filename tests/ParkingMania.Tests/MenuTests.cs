using System;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.States;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The menus as the game starts them: the menu controller showing the main menu.
    /// </summary>
    public class MenuTests
    {
        private readonly TestGame _testGame = new TestGame();
        private readonly SingleGameController _controller = (SingleGameController)GE.ControllerService.Current;
        private int _touchId;

        private static T _Find<T>(Window window, Func<T, bool> predicate) where T : Window
        {
            var found = window as T;
            if (found != null && predicate(found))
                return found;
            return window.Children.Select(child => _Find(child, predicate)).FirstOrDefault(child => child != null);
        }

        private static SlicedButtonWithImage _FindOptionsButton(string text)
        {
            return _Find<SlicedButtonWithImage>(GE.UiSystem.CurrentRoot, button => button.Label != null && button.Label.Text == text);
        }

        /// <summary>
        /// A touch pressed and released at the window's centre, then frames of the game enough
        /// for the menus' animations to end.
        /// </summary>
        private void _Click(Window window)
        {
            var bounds = window.RenderNode.WorldBounds;
            var centre = new Vector2((bounds.MinX + bounds.MaxX) / 2, (bounds.MinY + bounds.MaxY) / 2);
            _touchId++;
            GE.UiSystem.InjectTouch(_touchId, TouchState.Pressed, centre);
            GE.UiSystem.InjectTouch(_touchId, TouchState.Released, centre);
            for (var i = 0; i < 20; i++)
                _testGame.Game.RunOneFrame();
        }

        [Fact]
        public void SocialButtonOfTheOptionsShowsTheSocialWindowAndBackReturns()
        {
            var mainMenu = Assert.IsType<MainMenuWindow>(_controller.CurrentMenu);
            var socialButton = _FindOptionsButton("social");
            Assert.False(socialButton.IsVisible);

            _Click(_FindOptionsButton("more"));
            Assert.True(socialButton.IsVisible);
            _Click(socialButton);

            var socialWindow = _Find<SocialWindow>(GE.UiSystem.CurrentRoot, window => true);
            Assert.True(socialWindow.IsVisible);
            Assert.True(((IBackKeyHandler)socialWindow).OnBackKeyPressed());
            Assert.Null(socialWindow.Parent);
            Assert.Same(mainMenu, _controller.CurrentMenu);
            Assert.True(mainMenu.IsVisible);
        }

        [Fact]
        public void BackOnTheMainMenuOpensTheQuitDialogAndNoClosesIt()
        {
            var mainMenu = _controller.CurrentMenu;

            Assert.True(mainMenu.OnBackKeyPressed());
            var quitWindow = _Find<QuitGameWindow>(GE.UiSystem.CurrentRoot, window => true);
            Assert.True(quitWindow.IsVisible);
            Assert.Same(mainMenu, _controller.CurrentMenu);

            _Click(((IGuiMenu)quitWindow).GuiMenuItems[1][0]);
            Assert.Null(quitWindow.Parent);
            Assert.False(quitWindow.IsVisible);
        }

        [Fact]
        public void SpecialOfferWindowClosedByBackRaisesWindowClosedOnce()
        {
            _Click(_Find<Button>(GE.UiSystem.CurrentRoot, button => button.Name == "SpecialOffer"));
            var offer = _Find<ClosableModalWindow>(GE.UiSystem.CurrentRoot, window => window.Name == "SpecialOfferWindow");
            var closed = 0;
            offer.WindowClosed += window => closed++;

            Assert.True(((IBackKeyHandler)offer).OnBackKeyPressed());
            offer.Close();

            Assert.Equal(1, closed);
            Assert.Null(offer.Parent);
        }

        [Fact]
        public void OptionsButtonShowsTheOptionsMenuInPlaceOfTheMainMenuAndItsBackButtonReturns()
        {
            var mainMenu = _controller.CurrentMenu;

            _Click(_FindOptionsButton("more"));
            _Click(_FindOptionsButton("options"));
            var options = _controller.CurrentMenu;
            Assert.Equal("OptionsMenuWindow", options.Name);
            Assert.False(mainMenu.IsVisible);
            Assert.True(options.IsVisible);

            _Click(_Find<SlicedButton>(options, button => button.Parent != null && button.Parent.Parent == options));
            Assert.Same(mainMenu, _controller.CurrentMenu);
            Assert.True(mainMenu.IsVisible);
            Assert.Null(options.Parent);
        }
    }
}
