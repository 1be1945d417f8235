/*
 * A task that posts the score to the me/scores graph path, for example as score=1200.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace ParkingMania.Services.Facebook
{
	public class TaskPublishScore : TaskFacebook
	{
		private int _score;

		public TaskPublishScore(int score, TaskCompletedCallback callback)
			: base("PublishScore", callback)
		{
			_score = score;
		}

		public override Task StartAsync()
		{
			return _SendGraphRequestAsync(HttpMethod.Post, "me/scores", "score=" + _score);
		}
	}
}
