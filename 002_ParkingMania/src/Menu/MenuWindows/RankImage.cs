using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    internal class RankImage : Window
    {
        /// <summary>
        /// Content is built by _Init and refreshed from the current rank by Refresh.
        /// </summary>
        public RankImage()
            : base()
        {
        }

        /// <summary>
        /// Call after the rank changes; it is not redrawn by itself.
        /// </summary>
        public void Refresh()
        {
        }

        //================================================================================
        private void _Init()
        {
        }
        //================================================================================
    }
}
