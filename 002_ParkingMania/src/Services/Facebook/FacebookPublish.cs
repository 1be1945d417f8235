using System.Linq;
using Foundation;
using ParkingMania.Services.SaveGame;
using ParkingMania.Model;
using Ixrivan.Engine.Gui;
using ParkingMania.Services.GameContent;
using ParkingMania.SocialNetwork.Platforms;

namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// Static posting hooks for social sharing of game progress.
	/// Each publishes only while the player is logged in to Facebook.
	/// </summary>
	internal class FacebookPublish
	{
		private const string PUBLISH_PERMISSIONS = "publish_actions";
		/// <summary>
		/// The page of an achievement, named by its id, that Facebook shows.
		/// </summary>
		private const string ACHIEVEMENT_URL_FORMAT = "https://parkingmania.example/achievements/{0}.html";

		public FacebookPublish ()
		{
        }

        public static void PublishAchievement(Achievement ach)
        {
            _Start(new TaskPublishAchievement(_Url(ach), null));
        }

        /// <summary>
        /// The game's sync with Facebook after a login: the permission to publish is checked,
        /// then the unlocked achievements are published; FbManager.SyncState tells each step.
        /// </summary>
        public static void PublishUnlockedAchievements()
		{
			FbManager.SyncState = FbSyncState.InProgressCheck;
			new TaskRequestPermissions(string.Empty, PUBLISH_PERMISSIONS, check =>
			{
				if (!check.IsSuccess)
				{
					FbManager.SyncState = FbSyncState.Fail;
					return;
				}
				FbManager.SyncState = FbSyncState.InProgressSync;
				var urls = GCS.AchievementService.Achievements.Where(a => a.IsUnlocked).Select(_Url).ToList();
				new TaskPublishAchievements(urls, result => Microsoft.Xna.Framework.Game.Instance.InvokeOnMainThread(() =>
					FbManager.SyncState = result.IsSuccess ? FbSyncState.Ok : FbSyncState.Fail)).StartAsync();
			}).StartAsync();
		}
		
        public static void PublishAllAchievements()
		{
			_Start(new TaskPublishAchievements(GCS.AchievementService.Achievements.Select(_Url).ToList(), null));
		}
		
        public static void UnpublishAchievement(Achievement ach)
        {
            _Start(new TaskUnpublishAchievement(_Url(ach), null));
        }
		
        public static void UnpublishAllAchievements()
        {
            GCS.AchievementService.Achievements.ForEach(UnpublishAchievement);
        }
		
        public static void PublishRank(Rank rank)
        {
        }

        public static void PublishScore(int score)
        {
            _Start(new TaskPublishScore(score, null));
        }

        public static void PublishLevelCompleted(int levelNum, bool withMedal)
        {
        }

        public static void PublishUnlockedLevelpack(int levelpackNum)
        {
        }

        public static void PublishGotGoldenCar()
        {
        }

        public static void PublishOpenCar(Car car)
        {
        }

        public static void PublishWonChallenge(int challengeNum)
        {
        }

        private static string _Url(Achievement ach)
        {
            return string.Format(ACHIEVEMENT_URL_FORMAT, ach.Id);
        }

        private static void _Start(TaskFacebook task)
        {
            if (FbManager.Facebook.IsActiveSessionOpen)
                task.StartAsync();
        }
	}
}
