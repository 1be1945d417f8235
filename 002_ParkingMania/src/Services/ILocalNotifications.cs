/*
 * Abstract local notification service: a platform subclass schedules, erases and asks permission
 * for notifications, and reports back through LocalNotificationReceived, which carries a string of
 * event data, and PermissionChanged, which carries whether the request succeeded.
 */
using System;
using System.Runtime.CompilerServices;
using UIKit;

namespace ParkingMania.Services
{
	public abstract class ILocalNotifications
	{
	    Action<string> _OnLocalNotificationReceived = delegate { };
	    /// <summary>
	    /// PermissionChanged is stored in this field and raised by RaisePermissionChanged; both
	    /// handlers start as empty delegates, so raising never meets null.
	    /// </summary>
	    Action<bool> _OnPermissionRequestCompleted = delegate { };

	    public event Action<string> LocalNotificationReceived
	    {
	        add
	        {
	            _OnLocalNotificationReceived = (Action<string>) Delegate.Combine(_OnLocalNotificationReceived, value);
	        }
	        remove
	        {
	            _OnLocalNotificationReceived = (Action<string>) Delegate.Remove(_OnLocalNotificationReceived, value);
	        }
	    }

	    public event Action<bool> PermissionChanged
	    {
	        add
	        {
	            _OnPermissionRequestCompleted = (Action<bool>) Delegate.Combine(_OnPermissionRequestCompleted, value);
	        }
	        remove
	        {
	            _OnPermissionRequestCompleted = (Action<bool>) Delegate.Remove(_OnPermissionRequestCompleted, value);
	        }
	    }

	    protected void RaiseLocalNotificationReceived(string eventData)
	    {
	        if (_OnLocalNotificationReceived != null)
	            _OnLocalNotificationReceived(eventData);
	    }

	    protected void RaisePermissionChanged(bool isSuccess)
	    {
	        if (_OnPermissionRequestCompleted != null)
	            _OnPermissionRequestCompleted(isSuccess);
	    }

		public abstract void Init ();

		public abstract void Destroy ();

		public abstract bool HasPermission ();

		public abstract void RequestPermission ();

		public abstract void Schedule (string text, int secondsSinceNow, string eventData);

		public abstract void EraseAll ();
	}
}
