using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Gui.Hints;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Model;
using ParkingMania.Parts;
using ParkingMania.Services.Controls;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Particles;
using ParkingMania.Services.Store;
using ParkingMania.States.Game;
using ParkingMania.States.MapMenu;
using ParkingMania.Windows.GameWindows;

namespace ParkingMania.States
{
    /// <summary>
    /// Playing a level: the main menu's Play shows the level choice, a level chosen there is
    /// played on a screen of its own over its view; it opens with its pack and objectives (tap to
    /// continue) and the start counter, and ends, parked, out of time or crashed with no life
    /// left and none bought, with the level complete window, which goes back to the level choice
    /// (where a rank reached is told). The magnifier shows the whole level. A completed
    /// level pays its awards less its fines, counts for the daily tasks, finishes the level of the
    /// day, and may bring achievements, a rank and objectives.
    /// </summary>
    public partial class SingleGameController
    {
        /// <summary>
        /// Seconds the crash is shown before the car goes on (with a life) or the level ends, and
        /// between the level's end and its window.
        /// </summary>
        private const float CRASH_SECONDS = 1.5f;
        private const float END_SECONDS = 1f;

        private GameView _gameView;
        private GameScreen _gameScreen;
        private LevelModel _levelModel;
        private FinesManager _finesManager;
        private CameraController _cameraController;
        private CarInputController _carInputController;
        private MagGlassHandler _magGlassHandler;
        private bool _isMagGlassAsked;
        private ParticlesSparks _sparks;
        private bool _isLevelOfTheDay;
        private readonly List<Rank> _ranksAdvanced = new List<Rank>();
        private readonly InfoWindowsQueue _infoQueue = new InfoWindowsQueue();

        /// <summary>
        /// The level being played, or null.
        /// </summary>
        public LevelModel LevelModel { get { return _levelModel; } }

        public GameScreen GameScreen { get { return _gameScreen; } }

        private MainMenuWindow _CreateMainMenu()
        {
            var mainMenu = new MainMenuWindow();
            mainMenu.StartGame += _OnStartGame;
            return mainMenu;
        }

        private void _OnStartGame(int levelNum)
        {
            var levelsMenu = new LevelsMenuWindow(levelNum);
            levelsMenu.StartLevel += StartLevel;
            ShowMenu(levelsMenu);
        }

        /// <summary>
        /// Plays the level; as the level of the day it pays the day's coins too: the level
        /// complete pays a fifth of them, the bonus the level of the day's button shows.
        /// </summary>
        public void StartLevel(int levelNum, bool isLevelOfTheDay)
        {
            _LeaveCurrentMenu();
            _isLevelOfTheDay = isLevelOfTheDay;
            var content = LevelContent.Load(levelNum);
            if (isLevelOfTheDay)
                content.LevelOfTheDayCoins = GCS.LevelOfTheDayService.Reward * 100 / 20;
            _gameView = new GameView(GE.Game.GraphicsDevice);
            _gameView.Bounds = content.Bounds;
            _levelModel = new LevelModel(levelNum, content, _gameView.Layers);
            _StartReplay(levelNum);
            _finesManager = new FinesManager();
            _finesManager.Init(_levelModel);
            _cameraController = new CameraController(_levelModel);
            _gameScreen = new GameScreen(_levelModel, _finesManager);
            _gameScreen.LeaveRequested += _OnLeaveRequested;
            _carInputController = new CarInputController(_levelModel, _gameScreen);
            _levelModel.CarInputController = _carInputController;
            _carInputController.MagGlassButtonClicked += _OnMagGlassButtonClicked;
            _magGlassHandler = new MagGlassHandler();
            _magGlassHandler.MagGlassUsed = _OnMagGlassUsed;
            // Lives are bought for a level, their price growing with each.
            PMApplication.StoreData.LivesBought = 0;
            _levelModel.StateChanged += _OnLevelStateChanged;
            _levelModel.NewObjective += _OnNewObjective;
            _levelModel.ObjectiveComplete += _OnObjectiveComplete;
            _levelModel.BeforeCarParked += _OnBeforeCarParked;
            _levelModel.PlayerMovedToCar += _OnPlayerMovedToCar;
            GCS.AchievementService.AchievementUnlocked += _OnAchievementUnlocked;
            new WeatherForecast().Generate();
            _levelModel.Weather.Init(_levelModel);
            _sparks = new ParticlesSparks();
            _sparks.Init(_levelModel);
            GE.UiSystem.CurrentRoot = _gameScreen;
            if (_levelModel.CurrentCar != null)
                _gameView.Camera.Position = _levelModel.CurrentCar.Body.Position;

            _levelModel.Pause();
            var intro = new TapToContinueWindow();
            intro.WindowClosed += _OnLevelIntroClosed;
            LayoutManager.Instance.AddWindow(intro);
        }

        /// <summary>
        /// Drives the level being played each frame; false while none is.
        /// </summary>
        private bool _UpdateLevel(GameTime gameTime)
        {
            if (_levelModel == null)
                return false;
            _levelModel.Update(gameTime);
            if (_levelModel == null)
                return true;
            _RecordReplay();
            if (_levelModel.CurrentCar != null && _cameraController.IsZoomed)
                _gameView.Update(gameTime, _levelModel.CurrentCar.Body.Position);
            _cameraController.OnCameraMoved();
            _gameScreen.Update(gameTime.ElapsedGameTime);
            return true;
        }

        private void _OnLevelIntroClosed(ClosableModalWindow intro)
        {
            _levelModel.Resume();
            var counter = new StartCounter();
            counter.WindowClosed += _OnStartCounterClosed;
            LayoutManager.Instance.AddWindow(counter);
        }

        private void _OnStartCounterClosed(ClosableModalWindow counter)
        {
            if (_levelModel == null)
                return;
            _levelModel.Start();
            _carInputController.IsActive = true;
        }

        private void _OnLevelStateChanged(LevelState old, LevelState state)
        {
            switch (state)
            {
                case LevelState.Crash:
                    _carInputController.IsActive = false;
                    _gameScreen.Message = LocalizationService.GetText("crash");
                    GE.SchedulerService.Add(TimeSpan.FromSeconds(CRASH_SECONDS), _AfterCrash);
                    break;
                case LevelState.Finished:
                    _carInputController.IsActive = false;
                    _gameScreen.Message = LocalizationService.GetText(_levelModel.Result == LevelResult.Success ? "parked" : old == LevelState.Crash ? "crash" : "time_out");
                    GE.SchedulerService.Add(TimeSpan.FromSeconds(END_SECONDS), _CompleteLevel);
                    break;
            }
        }

        /// <summary>
        /// A life takes the car back to its start; with none left lives are offered.
        /// </summary>
        private void _AfterCrash()
        {
            if (_levelModel == null || _levelModel.State != LevelState.Crash)
                return;
            var bank = PMApplication.StoreData;
            if (bank.Lives <= 0)
            {
                var dialog = new BuyLifesDialog("BuyLifes", "buy_life", ProductId.Life);
                dialog.YesClicked += _OnBuyLifesDialogClosed;
                dialog.NoClicked += _OnBuyLifesDialogClosed;
                LayoutManager.Instance.AddWindow(dialog);
                return;
            }
            bank.Lives--;
            _gameScreen.Message = null;
            _levelModel.ContinueAfterCrash();
            _carInputController.IsActive = true;
        }

        /// <summary>
        /// A life bought goes on as a life does; without one the level is lost.
        /// </summary>
        private void _OnBuyLifesDialogClosed(Window dialog)
        {
            dialog.Hide();
            GE.UiSystem.HideModal(dialog);
            if (PMApplication.StoreData.Lives > 0)
                _AfterCrash();
            else
                _levelModel.Finish(LevelResult.Failure);
        }

        /// <summary>
        /// The magnifier shows the whole level, for a glass the player has or buys (the level
        /// waits for the answer); pressed again, it shows the car's part again.
        /// </summary>
        private void _OnMagGlassButtonClicked(Window button)
        {
            if (_levelModel.State != LevelState.Active || _levelModel.IsPaused)
                return;
            if (!_cameraController.IsZoomed)
            {
                _cameraController.IsZoomed = true;
                return;
            }
            _isMagGlassAsked = true;
            _magGlassHandler.Handle();
            if (_isMagGlassAsked)
                _levelModel.Pause();
        }

        private void _OnMagGlassUsed(bool isUsed)
        {
            _isMagGlassAsked = false;
            _levelModel.Resume();
            _cameraController.IsZoomed = !isUsed;
            _carInputController.MagGlassBtn.Refresh();
        }

        private void _CompleteLevel()
        {
            if (_levelModel == null)
                return;
            if (_levelModel.Result == LevelResult.Success)
                _WriteReplay();
            if (_race != null)
            {
                _CompleteRace();
                return;
            }
            int offences = Enum.GetValues(typeof(FineCause)).Cast<FineCause>().Sum(c => _finesManager.FinesCount(c));
            int stars = offences == 0 ? 3 : offences <= 2 ? 2 : 1;
            bool isMedal = stars == 3 && _levelModel.CoinsLeftCount == 0 && _levelModel.ObjectivesFinishedCount == _levelModel.ObjectivesTotalCount;
            var info = new LevelCompleteInfo(_levelModel, _finesManager, stars, isMedal);
            string title;
            if (_levelModel.Result == LevelResult.Success)
            {
                _GiveAwards(info);
                title = "level_complete";
            }
            else
                title = _levelModel.TimeLeft <= 0 ? "time_out" : "level_failed";
            PMApplication.Save("level");
            var window = new LevelCompleteWindow(info, title);
            window.WindowClosed += w => _LeaveLevel();
            LayoutManager.Instance.AddWindow(window);
        }

        /// <summary>
        /// The awards of a completed level, then what they bring: the daily tasks, the level of
        /// the day, the achievements, the rank and the objectives.
        /// </summary>
        private void _GiveAwards(LevelCompleteInfo info)
        {
            info.GiveAward();
            var stats = PMApplication.GameStats;
            stats.LevelsCompleted++;
            var coinsVisitor = new DailyTasksVisitorCoinsCollected();
            coinsVisitor.Setup(info.CoinsCollected);
            GCS.DailyTasksService.Visit(coinsVisitor);
            GCS.DailyTasksService.Visit(new DailyTasksVisitorLevelCompleted(info));
            if (_isLevelOfTheDay)
                GCS.LevelOfTheDayService.Finish(info.AwardLOTD);
            var achievements = GCS.AchievementService;
            achievements.CheckAchievement(AchievementType.LevelsCompleted, PMApplication.LevelsData.CompletedLevelsNumber);
            achievements.CheckAchievement(AchievementType.CoinsCollected, stats.CoinsCollected);
            achievements.CheckAchievement(AchievementType.TrailersParked, stats.TrailersParked);
            achievements.CheckAchievement(AchievementType.CollideWithNonMovingCars, stats.StaticCarCollisions);
            achievements.CheckAchievement(AchievementType.NightLevelsFinished, PMApplication.LevelsData.AllLevels.Count(l => l.IsNight && l.IsCompleted));
            // A perfect level has the medal over its three stars; the in-app packs hold the hard ones.
            achievements.CheckAchievement(AchievementType.FiveStarLevelsCompleted, PMApplication.LevelsData.AllLevels.Count(l => l.IsMedal));
            achievements.CheckAchievement(AchievementType.HardLevelCompleted, GCS.LevelPackService.Levels.Count(p => p.Type == LevelPackType.IAP && p.IsComplete));
            GCS.RankService.CheckRank();
            GCS.ObjectiveService.CheckObjectives();
            _SubmitScores();
        }

        private void _OnLeaveRequested()
        {
            if (_levelModel.State == LevelState.Finished)
                return;
            _levelModel.Pause();
            var caution = new YesNoMenuWindowWithCaution(LocalizationService.GetText("leave_level_caution"), "LeaveLevel");
            caution.YesClicked += w => _LeaveLevel();
            caution.NoClicked += w => _levelModel.Resume();
            LayoutManager.Instance.AddWindow(caution);
        }

        /// <summary>
        /// Back to the level choice.
        /// </summary>
        private void _LeaveLevel()
        {
            if (_levelModel == null)
                return;
            GCS.AchievementService.AchievementUnlocked -= _OnAchievementUnlocked;
            _levelModel.StateChanged -= _OnLevelStateChanged;
            _carInputController.Dispose();
            _magGlassHandler.Dispose();
            _sparks.Dispose();
            _levelModel.Weather.Dispose();
            _cameraController.Dispose();
            _finesManager.Dispose();
            _gameScreen.Dispose();
            _levelModel.Dispose();
            _gameView.Dispose();
            _levelModel = null;
            _gameScreen = null;
            _LeaveRace();
            GE.UiSystem.CurrentRoot = _root;
            _EnterCurrentMenu();
            _ShowRanksAdvanced();
        }

        /// <summary>
        /// A rank reached in a level is told once the player is back on a menu.
        /// </summary>
        private void _OnRankAdvanced(Rank rank)
        {
            _ranksAdvanced.Add(rank);
            if (_levelModel == null)
                _ShowRanksAdvanced();
        }

        private void _ShowRanksAdvanced()
        {
            foreach (var rank in _ranksAdvanced)
                _infoQueue.Add(new RankAdvancedWindow(rank));
            _ranksAdvanced.Clear();
        }

        private void _OnNewObjective(int index)
        {
            _gameScreen.ShowHint(Hint.NewObjective(LocalizationService.GetText(_levelModel.LevelData.Objectives[index].Text)));
        }

        private void _OnObjectiveComplete(int index)
        {
            PMApplication.GameStats.ObjectivesCompleted++;
            _gameScreen.ShowHint(Hint.DoneObjective(LocalizationService.GetText(_levelModel.LevelData.Objectives[index].Text)));
        }

        private void _OnAchievementUnlocked(Achievement achievement)
        {
            _gameScreen.ShowHint(Hint.AchievementUnlocked(LocalizationService.GetText(achievement.Id)));
        }

        /// <summary>
        /// A car parked counts for the daily tasks of its colour, kind and trailer.
        /// </summary>
        private void _OnBeforeCarParked(Vehicle car)
        {
            car.Data.LevelNum = _levelModel.LevelNum;
            var visitor = new DailyTasksVisitorCarParked();
            visitor.Setup(car.Data);
            GCS.DailyTasksService.Visit(visitor);
        }

        private void _OnPlayerMovedToCar()
        {
            _gameScreen.ShowMessage(LocalizationService.GetText("next_car"), END_SECONDS * 2);
        }
    }
}
