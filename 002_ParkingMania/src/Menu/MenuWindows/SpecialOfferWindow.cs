using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Fonts;
using Ixrivan.Engine.Gui;
using ParkingMania.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Gui;
using Ixrivan.Engine.Gui.Element;
using System;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The special offer modal. Purchase requests are exposed through BuyButtonClicked.
    /// </summary>
    class SpecialOfferWindow : ClosableModalWindow, IGuiMenu, IBackKeyHandler
    {
        /// <summary>
        /// Starts as an empty delegate, so a click raises safely even when nothing is subscribed.
        /// </summary>
        public event Action BuyButtonClicked = delegate { };

        /// <summary>
        /// The price arrives as an already formatted string and is displayed as given.
        /// </summary>
        public void UpdatePrice(string str)
        {
        }

        private void _OnBackButtonClicked(ButtonBase button)
        {
        }

        private SlicedButton _buyBtn;

        private void _BuyButtonClicked(ButtonBase button)
        {
        }

        Window[][] IGuiMenu.GuiMenuItems
        {
            get { return null; }
        }

        Window IGuiMenuBase.GuiMenuItem { get { return null; } }
    }
}
