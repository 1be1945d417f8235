using System;
using System.Collections.Generic;
using ParkingMania.Platforms.Profile.Lottery;
using ParkingMania.Services.Data;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// Static access point for the game-content services. All setters except AchievementService's
    /// are private, so only GCS itself can assign those services. AchievementService can be
    /// assigned from anywhere in the assembly.
    /// </summary>
    public partial class GCS
    {
        public static AchievementService AchievementService
        {
            get;
            internal set;
        }
        public static LevelPackService LevelPackService
        {
            get;
            private set;
        }
        public static RankService RankService
        {
            get;
            private set;
        }
        public static CarService CarService
        {
            get;
            private set;
        }
        public static ObjectiveService ObjectiveService
        {
            get;
            private set;
        }
        public static LevelOfTheDayService LevelOfTheDayService
        {
            get;
            private set;
        }
        public static StickerBookService StickerBookService
        {
            get;
            private set;
        }
        public static SignInRewardsService SignInRewardsService
        {
            get;
            private set;
        }
        public static DailyTasksService DailyTasksService
        {
            get;
            private set;
        }
        /// <summary>
        /// Whether the car shop offers the lottery.
        /// </summary>
        public static ILotteryService LotteryService
        {
            get;
            private set;
        }
        /// <summary>
        /// Reads the content and creates every service; the start code then loads their saved
        /// state and calls OnLoaded.
        /// </summary>
        public static void Init()
        {
            GCSContentLoader.Load();
            ObjectiveService = new ObjectiveService();
            CarService = new CarService();
            GCSContentLoader.LoadRewards();
            AchievementService = new AchievementService();
            LevelPackService = new LevelPackService();
            RankService = new RankService();
            LevelOfTheDayService = new LevelOfTheDayService();
            StickerBookService = new StickerBookService();
            SignInRewardsService = new SignInRewardsService();
            SignInRewardsService.Init();
            DailyTasksService = new DailyTasksService();
            LotteryService = new LotteryService();
            _InitMultiplayer();
        }

        /// <summary>
        /// Creates MPRewards, in MultiplayerRewards.cs.
        /// </summary>
        static partial void _InitMultiplayer();

        /// <summary>
        /// The services that save, in the order they load.
        /// </summary>
        public static IEnumerable<ISaveable> Saveables
        {
            get
            {
                return new ISaveable[] { ObjectiveService, AchievementService, CarService, LevelPackService,
                    LevelOfTheDayService, StickerBookService, SignInRewardsService, DailyTasksService };
            }
        }

        /// <summary>
        /// After the load: objectives done unlock their cars, and a new day brings new daily
        /// tasks (the rank catches up with the stars once the menus are there to tell it).
        /// </summary>
        public static void OnLoaded(DateTime now)
        {
            ObjectiveService.CheckObjectives();
            DailyTasksService.CheckNewDay(now);
        }
    }
}
