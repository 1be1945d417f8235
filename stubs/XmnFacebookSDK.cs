// Stand-in for the XmnFacebookSDK binding of the Facebook SDK: only the members the game calls.
// Nobody is logged in to Facebook on the desktop. Opening a session with the login screen logs the
// desktop's user in at once, with the permissions asked for; without it no session opens. Every
// change of the session is reported to the delegate at the game's next update. Init starts the
// stand-in of Facebook's graph (FacebookGraph.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace XmnFacebookSDK
{
    public class XmnFacebookSDKWrapperDelegate : NSObject
    {
        public virtual void FacebookSessionStateChanged(XmnFacebookSDKWrapper wrapper) { }
    }

    public class XmnFacebookSDKWrapper : NSObject
    {
        readonly HashSet<string> _permissions = new HashSet<string>();
        XmnFacebookSDKWrapperDelegate _delegate;
        string _accessToken;
        bool _isOpen;

        public void Init(string appID, XmnFacebookSDKWrapperDelegate wrapperDelegate)
        {
            _delegate = wrapperDelegate;
            FacebookGraph.Start();
        }

        /// <summary>
        /// True when the session opened at once; it opens only through the login screen.
        /// </summary>
        public bool OpenActiveSession(bool allowLoginUI, string readPermissions, string publishPermissions)
        {
            if (!allowLoginUI)
                return _isOpen;
            if (_accessToken == null)
                _accessToken = Guid.NewGuid().ToString("N");
            _isOpen = true;
            _Grant(readPermissions, publishPermissions);
            return true;
        }

        public void ReauthorizeWithPermissions(string readPermissions, string publishPermissions)
        {
            if (_isOpen)
                _Grant(readPermissions, publishPermissions);
        }

        public bool HasPermission(string permission)
        {
            return _isOpen && _permissions.Contains(permission);
        }

        public void CloseActiveSession()
        {
            _isOpen = false;
            _Changed();
        }

        public void CloseActiveSessionAndClearTokenInformation()
        {
            _accessToken = null;
            _permissions.Clear();
            CloseActiveSession();
        }

        public bool IsActiveSessionOpen()
        {
            return _isOpen;
        }

        /// <summary>
        /// The session opens at once, so it is never seen opening.
        /// </summary>
        public bool IsActiveSessionOpening()
        {
            return false;
        }

        public string GetAccessToken()
        {
            return _isOpen ? _accessToken : null;
        }

        /// <summary>
        /// No Facebook login page returns to the game on the desktop.
        /// </summary>
        public bool HandleOpenURL(NSUrl url, string sourceApplication)
        {
            return false;
        }

        void _Grant(string readPermissions, string publishPermissions)
        {
            foreach (var permission in (readPermissions + "," + publishPermissions).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0))
                _permissions.Add(permission);
            _Changed();
        }

        void _Changed()
        {
            MainThread.Post(() => _delegate?.FacebookSessionStateChanged(this));
        }
    }
}
