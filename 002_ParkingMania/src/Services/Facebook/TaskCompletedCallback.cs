namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// Receives the finished task so the caller can read its result.
	/// </summary>
	public delegate void TaskCompletedCallback(TaskFacebook task);
}
