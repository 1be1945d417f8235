using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.GameMpWindows;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Model;
using ParkingMania.Network;
using ParkingMania.Parts;
using ParkingMania.Platform;
using ParkingMania.Services;
using ParkingMania.Services.Data;
using ParkingMania.Services.Facebook;
using ParkingMania.Services.Friends;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Leaderboards;
using ParkingMania.Services.Replays;
using ParkingMania.States.MapMenu;
using ParkingMania.States.Menu;

namespace ParkingMania.States
{
    /// <summary>
    /// Replays and races: each level's drive is recorded, the current car's placement at each
    /// update of the level while it is played, and a parked drive is written as the level's
    /// replay file. A race is a level played against an opponent's replay, whose car drives as
    /// it did (a ghost that nothing hits): parked in fewer updates than the opponent wins the
    /// mode's reward; the win window may upload the drive to the multiplayer server.
    /// </summary>
    public partial class SingleGameController
    {
        private Replay _replay;
        private MultiplayerMenuSettings _race;
        private Replay _opponent;
        private BunchSprite _ghost;
        private readonly ILogger _raceLogger = LoggerFactory.CreateLogger(typeof(Replay));

        /// <summary>
        /// The replay being recorded of the level being played.
        /// </summary>
        public Replay Replay { get { return _replay; } }

        /// <summary>
        /// The file of a level's replay, where the multiplayer server's stand-in finds it too.
        /// </summary>
        public static string ReplayPath(int levelNum)
        {
            return System.IO.Path.Combine(PmConstants.ReplaysFolder, "level" + levelNum + ".replay");
        }

        /// <summary>
        /// Pays the mode's enter fee and races the opponent's level; false when the bank is short.
        /// </summary>
        public bool StartRace(MultiplayerMenuSettings settings, Replay opponent)
        {
            var bank = PMApplication.StoreData;
            if (bank.Coins < settings.Mode.EnterFee || opponent.Length == 0)
                return false;
            bank.Coins -= settings.Mode.EnterFee;
            _race = settings;
            _opponent = opponent;
            StartLevel(opponent.Level, false);
            var data = _CarData(opponent.Car);
            var bunch = _levelModel.Space.CreateBunch("Ghost", opponent.Positions[0]);
            _ghost = _levelModel.Space.AddSprite(bunch, Space.LoadImage(data.Image, new Rectangle(data.ImageRectangleX, data.ImageRectangleY, data.ImageRectangleWidth, data.ImageRectangleHeight)),
                                                 new Vector2(data.ImageRectangleWidth, data.ImageRectangleHeight), LevelLayer.Main, opponent.Rotations[0]);
            _ghost.Color = LevelModel.CarTint(data.CarColor) * 0.5f;
            return true;
        }

        private static CarData _CarData(string carName)
        {
            CarData data;
            return carName != "default" && GCSContentLoader.CarsData.TryGet(carName, out data) ? data : GCS.CarService.Cars[0].Data;
        }

        private void _StartReplay(int levelNum)
        {
            var cars = GCS.CarService;
            _replay = new Replay();
            _replay.Init(_race == null ? null : _race.Mode, levelNum, cars.CurrentCar == cars.Cars[0] ? "default" : cars.CurrentCar.Name);
            _replay.GameCenterId = (PlatformServices.GameCenter as GameCenter)?.LocalPlayerId;
        }

        /// <summary>
        /// One placement an update while the level is played; the ghost takes the opponent's of
        /// the same update, and stays where the opponent ended.
        /// </summary>
        private void _RecordReplay()
        {
            var car = _levelModel.CurrentCar;
            if (_levelModel.State != LevelState.Active || _levelModel.IsPaused || car == null)
                return;
            _replay.Add(new Placement { Position = car.Body.Position, Rotation = car.Body.Rotation });
            if (_ghost == null)
                return;
            int i = Math.Min(_replay.Length, _opponent.Length) - 1;
            _ghost.Place(_opponent.Positions[i], _opponent.Rotations[i]);
        }

        private void _WriteReplay()
        {
            try
            {
                Directory.CreateDirectory(PmConstants.ReplaysFolder);
                using (var file = File.Create(ReplayPath(_levelModel.LevelNum)))
                    _replay.Serialize(file);
            }
            catch (IOException e)
            {
                _raceLogger.LogError("replay not written: " + e.Message);
            }
        }

        /// <summary>
        /// The race's result: the stats, the reward of a win, and the win window with both
        /// players' times; restart races the same opponent again, exit goes back to the menu.
        /// </summary>
        private void _CompleteRace()
        {
            var race = _race;
            var opponent = _opponent;
            var replay = _replay;
            bool isParked = _levelModel.Result == LevelResult.Success;
            bool isWin = isParked && replay.Length < opponent.Length;
            var stats = PMApplication.GameStats;
            stats.MultiplayerMatchesFinished++;
            if (isWin)
            {
                stats.MultiplayerMatchesWon++;
                race.Mode.GiveReward();
                _SubmitScores();
            }
            else
                stats.MultiplayerMatchesLose++;
            PMApplication.Preferences.IsFirstMultiplayerGame = false;
            PMApplication.Save("race");

            var window = new LevelWinWindow();
            window.Setup(isWin ? LevelWinWindow.Mode.Win : LevelWinWindow.Mode.Lose);
            window.IsUploadEnabled = isWin && replay.IsGoodForUpload && ServicesAvailability.IsReplayUploadAvailable;
            var time = TimeSpan.FromSeconds(replay.Length * Consts.IXRIVAN_STORYBOARD_UPDATE_TIME);
            var opponentTime = TimeSpan.FromSeconds(opponent.Length * Consts.IXRIVAN_STORYBOARD_UPDATE_TIME);
            var cars = GCS.CarService.Cars;
            var player = _AddRacePlate(window, true, isWin, new FriendFake(LocalizationService.GetText("you")), GCS.CarService.CurrentCar, -1);
            var rival = _AddRacePlate(window, false, !isWin, opponent.Player(PlatformServices.GameCenterFriends, LocalizationService.GetText("mp_opponent")), cars.FirstOrDefault(c => c.Name == opponent.Car) ?? cars[0], 1);
            if (isParked)
                player.SetTime(isWin ? time : time - opponentTime, !isWin);
            rival.SetTime(isWin ? opponentTime - time : opponentTime, isWin);
            window.RestartClicked += () =>
            {
                _LeaveLevel();
                StartRace(race, opponent);
            };
            window.ExitClicked += _LeaveLevel;
            window.UploadClicked += () => _UploadReplay(replay);
            LayoutManager.Instance.AddWindow(window);
        }

        /// <summary>
        /// The player's totals after a level or a race won, each on its leaderboard of Game
        /// Center; the stars are the player's score on Facebook.
        /// </summary>
        private static void _SubmitScores()
        {
            var levels = PMApplication.LevelsData;
            var stats = PMApplication.GameStats;
            var scores = new Dictionary<LeaderboardType, int>
            {
                { LeaderboardType.LevelsPassed, levels.CompletedLevelsNumber },
                { LeaderboardType.StarsEarned, GCS.RankService.TotalStars },
                { LeaderboardType.MedalsEarned, levels.AllLevels.Count(l => l.IsMedal) },
                { LeaderboardType.CoinsEarned, stats.CoinsCollected },
                { LeaderboardType.CupsWin, stats.MultiplayerMatchesWon },
            };
            foreach (var score in scores)
                PlatformServices.GameCenter.SubmitScore(GameCenter.TypeToLbID(score.Key), (uint)score.Value);
            FacebookPublish.PublishScore(GCS.RankService.TotalStars);
        }

        private static RaceCompleteInfoPlate _AddRacePlate(LevelWinWindow window, bool isCurrentUser, bool isWin, Friend user, Car car, int side)
        {
            var plate = new RaceCompleteInfoPlate(isCurrentUser, isWin);
            plate.Setup(user, car, isWin);
            window.AddChild(plate);
            plate.PlaceInCenterOfParent();
            plate.Position += new Vector2(side * (plate.Width / 2 + 2 * MenuPresets.ButtonsTitleOffset), -MenuPresets.ButtonsTitleOffset);
            plate.Animate();
            return plate;
        }

        /// <summary>
        /// Sends the drive to the multiplayer server, where others race it.
        /// </summary>
        private async void _UploadReplay(Replay replay)
        {
            try
            {
                var stream = new MemoryStream();
                replay.Serialize(stream);
                var result = await HttpUtils.Send(HttpMethod.Post, PmConstants.Http.MultiplayerServerUrl + "replays?level=" + replay.Level, new ByteArrayContent(stream.ToArray()), PlatformServices.MultiplayerServer);
                if (!result.IsSuccess)
                    _raceLogger.LogWarning("replay not uploaded: " + result.ErrorMsg);
            }
            catch (Exception e)
            {
                _raceLogger.LogWarning("replay not uploaded: " + e.Message);
            }
        }

        private void _LeaveRace()
        {
            _race = null;
            _opponent = null;
            _ghost = null;
        }
    }
}
