using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Platforms.Profile;
using ParkingMania.Services.GameContent;
using ParkingMania.Platforms.IoC;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using ParkingMania.Services.Store;
using ParkingMania.Services.Ad;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Daily tasks screen. It listens for task generation, money changes, opened menus and started
  /// levels so it can refresh the list, and must be disposed to remove these handlers.
  /// </summary>
  public class DailyTasksMenuWindow : MenuWindowWithSubstrate, IDisposable
  {
    #region events
    /// <summary>
    /// Receives the level number to start.
    /// </summary>
    public event Action<int> StartSingleplayerGame = delegate { };
    #endregion //events

    private ScrollWindow _scroll;
    private Window _gratzWnd;
    private RewardGivenWindow _rewardGivenWindow;
    private TapToContinueWindow _help;

    public override void OnUnload()
    {
    }

    public override void OnUpdate(GameTime gameTime)
    {
    }

    private void _OnShown(Window window)
    {
    }

    private void _OnDailyTasksGenerated()
    {
    }

    /// <summary>
    /// The handler gets both the new total and the change.
    /// </summary>
    private void _OnMoneyChanged(int newTotalAmount, int delta)
    {
    }

    private void _OnMenuOpen(string menuName)
    {
    }

    private void _OnStartLevel(int levelNum)
    {
    }

    /// <summary>
    /// One row of the task list; its action button runs either the done handler or the undone
    /// handler.
    /// </summary>
    private class DailyTaskWindow : Window
    {
      public Action<Window> ActionButtonClicked = delegate { };

      public DailyTaskWindow(DailyTask dt)
        : base("DailyTask")
      {
      }

      private void _OnButtonClicked(Window window)
      {
      }
    }

    private void _RefreshScroll()
    {
    }

    private void _OnPurchaseReceived(ParkingMania.Services.Store.ProductId id)
    {
    }

    private void _OnDailyTaskDoneButtonClicked(Window window)
    {
    }

    private void _OnDailyTaskUndoneButtonClicked(Window window)
    {
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Returns null, so this menu offers no item navigation.
    /// </summary>
    public override Window[][] GuiMenuItems
    {
      get { return null; }
    }

    public override Window GuiMenuItem
    {
      get { return null; }
    }
  }
}
