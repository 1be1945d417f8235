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
		/// <summary>
		/// Whether the offers are shown: from Show until Hide.
		/// </summary>
		public bool IsVisible { get; protected set; }
		public abstract void Hide();
		public abstract void CloseSession();
	}
}
