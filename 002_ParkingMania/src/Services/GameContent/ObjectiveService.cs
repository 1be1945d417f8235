/*
 * Objectives are registered with AddObjective, and only registered ones are ever reported. Each
 * call to CheckObjectives asks every objective whether its progress has reached its Amount. It
 * then tells that objective's receiver once, and a LevelPack receiver may unlock its pack.
 * AddProgress raises a counter and runs this check at once. Counters go to the local save, while
 * state-backed progress is always read live. GiveRewardTask pays goods straight into the store
 * bank.
 */
using System;
using System.Collections.Generic;
using ParkingMania.Services.SaveGame;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// Tracks the objectives of cars and level packs. The rank, the passed levels and the levels
    /// of the day come from the game's own state; the multiplayer wins are counted here.
    /// CheckObjectives tells each receiver about its objectives that are newly done.
    /// </summary>
    public class ObjectiveService : ISaveable
    {
        /// <summary>
        /// Reported objectives stay in the list; IsReported alone keeps them from being reported
        /// again.
        /// </summary>
        private readonly List<Objective> _objectives = new List<Objective>();
        /// <summary>
        /// Holds counts only for types GetProgress does not read from game state; a missing key
        /// reads as 0.
        /// </summary>
        private readonly Dictionary<ObjectiveType, int> _counters = new Dictionary<ObjectiveType, int>();

        public void AddObjective(Objective objective, IObjectiveReceiver receiver)
        {
            // This receiver is the one CheckObjectives calls back.
            objective.Receiver = receiver;
            _objectives.Add(objective);
            receiver.AddObjective(objective);
        }

        public int GetProgress(ObjectiveType type)
        {
            switch (type)
            {
                case ObjectiveType.RankEarned:
                    return (int)PMApplication.Preferences.SavedRankType;
                case ObjectiveType.LevelPassed:
                    return PMApplication.LevelsData.CompletedLevelsNumber;
                case ObjectiveType.LevelOfTheDayPassed:
                    // Reads 0 while GCS has no LevelOfTheDayService.
                    return GCS.LevelOfTheDayService == null ? 0 : GCS.LevelOfTheDayService.LevelsFinishedNum;
                default:
                    int count;
                    _counters.TryGetValue(type, out count);
                    return count;
            }
        }

        /// <summary>
        /// Counts multiplayer wins toward the cup and league objectives.
        /// </summary>
        public void AddProgress(ObjectiveType type, int amount)
        {
            // With 2 cup wins saved and amount 1, the counter becomes 3, and an objective with
            // Amount 3 is reported within this same call.
            _counters[type] = GetProgress(type) + amount;
            CheckObjectives();
        }

        public void CheckObjectives()
        {
            // Walks a copy, so a receiver that registers objectives inside ObjectiveDone does not
            // change the list being walked.
            foreach (var objective in _objectives.ToArray())
            {
                if (objective.IsReported || !objective.IsDone)
                    continue;
                objective.IsReported = true;
                objective.Receiver.ObjectiveDone(objective);
            }
        }

        /// <summary>
        /// Pays a reward of goods into the player's bank.
        /// </summary>
        public void GiveRewardTask(RewardType type, int amount)
        {
            var bank = PMApplication.StoreData;
            switch (type)
            {
                case RewardType.Money:
                    bank.Coins += amount;
                    break;
                case RewardType.Ticket:
                    bank.Tickets += amount;
                    // Tickets also raise the lifetime ticket total.
                    PMApplication.GameStats.TotalTicketsEarned += amount;
                    break;
                case RewardType.MagGlass:
                    bank.MagGlasses += amount;
                    break;
                case RewardType.Life:
                    bank.Lives += amount;
                    break;
                // Rewards such as a car or a booster are not paid here and throw.
                default:
                    throw new ArgumentException("not a reward of goods: " + type);
            }
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
            foreach (var counter in _counters)
                saverLocal.Save("Objective" + counter.Key, counter.Value);
        }

        public void OnLoad(ILoader loader)
        {
            // Only these four counters are read back, each 0 when the save lacks it.
            foreach (ObjectiveType type in new[] { ObjectiveType.CupWins, ObjectiveType.BronzeLeagueMatchWins, ObjectiveType.SilverLeagueMatchWins, ObjectiveType.GoldLeagueMatchWins })
                _counters[type] = loader.Load("Objective" + type, 0);
        }
    }
}
