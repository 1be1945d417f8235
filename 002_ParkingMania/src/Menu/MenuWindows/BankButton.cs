using System;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services;
using ParkingMania.Services.Economy;

namespace ParkingMania.Menu.MenuWindows
{
    public class BankButton : SlicedButton, IDisposable
    {
        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            // Must be detached before the label is disposed, or a later money change would update
            // a disposed label.
            MoneyManagerService.Instance.MoneyChanged -= _OnMoneyChanged;
            _priceLabel.Dispose();
        }
        //========================================================================

        #endregion

        //========================================================================
        private void _OnMoneyChanged(int newTotalAmount, int delta)
        {
            // Redraws the whole balance, so the delta argument is ignored here.
            _priceLabel.UpdatePrice("" + newTotalAmount);
            // Re-pins the label to the left edge after its width may have changed with the new
            // amount's digit count.
            _priceLabel.LocalPositionX = -Width / 2f + ImageWidth / 2f;
        }
        //========================================================================
        private LocalPriceLabel _priceLabel;
    }
}
