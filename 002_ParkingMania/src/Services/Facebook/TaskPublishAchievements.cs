using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// Holds the list of achievement URLs to publish in one task.
	/// </summary>
	public class TaskPublishAchievements : TaskFacebook
	{
		private List<string> _achUrls;

		public TaskPublishAchievements(List<string> achUrls, TaskCompletedCallback callback)
			: base("PublishAchievements", callback)
		{
			_achUrls = achUrls;
		}

		/// <summary>
		/// Publishes each achievement in turn; the task succeeds when every one is published.
		/// </summary>
		public override async Task StartAsync()
		{
			var results = new List<TaskFacebookResult>();
			foreach (var achUrl in _achUrls)
				await new TaskPublishAchievement(achUrl, results.Add).StartAsync();
			_taskCmplCallback?.Invoke(new TaskFacebookResult(results.All(r => r.IsSuccess), Name, null));
		}
	}
}
