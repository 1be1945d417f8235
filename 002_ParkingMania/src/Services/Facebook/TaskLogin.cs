/*
 * A login task that asks the session to open and reports through the callback whether the active
 * session ended up open. The state field makes the report happen once. StartAsync arms it before
 * subscribing and opening, and the first SessionStateChanged after that unsubscribes and reports.
 * The returned task is already complete, so the result comes only through the callback.
 */
using System.Threading.Tasks;
using ParkingMania.SocialNetwork.Platforms;

namespace ParkingMania.Services.Facebook
{
	public class TaskLogin : TaskFacebook
	{
		private enum TaskState
		{
			WaitingForStart,
			WaitingForSessionCallback
		}

		private bool _allowLoginUI;

		private string _readPermissions;
		private TaskLogin.TaskState _state;

		public TaskLogin(bool allowLoginUI, string readPermissions, TaskCompletedCallback callback)
			: base("Login", callback)
		{
			_allowLoginUI = allowLoginUI;
			_readPermissions = readPermissions;
			_state = TaskState.WaitingForStart;
		}

		/// <summary>
		/// Opens the session; the task ends when the session answers, with success when it is
		/// open, at once when no answer will come.
		/// </summary>
		public override Task StartAsync()
		{
			var facebook = FbManager.Facebook;
			// Set before OpenActiveSession, so an event raised during that call is not ignored.
			_state = TaskState.WaitingForSessionCallback;
			facebook.SessionStateChanged += _OnSessionStateChanged;
			facebook.OpenActiveSession(_allowLoginUI, _readPermissions, string.Empty);
			if (!facebook.IsActiveSessionOpen && !facebook.IsActiveSessionOpening)
				_OnSessionStateChanged();
			return Task.CompletedTask;
		}

		private void _OnSessionStateChanged()
		{
			if (_state != TaskState.WaitingForSessionCallback)
				return;
			_state = TaskState.WaitingForStart;
			FbManager.Facebook.SessionStateChanged -= _OnSessionStateChanged;
			_taskCmplCallback?.Invoke(new TaskFacebookResult(FbManager.Facebook.IsActiveSessionOpen, Name, null));
		}
	}
}
