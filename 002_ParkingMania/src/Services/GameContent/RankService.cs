using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// The ranks of Content/Data/Ranks.json. The rank reached is kept in
    /// GamePreferences.SavedRankType; CheckRank advances it when the stars of all levels reach the
    /// next rank.
    /// </summary>
    public class RankService
    {
        public RankService()
        {
            Ranks = GCSContentLoader.Load<List<Rank>>("Ranks.json");
        }

        public List<Rank> Ranks { get; private set; }

        public event Action<Rank> RankAdvanced;

        public Rank CurrentRank { get { return GetRank(PMApplication.Preferences.SavedRankType); } }

        public int TotalStars { get { return PMApplication.LevelsData.AllLevels.Sum(l => l.Stars); } }

        public Rank GetRank(RankType type)
        {
            return Ranks.FirstOrDefault(r => r.Type == type);
        }

        /// <summary>
        /// A player without a rank yet gets the first one quietly; each later advance is raised
        /// once, counted by the achievements and the objectives.
        /// </summary>
        public void CheckRank()
        {
            var prefs = PMApplication.Preferences;
            int stars = TotalStars;
            Rank reached = Ranks.Last(r => r.Stars <= stars);
            if (prefs.SavedRankType < RankType.RankType01ReservedParker)
                prefs.SavedRankType = Ranks[0].Type;
            if (reached.Type <= prefs.SavedRankType)
                return;
            prefs.SavedRankType = reached.Type;
            RankAdvanced?.Invoke(reached);
            GCS.AchievementService.CheckAchievement(AchievementType.RankEarned, (int)reached.Type);
            GCS.ObjectiveService.CheckObjectives();
        }
    }
}
