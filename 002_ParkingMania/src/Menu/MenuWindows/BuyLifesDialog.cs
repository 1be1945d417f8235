using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.Store;
using Microsoft.Xna.Framework;
using System;
using ParkingMania.Platforms.IoC;
using ParkingMania.Services.GameLogic;
using ParkingMania.Services.GameContent;
using ParkingMania.Platforms.Profile;
using ParkingMania.Services.Ad;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Dialog for buying lives, shown for one product id. It also has an ad button, whose visibility
  /// _CheckAdVisibility keeps up to date while the dialog is shown.
  /// </summary>
  public class BuyLifesDialog : Window, IGuiMenu, IBackKeyHandler
  {
    #region events
    public event Action<Window> YesClicked = delegate { };
    public event Action<Window> NoClicked = delegate { };
    #endregion //events

    #region fields
    private ProductId _id;
    private LocalPriceLabel _priceLabel;
    private SlicedButton _adsBtn;
    private SlicedButton _yesButton;
    private SlicedButton _backBtn;
    private SlicedImage _plate;
    #endregion //fields

    #region ctor
    public BuyLifesDialog(string name, string question, ProductId id)
      : base(name)
    {
    }
    #endregion //ctor

    #region methods
    private void _OnShown(Window window)
    {
    }

    private void _OnHidden(Window window)
    {
    }

    /// <summary>
    /// Rechecked when the dialog is shown.
    /// </summary>
    private void _CheckAdVisibility()
    {
    }

    protected void _YesButtonClicked(ButtonBase button)
    {
    }

    protected void _NoButtonClicked(ButtonBase button)
    {
    }
    #endregion //methods

    #region listeners
    private void _OnAdsButtonClicked(Window window)
    {
    }
    #endregion //listeners

    #region IGuiMenu implementation
    Window[][] IGuiMenu.GuiMenuItems
    {
      // The ad button is left out of navigation; only yes and back can be reached.
      get { return new Window[][] { new Window[] { _yesButton }, new Window[] { _backBtn } }; }
    }

    Window IGuiMenuBase.GuiMenuItem
    {
      get { return _yesButton; }
    }
    #endregion //IGuiMenu implementation
  }
}
