namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// Success is the default value of this enum.
	/// </summary>
	public enum TaskFacebookResult
	{
		Success,
		Failed
	}
}
