using System.Collections.Generic;

namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// Holds the list of achievement URLs to publish in one task.
	/// </summary>
	public class TaskPublishAchievements : TaskFacebook
	{
		private List<string> _achUrls;
	}
}
