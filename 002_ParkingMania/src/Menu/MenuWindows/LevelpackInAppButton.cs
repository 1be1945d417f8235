using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Serializer;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    class LevelpackInAppButton : Button
    {
        /// <summary>
        /// A purchasable level-pack button; the price arrives later through UpdatePrice.
        /// </summary>
        public LevelpackInAppButton(LevelPackIAP lp)
        {
        }

        /// <summary>
        /// Called once the store returns the formatted price.
        /// </summary>
        public void UpdatePrice(string price)
        {
        }

        private PriceLabel _price;
    }
}
