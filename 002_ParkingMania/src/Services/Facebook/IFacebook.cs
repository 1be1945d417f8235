namespace ParkingMania.Services.Facebook
{
	using System;
	using System.Collections.Generic;
	using Microsoft.Xna.Framework;
	using Foundation;
	using UIKit;
	
	
	/// <summary>
	/// Facebook session contract for the iOS platform.
	/// </summary>
	public abstract class IFacebook
	{
		/// <summary>
		/// Starts as an empty delegate, so raising never finds null unless every handler, the empty
		/// one included, is removed.
		/// </summary>
		Action _OnSessionStateChanged = delegate { };

		public event Action SessionStateChanged
		{
			add
			{
				// Combine and Remove are not atomic; add and remove handlers on one thread.
				_OnSessionStateChanged = (Action)System.Delegate.Combine(_OnSessionStateChanged, value);
			}
			remove
			{
				_OnSessionStateChanged = (Action)System.Delegate.Remove(_OnSessionStateChanged, value);
			}
		}
		
		protected void RaiseSessionStateChanged()
		{
			if (_OnSessionStateChanged != null)
				_OnSessionStateChanged();
		}
		
		public abstract void Init (string appID);
		/// <summary>
		/// Opens a facebook session with read permissions, if the session has not been opened it can display the login dialog (allowLoginUI) asking confirmation from the user 
		/// </summary>
		/// <param name="allowLoginUI">Allow login ui.</param>
		/// <param name="readPermissions">Read permissions. Permissions to publish a feed is not a read permission and must be signaled in the other parameter</param>
		/// <param name="publishPermissions">Publish permissions.</param>
		public abstract bool OpenActiveSession (bool allowLoginUI, string readPermissions, string publishPermissions);
		public abstract bool HasPermission(string permission);
		public abstract void ReauthorizeWithPermissions(string readPermissions, string publishPermissions);
		public abstract void CloseActiveSession();
		public abstract void CloseActiveSessionAndClearTokenInformation();
		public abstract bool IsActiveSessionOpen {get;}
		public abstract bool IsActiveSessionOpening {get;}
		public abstract string AccessToken {get;}
		
		/// <summary>
		/// Pass the opened URL here to finish a login that returns to the app.
		/// </summary>
		public abstract bool HandleApplicationOpenURL (
			UIApplication application,
			NSUrl url,
			string sourceApplication,
			NSObject annotation);
	}
}
