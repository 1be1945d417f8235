using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Gui;
using ParkingMania.Utils;
namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// A modal dialog that tells the player how many tickets, or other items, they lack for a
    /// purchase.
    /// </summary>
    public class NotEnoughTicketsWindow : ClosableModalWindow
    {
        private NotEnoughInfo _infoImage;
        public void Setup(int requiredTicketsNum, NotEnoughThingToBuyType type)
        {
        }
        private void _OnInfoImageClosed()
        {
        }
        /// <summary>
        /// The info panel shown inside the dialog. It receives the same count and type as the outer
        /// Setup.
        /// </summary>
        private class NotEnoughInfo : InfoImage
        {
            private Ixrivan.Engine.Gui.Element.Label _label;
            public void Setup(int requiredTicketsNum, NotEnoughThingToBuyType type)
        	{
            }
        }
    }
}
