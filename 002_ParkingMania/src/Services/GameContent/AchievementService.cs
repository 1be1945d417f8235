using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Ixrivan.Engine;
using ParkingMania.Services.Store;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// _achieves is never assigned here, so the count properties and Achievements would fail or
    /// return null until it is.
    /// </summary>
    public sealed class AchievementService : ISaveable, IDisposable
    {
        List<Achievement> _achieves;

        public AchievementService(){
        }

        public event Action<Achievement> AchievementUnlocked;
        public int AchievementNum { get { return _achieves.Count; } }
        /// <summary>
        /// FindAll allocates a new list on every read.
        /// </summary>
        public int AchievementsUnlockedNum { get { return _achieves.FindAll(a => a.IsUnlocked).Count; } }
        public List<Achievement> Achievements { get { return _achieves; } }


        public void Dispose() {
        }

        public void OnLoad(ILoader loader) {
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer) {
        }

        public void CheckAchievement(AchievementType type, int achievedNumber) {
        }

        public void UnlockAchievementById(string id) {
        }

        public void UnlockAchievementByLeaderboardId(string id) {
        }

        public void LockAllAchievements() {
        }
    }
}
