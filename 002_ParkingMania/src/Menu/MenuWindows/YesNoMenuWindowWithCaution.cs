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
    private static readonly Vector2 PLATE_SIZE = new Vector2(1100, 620);
    private static readonly Vector2 BUTTON_SIZE = new Vector2(400, 150);
    private const float BKG_ALPHA = 0.6f;
    #endregion //variables
    /// <summary>
    /// The caution text is a required argument; the name is passed on to the base window.
    /// </summary>
    public YesNoMenuWindowWithCaution(string caution, string name = "")
      : base(name)
    {
      Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
      IsHandlingInput = true;
      var bkg = new UiRectangle("bkg");
      bkg.Color = Color.Black;
      bkg.Alpha = BKG_ALPHA;
      bkg.Size = Size;
      AddChild(bkg);

      var plate = new SlicedImage(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
      plate.Size = PLATE_SIZE;
      AddChild(plate);
      plate.PlaceInCenterOfParent();

      var cautionLabel = new Label(MenuPresets.Font28, caution);
      cautionLabel.Size = new Vector2(PLATE_SIZE.X - 2 * MenuPresets.ButtonsTitleOffset, 0);
      cautionLabel.IsMultiline = true;
      cautionLabel.NormalTextColor = Color.White;
      plate.AddChild(cautionLabel);
      cautionLabel.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

      _yesBtn = _CreateButton(plate, "yes_capital", WindowHAlign.Left);
      _yesBtn.Clicked += _ => _YesButtonClicked(_yesBtn);
      _noBtn = _CreateButton(plate, "no", WindowHAlign.Right);
      _noBtn.Clicked += _ => _NoButtonClicked(_noBtn);
    }

    #region methods
    private static SlicedButton _CreateButton(Window plate, string text, WindowHAlign hAlign)
    {
      var button = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor,
                                    BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font28);
      button.HorizontalAlignment = HorizontalAlignment.Center;
      button.VerticalAlignment = VerticalAlignment.Center;
      button.NormalTextColor = Color.White;
      plate.AddChild(button);
      button.SetPosition(MenuPresets.ButtonsTitleOffset, MenuPresets.ButtonsTitleOffset, hAlign, WindowVAlign.Bottom);
      return button;
    }

    private void _YesButtonClicked(ButtonBase button)
    {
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
