using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Fonts;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Gui.Style;
using Ixrivan.Engine.Logging;
using Ixrivan.Engine.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using ParkingMania.Controls;
using ParkingMania.FB.Stats;
using ParkingMania.Services.MonkeyAnalytics;
using ParkingMania.Gui;
using ParkingMania.States.Game;
using ParkingMania.Utils;
using ParkingMania.Services.BackgroundTasks;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The statistics screen, which fills a scroll list with name and value rows.
    /// </summary>
    class StatsMenuWindow : MenuWindowWithSubstrate
    {
        private ScrollWindow _scroll;

        public override void OnUpdate(GameTime gameTime)
        {
        }

        public override void OnUnload()
        {
        }

        private void _OnShown(Window window)
        {
        }

        /// <summary>
        /// A running count of the rows added to the scroll.
        /// </summary>
        private int _count;

        private void _CreateStats()
        {
        }

        private float _ScrollNodeWidth
        {
            get
            {
                // Reads the width of the scroll content; _scroll must be created before this is
                // used.
                return _scroll.BackgroundScrollNode.Position.ScrollWidth;
            }
        }

        private void _AddEmptyValue()
        {
        }

        private void _AddStatsValue(string name, string value,
                                    bool withCoinImage = false)
        {
        }

        private void _AddStatsValueWithStamp(string name, string value)
        {
        }

        private SlicedButtonWithImage _shareButton;

        /// <summary>
        /// Declared async void, so its exceptions cannot be caught by the caller that raises the
        /// click.
        /// </summary>
        private async void _OnShareButtonClicked(Window window)
        {
        }

        public override Window[][] GuiMenuItems
        {
            get { return null; }
        }

        public override Window GuiMenuItem { get { return _workingArea; } }
    }
}
