/*
 * Counts the player's play over all sessions: distance, levels, parkings, collisions, fines,
 * spending, multiplayer results and reward totals. OnSave writes each counter through the local
 * saver under its own name, and OnLoad reads each one back under the same key, so the two lists
 * must stay in step. Save asks the application to write the "stats" data.
 */
using ParkingMania.Services.SaveGame;
using ParkingMania.Model;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.Data
{
    public class GameStatsData : ISaveable
    {
        /// <summary>
        /// Backs SessionsNum and is saved under "SessionsNum".
        /// </summary>
        private int _sessionsNum = 0;

        /// <summary>
        /// The only floating point counter; it is saved and loaded as a double.
        /// </summary>
        public double TotalDistanceDriven;

        public int ObjectivesCompleted;

        public int LevelsPlayed;

        public int LevelsCompleted;

        public int CoinsCollected;

        public int TotalLOTDBonus;

        public int CarsParked;

        public int TrailersParked;

        public int TrafficCollisions;

        public int StaticCarCollisions;

        public int BoundariesHit;

        public int RedTrafficLightFines;

        /// <summary>
        /// A separate counter from TotalMoneySpent; nothing here adds one to the other.
        /// </summary>
        public int CoinsSpentOnFines;

        public int TotalMoneySpent;

        public int TotalBoostersOpened;

        public int TotalDailyTasksCompleted;

        public int TotalTicketsEarned;

        public int MultiplayerMatchesFinished;

        public int MultiplayerMatchesWon;

        public int MultiplayerMatchesLose;

        /// <summary>
        /// Written only when it is not empty; see OnSave.
        /// </summary>
        public string MatchmakingString;

        public int SessionsNum { get { return _sessionsNum; } set { _sessionsNum = value; } }

        /// <summary>
        /// What the rewards have given.
        /// </summary>
        public int TotalRewardCoinsCollected;
        public int TotalRewardTicketsCollected;
        public int TotalRewardMagGlassCollected;
        public int TotalRewardBoostersCollected;
        public int TotalRewardCarsCollected;
        public int TotalRewardGoldenHelmetFound;

        /// <summary>
        /// Saves the game, at once.
        /// </summary>
        public void Save()
        {
            // Passes the name "stats" to PMApplication.Save, which does the writing.
            PMApplication.Save("stats");
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
            // Only the local saver is written to here.
            saverLocal.Save("TotalDistanceDriven", TotalDistanceDriven);
            
            saverLocal.Save("ObjectivesCompleted", ObjectivesCompleted);
            
            saverLocal.Save("LevelsPlayed", LevelsPlayed);
            
            saverLocal.Save("LevelsCompleted", LevelsCompleted);
            
            saverLocal.Save("SessionsNum", _sessionsNum);
            
            saverLocal.Save("CoinsCollected", CoinsCollected);
            
            saverLocal.Save("TotalLOTDBonus", TotalLOTDBonus);

            saverLocal.Save("CarsParked", CarsParked);
            
            saverLocal.Save("TrailersParked", TrailersParked);

            saverLocal.Save("TrafficCollisions", TrafficCollisions);

            saverLocal.Save("StaticCarCollisions", StaticCarCollisions);

            saverLocal.Save("BoundariesHit", BoundariesHit);

            saverLocal.Save("RedTrafficLightFines", RedTrafficLightFines);

            saverLocal.Save("CoinsSpentOnFines", CoinsSpentOnFines);
            
            saverLocal.Save("TotalMoneySpent", TotalMoneySpent);

            saverLocal.Save("TotalBoostersOpened", TotalBoostersOpened);
            saverLocal.Save("TotalDailyTasksCompleted", TotalDailyTasksCompleted);
            saverLocal.Save("TotalTicketsEarned", TotalTicketsEarned);

            saverLocal.Save("MultiplayerMatchesFinished", MultiplayerMatchesFinished);
            saverLocal.Save("MultiplayerMatchesWon", MultiplayerMatchesWon);
            saverLocal.Save("MultiplayerMatchesLose", MultiplayerMatchesLose);

            saverLocal.Save("TotalRewardCoinsCollected", TotalRewardCoinsCollected);
            saverLocal.Save("TotalRewardTicketsCollected", TotalRewardTicketsCollected);
            saverLocal.Save("TotalRewardMagGlassCollected", TotalRewardMagGlassCollected);
            saverLocal.Save("TotalRewardBoostersCollected", TotalRewardBoostersCollected);
            saverLocal.Save("TotalRewardCarsCollected", TotalRewardCarsCollected);
            saverLocal.Save("TotalRewardGoldenHelmetFound", TotalRewardGoldenHelmetFound);

            // A null or empty string skips the key, so no empty string is stored; OnLoad then gets
            // whatever Load<string> returns for a missing key.
            if (!string.IsNullOrEmpty(MatchmakingString))
            {
                saverLocal.Save("MatchmakingString", MatchmakingString);
            }
        }

        public void OnLoad(ILoader loader)
        {
            // Unlike GamePreferences, most of these loads pass no default, so a missing key gives
            // whatever Load<T> returns for it rather than the current value.
            TotalDistanceDriven = loader.Load<double>("TotalDistanceDriven");
            
            // The only load here that names its default, 0.
            ObjectivesCompleted = loader.Load<int>("ObjectivesCompleted", 0);

            LevelsPlayed = loader.Load<int>("LevelsPlayed");
            
            LevelsCompleted = loader.Load<int>("LevelsCompleted");
            
            _sessionsNum = loader.Load<int>("SessionsNum");
            
            CoinsCollected = loader.Load<int>("CoinsCollected");
            
            TotalLOTDBonus = loader.Load<int>("TotalLOTDBonus");
            
            CarsParked = loader.Load<int>("CarsParked");

            TrailersParked = loader.Load<int>("TrailersParked");
            
            TrafficCollisions = loader.Load<int>("TrafficCollisions");
            
            StaticCarCollisions = loader.Load<int>("StaticCarCollisions");

            BoundariesHit = loader.Load<int>("BoundariesHit");

            RedTrafficLightFines = loader.Load<int>("RedTrafficLightFines");

            CoinsSpentOnFines = loader.Load<int>("CoinsSpentOnFines");
            
            TotalMoneySpent = loader.Load<int>("TotalMoneySpent");

            TotalBoostersOpened = loader.Load<int>("TotalBoostersOpened");
            TotalDailyTasksCompleted = loader.Load<int>("TotalDailyTasksCompleted");
            TotalTicketsEarned = loader.Load<int>("TotalTicketsEarned");

            MultiplayerMatchesFinished = loader.Load<int>("MultiplayerMatchesFinished");
            MultiplayerMatchesWon = loader.Load<int>("MultiplayerMatchesWon");
            MultiplayerMatchesLose = loader.Load<int>("MultiplayerMatchesLose");
            // Read even when OnSave has left the key out.
            MatchmakingString = loader.Load<string>("MatchmakingString");

            TotalRewardCoinsCollected = loader.Load<int>("TotalRewardCoinsCollected");
            TotalRewardTicketsCollected = loader.Load<int>("TotalRewardTicketsCollected");
            TotalRewardMagGlassCollected = loader.Load<int>("TotalRewardMagGlassCollected");
            TotalRewardBoostersCollected = loader.Load<int>("TotalRewardBoostersCollected");
            TotalRewardCarsCollected = loader.Load<int>("TotalRewardCarsCollected");
            TotalRewardGoldenHelmetFound = loader.Load<int>("TotalRewardGoldenHelmetFound");
        }
    }
}
