using System;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Confirmation dialog for buying the golden car; it raises BuyButtonClicked or
  /// CancelButtonClicked.
  /// </summary>
  public class BuyGoldenCarWindow : Window, IGuiMenu, IBackKeyHandler
  {
    public event Action<BuyGoldenCarWindow> BuyButtonClicked = delegate { };
    public event Action<BuyGoldenCarWindow> CancelButtonClicked = delegate { };

    private SlicedButton _cancelBtn;
    private SlicedButton _buyBtn;

    public BuyGoldenCarWindow()
      : base("Buy Golden Car dlg")
    {
    }

    private void _BuyButtonClicked(Window button)
    {
    }

    private void _CancelButtonClicked(Window button)
    {
    }

    Window[][] IGuiMenu.GuiMenuItems
    {
      // Buy and cancel are separate navigation rows, with focus starting on buy.
      get { return new Window[][] { new Window[] { _buyBtn }, new Window[] { _cancelBtn } }; }
    }

    Window IGuiMenuBase.GuiMenuItem
    {
      get { return _buyBtn; }
    }
  }
}
