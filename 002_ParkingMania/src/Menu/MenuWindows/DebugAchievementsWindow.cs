using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Debug window for the achievements list, the leaderboards and resetting achievements.
  /// </summary>
  public class DebugAchievementsWindow : ClosableModalWindow, IBackKeyHandler
  {
    private ScrollWindow _achs;
    private SlicedButton _backBtn;

    private void _BackClicked(Window window)
    {
    }

    private void _OnViewAchsBtnClicked(ButtonBase obj)
    {
    }

    private void _OnViewLeaderboardsBtnClicked(ButtonBase obj)
    {
    }

    private void _OnResetGPlusAchsBtnClicked(ButtonBase obj)
    {
    }

    /// <summary>
    /// Builds the scrolling list of achievements.
    /// </summary>
    private void _CreateAchsScroll()
    {
    }
  }
}
