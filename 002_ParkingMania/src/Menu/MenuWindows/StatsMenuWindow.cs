/*
 * The statistics menu: rows of counters read from PMApplication.GameStats and the rank service,
 * laid out in columns of 13 inside a scroll, plus a share button on the top stripe. The rows are
 * rebuilt from scratch every time the window is shown. _count gives each row its slot, and empty
 * values leave blank slots. Sharing formats a text with the cars parked and the rank, and disables
 * the button until the platform sharer has finished.
 */
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using ParkingMania.Gui;
using ParkingMania.States.Game;
using ParkingMania.Utils;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Platform;
using ParkingMania.Services.GameContent;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
    class StatsMenuWindow : MenuWindowWithSubstrate
    {
        private ScrollWindow _scroll;

        private const int ROWS_PER_COLUMN = 13;
        private const float ROW_HEIGHT = 70;
        private const float COLUMNS_OFFSET = 80;
        private const string COIN_IMAGE_NAME = "ui/icon_coin.png";
        private const string STAMP_IMAGE_NAME = "ui/stats_stamp.png";
        private const string SHARE_LINK = "https://parkingmania.example";
        private static readonly Vector2 SHARE_BUTTON_SIZE = new Vector2(300, 160);

        /// <summary>
        /// The counters in two columns, and the share button on the right of the top stripe.
        /// </summary>
        public override bool OnLoad()
        {
            base.OnLoad();
            Title = "stats";
            _scroll = new ScrollWindow("StatsScroll");
            // Narrower than the working area by one column gap on each side, and 13 rows of 70
            // high (910 in all).
            _scroll.Size = new Vector2(_workingArea.Width - 2 * COLUMNS_OFFSET, ROWS_PER_COLUMN * ROW_HEIGHT);
            _workingArea.AddChild(_scroll);
            _scroll.PlaceInCenterOfParent();

            _shareButton = new SlicedButtonWithImage(MenuPresets.SlicedButtonName, MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor,
                                                     SHARE_BUTTON_SIZE, "ui/icon_share.png", "share");
            _shareButton.Clicked += _OnShareButtonClicked;
            _upStripe.AddChild(_shareButton);
            _shareButton.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
            Shown += _OnShown;
            return true;
        }

        public override void OnUpdate(GameTime gameTime)
        {
        }

        public override void OnUnload()
        {
            base.OnUnload();
        }

        /// <summary>
        /// The counters are read each time the stats are shown.
        /// </summary>
        private void _OnShown(Window window)
        {
            _CreateStats();
        }

        /// <summary>
        /// The slot of the next row: column = _count / 13 and row = _count % 13.
        /// </summary>
        private int _count;

        private void _CreateStats()
        {
            _scroll.ClearChildren();
            // Reset along with the rows, so every rebuild starts from slot 0.
            _count = 0;
            var stats = PMApplication.GameStats;
            // 25 slots in all: slots 0–12 fill the first column exactly, and the remaining 12 go
            // in the second.
            _AddStatsValueWithStamp("stats_rank", GCS.RankService.CurrentRank.Name);
            _AddStatsValue("stats_stars", GCS.RankService.TotalStars.ToString());
            _AddStatsValue("stats_levels_played", stats.LevelsPlayed.ToString());
            _AddStatsValue("stats_levels_completed", stats.LevelsCompleted.ToString());
            _AddStatsValue("stats_objectives_completed", stats.ObjectivesCompleted.ToString());
            _AddStatsValue("stats_cars_parked", stats.CarsParked.ToString());
            _AddStatsValue("stats_trailers_parked", stats.TrailersParked.ToString());
            // The distance is truncated to a whole number.
            _AddStatsValue("stats_distance", ((int)stats.TotalDistanceDriven).ToString());
            // A blank slot, 8, separates the driving counters from the money counters.
            _AddEmptyValue();
            _AddStatsValue("stats_coins_collected", stats.CoinsCollected.ToString(), true);
            _AddStatsValue("stats_lotd_bonus", stats.TotalLOTDBonus.ToString(), true);
            _AddStatsValue("stats_money_spent", stats.TotalMoneySpent.ToString(), true);
            _AddStatsValue("stats_tickets_earned", stats.TotalTicketsEarned.ToString());

            _AddStatsValue("stats_traffic_collisions", stats.TrafficCollisions.ToString());
            _AddStatsValue("stats_car_collisions", stats.StaticCarCollisions.ToString());
            _AddStatsValue("stats_boundaries_hit", stats.BoundariesHit.ToString());
            _AddStatsValue("stats_red_light_fines", stats.RedTrafficLightFines.ToString());
            _AddStatsValue("stats_fines_coins", stats.CoinsSpentOnFines.ToString(), true);
            _AddEmptyValue();
            _AddStatsValue("stats_boosters_opened", stats.TotalBoostersOpened.ToString());
            _AddStatsValue("stats_daily_tasks", stats.TotalDailyTasksCompleted.ToString());
            _AddEmptyValue();
            _AddStatsValue("stats_mp_finished", stats.MultiplayerMatchesFinished.ToString());
            _AddStatsValue("stats_mp_won", stats.MultiplayerMatchesWon.ToString());
            _AddStatsValue("stats_mp_lost", stats.MultiplayerMatchesLose.ToString());
        }

        private float _ScrollNodeWidth
        {
            get
            {
                return _scroll.Width;
            }
        }

        private void _AddEmptyValue()
        {
            // An empty slot only advances the count, which leaves a blank row.
            _count++;
        }

        /// <summary>
        /// A row of the name on the left and the value on the right, in the next place of the
        /// columns; a sum of coins ends with the coin.
        /// </summary>
        private void _AddStatsValue(string name, string value,
                                    bool withCoinImage = false)
        {
            _AddStatsRow(name, value, withCoinImage ? COIN_IMAGE_NAME : null);
        }

        /// <summary>
        /// A row whose value is stamped, as the rank is: the stamp ends the row, the value stands
        /// before it as a sum before its coin.
        /// </summary>
        private void _AddStatsValueWithStamp(string name, string value)
        {
            _AddStatsRow(name, value, STAMP_IMAGE_NAME);
        }

        /// <summary>
        /// The row of the name and the value, ended by the image when there is one.
        /// </summary>
        private void _AddStatsRow(string name, string value, string imageName)
        {
            var row = new Window(name);
            // Two columns of equal width, with one COLUMNS_OFFSET between them.
            row.Size = new Vector2((_ScrollNodeWidth - COLUMNS_OFFSET) / 2, ROW_HEIGHT);
            _scroll.AddChild(row);
            // Slot 14, for example, goes to column 1, row 1: x = row width + 80, y = 70.
            row.Position = new Vector2(_count / ROWS_PER_COLUMN * (row.Width + COLUMNS_OFFSET), _count % ROWS_PER_COLUMN * ROW_HEIGHT);
            _count++;

            var nameLabel = new Label(MenuPresets.Font23, name);
            nameLabel.NormalTextColor = Color.White;
            row.AddChild(nameLabel);
            nameLabel.SetPosition(0, 0, WindowHAlign.Left, WindowVAlign.Center);

            var right = 0f;
            if (imageName != null)
            {
                var image = new Image(imageName);
                row.AddChild(image);
                image.SetPosition(0, 0, WindowHAlign.Right, WindowVAlign.Center);
                // With an image, the value stands left of it by the image's width plus
                // BadgeNumOffset; without one, the value touches the row's right edge.
                right = image.Width + MenuPresets.BadgeNumOffset;
            }
            var valueLabel = new Label(MenuPresets.Font23, value);
            valueLabel.NormalTextColor = MenuPresets.BankImageColor;
            row.AddChild(valueLabel);
            valueLabel.SetPosition(right, 0, WindowHAlign.Right, WindowVAlign.Center);
        }

        private SlicedButtonWithImage _shareButton;

        private async void _OnShareButtonClicked(Window window)
        {
            // The share text's {0} is the number of cars parked and {1} is the rank's name.
            var text = string.Format(LocalizationService.GetText("stats_share_text"), PMApplication.GameStats.CarsParked, GCS.RankService.CurrentRank.Name);
            // Disabled during the share so it cannot be started twice, and enabled again once the
            // share task completes.
            _shareButton.IsEnabled = false;
            await PlatformServices.Sharer.ShareAsync(text, SHARE_LINK, true);
            _shareButton.IsEnabled = true;
        }

        public override Window[][] GuiMenuItems
        {
            get { return null; }
        }

        public override Window GuiMenuItem { get { return _workingArea; } }
    }
}
