/*
 * Lists the day's tasks as rows and rebuilds them whenever they may have changed. On each show the
 * service checks for a new day, and money changes and store purchases also trigger a rebuild. A
 * done task's button shows its reward in a RewardGivenWindow. An open task's button runs a
 * menu-input visitor that either starts a level through StartSingleplayerGame or opens the sticker
 * shop or the car shop. Dispose detaches the money and purchase listeners that OnLoad attached.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.GameContent;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using ParkingMania.Services.Store;
using ParkingMania.Services.Economy;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
  public class DailyTasksMenuWindow : MenuWindowWithSubstrate, IDisposable
  {
    #region events
    /// <summary>
    /// Raised with a level number; 0 is used for the level of the day.
    /// </summary>
    public event Action<int> StartSingleplayerGame = delegate { };
    #endregion //events

    /// <summary>
    /// Each row is 1600 × 240 with 40 between rows, so row i starts at i × 280.
    /// </summary>
    private static readonly Vector2 TASK_SIZE = new Vector2(1600, 240);
    private const float TASKS_OFFSET = 40;

    private ScrollWindow _scroll;
    private Window _gratzWnd;
    private RewardGivenWindow _rewardGivenWindow;
    private TapToContinueWindow _help;
    private Window _tasksWnd;

    /// <summary>
    /// The tasks of the day one under the other, and the congratulation once all are done.
    /// </summary>
    public override bool OnLoad()
    {
      base.OnLoad();
      Title = "daily_tasks";
      _tasksWnd = new Window("Tasks");
      _workingArea.AddChild(_tasksWnd);
      // The congratulation shows only when _RefreshScroll finds every task done.
      var gratz = new Label(MenuPresets.Font28, "daily_tasks_done");
      gratz.NormalTextColor = Color.White;
      _gratzWnd = gratz;
      _workingArea.AddChild(_gratzWnd);
      _gratzWnd.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
      Shown += _OnShown;
      MoneyManagerService.Instance.MoneyChanged += _OnMoneyChanged;
      Store.Instance.PurchaseReceived += _OnPurchaseReceived;
      return true;
    }

    public override void OnUnload()
    {
      // Only Shown is detached here; the money and purchase listeners stay attached until Dispose.
      Shown -= _OnShown;
      base.OnUnload();
    }

    public override void OnUpdate(GameTime gameTime)
    {
    }

    /// <summary>
    /// A new day brings new tasks.
    /// </summary>
    private void _OnShown(Window window)
    {
      var tasks = GCS.DailyTasksService.Tasks;
      // CheckNewDay may replace the task list, and comparing references tells whether it did.
      GCS.DailyTasksService.CheckNewDay(DateTime.Now);
      if (GCS.DailyTasksService.Tasks != tasks)
        _OnDailyTasksGenerated();
      else
        _RefreshScroll();
    }

    private void _OnDailyTasksGenerated()
    {
      _RefreshScroll();
    }

    private void _OnMoneyChanged(int newTotalAmount, int delta)
    {
      _RefreshScroll();
    }

    /// <summary>
    /// The tasks' menus: the level choice (at the level to play next, or at the level of the
    /// day, as no level's button has number 0), the sticker shop and the car shop.
    /// </summary>
    private void _OnMenuOpen(string menuName)
    {
      // After completing level 12, for example, this starts level 13.
      if (menuName == "MapMenu")
        StartSingleplayerGame(PMApplication.LevelsData.HighestCompletedLevelNumber + 1);
      else if (menuName == "MapMenu?LOTD")
        StartSingleplayerGame(0);
      else if (menuName == "Boosters")
        RaiseNextMenuButtonClicked(new StickerShopMenuWindow());
      else if (menuName == "Garage/BuyCars")
        RaiseNextMenuButtonClicked(new CarStoreMenuWindow());
    }

    private void _OnStartLevel(int levelNum)
    {
      StartSingleplayerGame(levelNum);
    }

    /// <summary>
    /// One task's row: a background coloured by completion, the description, the progress, the
    /// reward and an action button. The row raises ActionButtonClicked with itself, so the owner
    /// can read Task from it.
    /// </summary>
    private class DailyTaskWindow : Window
    {
      /// <summary>
      /// A public field rather than an event, so _RefreshScroll sets the handler by assignment.
      /// </summary>
      public Action<Window> ActionButtonClicked = delegate { };

      public DailyTaskWindow(DailyTask dt)
        : base("DailyTask")
      {
        Task = dt;
        Size = TASK_SIZE;
        var isCompleted = dt.IsCompleted();
        AddChild(new SlicedImage(MenuPresets.SlicedButtonName, Size, MenuPresets.SlicedButtonOffset,
                                 isCompleted ? MenuPresets.DailyTaskDoneImageColor : MenuPresets.DailyTaskUndoneImageColor));
        // The localised task text is a format string: {0} takes the number to complete and {1} the
        // task's detail.
        var description = new Label(MenuPresets.Font25, string.Format(LocalizationService.GetText("daily_task_" + dt.Type), dt.NumToComplete, dt.Detail));
        description.NormalTextColor = MenuPresets.DarkFontColor;
        AddChild(description);
        description.SetPosition(MenuPresets.ButtonsTitleOffset, MenuPresets.ButtonsTitleOffset / 2, WindowHAlign.Left, WindowVAlign.Top);
        // Progress is shown as done/needed, for example 2/5.
        var progress = new Label(MenuPresets.Font25, dt.Progress + "/" + dt.NumToComplete);
        progress.NormalTextColor = MenuPresets.DarkFontColor;
        AddChild(progress);
        progress.SetPosition(MenuPresets.ButtonsTitleOffset, MenuPresets.ButtonsTitleOffset / 2, WindowHAlign.Left, WindowVAlign.Bottom);
        var reward = new RewardImage(dt.Reward);
        AddChild(reward);
        // A quarter of the row width, 400 px, in from the right edge, which keeps it clear of the
        // action button.
        reward.SetPosition(TASK_SIZE.X / 4, 0, WindowHAlign.Right, WindowVAlign.Center);
        ActionButton = new SlicedButton(MenuPresets.SlicedButtonName,
                                        isCompleted ? MenuPresets.GreenButtonNormalColor : MenuPresets.BlueButtonNormalColor,
                                        isCompleted ? MenuPresets.GreenButtonPressedColor : MenuPresets.BlueButtonPressedColor,
                                        new Vector2(300, 150), MenuPresets.SlicedButtonOffset, isCompleted ? "daily_task_done" : "daily_task_go", MenuPresets.Font28);
        ActionButton.HorizontalAlignment = HorizontalAlignment.Center;
        ActionButton.VerticalAlignment = VerticalAlignment.Center;
        ActionButton.NormalTextColor = Color.White;
        ActionButton.Clicked += _OnButtonClicked;
        AddChild(ActionButton);
        ActionButton.SetPosition(MenuPresets.ButtonsTitleOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
      }

      public DailyTask Task { get; private set; }

      public SlicedButton ActionButton { get; private set; }

      private void _OnButtonClicked(Window window)
      {
        ActionButtonClicked(this);
      }
    }

    /// <summary>
    /// A row for each task: a done task's button shows its reward, an open task's leads to it.
    /// </summary>
    private void _RefreshScroll()
    {
      var tasks = GCS.DailyTasksService.Tasks;
      // The rows are rebuilt from scratch each time.
      _tasksWnd.ClearChildren();
      // With 3 tasks, for example, the height is 3 × 280 = 840.
      _tasksWnd.Size = new Vector2(TASK_SIZE.X, tasks.Count * (TASK_SIZE.Y + TASKS_OFFSET));
      for (int i = 0; i < tasks.Count; i++)
      {
        var taskWnd = new DailyTaskWindow(tasks[i]);
        // Completion is read at build time; a task completed later keeps the Go handler until the
        // next refresh.
        taskWnd.ActionButtonClicked = tasks[i].IsCompleted() ? (Action<Window>)_OnDailyTaskDoneButtonClicked : _OnDailyTaskUndoneButtonClicked;
        taskWnd.Position = new Vector2(0, i * (TASK_SIZE.Y + TASKS_OFFSET));
        _tasksWnd.AddChild(taskWnd);
      }
      _tasksWnd.SetPosition(0, MenuPresets.ButtonsTitleOffset * 2, WindowHAlign.Center, WindowVAlign.Top);
      // TrueForAll returns true for an empty list, so with no tasks the congratulation shows.
      _gratzWnd.IsVisible = tasks.TrueForAll(t => t.IsCompleted());
    }

    private void _OnPurchaseReceived(ParkingMania.Services.Store.ProductId id)
    {
      _RefreshScroll();
    }

    /// <summary>
    /// A done task has given its reward: the dialog shows it.
    /// </summary>
    private void _OnDailyTaskDoneButtonClicked(Window window)
    {
      _rewardGivenWindow = new RewardGivenWindow();
      _rewardGivenWindow.Setup(((DailyTaskWindow)window).Task.Reward);
      LayoutManager.Instance.AddWindow(_rewardGivenWindow);
    }

    /// <summary>
    /// An open task starts its level or opens the menu where it is done.
    /// </summary>
    private void _OnDailyTaskUndoneButtonClicked(Window window)
    {
      // A fresh visitor is made for each click; the task's Accept decides whether it raises
      // StartLevel or OpenMenu.
      var input = new DailyTasksVisitorMenuInput();
      input.StartLevel += _OnStartLevel;
      input.OpenMenu += _OnMenuOpen;
      ((DailyTaskWindow)window).Task.Accept(input);
    }

    public void Dispose()
    {
      MoneyManagerService.Instance.MoneyChanged -= _OnMoneyChanged;
      Store.Instance.PurchaseReceived -= _OnPurchaseReceived;
    }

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
