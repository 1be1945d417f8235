using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Atlases;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    internal class BankCoinpackImage : SlicedImage
    {
        private LocalPriceLabel _amountLabel;
        private SlicedButton _buyBtn;

        /// <summary>
        /// Starts with an empty delegate so raising the event needs no null check when nobody
        /// subscribed.
        /// </summary>
        public event Action<Window> BuyButtonClicked = delegate { };

        /// <summary>
        /// Only the amount is shown; the price argument is accepted but not displayed.
        /// </summary>
        public void UpdateData(string price, int moneypackAmount)
        {
            _amountLabel.UpdatePrice("" + moneypackAmount);
        }

        private void _OnBuyButtonClicked(Window window)
        {
        }
    }
    //================================================================================
}
