/*
 * Keeps the level of the day. It picks a random unfinished level, shows it on the map with its
 * coin reward, and records its completion at most once per day. CurrentLevelOfTheDay is stored one
 * below the pack number, and Reward and Pack add 1 back. Its three fields are saved both locally
 * and to the server, and restored on load.
 */
using System;
using System.Linq;
using ParkingMania.Services.SaveGame;
using Fuse;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.GameContent
{
    public sealed class LevelOfTheDayService : ISaveable
    {
        public bool IsFinished;
        public int CurrentLevelOfTheDay;
        public int LevelsFinishedNum;
        /// <summary>
        /// The lowest list index that GetLevelNum draws from, read from the LOTD_MIN_LEVEL setting.
        /// </summary>
        private int MIN_LEVEL_NUM;

        public LevelOfTheDayService()
        {
            MIN_LEVEL_NUM = GameConfigParam.GetInt("LOTD_MIN_LEVEL").internalVal;
        }

        public int Reward
        {
            get
            {
                // Pack difficulty times a config percentage, divided by 100 in integers.
                // Difficulty 250 at 20 percent pays 50, and difficulty 7 at 15 percent pays 1,
                // because 105 / 100 truncates.
                return GCS.LevelPackService.GetPackByNum(CurrentLevelOfTheDay + 1)
                                .Difficulty
                            * GameConfigParam.GetInt("LOTD_FINISH_COINS_PERCENT").internalVal / 100;
            }
        }

        /// <summary>
        /// The level of the day as the map shows it.
        /// </summary>
        public LevelPackLevelOfTheDay Pack
        {
            get { return new LevelPackLevelOfTheDay(GCS.LevelPackService.GetPackByNum(CurrentLevelOfTheDay + 1), Reward, IsFinished); }
        }

        /// <summary>
        /// A new day brings a new level of the day, not finished yet.
        /// </summary>
        public void NewDay()
        {
            CurrentLevelOfTheDay = GetLevelNum();
            IsFinished = false;
        }

        /// <summary>
        /// The level of the day completed, once a day; its bonus, paid with the level's award, is
        /// counted.
        /// </summary>
        public void Finish(int bonus)
        {
            if (IsFinished)
                return;
            IsFinished = true;
            LevelsFinishedNum++;
            PMApplication.GameStats.TotalLOTDBonus += bonus;
            // The achievement is checked against the running total of finished levels of the day.
            GCS.AchievementService.CheckAchievement(AchievementType.LevelOfTheDayCompleted, LevelsFinishedNum);
            GCS.ObjectiveService.CheckObjectives();
        }

        #region ********************* ISaveable Implementation *********************

        public void OnLoad(ILoader loader)
        {
            IsFinished = loader.Load(SaveKeys.LevelOfTheDayIsFinished, false);
            // The default argument is computed before Load runs. So GCS.LevelPackService must
            // already exist, and a random pick happens even when a saved value is found.
            CurrentLevelOfTheDay = loader.Load(SaveKeys.CurrentLevelOfTheDay, GetLevelNum());
            LevelsFinishedNum = loader.Load(SaveKeys.LevelOfTheDayPlayedLevelsNum, 0);
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
            _Save(saverLocal);
            _Save(saverServer);
        }

        #endregion

        #region ********************* Private Methods *********************

        private void _Save(ISaver saver)
        {
            saver.SynchronizeSave(SaveKeys.CurrentLevelOfTheDay, CurrentLevelOfTheDay);
            saver.SynchronizeSave(SaveKeys.LevelOfTheDayIsFinished, IsFinished);
            saver.SynchronizeSave(SaveKeys.LevelOfTheDayPlayedLevelsNum, LevelsFinishedNum);
        }
        int GetLevelNum()
        {
            // Only packs marked Available can become the level of the day.
            var packs = (from p in GCS.LevelPackService.Levels where p.AvailableType == (int)LevelPackAvailableType.Available select p).ToList();
            int num = packs.Count;
            // Makes up to 100 random draws from index MIN_LEVEL_NUM upward, and the first
            // incomplete pack wins. With MIN_LEVEL_NUM or fewer available packs, no draw is made.
            if (num > MIN_LEVEL_NUM)
                for (int i = 0; i < 100; i++)
                {
                    int index = Random.Range(MIN_LEVEL_NUM, num);
                    
                    var pack = packs[index];
                    if (pack.IsComplete == false)
                        return pack.Num - 1;
                }
            // Fallback when no draw was made or every draw hit a completed pack. With 40 available
            // packs this returns 39.
            return num - 1;
        }
        #endregion
    }
}
