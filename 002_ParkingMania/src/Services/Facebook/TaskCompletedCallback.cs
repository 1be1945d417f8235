namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// Receives the finished task's result.
	/// </summary>
	public delegate void TaskCompletedCallback(TaskFacebookResult result);
}
