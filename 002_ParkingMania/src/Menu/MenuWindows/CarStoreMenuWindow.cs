using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.GameContent;
using ParkingMania.Menu.RoomManager;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Ixrivan.Engine.Gui.Element.SelectButtons;
using ParkingMania.Platforms.IoC;
using ParkingMania.Services.Ad;
using ParkingMania.Platforms.Profile.Lottery;
using ParkingMania.Windows.GameWindows;
using Ixrivan.Engine.Utilities;
using Ixrivan.Engine;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Car shop screen. It keeps flags for whether a car was bought, whether the shop is being left,
  /// and whether the bank was visited, so that the enter and leave logic can react.
  /// </summary>
  public class CarStoreMenuWindow : MenuWindowWithSubstrate
  {
    private ScrollWindow _scroll;
    private TicketButton _ticketButton;
    private bool _isSomethingBought;
    private bool _exitShop;
    private bool _wasInBank;
    private List<CarButton> _carButtons;
    private LotteryWindow _lottery;

    public override void OnUnload()
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnLeave()
    {
    }

    public override void OnUpdate(GameTime gameTime)
    {
    }

    private void _Shown(Window window)
    {
    }

    private void _Hidden(Window window)
    {
    }

    private void _OnCurrentCarChanged()
    {
    }

    /// <summary>
    /// Reads the lottery service each time; the value is not cached.
    /// </summary>
    private bool _IsLotteryVisible
    {
      get
      {
        return Locator.GetService<ILotteryService>().IsLotteryAvailableInCarShop;
      }
    }

    #region listeners

    private void _BackButtonClicked(Window window)
    {
    }

    private void _BankButtonClicked(Window window)
    {
    }

    private void _CreateScroll()
    {
    }

    /// <summary>
    /// Adds a car button only when the given car number is allowed, placed at x with the given
    /// alignment.
    /// </summary>
    private void _AddCarIfPossible(int carNum, Window parent, float x, 
      WindowHAlign hAlign)
    {
    }

    private void _OnBuyCarButtonClicked(Window window)
    {
    }

    private void _OnLotteryClosed(Window window)
    {
    }

    private void _PurchaseReceived(Services.Store.ProductId id)
    {
    }
    #endregion //listeners
    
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
