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

	public static class GearBoxStateExtensions
	{
		/// <summary>
		/// The picture of the gear.
		/// </summary>
		public static string GetTexture(this GearBoxState state)
		{
			return "controls/standard/" + state.ToString().ToLowerInvariant();
		}
	}

	/// <summary>
	/// The gear box of the two-pedal throttle: it shows the picture of its gear (its disabled
	/// texture, as the box starts disabled), and a touch changes the gear while it is enabled.
	/// </summary>
	public class GearBoxButton : Ixrivan.Engine.Gui.Element.Button
	{
		private readonly Ixrivan.Engine.Gui.Element.Image _image = new Ixrivan.Engine.Gui.Element.Image();

		public GearBoxButton()
		{
			IsHandlingInput = true;
			AddChild(_image);
		}

		public string DisabledTexture
		{
			set
			{
				_image.Picture = Ixrivan.Engine.GE.ImageManager[value];
				_image.FixedSize = Size;
			}
		}
	}
}
