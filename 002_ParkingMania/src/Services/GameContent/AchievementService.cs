/*
 * Holds the achievements built by AchievementFactory and a tally for each RewardType. Progress
 * arrives through CheckAchievement, IncreaseRewardAchCount and Game Center's AchievementsLoaded
 * event. Each newly unlocked achievement goes through _Unlock, which submits it to Game Center,
 * publishes it on Facebook, raises AchievementUnlocked and gives its reward. OnLoad and OnSave
 * pass through to every achievement and keep the tallies in local storage.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Ixrivan.Engine;
using ParkingMania.Platform;
using ParkingMania.Services.Facebook;
using ParkingMania.Services.Store;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// The achievements of Content/Data/Achievements.json. CheckAchievement unlocks those whose
    /// count is reached and gives their rewards; the rewards given are counted by type.
    /// </summary>
    public sealed class AchievementService : ISaveable, IDisposable
    {
        List<Achievement> _achieves;

        /// <summary>
        /// OnLoad fills an entry for every RewardType; before that, GetRewardCount reads absent
        /// types as 0.
        /// </summary>
        readonly Dictionary<RewardType, int> _rewardCounts = new Dictionary<RewardType, int>();

        public AchievementService(){
            _achieves = AchievementFactory.CreateAchievements(this);
            // Dispose removes this subscription.
            PlatformServices.GameCenter.AchievementsLoaded += _OnAchievementsLoaded;
        }

        /// <summary>
        /// The achievements Game Center has of the player unlock here too.
        /// </summary>
        void _OnAchievementsLoaded(IEnumerable<string> leaderboardIds) {
            foreach (var id in leaderboardIds)
                UnlockAchievementByLeaderboardId(id);
        }

        public event Action<Achievement> AchievementUnlocked;
        public int AchievementNum { get { return _achieves.Count; } }
        public int AchievementsUnlockedNum { get { return _achieves.FindAll(a => a.IsUnlocked).Count; } }
        public List<Achievement> Achievements { get { return _achieves; } }


        public void Dispose() {
            AchievementUnlocked = null;
            PlatformServices.GameCenter.AchievementsLoaded -= _OnAchievementsLoaded;
        }

        public void OnLoad(ILoader loader) {
            _achieves.ForEach(a => a.OnLoad(loader));
            // Every enum value is loaded, defaulting to 0, so OnSave later writes all types back.
            foreach (RewardType type in Enum.GetValues(typeof(RewardType)))
                _rewardCounts[type] = loader.Load("RewardCount" + type, 0);
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer) {
            _achieves.ForEach(a => a.OnSave(saverLocal, saverServer));
            foreach (var count in _rewardCounts)
                saverLocal.Save("RewardCount" + count.Key, count.Value);
        }

        public int GetRewardCount(RewardType type) {
            int count;
            _rewardCounts.TryGetValue(type, out count);
            return count;
        }

        /// <summary>
        /// Counts a reward given; the coins of all rewards count toward MoneyEarned.
        /// </summary>
        public void IncreaseRewardAchCount(RewardType type, int amount) {
            // Example: Money at 900 plus 200 gives 1100, and every locked MoneyEarned achievement
            // with NumberToAchiev up to 1100 unlocks.
            _rewardCounts[type] = GetRewardCount(type) + amount;
            if (type == RewardType.Money)
                CheckAchievement(AchievementType.MoneyEarned, _rewardCounts[type]);
        }

        public void CheckAchievement(AchievementType type, int achievedNumber) {
            // FindAll collects the matches before any unlock runs, so several achievements can
            // unlock in one call.
            _achieves.FindAll(a => a.Type == type && !a.IsUnlocked && achievedNumber >= a.NumberToAchiev).ForEach(_Unlock);
        }

        public void UnlockAchievementById(string id) {
            _achieves.FindAll(a => a.Id == id && !a.IsUnlocked).ForEach(_Unlock);
        }

        public void UnlockAchievementByLeaderboardId(string id) {
            _achieves.FindAll(a => a.LeaderboardId == id && !a.IsUnlocked).ForEach(_Unlock);
        }

        public void LockAllAchievements() {
            // Only clears the flags: reward tallies stay, and nothing is reported to Game Center
            // or Facebook.
            _achieves.ForEach(a => a.IsUnlocked = false);
        }

        /// <summary>
        /// An achievement unlocked is reported to Game Center and published on Facebook.
        /// </summary>
        void _Unlock(Achievement achievement) {
            // The flag is set first, so a check triggered while the reward is given cannot unlock
            // this achievement a second time.
            achievement.IsUnlocked = true;
            PlatformServices.GameCenter.SubmitAchievement(achievement.LeaderboardId);
            FacebookPublish.PublishAchievement(achievement);
            AchievementUnlocked?.Invoke(achievement);
            if (achievement.Reward != null)
                achievement.Reward.Give();
        }
    }
}
