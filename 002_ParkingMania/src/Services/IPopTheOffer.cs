namespace ParkingMania.Services
{
	/// <summary>
	/// Offer popup contract.
	/// </summary>
	public abstract class IPopTheOffer
	{
		/// <summary>
		/// Pass a theme before Show.
		/// </summary>
		public abstract void Init (string theme);
		public abstract void Show();
		public abstract void Hide();
		public abstract void CloseSession();
	}
}
