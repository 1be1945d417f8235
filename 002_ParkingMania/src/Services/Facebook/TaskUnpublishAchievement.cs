/*
 * A task that sends a DELETE to me/achievements naming the achievement URL, escaped by
 * Uri.EscapeDataString so that characters such as & and = survive.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace ParkingMania.Services.Facebook
{
	public class TaskUnpublishAchievement : TaskFacebook
	{
		private string _achUrl;

		public TaskUnpublishAchievement(string achUrl, TaskCompletedCallback callback)
			: base("UnpublishAchievement", callback)
		{
			_achUrl = achUrl;
		}

		public override Task StartAsync()
		{
			return _SendGraphRequestAsync(HttpMethod.Delete, "me/achievements", "achievement=" + Uri.EscapeDataString(_achUrl));
		}
	}
}
