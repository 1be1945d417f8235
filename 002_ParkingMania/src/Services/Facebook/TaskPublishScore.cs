namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// Publishes one integer score.
	/// </summary>
	public class TaskPublishScore : TaskFacebook
	{
		private int _score;
	}
}
