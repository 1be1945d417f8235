/*
 * A yes/no dialog for buying a magnifying glass with coins. The price is read from the game
 * configuration under the key that MagGlassHandler names, and it is shown on a price label on the
 * plate under the question. Yes and No only raise YesClicked and NoClicked, and back counts as No.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services;
using ParkingMania.Services.Store;
using Microsoft.Xna.Framework;
using System;

namespace ParkingMania.Menu.MenuWindows
{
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

    private static readonly Vector2 PLATE_SIZE = new Vector2(1100, 620);
    private static readonly Vector2 BUTTON_SIZE = new Vector2(400, 150);
    private const float BKG_ALPHA = 0.6f;
    #endregion //fields

    /// <summary>
    /// The question over the price of the magnifier in coins, and the yes and no buttons.
    /// </summary>
    public BuyMagGlassDialog()
      : base("Buy MagGlass")
    {
      // Read once at construction, so the label keeps this value for the dialog's lifetime.
      var price = GameConfigParam.GetInt(MagGlassHandler.PRICE_PARAM).internalVal;
      _plate = MenuDialogs.CreatePlate(this, PLATE_SIZE, BKG_ALPHA, "buy_mag_glass");
      _priceLabel = new LocalPriceLabel(MenuPresets.Font28, "" + price);
      _priceLabel.Color = MenuPresets.BankImageColor;
      _plate.AddChild(_priceLabel);
      _yesButton = MenuDialogs.CreateButton(_plate, "yes_capital", BUTTON_SIZE, WindowHAlign.Left);
      _yesButton.Clicked += _ => _YesButtonClicked(_yesButton);
      _noButton = MenuDialogs.CreateButton(_plate, "no", BUTTON_SIZE, WindowHAlign.Right);
      _noButton.Clicked += _ => _NoButtonClicked(_noButton);
      Shown += _OnShown;
    }

    #region methods
    private void _OnShown(Window window)
    {
      // The label is centred again within the plate each time the dialog is shown.
      _priceLabel.PlaceInCenterOfParent();
    }

    protected void _YesButtonClicked(ButtonBase button)
    {
      YesClicked(this);
    }

    protected void _NoButtonClicked(ButtonBase button)
    {
      NoClicked(this);
    }

    /// <summary>
    /// Back answers no.
    /// </summary>
    public bool OnBackKeyPressed()
    {
      _NoButtonClicked(_noButton);
      return true;
    }
    #endregion //methods

    #region IGuiMenu implementation
    /// <summary>
    /// Yes, then No; Yes is the default item.
    /// </summary>
    Window[][] IGuiMenu.GuiMenuItems
    {
      get { return new Window[][] { new Window[] { _yesButton }, new Window[] { _noButton } }; }
    }

    Window IGuiMenuBase.GuiMenuItem
    {
      get { return _yesButton; }
    }
    #endregion //IGuiMenu implementation
  }
}
