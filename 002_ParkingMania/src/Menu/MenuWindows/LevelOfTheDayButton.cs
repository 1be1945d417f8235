using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Serializer;
using Ixrivan.Engine.Util;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
    class LevelOfTheDayButton : SlicedButton
    {
        /// <summary>
        /// Rebuilds the contents in place, so the button can be reused when the daily level
        /// changes.
        /// </summary>
        public void Reconstruct(LevelPackLevelOfTheDay lp)
        {
        }
        /// <summary>
        /// The colours depend on the pack.
        /// </summary>
        private void _SetColors(LevelPackLevelOfTheDay lp)
        {
        }
        /// <summary>
        /// Badge, level number, bonus and price are all filled from the daily pack.
        /// </summary>
        Image _badge;
        Label _levelNum;
        Label _bonus;
        LocalPriceLabel _price;
    }
}
