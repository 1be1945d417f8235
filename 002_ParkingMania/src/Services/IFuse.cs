/*
 * Abstract ad and analytics service: a platform subclass implements sessions, ads by zone, event
 * logging and StoreKit purchase reporting, and raises AdWillClose and RewardedVideoWatched through
 * the protected Raise methods.
 */
using System;

using System.Collections.Generic;
using UIKit;
using Foundation;
using StoreKit;

namespace ParkingMania.Services
{

    public abstract class IFuse
    {
	    /// <summary>
	    /// Both handlers start as empty delegates, and the accessors rebuild them with
	    /// Delegate.Combine and Delegate.Remove, so a Raise with no subscriber finds a non-null
	    /// delegate that does nothing.
	    /// </summary>
	    Action _OnAdWillClose = delegate { };
	    Action<string> _OnRewardedVideoWatched = delegate { };

	    public event Action AdWillClose
	    {
	        add
	        {
	            _OnAdWillClose = (Action) Delegate.Combine(_OnAdWillClose, value);
	        }
	        remove
	        {
	            _OnAdWillClose = (Action) Delegate.Remove(_OnAdWillClose, value);
	        }
	    }

	    public event Action<string> RewardedVideoWatched
	    {
	        add
	        {
	            _OnRewardedVideoWatched = (Action<string>) Delegate.Combine(_OnRewardedVideoWatched, value);
	        }
	        remove
	        {
	            _OnRewardedVideoWatched = (Action<string>) Delegate.Remove(_OnRewardedVideoWatched, value);
	        }
	    }

	    protected void RaiseAdWillClose()
	    {
	        if (_OnAdWillClose != null)
	            _OnAdWillClose();
	    }

	    /// <summary>
	    /// Every subscriber gets the zone and must filter it; the ticket handler ignores zones
	    /// other than its own.
	    /// </summary>
	    protected void RaiseRewardedVideoWatched(string zone)
	    {
	        if (_OnRewardedVideoWatched != null)
	            _OnRewardedVideoWatched(zone);
	    }

        public abstract void Init();

        public abstract void StartSession(string apiKey);

        public abstract bool IsSessionStarted { get; }

        public abstract void DisplayNotifications();

        public abstract bool IsAdAvailableForZone(string zone);

        public abstract void DisplayAdForZone(string zone);

        public abstract IDictionary<string, string> GameConfiguration { get; }

        public abstract void RegisterIOSInAppPurchaseList(SKProductsResponse response);

        public abstract void RegisterIOSInAppPurchase(SKPaymentTransaction transaction);

        /// <summary>
        /// The menus call it with one name and value and null variables.
        /// </summary>
        public abstract void RegisterEvent(string name, string paramName, string paramValue, Dictionary<string, int> variables);

        public abstract void RegisterLevel(int level);

        public abstract void RegisterCurrency(int type, int balance);
    }
}
