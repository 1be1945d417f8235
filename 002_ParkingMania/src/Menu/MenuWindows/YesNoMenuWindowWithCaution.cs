using Ixrivan.Engine.Gui;
using System;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
  public class YesNoMenuWindowWithCaution : Window, IGuiMenu, IBackKeyHandler
  {
    #region events
    /// <summary>
    /// Events start with an empty delegate, so they can be raised without a null check even with no
    /// subscriber.
    /// </summary>
    public event Action<YesNoMenuWindowWithCaution> YesClicked = delegate { };
    public event Action<YesNoMenuWindowWithCaution> NoClicked = delegate { };
    public event Action<YesNoMenuWindowWithCaution> AnyButtonClicked = delegate { };
    #endregion //events

    #region variables
    private SlicedButton _yesBtn;
    private SlicedButton _noBtn;
    #endregion //variables
    /// <summary>
    /// The caution text is a required argument; the name is passed on to the base window.
    /// </summary>
    public YesNoMenuWindowWithCaution(string caution, string name = "")
      : base(name)
    {
    }

    #region methods
    private void _YesButtonClicked(ButtonBase button)
    {
    }

    private void _NoButtonClicked(ButtonBase button)
    {
    }
    #endregion //methods

    #region interface IGuiMenu
    /// <summary>
    /// Focus starts on yes; no is the second navigation row.
    /// </summary>
    Window IGuiMenuBase.GuiMenuItem
    {
      get { return _yesBtn; }
    }

    Window[][] IGuiMenu.GuiMenuItems
    {
      get { return new Window[][] { new Window[] { _yesBtn }, new Window[] { _noBtn } }; }
    }
    #endregion //interface IGuiMenu
  }
}
