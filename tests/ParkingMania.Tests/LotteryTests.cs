/*
 * Drives the lottery window through MenuTouches as a player would, clicking buttons, scratching
 * areas and running frames. It then checks the tickets, the goods a reward pays, and the falling
 * ticket particles. The second test hides the lottery through a configuration value and checks the
 * car shop.
 */
using System.Collections.Generic;
using System.Linq;
using Fuse;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services.GameContent;
using ParkingMania.States.MapMenu;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The lottery as the car shop's ticket button opens it.
    /// </summary>
    public class LotteryTests
    {
        private readonly MenuTouches _menus = new MenuTouches();

        /// <summary>
        /// The goods the lottery's rewards give.
        /// </summary>
        private static int[] _Goods()
        {
            // The counts a reward can raise, in a fixed order, so a before copy and an after copy
            // can be subtracted item by item.
            return new[] { PMApplication.StoreData.MagGlasses, GCS.CarService.BoosterService.GetCount(BoosterType.General), PMApplication.StoreData.Lives };
        }

        private static SlicedButton _BuyButton(LotteryWindow lottery)
        {
            // The button under the window named Buttons with X above 0; Single fails the test
            // unless exactly one matches.
            return MenuTouches.FindAll<SlicedButton>(lottery).Single(button => button.Parent.Name == "Buttons" && button.X > 0);
        }

        private static IEnumerable<RenderNode2D> _Nodes(RenderNode2D node)
        {
            // The node followed by all its descendants, depth first.
            return node.Children.SelectMany(_Nodes).Prepend(node);
        }

        /// <summary>
        /// The golden tickets that fall over the window once a reward is revealed.
        /// </summary>
        private static bool _IsParticles(RenderNode2D node)
        {
            // Recognised as a node with exactly 20 children, all of them FrameSprite.
            return node.Children.Count == 20 && node.Children.All(c => c is FrameSprite);
        }

        [Fact]
        public void ScratchedTicketPaysOneRewardTheFirstFreeThenForTickets()
        {
            var lottery = _menus.OpenLottery();
            var goods = _Goods();
            _menus.Click(MenuTouches.Find<TicketButton>(lottery));
            var offer = MenuTouches.Find<Window>(window => window.Name == "WatchAdForTicketWindow");
            // Its first button closes the offer.
            _menus.Click(MenuTouches.FindAll<SlicedButton>(offer)[0]);
            Assert.Null(offer.Parent);

            // The first buy costs no ticket: tickets stay 0, the first-time flag clears, and three
            // scratch areas appear with no particles yet.
            _menus.Click(_BuyButton(lottery));
            Assert.Equal(0, PMApplication.StoreData.Tickets);
            Assert.False(PMApplication.Preferences.IsFirstTimeLottery);
            var areas = MenuTouches.FindAll<Window>(lottery, window => window.Name == "ScratchImage");
            Assert.Equal(3, areas.Count);
            Assert.DoesNotContain(_Nodes(lottery.RenderNode), _IsParticles);
            _menus.Scratch(areas[1]);
            _menus.Frames(60);
            // Per-good differences after 60 frames: exactly one good rose, and by 5 or 3.
            var won = _Goods().Zip(goods, (now, before) => now - before).ToArray();
            Assert.Equal(1, won.Count(n => n > 0));
            Assert.Contains(won.Sum(), new[] { 5, 3 });
            Assert.Single(MenuTouches.FindAll<RectangleColored>(lottery));
            // 40 frames more show the particles; 30 frames after that, every child's Y has grown.
            _menus.Frames(40);
            var particles = _Nodes(lottery.RenderNode).Single(_IsParticles);
            Assert.True(particles.IsVisible);
            var ys = particles.Children.Select(c => c.Position.Y).ToArray();
            _menus.Frames(30);
            Assert.All(particles.Children.Select(c => c.Position.Y).Zip(ys, (now, before) => now - before), fall => Assert.True(fall > 0));

            // With no tickets left, the buy opens NotEnoughTicketsWindow with a label naming
            // TicketPrice; its first button closes it.
            _menus.Click(_BuyButton(lottery));
            var notEnough = MenuTouches.Find<NotEnoughTicketsWindow>();
            Assert.Contains(MenuTouches.FindAll<Label>(notEnough), label => label.Text.Contains(LotteryWindow.TicketPrice.ToString()));
            _menus.Click(MenuTouches.FindAll<SlicedButton>(notEnough)[0]);

            // TicketPrice + 1 tickets leave 1 after a buy, so a buy costs TicketPrice. The old
            // scratch area is replaced, and the particles leave with it.
            PMApplication.StoreData.Tickets = LotteryWindow.TicketPrice + 1;
            _menus.Click(_BuyButton(lottery));
            Assert.Equal(1, PMApplication.StoreData.Tickets);
            Assert.DoesNotContain(areas[0], MenuTouches.FindAll<Window>(lottery, window => window.Name == "ScratchImage"));
            // The tickets fall until their lottery ticket goes.
            Assert.Null(particles.Parent);
        }

        /// <summary>
        /// Switched off by the game's configuration, the car shop shows no ticket button.
        /// </summary>
        [Fact]
        public void CarShopHasNoLotteryWhileTheConfigurationSwitchesItOff()
        {
            // Values is static, so the key is removed in finally.
            FuseGameConfiguration.Values["LOTTERY_IN_CAR_SHOP"] = "0";
            try
            {
                // Reaches the car shop through the multiplayer button and then the car image.
                _menus.Click(_menus.Button("multiplayer"));
                _menus.Click(MenuTouches.Find<SelectCarImage>());
                Assert.Equal("CarStoreMenuWindow", _menus.CurrentMenu.Name);
                Assert.Null(MenuTouches.Find<TicketButton>(_menus.CurrentMenu));
            }
            finally
            {
                FuseGameConfiguration.Values.Remove("LOTTERY_IN_CAR_SHOP");
            }
        }
    }
}
