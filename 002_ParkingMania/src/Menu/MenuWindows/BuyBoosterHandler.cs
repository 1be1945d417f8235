using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;
using System;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Runs the booster purchase flow: a confirmation dialog, a not-enough-tickets window with a
  /// watch-ad option, and the booster opening window. BoosterBought is raised on success.
  /// </summary>
  public class BuyBoosterHandler : IDisposable
  {
    #region events
    public event Action<BoosterType> BoosterBought = delegate { };
    #endregion //events

    #region fields
    private BuyBoosterDialog _dialog;
    private NotEnoughTicketsWindow _infoWindow;
    private BoosterType _boosterToPurchase;
    private OpenBoosterWindow _openBoosterWindow;
    private BoosterType _boosterBought;
    private WatchAdForTicketHandler _watchAdHandler;
    private bool _isForStickerShop = false;
    #endregion //fields

    #region ctor
    /// <summary>
    /// The ticket button position is given to the windows this handler opens; the flag chooses
    /// between the sticker shop and the normal flow.
    /// </summary>
    public BuyBoosterHandler(bool isForStickerShop, Vector2 ticketButtonPos)
    {
    }
    #endregion //ctor

    #region methods
    public void Handle(BoosterType type)
    {
    }

    /// <summary>
    /// Subscribe and Unsubscribe must be called in pairs so that handlers are not attached twice.
    /// </summary>
    public void Subscribe()
    {
    }

    public void Unsubscribe()
    {
    }

    private void _OnBoosterBought(BoosterType type)
    {
    }

    private void _OnBoosterWindowClosed(Window window)
    {
    }

    /// <summary>
    /// Called with the number of tickets when the purchase can't be paid.
    /// </summary>
    private void _OnNotEnoughTickets(int ticketsNum)
    {
    }

    private void _OnInfoWindowClosed(Window window)
    {
    }

    private void _OnDialogYesClicked(Window window)
    {
    }

    private void _OnDialogNoClicked(Window window)
    {
    }

    public void Dispose()
    {
    }
    #endregion //methods

    #region private classes
    /// <summary>
    /// Confirmation dialog for one booster. Setup must be called with the booster type before it is
    /// shown.
    /// </summary>
    private class BuyBoosterDialog : Window, IGuiMenu, IBackKeyHandler
    {
      #region events
      public event Action<Window> YesClicked = delegate { };
      public event Action<Window> NoClicked = delegate { };
      #endregion //events

      #region fields
      private LocalPriceLabel _priceLabel;
      private SlicedButton _yesButton;
      private SlicedButton _noButton;
      private SlicedImage _plate;
      private Label _questionLabel;
      private bool _isForStickerShop;
      #endregion //fields

      #region ctor
      public BuyBoosterDialog(bool isForStickerShop)
        : base("Buy Booster Dialog")
      {
      }
      #endregion //ctor

      #region methods
      public void Setup(BoosterType type)
      {
      }

      protected void _YesButtonClicked(ButtonBase button)
      {
      }

      protected void _NoButtonClicked(ButtonBase button)
      {
      }
      #endregion //methods

      #region IGuiMenu implementation
      Window[][] IGuiMenu.GuiMenuItems
      {
        // Yes and no are separate navigation rows, with focus starting on yes.
        get { return new Window[][] { new Window[] { _yesButton }, new Window[] { _noButton } }; }
      }

      Window IGuiMenuBase.GuiMenuItem
      {
        get { return _yesButton; }
      }
      #endregion //IGuiMenu implementation
    }
    #endregion //private classes
  }
}
