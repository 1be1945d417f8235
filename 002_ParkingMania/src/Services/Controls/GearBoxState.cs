namespace ParkingMania.Services.Controls
{
	/// <summary>
	/// Gear the controls select.
	/// </summary>
	public enum GearBoxState
	{
		Drive,
		Reverse,
		Brake,
		Neutral
	}
}
