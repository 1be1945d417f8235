/*
 * Platform sharing: ShareAsync takes text, a link and an image flag, and returns a Task.
 */
using System.Threading.Tasks;

namespace ParkingMania.Services
{
	public abstract class ISharer
	{
		public abstract void Init ();

		public abstract Task ShareAsync (string text, string link, bool withImage);
	}
}
