using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ParkingMania.Services.Store;
using ParkingMania.Platforms.IoC;
using ParkingMania.Platforms.Store;
using ParkingMania.Platforms.Profile;
using Ixrivan.Engine.Gui;
using ParkingMania.Services.GameContent;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Menu.MenuWindows
{
  public class BankMenuWindow : MenuWindowWithSubstrate, IDisposable
  {
    List<BankCoinpackImage> _bankBuyButtons;
    BankButton _bankBtn;
    bool _isFree500k = false;
    /// <summary>
    /// Position of the pack that _isFree500k refers to in the list of buy buttons.
    /// </summary>
    const int FreePackIndex = 2;
    ScrollWindow _scroll;
    private BankCoinpackImage _ticketpackImage;
    private TicketButton _ticketButton;
    
    public void Dispose()
    {
    }

    public override void OnUnload()
    {
    }

    private void _OnShown(Window window)
    {
    }

    public override void OnUpdate(GameTime gameTime)
    {
    }

    private void _OnMoneyPackClicked(Window button)
    {
    }

    private void _ProductInfoReceived(ProductInfo info)
    {
    }

    private void _UpdatePrices()
    {
    }

    /// <summary>
    /// Returns null, so this menu offers no item navigation.
    /// </summary>
    public override Window[][] GuiMenuItems
    {
      get { return null; }
    }

    public override Window GuiMenuItem
    {
      get { return null; }
    }
  }
}
