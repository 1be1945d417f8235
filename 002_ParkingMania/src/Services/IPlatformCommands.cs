/*
 * Platform actions: opening a URL and showing an alert with one or two buttons.
 */
namespace ParkingMania.Services
{
	public interface IPlatformCommands
	{
		void OpenUrl(string url);
		void ShowAlert(string msg, bool isNeedNegativeButton, string positiveButtonCaption, string negativeButtonCaption);
	}
}
