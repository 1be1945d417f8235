/*
 * A confirmation dialog for buying the golden car. MenuDialogs builds the darkened backdrop and a
 * plate titled by "buy_golden_car", the car image sits in the plate's centre, and the buy and
 * cancel buttons sit at its lower left and right. The dialog only raises BuyButtonClicked or
 * CancelButtonClicked with itself, and its owner decides what follows.
 */
using System;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Menu.MenuWindows
{
  public class BuyGoldenCarWindow : Window, IGuiMenu, IBackKeyHandler
  {
    public event Action<BuyGoldenCarWindow> BuyButtonClicked = delegate { };
    public event Action<BuyGoldenCarWindow> CancelButtonClicked = delegate { };

    private SlicedButton _cancelBtn;
    private SlicedButton _buyBtn;

    /// <summary>
    /// The plate is 720 high, taller than the 620 of the other yes/no plates here, which leaves
    /// room for the car image.
    /// </summary>
    private static readonly Vector2 PLATE_SIZE = new Vector2(1100, 720);
    private static readonly Vector2 BUTTON_SIZE = new Vector2(400, 150);
    private const float BKG_ALPHA = 0.6f;

    /// <summary>
    /// Over the darkened menu, the golden car and its question on a plate, with the buy and
    /// the cancel buttons.
    /// </summary>
    public BuyGoldenCarWindow()
      : base("Buy Golden Car dlg")
    {
      var plate = MenuDialogs.CreatePlate(this, PLATE_SIZE, BKG_ALPHA, "buy_golden_car");
      var car = new Image("ui/car_golden.png");
      plate.AddChild(car);
      car.PlaceInCenterOfParent();
      _buyBtn = MenuDialogs.CreateButton(plate, "buy", BUTTON_SIZE, WindowHAlign.Left);
      _buyBtn.Clicked += _BuyButtonClicked;
      _cancelBtn = MenuDialogs.CreateButton(plate, "cancel", BUTTON_SIZE, WindowHAlign.Right);
      _cancelBtn.Clicked += _CancelButtonClicked;
    }

    private void _BuyButtonClicked(Window button)
    {
      BuyButtonClicked(this);
    }

    private void _CancelButtonClicked(Window button)
    {
      CancelButtonClicked(this);
    }

    /// <summary>
    /// Back cancels.
    /// </summary>
    public bool OnBackKeyPressed()
    {
      _CancelButtonClicked(_cancelBtn);
      return true;
    }

    /// <summary>
    /// Buy is the first row and the default item for navigation.
    /// </summary>
    Window[][] IGuiMenu.GuiMenuItems
    {
      get { return new Window[][] { new Window[] { _buyBtn }, new Window[] { _cancelBtn } }; }
    }

    Window IGuiMenuBase.GuiMenuItem
    {
      get { return _buyBtn; }
    }
  }
}
