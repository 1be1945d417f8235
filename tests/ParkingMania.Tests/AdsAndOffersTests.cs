/*
 * Tests the ads and offers that the menus open, driving clicks through MenuDriver.
 * _OpenUnlockWindow goes from play to the unlock window of level 31, and _AdButton finds the ad
 * button by its localized label. The first two tests combine them; the third captures standard
 * error to see the page that the cross-promotion opens.
 */
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services.GameContent;
using ParkingMania.States;
using ParkingMania.States.MapMenu;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// Ads and offers as the game's menus open them: the level unlocked by the (stand-in) ad,
    /// the cross-promotion of the main menu.
    /// </summary>
    public class AdsAndOffersTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test drives its own MenuDriver.
        /// </summary>
        private readonly MenuDriver _menus = new MenuDriver();

        /// <summary>
        /// The cast throws unless the current controller is a SingleGameController, so read this
        /// only once a level has started.
        /// </summary>
        private SingleGameController Controller { get { return (SingleGameController)GE.ControllerService.Current; } }

        /// <summary>
        /// The level choice, and the unlock window of the first in-app pack's level.
        /// </summary>
        private UnlockLevelWindow _OpenUnlockWindow()
        {
            PMApplication.Preferences.IsFirstLaunchLOTD = false;
            _menus.Click(_menus.Button("play"));
            var levels = Assert.IsType<LevelsMenuWindow>(_menus.CurrentMenu);
            // ElementAt is zero-based, so index 30 is the 31st button: level 31, which the ad test
            // then expects as the played level, with its pack still locked.
            _menus.Click(levels.LevelButtons.ElementAt(30));
            return _menus.Find<UnlockLevelWindow>(w => true);
        }

        private SlicedButtonWithImage _AdButton()
        {
            var text = LocalizationService.GetText("watch_ad_to_open");
            // Matching on the localized text ties the lookup to the current language. The result
            // is null when no visible button carries that text, which the no-ads test asserts.
            return _menus.Find<SlicedButtonWithImage>(b => b.IsVisible && b.Label != null && b.Label.Text == text);
        }

        [Fact]
        public void ALockedLevelIsPlayedOnceItsAdIsWatched()
        {
            Assert.NotNull(_OpenUnlockWindow());
            _menus.Click(_AdButton());
            // Two frames pass so that the ad's result closes the window and starts the level
            // before the asserts run.
            _menus.Frames(2);

            Assert.Null(_menus.Find<UnlockLevelWindow>(w => true));
            Assert.Equal(31, Controller.LevelModel.LevelNum);
            // The ad opens the level for this play; the pack stays to be bought.
            Assert.Equal((int)LevelPackAvailableType.Locked, GCS.LevelPackService.GetPackByNum(31).AvailableType);
        }

        [Fact]
        public void NoAdIsOfferedOnceNoAdsIsBought()
        {
            PMApplication.StoreData.RemoveAdsBought = true;
            Assert.NotNull(_OpenUnlockWindow());
            Assert.Null(_AdButton());
        }

        [Fact]
        public void TheMainMenusCrossPromotionOpensThePromotedGamesPage()
        {
            var opened = new System.IO.StringWriter();
            var error = System.Console.Error;
            // The opened page shows only as a line written to standard error, so the test captures
            // that stream. The finally block puts the old writer back even if a click throws.
            System.Console.SetError(opened);
            try
            {
                _menus.Click(_menus.Find<PM3DButton>(b => true));
                Assert.NotNull(_menus.Find<ClosableModalWindow>(w => w.IsVisible && w.Name == "PM3DCrossPromoWindow"));
                _menus.Click(_menus.Button("get_it"));
            }
            finally
            {
                System.Console.SetError(error);
            }
            Assert.Contains("[open url] https://apps.example/parking-3d", opened.ToString());
            Assert.Null(_menus.Find<ClosableModalWindow>(w => w.Name == "PM3DCrossPromoWindow"));
            Assert.IsType<MainMenuWindow>(_menus.CurrentMenu);
        }
    }
}
