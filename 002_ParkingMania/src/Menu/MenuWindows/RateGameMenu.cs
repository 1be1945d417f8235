using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ParkingMania.Menu.MenuWindows
{
  #region class RateGameMenu
  public class RateGameMenu : ClosableModalWindow, IGuiMenu, IBackKeyHandler
  {
    private SlicedButton _no;
    private SlicedButton _later;
    private SlicedButton _yes;

    private void _NoClicked(ButtonBase button)
    {
    }

    private void _YesClicked(ButtonBase button)
    {
    }

    private void _LaterClicked(ButtonBase button)
    {
    }

    /// <summary>
    /// Each inner array is one row of gamepad or keyboard navigation: yes, then no, then later,
    /// each on its own row.
    /// </summary>
    Window[][] IGuiMenu.GuiMenuItems
    {
      get { return new Window[][]{new Window[]{ _yes }, new Window[] { _no }, new Window[] { _later }}; }
    }

    /// <summary>
    /// Focus starts on the yes button.
    /// </summary>
    Window IGuiMenuBase.GuiMenuItem
    {
      get { return _yes; }
    }
  }
  #endregion //class RateGameMenu
}
