/*
 * Plays speed races through the real menus against an opponent read from a replay file, which the
 * test writes into the replays folder first. _WriteOpponent must run before _ChooseSpeedRace,
 * because the opponent search looks for the file at ReplayPath(1) after the mode's button is
 * clicked. The constructor sets the coins to 1000, so the fee and the reward can be checked as
 * exact sums. Matchmaking, loading and finishing take several frames, so the tests step frames one
 * at a time within a limit.
 */
using System;
using System.IO;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.GameMpWindows;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Model;
using ParkingMania.Parts;
using ParkingMania.Services;
using ParkingMania.Services.Multiplayer;
using ParkingMania.Services.Replays;
using ParkingMania.States;
using ParkingMania.States.MapMenu;
using ParkingMania.Views.Multiplayer.MpMatchmaking;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// Multiplayer from the main menu's button: a mode's race against the opponent the server
    /// finds, won or lost, and paid.
    /// </summary>
    public class MultiplayerTests
    {
        private readonly MenuDriver _menus = new MenuDriver();

        public MultiplayerTests()
        {
            // Every coin sum below starts from this value. For example, a won race ends at 1000 -
            // EnterFee + RewardNum.
            PMApplication.StoreData.Coins = 1000;
        }

        /// <summary>
        /// LevelModel is null until the race has loaded, and it is null again after the player
        /// leaves the race.
        /// </summary>
        private SingleGameController Controller { get { return (SingleGameController)GE.ControllerService.Current; } }

        /// <summary>
        /// An opponent's replay of level 1, of the updates' length, where the server finds it.
        /// </summary>
        private static void _WriteOpponent(int length, ulong facebookId = 0)
        {
            // Adds one placement per update, each moved one unit further along x, so length is the
            // replay's duration in updates. A long replay is one the player beats, and a replay of
            // 2 updates ends almost at once.
            var replay = new Replay();
            replay.Init(MultiplayerMode.SpeedRace, 1, "default");
            replay.FacebookId = facebookId;
            for (int i = 0; i < length; i++)
                replay.Add(new Placement { Position = new Vector2(i, 0) });
            // The folder may not exist yet. CreateDirectory does nothing if it already exists.
            Directory.CreateDirectory(PmConstants.ReplaysFolder);
            using (var file = File.Create(SingleGameController.ReplayPath(1)))
                replay.Serialize(file);
        }

        private void _ChooseSpeedRace()
        {
            _menus.Click(_menus.Button("multiplayer"));
            Assert.Equal("MainMultiplayerWindow", _menus.CurrentMenu.Name);
            _menus.Click(_menus.Find<Button>(b => b.Name == "Play" + MultiplayerMode.SpeedRace.Name));
        }

        [Fact]
        public void TheMultiplayerButtonRacesTheOpponentFoundAndTheWinnerIsPaid()
        {
            _WriteOpponent(60 * 60);
            var stats = PMApplication.GameStats;
            int won = stats.MultiplayerMatchesWon;
            _ChooseSpeedRace();
            // Waits up to 300 frames for the opponent search and the level load.
            for (int i = 0; i < 300 && Controller.LevelModel == null; i++)
                _menus.Frames(1);
            Assert.Equal(1, Controller.LevelModel.LevelNum);
            // The entry fee is taken when the race starts, before any driving.
            Assert.Equal(1000 - MultiplayerMode.SpeedRace.EnterFee, PMApplication.StoreData.Coins);

            ReplayTests.DriveLevel1(_menus, 20 * 60);
            var model = Controller.LevelModel;
            for (int i = 0; i < 300 && model.State != LevelState.Finished; i++)
                _menus.Frames(1);
            Assert.Equal(LevelResult.Success, model.Result);
            // The 90 frames let the finish sequence reach the win window.
            _menus.Frames(90);
            Assert.NotNull(_menus.Find<LevelWinWindow>(w => true));
            Assert.Equal(1000 - MultiplayerMode.SpeedRace.EnterFee + MultiplayerMode.SpeedRace.RewardNum, PMApplication.StoreData.Coins);
            Assert.Equal(won + 1, stats.MultiplayerMatchesWon);
            // Playing a race clears the first-multiplayer-game flag.
            Assert.False(PMApplication.Preferences.IsFirstMultiplayerGame);

            _menus.Click(_menus.Button("exit"));
            Assert.Null(Controller.LevelModel);
            Assert.Equal("MainMultiplayerWindow", _menus.CurrentMenu.Name);
        }

        /// <summary>
        /// Slower than the opponent's replay is a loss: the fee is gone, no reward comes. The
        /// opponent, who drove as a Facebook user, is shown with the user's picture, downloaded
        /// from Facebook's graph.
        /// </summary>
        [Fact]
        public void ARaceParkedAfterTheOpponentIsLost()
        {
            // A replay of two updates with a non-zero FacebookId. The opponent finishes almost at
            // once, so a player who parks after it loses.
            _WriteOpponent(2, 4343);
            int lost = PMApplication.GameStats.MultiplayerMatchesLose;
            _ChooseSpeedRace();
            for (int i = 0; i < 300 && Controller.LevelModel == null; i++)
                _menus.Frames(1);
            ReplayTests.DriveLevel1(_menus, 5);
            // The level is ended by hand as a success. The match still counts as lost, because the
            // opponent's replay was shorter.
            Controller.LevelModel.Finish(LevelResult.Success);
            _menus.Frames(90);
            Assert.NotNull(_menus.Find<LevelWinWindow>(w => true));
            // The fee stays taken and no reward is added.
            Assert.Equal(1000 - MultiplayerMode.SpeedRace.EnterFee, PMApplication.StoreData.Coins);
            Assert.Equal(lost + 1, PMApplication.GameStats.MultiplayerMatchesLose);

            // The second info plate of the win window is the opponent's.
            var rival = MenuTouches.FindAll<RaceCompleteInfoPlate>(_menus.Find<LevelWinWindow>(w => true))[1];
            var placeholder = GE.ImageManager[AtlasDescriptor.FRIENDS_DEFAULT_PICTURE_NAME];
            // The avatar is picked from the plate's images by its width.
            Func<Image> avatar = () => rival.Children.OfType<Image>().Single(i => i.Width == 0.6f * 294.0f);
            // Polls for up to 120 frames until the picture is no longer the default placeholder,
            // because the download completes some frames later.
            for (int i = 0; i < 120 && avatar().Picture == placeholder; i++)
                _menus.Frames(1);
            Assert.NotSame(placeholder, avatar().Picture);
        }

        /// <summary>
        /// With no replay on the server nobody is found: no fee is paid and no race starts.
        /// </summary>
        [Fact]
        public void WithNoOpponentFoundNoRaceStarts()
        {
            // Deleting the whole folder leaves no replay for the opponent search to find.
            if (Directory.Exists(PmConstants.ReplaysFolder))
                Directory.Delete(PmConstants.ReplaysFolder, true);
            _ChooseSpeedRace();
            _menus.Frames(120);
            var match = _menus.Find<EnemyMatchWindow>(w => true);
            // The match window must show the localized text for no opponent.
            Assert.NotNull(MenuDriver.FindAny<Label>(match, label => label.Text == LocalizationService.GetText("mp_no_opponent")));
            Assert.Null(Controller.LevelModel);
            // The coins are untouched, because no fee is taken when no race starts.
            Assert.Equal(1000, PMApplication.StoreData.Coins);
        }
    
        /// <summary>
        /// The ticket button offers tickets, unless the ads are removed.
        /// </summary>
        [Fact]
        public void TheTicketButtonOffersTicketsUnlessTheAdsAreRemoved()
        {
            _menus.Click(_menus.Button("multiplayer"));
            var tickets = _menus.Find<TicketButton>(b => b.IsVisible);
            _menus.Click(tickets);
            var offer = _menus.Find<Window>(w => w.Name == "WatchAdForTicketWindow");
            Assert.NotNull(offer);
            // The back button is found by its shown text in the current language, not by its name.
            _menus.Click(MenuTouches.Find<SlicedButton>(offer, b => MenuDriver.ShownText(b) == LocalizationService.GetText("back")));
            Assert.Null(_menus.Find<Window>(w => w.Name == "WatchAdForTicketWindow"));

            // Once the ads are removed, the ticket button no longer opens the offer window.
            PMApplication.StoreData.RemoveAdsBought = true;
            _menus.Click(tickets);
            Assert.Null(_menus.Find<Window>(w => w.Name == "WatchAdForTicketWindow"));
        }

        /// <summary>
        /// A ticket won for an ad shows on the ticket button at once.
        /// </summary>
        [Fact]
        public void ATicketWonForAnAdShowsOnTheTicketButton()
        {
            _menus.Click(_menus.Button("multiplayer"));
            var tickets = _menus.Find<TicketButton>(b => b.IsVisible);
            int before = PMApplication.StoreData.Tickets;
            _menus.Click(tickets);
            _menus.Click(_menus.Button("watch_ad_ticket"));
            // Allows 150 frames for the ad to run and the ticket to be given.
            _menus.Frames(150);
            Assert.Equal(before + 1, PMApplication.StoreData.Tickets);
            // The button's single label must show the new count right away, as a string.
            Assert.Equal("" + (before + 1), tickets.Children.OfType<Label>().Single().Text);
        }
    }
}
