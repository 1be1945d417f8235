using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.Store;
using Microsoft.Xna.Framework;
using System;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Confirmation dialog for buying a magnifier, showing a local price; it raises YesClicked or
  /// NoClicked.
  /// </summary>
  public class BuyMagGlassDialog : Window, IGuiMenu, IBackKeyHandler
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
    #endregion //fields

    public BuyMagGlassDialog()
      : base("Buy MagGlass")
    {
    }

    #region methods
    private void _OnShown(Window window)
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
}
