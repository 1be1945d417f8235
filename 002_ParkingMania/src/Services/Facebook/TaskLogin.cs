namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// Login moves from WaitingForStart to WaitingForSessionCallback.
	/// </summary>
	public class TaskLogin : TaskFacebook
	{
		private enum TaskState
		{
			WaitingForStart,
			WaitingForSessionCallback
		}

		/// <summary>
		/// Whether login may show its own UI to the player.
		/// </summary>
		private bool _allowLoginUI;

		private string _readPermissions;
		private TaskLogin.TaskState _state;

	}
}
