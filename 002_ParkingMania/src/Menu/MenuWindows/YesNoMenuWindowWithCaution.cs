/*
 * A reusable yes/no confirmation. MenuDialogs builds a darkened backdrop with a plate titled by
 * the caution text, and the Yes and No buttons sit at the plate's lower left and right. Each
 * answer raises its own event and then AnyButtonClicked, so an owner can close the dialog from one
 * handler whatever the answer; back answers No.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using System;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
  public class YesNoMenuWindowWithCaution : Window, IGuiMenu, IBackKeyHandler
  {
    #region events
    public event Action<YesNoMenuWindowWithCaution> YesClicked = delegate { };
    public event Action<YesNoMenuWindowWithCaution> NoClicked = delegate { };
    public event Action<YesNoMenuWindowWithCaution> AnyButtonClicked = delegate { };
    #endregion //events

    #region variables
    private SlicedButton _yesBtn;
    private SlicedButton _noBtn;
    private static readonly Vector2 PLATE_SIZE = new Vector2(1100, 620);
    private static readonly Vector2 BUTTON_SIZE = new Vector2(400, 150);
    private const float BKG_ALPHA = 0.6f;
    #endregion //variables
    /// <summary>
    /// name defaults to the empty string when it is not given.
    /// </summary>
    public YesNoMenuWindowWithCaution(string caution, string name = "")
      : base(name)
    {
      var plate = MenuDialogs.CreatePlate(this, PLATE_SIZE, BKG_ALPHA, caution);

      _yesBtn = MenuDialogs.CreateButton(plate, "yes_capital", BUTTON_SIZE, WindowHAlign.Left);
      _yesBtn.Clicked += _ => _YesButtonClicked(_yesBtn);
      _noBtn = MenuDialogs.CreateButton(plate, "no", BUTTON_SIZE, WindowHAlign.Right);
      _noBtn.Clicked += _ => _NoButtonClicked(_noBtn);
    }

    #region methods
    private void _YesButtonClicked(ButtonBase button)
    {
      // The specific event fires before AnyButtonClicked.
      YesClicked(this);
      AnyButtonClicked(this);
    }

    private void _NoButtonClicked(ButtonBase button)
    {
      NoClicked(this);
      AnyButtonClicked(this);
    }

    /// <summary>
    /// Back answers no.
    /// </summary>
    public bool OnBackKeyPressed()
    {
      _NoButtonClicked(_noBtn);
      return true;
    }
    #endregion //methods

    #region interface IGuiMenu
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
