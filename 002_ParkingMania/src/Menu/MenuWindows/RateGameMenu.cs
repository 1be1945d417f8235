/*
 * Asks the player to rate the game, on a modal plate with three answers. Each answer stores
 * IsNeedRateApp in the preferences, saves under "rate" and closes the window. No and Yes store
 * false, and Yes first opens the rating page; Later stores true. Back uses the base class's
 * handling, which closes the window without storing an answer.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Services;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
  #region class RateGameMenu
  public class RateGameMenu : ClosableModalWindow, IGuiMenu, IBackKeyHandler
  {
    /// <summary>
    /// The game's page to rate it in the App Store (a placeholder address).
    /// </summary>
    private const string RATE_URL = "https://apps.example/parkingmania/rate";

    /// <summary>
    /// A 1100 × 700 plate with three 300-wide buttons along its bottom.
    /// </summary>
    private static readonly Vector2 PLATE_SIZE = new Vector2(1100, 700);
    private static readonly Vector2 BUTTON_SIZE = new Vector2(300, 150);
    private const float BKG_ALPHA = 0.6f;

    private SlicedButton _no;
    private SlicedButton _later;
    private SlicedButton _yes;

    /// <summary>
    /// The question on a plate over the three answers: no on the left, later in the middle, yes
    /// on the right.
    /// </summary>
    public RateGameMenu()
      : base("RateGameMenu", BKG_ALPHA)
    {
      // The plate is built here rather than by MenuDialogs, with the question as a multiline
      // label.
      var plate = new SlicedImage(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
      plate.Size = PLATE_SIZE;
      AddChild(plate);
      plate.PlaceInCenterOfParent();
      var text = new Label(MenuPresets.Font28, "rate_game_text");
      // The text wraps within the plate's width minus a margin on each side.
      text.Size = new Vector2(plate.Width - 2 * MenuPresets.ButtonsTitleOffset, 0);
      text.IsMultiline = true;
      text.NormalTextColor = Color.White;
      plate.AddChild(text);
      text.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

      _no = _AddButton(plate, "rate_no", MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor, WindowHAlign.Left);
      _no.Clicked += _ => _NoClicked(_no);
      _later = _AddButton(plate, "rate_later", MenuPresets.BlueButtonNormalColor, MenuPresets.BlueButtonPressedColor, WindowHAlign.Center);
      _later.Clicked += _ => _LaterClicked(_later);
      _yes = _AddButton(plate, "rate_yes", MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor, WindowHAlign.Right);
      _yes.Clicked += _ => _YesClicked(_yes);
    }

    private static SlicedButton _AddButton(Window plate, string text, Color normalColor, Color pressedColor, WindowHAlign align)
    {
      var button = new SlicedButton(MenuPresets.SlicedButtonName, normalColor, pressedColor, BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font28);
      button.HorizontalAlignment = HorizontalAlignment.Center;
      button.VerticalAlignment = VerticalAlignment.Center;
      button.NormalTextColor = Color.White;
      plate.AddChild(button);
      // The centre button has no side offset; the outer buttons are inset from their edges.
      button.SetPosition(align == WindowHAlign.Center ? 0 : MenuPresets.ButtonsTitleOffset, MenuPresets.ButtonsTitleOffset, align, WindowVAlign.Bottom);
      return button;
    }

    /// <summary>
    /// Whether the game asks again, saved with the preferences; the window closes.
    /// </summary>
    private void _Answer(bool isNeedRateApp)
    {
      PMApplication.Preferences.IsNeedRateApp = isNeedRateApp;
      PMApplication.Save("rate");
      Close();
    }

    private void _NoClicked(ButtonBase button)
    {
      _Answer(false);
    }

    /// <summary>
    /// The game's page opens to rate it; the game does not ask again.
    /// </summary>
    private void _YesClicked(ButtonBase button)
    {
      PlatformCommandsService.Instance.OpenUrl(RATE_URL);
      _Answer(false);
    }

    private void _LaterClicked(ButtonBase button)
    {
      _Answer(true);
    }

    Window[][] IGuiMenu.GuiMenuItems
    {
      // For navigation the order is Yes, No, Later, with Yes the default, unlike their
      // left-to-right order on screen.
      get { return new Window[][]{new Window[]{ _yes }, new Window[] { _no }, new Window[] { _later }}; }
    }

    Window IGuiMenuBase.GuiMenuItem
    {
      get { return _yes; }
    }
  }
  #endregion //class RateGameMenu
}
