/*
 * Drives the game's menus through MenuDriver, which starts them showing the main menu, and checks
 * how windows open and close by clicks and by the back key. xUnit makes a new class instance for
 * each test, so each test gets a fresh driver from the field initializer. Buttons are found by
 * their label text or by name. The 'more' button must be clicked first, because the other options
 * buttons such as 'social' and 'options' stay hidden until then.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Menu.MenuWindows;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The menus as the game starts them: the menu controller showing the main menu.
    /// </summary>
    public class MenuTests
    {
        private readonly MenuDriver _menus = new MenuDriver();

        /// <summary>
        /// Finds a sliced button by the exact text of its label. The null check skips buttons that
        /// have no label, so the predicate does not throw on them.
        /// </summary>
        private SlicedButtonWithImage _FindOptionsButton(string text)
        {
            return _menus.Find<SlicedButtonWithImage>(button => button.Label != null && button.Label.Text == text);
        }

        [Fact]
        public void SocialButtonOfTheOptionsShowsTheSocialWindowAndBackReturns()
        {
            // IsType checks that the start menu is the main menu and also returns it typed, so the
            // same instance can be compared after the back key later.
            var mainMenu = Assert.IsType<MainMenuWindow>(_menus.CurrentMenu);
            var socialButton = _FindOptionsButton("social");
            // The social button already exists before 'more' is clicked, but it stays hidden until
            // then.
            Assert.False(socialButton.IsVisible);

            _menus.Click(_FindOptionsButton("more"));
            Assert.True(socialButton.IsVisible);
            _menus.Click(socialButton);

            var socialWindow = _menus.Find<SocialWindow>(window => true);
            Assert.True(socialWindow.IsVisible);
            // The handler returns true when it consumed the key. Afterwards the social window must
            // be detached (its Parent is null) and the main menu must be current and visible
            // again.
            Assert.True(((IBackKeyHandler)socialWindow).OnBackKeyPressed());
            Assert.Null(socialWindow.Parent);
            Assert.Same(mainMenu, _menus.CurrentMenu);
            Assert.True(mainMenu.IsVisible);
        }

        [Fact]
        public void BackOnTheMainMenuOpensTheQuitDialogAndNoClosesIt()
        {
            var mainMenu = _menus.CurrentMenu;

            Assert.True(mainMenu.OnBackKeyPressed());
            var quitWindow = _menus.Find<QuitGameWindow>(window => true);
            Assert.True(quitWindow.IsVisible);
            Assert.Same(mainMenu, _menus.CurrentMenu);

            // This test clicks the item at row 1, column 0 of the dialog's menu items, and that
            // click must leave the dialog both detached and hidden.
            _menus.Click(((IGuiMenu)quitWindow).GuiMenuItems[1][0]);
            Assert.Null(quitWindow.Parent);
            Assert.False(quitWindow.IsVisible);
        }

        [Fact]
        public void SpecialOfferWindowClosedByBackRaisesWindowClosedOnce()
        {
            _menus.Click(_menus.Find<Button>(button => button.Name == "SpecialOffer"));
            var offer = _menus.Find<ClosableModalWindow>(window => window.Name == "SpecialOfferWindow");
            var closed = 0;
            offer.WindowClosed += window => closed++;

            // Back closes the offer, and an explicit Close follows it. The counter must still be
            // 1, so a second close of a window that is already detached must not raise
            // WindowClosed again.
            Assert.True(((IBackKeyHandler)offer).OnBackKeyPressed());
            offer.Close();

            Assert.Equal(1, closed);
            Assert.Null(offer.Parent);
        }

        [Fact]
        public void OptionsButtonShowsTheOptionsMenuInPlaceOfTheMainMenuAndItsBackButtonReturns()
        {
            var mainMenu = _menus.CurrentMenu;

            _menus.Click(_FindOptionsButton("more"));
            _menus.Click(_FindOptionsButton("options"));
            var options = _menus.CurrentMenu;
            Assert.Equal("OptionsMenuWindow", options.Name);
            Assert.False(mainMenu.IsVisible);
            Assert.True(options.IsVisible);

            // The options menu's back button is found as the sliced button whose grandparent is
            // the options window.
            _menus.Click(_menus.Find<SlicedButton>(button => button.Parent != null && button.Parent.Parent == options));
            Assert.Same(mainMenu, _menus.CurrentMenu);
            Assert.True(mainMenu.IsVisible);
            Assert.Null(options.Parent);
        }
    }
}
