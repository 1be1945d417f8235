namespace ParkingMania.Services.Data
{
	/// <summary>
	/// Throttle input style.
	/// </summary>
	public enum ThrottleType
	{
		Drag,
		Standard
	}
}
