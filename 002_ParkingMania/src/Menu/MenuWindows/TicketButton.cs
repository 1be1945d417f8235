using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Logger;
using ParkingMania.Services;
using ParkingMania.Services.Economy;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// Shows the lottery ticket count and follows changes from the money service.
    /// </summary>
    public class TicketButton : SlicedButton, IDisposable
    {
        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            // Must be detached because the money service singleton would otherwise keep this
            // button alive.
            MoneyManagerService.Instance.TicketsChanged -= _OnTicketsNumChanged;
        }
        //========================================================================

        #endregion

        //========================================================================
        private void _OnTicketsNumChanged(int ticketsNum)
        {
        }
    }
}
