using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Menu.MenuWindows;
using Ixrivan.Engine.Gui;
using ParkingMania.Platform;
using ParkingMania.Services.Facebook;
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

        /// <summary>
        /// Logged in from the main menu, the game syncs with Facebook, and the cloud beside the
        /// login button tells each step until it ends well.
        /// </summary>
        [Fact]
        public void LoggingInToFacebookSyncsAndTheCloudTellsHowItEnded()
        {
            var cloud = MenuTouches.Find<FbSyncIndicator>(_menus.CurrentMenu);
            var states = new List<FbSyncState>();
            var shown = new List<AtlasImage>();
            Action<FbSyncState> record = state =>
            {
                states.Add(state);
                shown.Add(MenuTouches.FindAll<Image>(cloud).Single().Picture);
            };
            FbManager.SyncStateChanged += record;
            _menus.Click(_menus.Button("fb_login"));
            _menus.Click(MenuTouches.FindAll<SlicedButton>(MenuTouches.Find<FbLoginWindow>())[0]);
            _menus.Frames(10);
            FbManager.SyncStateChanged -= record;

            Assert.Equal(new[] { FbSyncState.InProgressLogin, FbSyncState.InProgressCheck, FbSyncState.InProgressSync, FbSyncState.Ok }, states);
            var sync = GE.ImageManager["cloud_img_sync"];
            Assert.Equal(new[] { sync, sync, sync, GE.ImageManager["cloud_img_check"] }, shown);
        }

        /// <summary>
        /// The achievements and leaderboards buttons of the social window, each as wide as its
        /// text, lie side by side apart.
        /// </summary>
        [Fact]
        public void TheSocialWindowsGameCenterButtonsLieApart()
        {
            _menus.OpenFromOptions("social");
            var row = MenuTouches.Find<Window>(MenuTouches.Find<SocialWindow>(), w => w.Name == "GameCenter");
            var buttons = MenuTouches.FindAll<SlicedButton>(row);
            Assert.True(buttons[0].RenderNode.WorldBounds.MaxX < buttons[1].RenderNode.WorldBounds.MinX);
            Assert.True(buttons[1].RenderNode.WorldBounds.MaxX <= row.RenderNode.WorldBounds.MaxX);
        }

        /// <summary>
        /// The Game Center screen asked for opens once the sign-in it needs has succeeded (it
        /// closes at once on the desktop, and the game is no longer in its menu).
        /// </summary>
        [Fact]
        public void GameCenterButtonOfTheSocialWindowSignsInThenOpensItsScreen()
        {
            _menus.OpenFromOptions("social");
            var social = MenuTouches.Find<SocialWindow>();
            Assert.False(PlatformServices.GameCenter.IsAuthenticated);
            GamePage.Instance.IsInMenu = true;
            _menus.Click(MenuTouches.FindAll<SlicedButton>(MenuTouches.Find<Window>(social, row => row.Name == "GameCenter"))[0]);
            _menus.Frames(20);
            Assert.True(PlatformServices.GameCenter.IsAuthenticated);
            Assert.False(GamePage.Instance.IsInMenu);
        }
    }
}
