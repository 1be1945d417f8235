using ParkingMania.Services.Save;
using ParkingMania.Helpers;
using ParkingMania.Services.Data;
using ParkingMania.Services.Leaderboards;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// Static access point for the game-content services. All setters except AchievementService's
    /// are private, so only GCS itself can assign those services. AchievementService can be
    /// assigned from anywhere in the assembly.
    /// </summary>
    public class GCS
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
        public static LevelOfTheDayService LevelOfThDayService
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
        public static MultiplayerRewards MPRewards
        {
            get;
            private set;
        }
    }
}
