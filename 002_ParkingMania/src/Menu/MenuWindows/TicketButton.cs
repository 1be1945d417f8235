/*
 * Shows a golden ticket and the number of tickets in the bank as a button. It reads the count once
 * at construction and then follows MoneyManagerService.TicketsChanged, which passes the new total,
 * until Dispose unsubscribes.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Gui;
using ParkingMania.Services;
using ParkingMania.Services.Economy;
using ParkingMania.States.MapMenu;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    public class TicketButton : SlicedButton, IDisposable
    {
        private static readonly Vector2 SIZE = new Vector2(300, 140);
        private static readonly Vector2 TICKET_SIZE = new Vector2(100, 100);

        /// <summary>
        /// A ticket and the number of tickets in the bank.
        /// </summary>
        public TicketButton()
            : base(MenuPresets.SlicedButtonName, MenuPresets.TicketButtonNormalColor, MenuPresets.TicketButtonPressedColor, SIZE, MenuPresets.SlicedButtonOffset)
        {
            var ticket = new Image("golden_ticket_big.png");
            ticket.FixedSize = TICKET_SIZE;
            AddChild(ticket);
            ticket.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Left, WindowVAlign.Center);
            _ticketsLabel = new Label(MenuPresets.Font28, string.Empty);
            _ticketsLabel.NormalTextColor = Color.White;
            AddChild(_ticketsLabel);
            MoneyManagerService.Instance.TicketsChanged += _OnTicketsNumChanged;
            // Fills the label at once; later counts come from the event.
            _OnTicketsNumChanged(PMApplication.StoreData.Tickets);
        }

        private Label _ticketsLabel;

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            MoneyManagerService.Instance.TicketsChanged -= _OnTicketsNumChanged;
        }
        //========================================================================

        #endregion

        //========================================================================
        private void _OnTicketsNumChanged(int ticketsNum)
        {
            _ticketsLabel.Text = ticketsNum.ToString();
            // Placed again after each change, two offsets from the right edge, since the label's
            // width follows the number.
            _ticketsLabel.SetPosition(MenuPresets.SlicedButtonOffset * 2, 0, WindowHAlign.Right, WindowVAlign.Center);
        }
    }
}
