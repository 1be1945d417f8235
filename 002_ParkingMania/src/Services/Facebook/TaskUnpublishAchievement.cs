namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// Removes a single published achievement, identified by its URL.
	/// </summary>
	public class TaskUnpublishAchievement : TaskFacebook
	{
		private string _achUrl;
	}
}
