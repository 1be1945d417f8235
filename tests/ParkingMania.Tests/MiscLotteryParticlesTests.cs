using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using ParkingMania.Menu.MenuWindows;
using Xunit;

namespace ParkingMania.Tests
{
    public class MiscLotteryParticlesTests
    {
        private readonly MenuTouches _menus = new MenuTouches();

        private static IEnumerable<RenderNode2D> _Nodes(RenderNode2D node)
        {
            return node.Children.SelectMany(_Nodes).Prepend(node);
        }

        private static bool _IsParticles(RenderNode2D node)
        {
            return node.Children.Count == 20 && node.Children.All(c => c is FrameSprite);
        }

        /// <summary>
        /// A reward revealed lets golden tickets fall over the lottery window until it closes.
        /// </summary>
        [Fact]
        public void RevealedRewardLetsGoldenTicketsFallUntilTheLotteryCloses()
        {
            var lottery = _menus.OpenLottery();
            var buy = MenuTouches.FindAll<SlicedButton>(lottery).Single(button => button.Parent.Name == "Buttons" && button.X > 0);
            _menus.Click(buy);
            Assert.DoesNotContain(_Nodes(lottery.RenderNode), _IsParticles);

            _menus.Scratch(MenuTouches.FindAll<Window>(lottery, window => window.Name == "ScratchImage")[0]);
            _menus.Frames(100);
            var particles = _Nodes(lottery.RenderNode).Single(_IsParticles);
            Assert.True(particles.IsVisible);
            var ys = particles.Children.Select(c => c.Position.Y).ToArray();
            _menus.Frames(30);
            Assert.All(particles.Children.Select(c => c.Position.Y).Zip(ys, (now, before) => now - before), fall => Assert.True(fall > 0));

            _menus.Click(MenuTouches.FindAll<SlicedButton>(lottery).Single(button => button.Parent.Name == "Buttons" && button.X == 0));
            Assert.Null(particles.Parent);
        }
    }
}
