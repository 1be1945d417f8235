/*
 * Implements IFacebook on iOS by passing each call to a native XmnFacebookSDKWrapper, which
 * answers all login, permission, URL-handling and session-state questions. The wrapper reports
 * session changes to a nested delegate, which calls back into this object to raise the
 * session-state event. Init must run first, because it is what hands the delegate to the wrapper.
 */
using System;

using Foundation;
using UIKit;
using XmnFacebookSDK;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.Facebook
{
    class FacebookIOS : IFacebook
    {       
        private XmnFacebookSDKWrapper _fbWrapper;
        private XmnFacebookSDKWrapperDelegate _fbWrapperDelegate;

        public FacebookIOS()
        {
            _fbWrapper = new XmnFacebookSDKWrapper();
            // The delegate holds a reference to this object so the wrapper's callbacks can reach
            // it.
            _fbWrapperDelegate = new FbWrapperDelegate(this);
        }

        public override void Init(string appID)
        {
            _fbWrapper.Init(appID, _fbWrapperDelegate);
        }

        public override bool OpenActiveSession(bool allowLoginUI, string readPermissions, string publishPermissions)
        {
            return _fbWrapper.OpenActiveSession(allowLoginUI, readPermissions, publishPermissions);
        }

        public override bool HasPermission(string permission)
        {
            return _fbWrapper.HasPermission(permission);
        }

        public override bool HandleApplicationOpenURL(UIApplication application, NSUrl url, string sourceApplication, NSObject annotation)
        {
            // application and annotation are not passed on; only the URL and the source
            // application reach the wrapper.
            return _fbWrapper.HandleOpenURL(url, sourceApplication);
        }

        public override void ReauthorizeWithPermissions(string readPermissions, string publishPermissions)
        {
            _fbWrapper.ReauthorizeWithPermissions(readPermissions, publishPermissions);
        }
        
        public override void CloseActiveSession()
        {
            _fbWrapper.CloseActiveSession();
        }

        public override void CloseActiveSessionAndClearTokenInformation()
        {
            _fbWrapper.CloseActiveSessionAndClearTokenInformation();
        }

        public override bool IsActiveSessionOpen
        {
            get { return _fbWrapper.IsActiveSessionOpen(); }
        }

        public override bool IsActiveSessionOpening
        {
            get { return _fbWrapper.IsActiveSessionOpening(); }
        }

        public override string AccessToken
        {
            get { return _fbWrapper.GetAccessToken(); }
        }
        
        /// <summary>
        /// A session change travels from FacebookSessionStateChanged through
        /// _RaiseSessionStateChanged and this method to RaiseSessionStateChanged.
        /// </summary>
        void OnSessionStateChanged()
        {
            RaiseSessionStateChanged();
        }

        private void _RaiseSessionStateChanged(object sender, EventArgs e)
        {
            OnSessionStateChanged();
        }

        class FbWrapperDelegate : XmnFacebookSDKWrapperDelegate
        {
            FacebookIOS _facebook;

            public FbWrapperDelegate(FacebookIOS facebook)
            {
                _facebook = facebook;
            }

            public override void FacebookSessionStateChanged(XmnFacebookSDKWrapper wrapper)
            {
                // Neither the sender nor the empty EventArgs is read on the way, so passing null
                // is enough.
                _facebook._RaiseSessionStateChanged(this, null);                
            }
        }       
    }
}
