using ParkingMania.Services.SaveGame;
using ParkingMania.Model;
using Ixrivan.Engine.Gui;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// Static posting hooks for social sharing of game progress.
	/// </summary>
	internal class FacebookPublish
	{
		public FacebookPublish ()
		{
        }

        public static void PublishAchievement(Achievement ach)
        {
        }

        public static void PublishUnlockedAchievements()
		{
		}
		
        public static void PublishAllAchievements()
		{
		}
		
        public static void UnpublishAchievement(Achievement ach)
        {
        }
		
        public static void UnpublishAllAchievements()
        {
        }
		
        public static void PublishRank(Rank rank)
        {
        }

        public static void PublishScore(int score)
        {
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
	}
}
