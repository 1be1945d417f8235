using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Foundation;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Network;
using ParkingMania.Platform;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Multiplayer;
using ParkingMania.Services.Replays;
using ParkingMania.States.Menu;

namespace ParkingMania.Views.Multiplayer.MpMatchmaking
{
    /// <summary>
    /// Matchmaking: the player's plate beside the opponent's, which searches while the
    /// multiplayer server is asked for an opponent of the mode and level. The opponent found is
    /// shown for a moment, then the window closes and raises OpponentFound with the opponent's
    /// replay; when nobody is found it says so and Back closes it.
    /// </summary>
    public class EnemyMatchWindow : ClosableModalWindow, IGuiMenu
    {
        private const float BKG_ALPHA = 0.8f;
        private const float SHOW_OPPONENT_SECONDS = 1.5f;
        private static readonly Vector2 PLATE_SIZE = new Vector2(1300, 1000);
        private static readonly Vector2 BUTTON_SIZE = new Vector2(380, 150);

        private readonly MultiplayerMenuSettings _settings;
        private readonly PlayerInfoPlate _player;
        private readonly PlayerInfoPlate _enemy;
        private readonly SlicedButton _backButton;
        private readonly ILogger _logger = LoggerFactory.CreateLogger(typeof(EnemyMatchWindow));

        public EnemyMatchWindow(MultiplayerMenuSettings settings)
            : base("EnemyMatchWindow")
        {
            _settings = settings;
            var plate = MenuDialogs.CreatePlate(this, PLATE_SIZE, BKG_ALPHA, settings.Mode.Name);
            _player = _AddPlate(plate, true, WindowHAlign.Left);
            _player.SetupWithCarAndName(LocalizationService.GetText("you"), GCS.CarService.CurrentCar);
            _enemy = _AddPlate(plate, false, WindowHAlign.Right);
            _enemy.SetDisabledAvatar();
            _enemy.Setup(LocalizationService.GetText("mp_searching"));
            _backButton = MenuDialogs.CreateButton(plate, "back", BUTTON_SIZE, WindowHAlign.Center);
            _backButton.Clicked += _ => Close();
        }

        /// <summary>
        /// The opponent's replay, once the window has closed.
        /// </summary>
        public event Action<Replay> OpponentFound = delegate { };

        /// <summary>
        /// Asks the server for an opponent; the answer comes on the game's thread.
        /// </summary>
        public async void Search()
        {
            _enemy.PlaySearchAnimation();
            HttpSendResult result = null;
            try
            {
                var uri = PmConstants.Http.MultiplayerServerUrl + "match?mode=" + (int)_settings.Mode + "&level=" + _settings.Level;
                result = await HttpUtils.Send(HttpMethod.Get, uri, null, PlatformServices.MultiplayerServer);
            }
            catch (Exception e)
            {
                _logger.LogWarning("matchmaking failed: " + e.Message);
            }
            Microsoft.Xna.Framework.Game.Instance.InvokeOnMainThread(() => _OnSearchFinished(result));
        }

        public override void Update(TimeSpan totalGameTime)
        {
            base.Update(totalGameTime);
            _enemy.OnUpdate();
        }

        /// <summary>
        /// An opponent is a replay that reads back through its schema.
        /// </summary>
        private void _OnSearchFinished(HttpSendResult result)
        {
            _enemy.StopSearchAnimation();
            var opponent = result != null && result.IsSuccess ? Replay.Deserialize(new MemoryStream(result.Data)) : null;
            if (opponent == null)
            {
                _enemy.Setup(LocalizationService.GetText("mp_no_opponent"));
                return;
            }
            _enemy.SetDefaultAvatar();
            var cars = GCS.CarService;
            _enemy.SetupWithCar(opponent.Player(PlatformServices.GameCenterFriends, LocalizationService.GetText("mp_opponent")), cars.Cars.FirstOrDefault(c => c.Name == opponent.Car) ?? cars.Cars[0]);
            GE.SchedulerService.Add(TimeSpan.FromSeconds(SHOW_OPPONENT_SECONDS), () =>
            {
                if (Parent == null)
                    return;
                Close();
                OpponentFound(opponent);
            });
        }

        public Window[][] GuiMenuItems
        {
            get { return new[] { new Window[] { _backButton } }; }
        }

        public Window GuiMenuItem
        {
            get { return _backButton; }
        }

        private static PlayerInfoPlate _AddPlate(Window plate, bool isCurrentUser, WindowHAlign hAlign)
        {
            var info = new PlayerInfoPlate(isCurrentUser, true);
            plate.AddChild(info);
            info.SetPosition(2 * MenuPresets.ButtonsTitleOffset, 0, hAlign, WindowVAlign.Center);
            return info;
        }
    }
}
