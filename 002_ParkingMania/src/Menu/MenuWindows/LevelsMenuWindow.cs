/*
 * Builds the level selection screen and keeps it in step with store prices, purchases, pack
 * unlocks and rewarded videos. OnLoad builds the buttons and attaches four event handlers that
 * OnUnload detaches, so the two lists must stay paired. OnLeave only sets a flag, and the next
 * OnEnter rebuilds every button from the pack service. A click on a pack either raises StartLevel
 * or opens an unlock window; its buy choice goes through the store, and a purchase unlocks the
 * pack, saves and rebuilds. GuiMenuItems hands out the buttons in the same rows as the on-screen
 * grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.Blockers;
using ParkingMania.Platform;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The choice of a level: the level of the day on top, then every level pack. An open pack
    /// starts its level; a locked in-app pack opens the unlock window, a locked condition pack
    /// tells its objectives. A pack whose level is not among the game's files cannot be chosen.
    /// </summary>
    public class LevelsMenuWindow : MenuWindowWithSubstrate
    {
        public static readonly Vector2 LEVEL_BUTTON_SIZE = new Vector2(180, 150);
        /// <summary>
        /// Buttons per row, both on screen and in GuiMenuItems.
        /// </summary>
        private const int COLUMNS = 9;
        private const float GAP = 20;

        /// <summary>
        /// Only picks the button GuiMenuItem returns; it is not changed after construction.
        /// </summary>
        private readonly int _levelNum;
        private readonly List<ButtonBase> _levelButtons = new List<ButtonBase>();
        private LevelOfTheDayButton _levelOfTheDayButton;
        /// <summary>
        /// Set by OnLeave, read and cleared by the next OnEnter.
        /// </summary>
        private bool _isLeft;
        /// <summary>
        /// Blocked when a payment is asked for in _OnBuyLevelPackClicked.
        /// </summary>
        private InAppUIBlocker _blocker = new InAppUIBlocker();

        /// <summary>
        /// levelNum is the level to begin with.
        /// </summary>
        public LevelsMenuWindow(int levelNum)
        {
            _levelNum = levelNum;
        }

        /// <summary>
        /// The level chosen, and whether it is played as the level of the day.
        /// </summary>
        public event Action<int, bool> StartLevel = delegate { };

        public override bool OnLoad()
        {
            base.OnLoad();
            Title = "levels";
            _Build();
            Store.Instance.ProductInfoReceived += _OnProductInfoReceived;
            Store.Instance.PurchaseReceived += _OnPurchaseReceived;
            GCS.LevelPackService.PackUnlocked += _OnPackUnlocked;
            PlatformServices.Fuse.RewardedVideoWatched += _OnRewardedVideoWatched;
            // Prices are asked for after the handlers are attached, so the answers reach
            // _OnProductInfoReceived.
            Store.Instance.RequestPrices();
            return true;
        }

        public override void OnUnload()
        {
            Store.Instance.ProductInfoReceived -= _OnProductInfoReceived;
            Store.Instance.PurchaseReceived -= _OnPurchaseReceived;
            GCS.LevelPackService.PackUnlocked -= _OnPackUnlocked;
            PlatformServices.Fuse.RewardedVideoWatched -= _OnRewardedVideoWatched;
            base.OnUnload();
        }

        /// <summary>
        /// Coming back from a level, the buttons show what it changed.
        /// </summary>
        public override void OnEnter()
        {
            // The first OnEnter after OnLoad keeps the buttons _Build already made.
            if (_isLeft)
                _Rebuild();
            _isLeft = false;
            var preferences = PMApplication.Preferences;
            // The help appears once, and only while the level of the day can be played; the
            // preference is cleared before the window opens.
            if (preferences.IsFirstLaunchLOTD && _levelOfTheDayButton.IsEnabled)
            {
                preferences.IsFirstLaunchLOTD = false;
                LayoutManager.Instance.AddWindow(new LevelOfTheDayHelpWindow(_levelOfTheDayButton));
            }
        }

        public override void OnLeave()
        {
            _isLeft = true;
        }

        public override Window[][] GuiMenuItems
        {
            get
            {
                // The first row holds only the level of the day button. With 20 packs the rows
                // after it hold 9, 9 and 2 buttons, 4 rows in all.
                var rows = new List<Window[]> { new Window[] { _levelOfTheDayButton } };
                for (int i = 0; i < _levelButtons.Count; i += COLUMNS)
                    rows.Add(_levelButtons.Skip(i).Take(COLUMNS).ToArray<Window>());
                return rows.ToArray();
            }
        }

        public override Window GuiMenuItem
        {
            // Falls back to the level of the day button when no pack has _levelNum.
            get { return _levelButtons.FirstOrDefault(b => _NumOf(b) == _levelNum) ?? (Window)_levelOfTheDayButton; }
        }

        public IEnumerable<ButtonBase> LevelButtons { get { return _levelButtons; } }

        internal LevelOfTheDayButton LevelOfTheDayButton { get { return _levelOfTheDayButton; } }

        private void _Build()
        {
            _levelOfTheDayButton = new LevelOfTheDayButton();
            _levelOfTheDayButton.Reconstruct(GCS.LevelOfTheDayService.Pack);
            _levelOfTheDayButton.Clicked += _OnLevelOfTheDayClicked;
            // The level of the day is disabled when its level is not among the game's files.
            _levelOfTheDayButton.IsEnabled = LevelContent.Exists(_levelOfTheDayButton.Pack.Num);
            _workingArea.AddChild(_levelOfTheDayButton);
            _levelOfTheDayButton.SetPosition(0, GAP * 2, WindowHAlign.Center, WindowVAlign.Top);

            // 9 * 180 + 8 * 20 = 1780 wide; the origin's X centres this block in the working area.
            float width = COLUMNS * LEVEL_BUTTON_SIZE.X + (COLUMNS - 1) * GAP;
            var origin = new Vector2((_workingArea.Width - width) / 2, _levelOfTheDayButton.Bottom + GAP * 2);
            foreach (var pack in GCS.LevelPackService.Levels)
            {
                var button = _CreateButton(pack);
                int index = _levelButtons.Count;
                // Example: index 10 gives column 1, row 1, so the offset is (1, 1) * (200, 170) =
                // (200, 170) from the origin.
                button.Position = origin + new Vector2(index % COLUMNS, index / COLUMNS) * (LEVEL_BUTTON_SIZE + new Vector2(GAP));
                // A pack can be bought before its level is among the game's files.
                button.IsEnabled = LevelContent.Exists(pack.Num) || (pack is LevelPackIAP && pack.AvailableType != (int)LevelPackAvailableType.Available);
                button.Clicked += _OnLevelClicked;
                _workingArea.AddChild(button);
                _levelButtons.Add(button);
            }
        }

        private void _Rebuild()
        {
            // The old buttons are taken off the working area before the list is cleared, or they
            // would stay there alongside the new ones.
            foreach (var button in _levelButtons)
                _workingArea.RemoveChild(button);
            _workingArea.RemoveChild(_levelOfTheDayButton);
            _levelButtons.Clear();
            _Build();
            // The new in-app buttons are made without the prices already received, so they are
            // asked for again.
            Store.Instance.RequestPrices();
        }

        private static ButtonBase _CreateButton(LevelPack pack)
        {
            var inAppPack = pack as LevelPackIAP;
            if (inAppPack != null)
                return new LevelpackInAppButton(inAppPack);
            // Each objective's localized text is a format string filled with its Amount; several
            // are joined with " + ". A missing key is used as the format string itself.
            var objectives = pack.Objectives.Select(o => string.Format(LocalizationService.GetText("objective_" + o.Type), o.Amount));
            return new LevelpackObjectiveButton(pack, string.Join(" + ", objectives));
        }

        private static int _NumOf(Window button)
        {
            var objectiveButton = button as LevelpackObjectiveButton;
            // Any button that is not an objective button is cast to an in-app button;
            // _CreateButton makes only these two kinds.
            return objectiveButton != null ? objectiveButton.Pack.Num : ((LevelpackInAppButton)button).Pack.Num;
        }

        private void _OnLevelClicked(Window button)
        {
            int num = _NumOf(button);
            var pack = GCS.LevelPackService.GetPackByNum(num);
            // An open pack starts only when its level file exists; otherwise the click does
            // nothing.
            if (pack.AvailableType == (int)LevelPackAvailableType.Available)
            {
                if (LevelContent.Exists(num))
                    StartLevel(num, false);
                return;
            }
            var inAppPack = pack as LevelPackIAP;
            // A locked pack that is not in-app stops here.
            if (inAppPack == null)
                return;
            var unlockWindow = new UnlockLevelWindow();
            unlockWindow.Setup(new LevelAdInfo(num, inAppPack));
            unlockWindow.BuyLevelPackClicked += _OnBuyLevelPackClicked;
            unlockWindow.WatchAdClickedForLevel += _OnWatchAdClickedForLevel;
            LayoutManager.Instance.AddWindow(unlockWindow);
        }

        /// <summary>
        /// The level whose ad is shown, 0 while none is.
        /// </summary>
        private int _adLevelNum;

        private void _OnWatchAdClickedForLevel(int levelNum)
        {
            _adLevelNum = levelNum;
            PlatformServices.Fuse.DisplayAdForZone(UnlockLevelWindow.VIDEO_ZONE_UNLOCK_LEVEL);
        }

        /// <summary>
        /// The unlock window's video watched to its end opens its level for this play.
        /// </summary>
        private void _OnRewardedVideoWatched(string zone)
        {
            // The pending level is cleared before the zone is checked, so a video of any zone ends
            // the wait.
            int levelNum = _adLevelNum;
            _adLevelNum = 0;
            if (zone == UnlockLevelWindow.VIDEO_ZONE_UNLOCK_LEVEL && levelNum != 0 && LevelContent.Exists(levelNum))
                StartLevel(levelNum, false);
        }

        private void _OnLevelOfTheDayClicked(Window button)
        {
            // The second argument is true only while the level of the day is unfinished; a
            // finished one is replayed as a normal level.
            StartLevel(_levelOfTheDayButton.Pack.Num, !_levelOfTheDayButton.Pack.IsFinished);
        }

        /// <summary>
        /// The payment is asked for with the menu blocked until it ends; the billing answers
        /// through the store's PurchaseReceived.
        /// </summary>
        private void _OnBuyLevelPackClicked(ProductId productId)
        {
            _blocker.Block();
            PlatformServices.Store.RequestPayment(productId.ToString());
        }

        private void _OnPurchaseReceived(ProductId productId)
        {
            // The pack service raises PackUnlocked, which reaches _OnPackUnlocked.
            GCS.LevelPackService.UnlockPackByProductId(productId);
        }

        private void _OnPackUnlocked(LevelPack pack)
        {
            // The unlock is saved before the rebuild, which then shows the pack as open.
            PMApplication.Save("levelpack");
            _Rebuild();
        }

        private void _OnProductInfoReceived(ProductInfo info)
        {
            // Every in-app button whose pack has the received product's store id gets the
            // formatted price.
            foreach (var button in _levelButtons.OfType<LevelpackInAppButton>().Where(b => b.Pack.StoreId == info.ProductId))
                button.UpdatePrice(info.FormattedPriceString);
        }
    }

    /// <summary>
    /// The first time the level of the day can be played, an arrow points at it; a touch closes
    /// the help.
    /// </summary>
    public class LevelOfTheDayHelpWindow : UIHelpWindow
    {
        public LevelOfTheDayHelpWindow(ButtonBase levelOfTheDayButton)
        {
            _helpButton = levelOfTheDayButton;
            Init(ArrowAlign.Bottom);
            TouchEvent += _OnTouched;
        }

        private void _OnTouched(Window sender, Ixrivan.Engine.Services.Input.Touch touch)
        {
            // The help closes when a touch is released, not when it is pressed.
            if (touch.State == Ixrivan.Engine.Services.Input.TouchState.Released)
                Close();
        }
    }
}
