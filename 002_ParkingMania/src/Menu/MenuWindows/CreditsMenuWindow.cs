using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace ParkingMania.Menu.MenuWindows
{
#region class CreditsMenuWindow
  internal class CreditsMenuWindow : MenuWindowWithSubstrate
  {
#region fields and constants
    /// <summary>
    /// Pixels the credits scroll per update, so the speed depends on the frame rate: at 60 updates
    /// a second it is 60 px per second.
    /// </summary>
    private const int SCROLLING_SPEED_PX = 1;
    private Window _creditsContentWnd;
    private SlicedButton _eulaBtn;
    private SlicedButton _termsOfServiceBtn;
    private SlicedButton _privacyPolicyBtn;

    /// <summary>
    /// Position the credits return to when they restart.
    /// </summary>
    private float _creditsStartPosition;
#endregion //fields
    
    #region methods
    public override void OnUnload()
    {
      base.OnUnload();
    }

    public override void OnUpdate(GameTime gameTime)
    {
      base.OnUpdate(gameTime);
    }

    /// <summary>
    /// creates the content of this window, which consists of developers, logo and version information
    /// </summary>
    private void _CreateCreditsContent()
    {
    }

    /// <summary>
    /// Increases y by the height of the block, so several blocks can be stacked one after another.
    /// </summary>
    private void _AddNamesBlock(string blockName, List<string> names, ref float y)
    {
    }

    private void _OnShown(Window window)
    {
    }

    private void _SetCreditsStartPosition()
    {
    }

    private void _EulaButtonClicked(Window window)
    {
    }

    private void _TermsOfServiceButtonClicked(Window window)
    {
    }

    private void _PrivacyPolicyButtonClicked(Window window)
    {
    }

    /// <summary>
    /// Writes the version text relative to the y of the lower stripe.
    /// </summary>
    private void _PrintVersion(float lowStripeY, Window wnd)
    {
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
