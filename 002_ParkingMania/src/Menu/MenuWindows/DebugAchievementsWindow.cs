/*
 * A debug modal that lists every achievement with its locked state beside a column of buttons. Two
 * buttons open the platform's game-centre screens, one locks all achievements both locally and on
 * the platform and then rebuilds the list, and back closes the window.
 */
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Platform;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
  public class DebugAchievementsWindow : ClosableModalWindow, IBackKeyHandler
  {
    private ScrollWindow _achs;
    private SlicedButton _backBtn;

    /// <summary>
    /// The buttons down the left side, the achievements beside them.
    /// </summary>
    public DebugAchievementsWindow()
      : base("DebugAchievementsWindow", DebugMenuWindow.WINDOW_BKG_ALPHA)
    {
      DebugMenuWindow.AddTitle(this, "Achievements");
      // Buttons in slots 1 to 4 stack down the left side.
      var viewAchsBtn = DebugMenuWindow.AddButton(this, "View achievements", 1, WindowHAlign.Left);
      viewAchsBtn.Clicked += _ => _OnViewAchsBtnClicked(viewAchsBtn);
      var viewLeaderboardsBtn = DebugMenuWindow.AddButton(this, "View leaderboards", 2, WindowHAlign.Left);
      viewLeaderboardsBtn.Clicked += _ => _OnViewLeaderboardsBtnClicked(viewLeaderboardsBtn);
      var resetBtn = DebugMenuWindow.AddButton(this, "Reset achievements", 3, WindowHAlign.Left);
      resetBtn.Clicked += _ => _OnResetAchsBtnClicked(resetBtn);
      _backBtn = DebugMenuWindow.AddButton(this, "back", 4, WindowHAlign.Left);
      _backBtn.Clicked += _BackClicked;
      _CreateAchsScroll();
    }

    private void _BackClicked(Window window)
    {
      Close();
    }

    private void _OnViewAchsBtnClicked(ButtonBase button)
    {
      PlatformServices.GameCenter.ShowAchievementsUI();
    }

    private void _OnViewLeaderboardsBtnClicked(ButtonBase button)
    {
      PlatformServices.GameCenter.ShowLeaderboardUI();
    }

    /// <summary>
    /// Locks the achievements here and on the platform's service.
    /// </summary>
    private void _OnResetAchsBtnClicked(ButtonBase button)
    {
      GCS.AchievementService.LockAllAchievements();
      PlatformServices.GameCenter.ResetAchievements();
      _CreateAchsScroll();
    }

    private void _CreateAchsScroll()
    {
      // The old list is removed before the new one is built, so a reset shows fresh states.
      if (_achs != null)
        RemoveChild(_achs);
      _achs = new ScrollWindow("Achievements");
      foreach (var achievement in GCS.AchievementService.Achievements)
      {
        // Each row reads "id: unlocked" or "id: locked", and unlocked rows use the bank colour.
        var label = new Label(MenuPresets.Font25, achievement.Id + (achievement.IsUnlocked ? ": unlocked" : ": locked"));
        label.NormalTextColor = achievement.IsUnlocked ? MenuPresets.BankImageColor : Color.White;
        // Each label starts at the scroll's current height, which then grows to that label's
        // bottom, so the labels stack; the width keeps the widest label.
        label.Position = new Vector2(0, _achs.Height);
        _achs.AddChild(label);
        _achs.Size = new Vector2(System.Math.Max(_achs.Width, label.Width), label.Bottom);
      }
      AddChild(_achs);
      // Beside the buttons, from the first one down.
      _achs.Position = new Vector2(_backBtn.Right + MenuPresets.ButtonsTitleOffset, _backBtn.Y - 3 * (_backBtn.Height + MenuPresets.MainMenuButtonsOffset));
    }
  }
}
