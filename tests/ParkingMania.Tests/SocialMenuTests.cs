using System.Linq;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Menu.MenuWindows;
using Ixrivan.Engine.Gui;
using ParkingMania.Platform;
using ParkingMania.SocialNetwork.Platforms;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The social window as the main menu's options open it.
    /// </summary>
    public class SocialMenuTests
    {
        private readonly MenuTouches _menus = new MenuTouches();

        private static SlicedButton _ShownButton(FbLoginButton loginButton)
        {
            return loginButton.Children.OfType<SlicedButton>().Single(button => button.IsVisible);
        }

        [Fact]
        public void FacebookLogInAndOutInTheSocialWindowSwapItsButtons()
        {
            _menus.OpenFromOptions("social");
            var social = MenuTouches.Find<SocialWindow>();
            var fbButton = MenuTouches.Find<FbLoginButton>(social);
            var login = _ShownButton(fbButton);

            _menus.Click(login);
            var fbLoginWindow = MenuTouches.Find<FbLoginWindow>();
            _menus.Click(MenuTouches.FindAll<SlicedButton>(fbLoginWindow)[0]);
            Assert.Null(fbLoginWindow.Parent);
            Assert.True(FbManager.Facebook.IsActiveSessionOpen);
            var logout = _ShownButton(fbButton);
            Assert.NotSame(login, logout);

            _menus.Click(logout);
            Assert.False(FbManager.Facebook.IsActiveSessionOpen);
            Assert.Same(login, _ShownButton(fbButton));
        }

        [Fact]
        public void GameCenterButtonOfTheSocialWindowSignsInFirst()
        {
            _menus.OpenFromOptions("social");
            var social = MenuTouches.Find<SocialWindow>();
            Assert.False(PlatformServices.GameCenter.IsAuthenticated);
            _menus.Click(MenuTouches.FindAll<SlicedButton>(MenuTouches.Find<Window>(social, row => row.Name == "GameCenter"))[0]);
            _menus.Frames(20);
            Assert.True(PlatformServices.GameCenter.IsAuthenticated);
        }
    }
}
