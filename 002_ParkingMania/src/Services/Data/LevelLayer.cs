/*
 * Layers in listed order; Count, twelve, equals the number of layers before it.
 */
namespace ParkingMania.Services.Data
{
	public enum LevelLayer
	{
		Backdrop,
		Background0,
		Main0,
		Foreground0,
		Background,
		Main,
		Foreground,
		Background2,
		Main2,
		Foreground2,
		Fullscreen,
		Top,
		Count
	}
}
