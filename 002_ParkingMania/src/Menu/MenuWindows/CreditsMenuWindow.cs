/*
 * Shows the credits screen. A column holding the logo and localised name blocks moves up one pixel
 * each update under the top stripe and restarts from the lower stripe's top once it has passed out
 * of the working area. The lower stripe holds three buttons that open the legal pages through the
 * platform command service, and the assembly version is printed just above it. Each time the menu
 * is shown the column restarts, and each line is hidden once it passes outside the stripes' outer
 * edges.
 */
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Services;

namespace ParkingMania.Menu.MenuWindows
{
#region class CreditsMenuWindow
  internal class CreditsMenuWindow : MenuWindowWithSubstrate
  {
#region fields and constants
    /// <summary>
    /// Counted per update, so the scrolling speed depends on the update rate.
    /// </summary>
    private const int SCROLLING_SPEED_PX = 1;
    private Window _creditsContentWnd;
    private SlicedButton _eulaBtn;
    private SlicedButton _termsOfServiceBtn;
    private SlicedButton _privacyPolicyBtn;

    /// <summary>
    /// The Y the column returns to after it scrolls out; it is set on show from the lower stripe's
    /// top.
    /// </summary>
    private float _creditsStartPosition;

    private const string LOGO_IMAGE_NAME = "ui/logo.png";
    private const string EULA_URL = "https://parkingmania.example/eula";
    private const string TERMS_OF_SERVICE_URL = "https://parkingmania.example/terms";
    private const string PRIVACY_POLICY_URL = "https://parkingmania.example/privacy";
    private const float LOW_STRIPE_HEIGHT = 180;
    private const float BLOCK_OFFSET = 80;
    private static readonly Vector2 LINK_BUTTON_SIZE = new Vector2(520, 140);

    /// <summary>
    /// The lower stripe holds the links; the credits scroll between it and the upper stripe.
    /// </summary>
    private Window _lowStripe;
#endregion //fields
    
    #region methods
    public override bool OnLoad()
    {
      base.OnLoad();
      Title = "credits";
      _CreateCreditsContent();

      _lowStripe = new SlicedImage(MenuPresets.SlicedButtonName, new Vector2(Width, LOW_STRIPE_HEIGHT), MenuPresets.SlicedButtonOffset, MenuPresets.FacebookPanelConnectBackColor);
      _lowStripe.Size = new Vector2(Width, LOW_STRIPE_HEIGHT);
      _workingArea.AddChild(_lowStripe);
      _lowStripe.SetPosition(0, 0, WindowHAlign.Left, WindowVAlign.Bottom);
      _eulaBtn = _CreateLinkButton("eula", WindowHAlign.Left, _EulaButtonClicked);
      _termsOfServiceBtn = _CreateLinkButton("terms_of_service", WindowHAlign.Center, _TermsOfServiceButtonClicked);
      _privacyPolicyBtn = _CreateLinkButton("privacy_policy", WindowHAlign.Right, _PrivacyPolicyButtonClicked);
      // The version label goes at the right, just above the lower stripe.
      _PrintVersion(_lowStripe.Y, _workingArea);
      // The stripes stay over the credits that scroll under them.
      _upStripe.BringToFront();
      Shown += _OnShown;
      return true;
    }

    public override void OnUnload()
    {
      base.OnUnload();
    }

    /// <summary>
    /// The credits move up; once they are all above the working area they start again from
    /// below. A line shows only between the outer edges of the stripes, which cover it there.
    /// </summary>
    public override void OnUpdate(GameTime gameTime)
    {
      base.OnUpdate(gameTime);
      // At 60 updates a second, for example, the column moves 60 px a second.
      _creditsContentWnd.Y -= SCROLLING_SPEED_PX;
      // A bottom below 0 means the whole column is above the working area's top.
      if (_creditsContentWnd.Bottom < 0)
        _creditsContentWnd.Y = _creditsStartPosition;
      foreach (var line in _creditsContentWnd.Children)
      {
        // A line's top in working-area coordinates: the column's Y plus the line's own Y.
        var top = _creditsContentWnd.Y + line.Y;
        line.IsVisible = top >= -_upStripe.Height && top + line.Height <= _lowStripe.Bottom;
      }
    }

    private SlicedButton _CreateLinkButton(string text, WindowHAlign hAlign, Window.WindowEventHandler clicked)
    {
      var button = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.CreditsButtonNormalColor, MenuPresets.CreditsButtonPressedColor,
                                    LINK_BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font25);
      button.HorizontalAlignment = HorizontalAlignment.Center;
      button.VerticalAlignment = VerticalAlignment.Center;
      button.NormalTextColor = MenuPresets.DarkFontColor;
      button.Clicked += clicked;
      _lowStripe.AddChild(button);
      // The centre button has no side offset; the outer buttons are inset from their edges by the
      // title offset.
      button.SetPosition(hAlign == WindowHAlign.Center ? 0 : MenuPresets.ButtonsTitleOffset, 0, hAlign, WindowVAlign.Center);
      return button;
    }

    /// <summary>
    /// creates the content of this window, which consists of developers, logo and version information
    /// </summary>
    private void _CreateCreditsContent()
    {
      _creditsContentWnd = new Window("CreditsContent");
      // Height starts at 0 and is set once all blocks are added.
      _creditsContentWnd.Size = new Vector2(_workingArea.Width, 0);
      _workingArea.AddChild(_creditsContentWnd);

      var logo = new Image(LOGO_IMAGE_NAME);
      _creditsContentWnd.AddChild(logo);
      logo.SetPosition(0, 0, WindowHAlign.Center, WindowVAlign.Top);
      // y carries the running bottom through each block by ref.
      var y = logo.Bottom + BLOCK_OFFSET;
      _AddNamesBlock("credits_programming", new List<string> { "credits_programming_names" }, ref y);
      _AddNamesBlock("credits_art", new List<string> { "credits_art_names" }, ref y);
      _AddNamesBlock("credits_sound", new List<string> { "credits_sound_names" }, ref y);
      _AddNamesBlock("credits_testing", new List<string> { "credits_testing_names" }, ref y);
      _AddNamesBlock("credits_thanks", new List<string> { "credits_thanks_names" }, ref y);
      // The total height lets OnUpdate tell when the column's bottom has passed above 0.
      _creditsContentWnd.Height = y;
    }

    private void _AddNamesBlock(string blockName, List<string> names, ref float y)
    {
      // The title is in the bank colour and the names in white, stacked with no gap and followed
      // by BLOCK_OFFSET; a 40-high title at y=300 plus one 30-high name leaves y at 370 + 80 =
      // 450.
      var title = new Label(MenuPresets.Font28, blockName);
      title.NormalTextColor = MenuPresets.BankImageColor;
      _creditsContentWnd.AddChild(title);
      title.SetPosition(0, y, WindowHAlign.Center, WindowVAlign.Top);
      y = title.Bottom;
      foreach (var name in names)
      {
        var label = new Label(MenuPresets.Font25, name);
        label.NormalTextColor = Color.White;
        _creditsContentWnd.AddChild(label);
        label.SetPosition(0, y, WindowHAlign.Center, WindowVAlign.Top);
        y = label.Bottom;
      }
      y += BLOCK_OFFSET;
    }

    private void _OnShown(Window window)
    {
      _SetCreditsStartPosition();
      // Restarts on every show, so coming back to the menu starts the scroll from the bottom.
      _creditsContentWnd.Y = _creditsStartPosition;
    }

    /// <summary>
    /// The credits come in from behind the lower stripe.
    /// </summary>
    private void _SetCreditsStartPosition()
    {
      _creditsStartPosition = _lowStripe.Y;
    }

    private void _EulaButtonClicked(Window window)
    {
      PlatformCommandsService.Instance.OpenUrl(EULA_URL);
    }

    private void _TermsOfServiceButtonClicked(Window window)
    {
      PlatformCommandsService.Instance.OpenUrl(TERMS_OF_SERVICE_URL);
    }

    private void _PrivacyPolicyButtonClicked(Window window)
    {
      PlatformCommandsService.Instance.OpenUrl(PRIVACY_POLICY_URL);
    }

    private void _PrintVersion(float lowStripeY, Window wnd)
    {
      // The text is the localised "version" text, a space, then the version of the assembly
      // containing this class.
      var version = new Label(MenuPresets.Font18, LocalizationService.GetText("version") + " " + typeof(CreditsMenuWindow).Assembly.GetName().Version);
      version.NormalTextColor = Color.White;
      wnd.AddChild(version);
      version.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Top);
      // Y is set so the label's bottom sits one offset above the lower stripe's top.
      version.Y = lowStripeY - version.Height - MenuPresets.SlicedButtonOffset;
    }
    #endregion //methods
    
    public override Window[][] GuiMenuItems
    {
      get { return null; }
    }

    public override Window GuiMenuItem
    {
      get { return null; }
    }
    #endregion //CreditsMenuWindow
  }
}
